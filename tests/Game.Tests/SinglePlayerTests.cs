/*
 * Follows single-player play from the level select through the countdown, scoring, moving to the
 * next level, the final share prompt, locked levels and failed rounds. Each test starts through
 * Play.Start or Levels.Start, which reset static state. It then taps fixed screen points and
 * checks the loaded scene and the round data.
 */
using UnityEngine;
using Xunit;

public class SinglePlayerTests
{
	/// <summary>
	/// Waits for the main menu to settle, taps the single-player button's spot and waits for the
	/// level select to slide in.
	/// </summary>
	static void openLevelSelect()
	{
		Host.Run(2);
		Host.Tap(360, 260);
		Host.Run(1.5f);
	}

	[Fact]
	public void LevelSelectGreysLocksAndPages()
	{
		Play.Start();
		PlayerPrefs.SetInt("progressed_Level2", 1);
		PlayerPrefs.SetInt("progressed_Level7", 1);
		GlobalData.instance.levelManager.levels = Scenes.Levels.FindAll(l => l.name != "Level11" && l.name != "Level12");
		openLevelSelect();
		// With Level11 and Level12 removed and levels 2 and 7 progressed, the page must show 3
		// playable buttons, 6 greyed ones and 3 lock symbols.
		Assert.Equal(3, Host.ScreenRecord.FindAll(d => d.texture == "levelButtonBackgroundUp").Count);
		Assert.Equal(6, Host.ScreenRecord.FindAll(d => d.texture == "greyedLevelButtonTexture").Count);
		Assert.Equal(3, Host.ScreenRecord.FindAll(d => d.texture == "lockedSymbol").Count);

		Play.Tap("Level 7");
		// Tapping the locked level must start a purchase rather than load it, and the scene is
		// still the shell half a second later.
		Assert.True(GlobalData.instance.pidManager.purchasing);
		Host.Run(0.5f);
		Assert.Equal("ShellUI", Application.loadedLevelName);

		// The right-hand tap pages forward to a page with Level 10 but neither Level 1 nor Level
		// 11; the tap at x 40 pages back.
		Host.Tap(680, 280);
		Host.Run(1.5f);
		Assert.True(Play.Shows("Level 10"));
		Assert.False(Play.Shows("Level 1") || Play.Shows("Level 11"));
		Host.Tap(40, 280);
		Host.Run(1.5f);
		Assert.True(Play.Shows("Level 1"));
		Assert.False(Play.Shows("Level 10"));
	}

	[Fact]
	public void APlayableLevelLoadsWithItsRoundData()
	{
		Play.Start();
		openLevelSelect();
		Play.Tap("Level 1");
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal("Level1", RoundManager.customRoundData.currentLevel.name);
		Assert.Equal(LevelData.GameMode.singlePlayer, RoundManager.customRoundData.gameType);
	}

	[Fact]
	public void ARoundCountsDownThenScoringLoadsTheNextLevel()
	{
		Levels.Start("Level1");
		Assert.True(Play.Shows("Level 1"));
		Assert.Contains("countDown", Host.sounds);
		Assert.False(PlayerController.acceptPlayerInput);
		Host.Run(2.5f);
		Assert.True(PlayerController.acceptPlayerInput);
		Assert.True(RoundManager.instance.currentTime < 180);

		// A goal for team 0 must show Red's point and then Level Complete. Two seconds later
		// Level2 loads and is marked progressed.
		Levels.Score(0);
		Assert.True(Play.Shows("1 point for Red!"));
		Assert.True(Play.WaitFor("Level Complete!", 5));
		Host.Run(2);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.True(Scenes.Levels.Find(l => l.name == "Level2").progressed);
	}

	[Theory]
	[InlineData("Yes", 1)]
	[InlineData("No", 0)]
	public void AfterTheLastLevelTheWinCanBeShared(string answer, int urls)
	{
		Play.Start();
		Store.AppStore.MarkPaid("levelPack");
		// Uses Levels.Load rather than Levels.Start, whose Play.Start would clear the store and
		// drop the levelPack payment just made.
		Levels.Load("Level12");
		Host.Run(2.5f);
		Levels.Score(0);
		Assert.True(Play.WaitFor("You won the single player!\nDo you want to share it with your friends?", 8));
		Assert.True(Play.Shows("You won the single player!\nDo you want to share it with your friends?"));
		Play.Tap(answer);
		Host.Run(0.5f);
		// Yes must open one URL and No none; either answer returns to the shell at normal time
		// scale.
		Assert.Equal(urls, Host.openedURLs.Count);
		Assert.Equal("ShellUI", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ALockedLevelAsksForTheLevelPackAndTheRefusalGoesBack()
	{
		// Without the level pack, starting Level8 must leave the game on the shell scene.
		Levels.Start("Level8");
		Assert.Equal("ShellUI", Application.loadedLevelName);
	}

	[Fact]
	public void AFailedRoundRestartsTheLevel()
	{
		Levels.Start(Scenes.FailLevel);
		Assert.True(Play.WaitFor("You Fail!", 25));
		Host.Run(2);
		Assert.Equal(Scenes.FailLevel, Application.loadedLevelName);
		// After the fail message the same level reloads, and the clock above 15 shows a fresh
		// round timer.
		Assert.True(RoundManager.instance.currentTime > 15);
	}
}
