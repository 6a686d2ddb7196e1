/*
 * Checks game rules apart from touch play: team names and colours, player counts per mode, which
 * end-game share entry fits a final score, round counting and purchases, unlocks, screens that
 * block input, and rectangle helpers. Store.AppStore.MarkPaid marks a product as paid before a
 * purchase or unlock check. Tests that call purchaseProduct then run the host briefly so the
 * result is applied.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void TeamNamesAndColoursCycleEverySixAndNegativeIdsAreWhite()
	{
		// Team 6 must get team 0's name and team 11 team 5's colour, as both repeat every six ids.
		Assert.Equal("Red", RoundManager.teamName(6));
		Assert.Equal(Color.cyan, RoundManager.teamColor(11));
		Assert.Equal("White", RoundManager.teamName(-1));
		Assert.Equal(Color.white, RoundManager.teamColor(-1));
		// Defender mode must count three players and the tutorial none.
		Assert.Equal(3, RoundManager.playerCount(LevelData.GameMode.defender));
		Assert.Equal(0, RoundManager.playerCount(LevelData.GameMode.tutorial));
	}

	[Theory]
	[InlineData(1, 0, FBShareEndGame.FBShareEndGameTypes.scoreClose)]
	[InlineData(4, 0, FBShareEndGame.FBShareEndGameTypes.scoreNormal)]
	[InlineData(5, 0, FBShareEndGame.FBShareEndGameTypes.scoreFar)]
	[InlineData(2, 7, FBShareEndGame.FBShareEndGameTypes.scoreFar)]
	public void TheShareEntryFitsTheWinnersLead(int red, int blue, FBShareEndGame.FBShareEndGameTypes expected)
	{
		Levels.Start("Arena1");
		RoundManager.instance.scoreForTeam(0, red);
		RoundManager.instance.scoreForTeam(1, blue);
		// No case is a tie, so the higher score wins and the other team is runner-up.
		int winner = red > blue ? 0 : 1;
		Assert.Equal(winner, RoundManager.instance.winningTeamID);
		Assert.Equal(1 - winner, RoundManager.instance.runnerUpTeamID);
		Assert.False(RoundManager.instance.isThereATie);
		// Exactly one share entry must be valid, and it must name the winning team.
		List<FBShareEndGame> valid = new List<FBShareEndGame>(UIBase.getUIType<EndGameUI>().endGameFBShares).FindAll(share => share.isValid);
		Assert.Single(valid);
		Assert.Equal(expected, valid[0].type);
		Assert.Equal(winner, valid[0].teamID);
	}

	[Fact]
	public void RoundsAreUsedOnlyByMultiplayerAndBoughtOnesAreAdded()
	{
		Play.Start();
		LevelManager levels = GlobalData.instance.levelManager;
		// Single-player and tutorial rounds must leave the count at 10; a four-player team round
		// lowers it to 9.
		levels.registerBeginningOfRound(LevelData.GameMode.singlePlayer);
		levels.registerBeginningOfRound(LevelData.GameMode.tutorial);
		Assert.Equal(10, LevelManager.availableRounds);
		levels.registerBeginningOfRound(LevelData.GameMode.fourPlayerTeams);
		Assert.Equal(9, LevelManager.availableRounds);

		Store.AppStore.MarkPaid("moreRounds");
		GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.moreRounds);
		Host.Run(0.1f);
		// Buying moreRounds must add 10, taking 9 to 19.
		Assert.Equal(19, LevelManager.availableRounds);

		Store.AppStore.MarkPaid("unlimitedRounds");
		GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.unlimitedRounds);
		Host.Run(0.1f);
		levels.registerBeginningOfRound(LevelData.GameMode.twoPlayer);
		// With unlimited rounds the count reads int.MaxValue, while the saved count stays 19 even
		// after a two-player round begins.
		Assert.Equal(int.MaxValue, LevelManager.availableRounds);
		Assert.Equal(19, PlayerPrefs.GetInt("availableRounds", 0));
	}

	[Fact]
	public void LevelsAreCountedWithinTheirModeAndUnlockAllOpensEverything()
	{
		Play.Start();
		LevelManager levels = GlobalData.instance.levelManager;
		// Index 1 among two-player levels is Arena2; index 3 lies past that mode's levels and
		// gives null.
		Assert.Equal("Arena2", levels.getLevelsByIndex(LevelData.GameMode.twoPlayer, 1).name);
		Assert.Null(levels.getLevelsByIndex(LevelData.GameMode.twoPlayer, 3));
		LevelData locked = levels.getLevelsByIndex(LevelData.GameMode.singlePlayer, 8);
		Assert.False(locked.isUnlocked);
		Assert.False(GlobalData.instance.playerTypeHolder.getPlayerTypeData(PlayerTypeHolder.PlayerTypes.heavy).isUnlocked);
		// The PlayerPrefs flag alone must unlock nothing. Marking unlockAll paid must unlock the
		// level and the heavy type and make rounds unlimited.
		PlayerPrefs.SetInt("product_unlockAll", 1);
		Assert.False(locked.isUnlocked);
		Store.AppStore.MarkPaid("unlockAll");
		Assert.True(locked.isUnlocked);
		Assert.True(GlobalData.instance.playerTypeHolder.getPlayerTypeData(PlayerTypeHolder.PlayerTypes.heavy).isUnlocked);
		Assert.Equal(int.MaxValue, LevelManager.availableRounds);
		Assert.Null(LevelManager.nextLevel);
	}

	[Fact]
	public void RestoreAndRefusedPurchasesChangeNothing()
	{
		Play.Start();
		int failed = 0;
		// Counts failure callbacks. The handler is removed in finally so it cannot stay on the
		// static event if an assertion throws.
		PIDManager.productPurchaseFailedDelegate onFailed = () => failed++;
		PIDManager.productPurchaseFailed += onFailed;
		try
		{
			GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.characterPack);
			GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.levelPack);
			Host.Run(0.1f);
			GlobalData.instance.pidManager.restoreProducts();
		}
		finally { PIDManager.productPurchaseFailed -= onFailed; }
		// The two purchases and the restore must report exactly one failure, and afterwards
		// nothing is owned or on trial.
		Assert.Equal(1, failed);
		Assert.False(GlobalData.instance.pidManager.owns(PIDManager.PIDEnum.characterPack));
		Assert.False(GlobalData.instance.pidManager.onTrial);
	}

	[Fact]
	public void AScreenThatClaimsThePointerTakesItFromTheScreensBehind()
	{
		Play.Start();
		Host.Run(2);
		// Opens a dialog, then taps the single-player button's spot; the level select must not
		// open and the main menu must stay visible.
		UIBase.getUIType<AreYouSure>().callIn("Wait", "A dialog is up.", () => { }, () => { });
		Host.Run(1);
		Host.Tap(360, 260);
		Host.Run(1);
		Assert.True(UIBase.getUIType<SinglePlayerLevelSelect>() == null);
		Assert.True(UIBase.getUIType<MainMenu>().visible);

		// Setting the loading screen to loading must block all input by the next frame.
		LoadingUI.instance.loadingUIState = LoadingUI.LoadingUIState.loading;
		Host.Frame();
		Assert.True(UIManager.instance.blockAllInput);
	}

	[Fact]
	public void LayoutHelpersSplitRowByRowAndInsetOnEachSide()
	{
		// Divisions come row by row: in a 2 by 2 grid, cell 1 is top right and cell 2 bottom left.
		List<Rect> cells = new List<Rect>(new Rect(0, 0, 200, 100).getRectDivisions(2, 2));
		Assert.Equal(new Rect(100, 0, 100, 50).ToString(), cells[1].ToString());
		Assert.Equal(new Rect(0, 50, 100, 50).ToString(), cells[2].ToString());
		// A buffer insets each side by its amount, so (10, 5) turns 200 by 100 at the origin into
		// 180 by 90 at (10, 5). A negative buffer grows the rect instead.
		Assert.Equal(new Rect(10, 5, 180, 90).ToString(), new Rect(0, 0, 200, 100).addBufferToRect(new Vector2(10, 5)).ToString());
		Assert.Equal(new Rect(-3, -3, 206, 106).ToString(), new Rect(0, 0, 200, 100).addBufferToRect(Vector2.one * -3).ToString());
		// The second rect is read as fractions of the first, so (0.5, 0.5, 0.5, 0.5) of 200 by 100
		// gives (100, 50, 100, 50).
		Assert.Equal(new Rect(100, 50, 100, 50).ToString(), UIUtilities.transformRect(new Rect(0, 0, 200, 100), new Rect(0.5f, 0.5f, 0.5f, 0.5f)).ToString());
	}
}
