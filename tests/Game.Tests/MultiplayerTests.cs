/*
 * Walks the multiplayer setup screens and plays short rounds, checking the screen record, round
 * data and scores. toCharacterSelect taps through mode, level and time, pausing after each slide.
 * The round tests start a level through Levels.Start or Levels.Load and force goals with
 * Levels.Score. Purchases go through once Store.AppStore.MarkPaid has marked the product, and
 * PlayerPrefs counters set before a level decide which ad comes at the end of a round.
 */
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
	/// <summary>Main menu, Multiplayer, two-player mode, the first level, 3 minutes.</summary>
	static void toCharacterSelect()
	{
		Play.Start();
		Host.Run(2);
		Host.Tap(360, 325);
		Host.Run(1.5f);
		Host.Tap(230, 194);
		Host.Run(1.5f);
		Host.Tap(193, 172);
		Host.Run(1.5f);
		Host.Tap(360, 235);
		Host.Run(1.5f);
	}

	/// <summary>
	/// Labels at y 14 form the setup screens' top bar; cell picks among them in draw order, so 0 is
	/// the mode, 1 the level and 2 the time.
	/// </summary>
	static string topBar(int cell) { return Host.ScreenRecord.FindAll(d => d.kind == "Label" && d.rect.y == 14)[cell].text; }

	[Fact]
	public void SetupStepsThroughModeLevelTimeAndBack()
	{
		Play.Start();
		Host.Run(2);
		Host.Tap(360, 325);
		Host.Run(1.5f);
		Assert.Equal("Mode", topBar(0));
		Host.Tap(230, 361);
		Host.Run(1.5f);
		Assert.True(UIBase.getUIType<MPPGModeUI>().visible);

		Host.Tap(490, 194);
		Host.Run(1.5f);
		Assert.Equal("4 Player Teams", topBar(0));
		Assert.Equal("Level", topBar(1));
		Assert.True(Play.Shows("Fortress") && Play.Shows("Coming Soon!"));
		// Each locked level is expected to draw Coming Soon! twice, so 14 records mean 7 levels.
		Assert.Equal(7, Host.ScreenRecord.FindAll(d => d.text == "Coming Soon!").Count / 2);
		// Canyon starts a purchase instead of being chosen, so the level cell still reads Level
		// afterwards.
		Play.Tap("Canyon");
		Assert.True(GlobalData.instance.pidManager.purchasing);
		Host.Run(0.5f);
		Assert.Equal("Level", topBar(1));

		Play.Tap("upTexture");
		Host.Run(1.5f);
		Assert.True(UIBase.getUIType<MPPGModeUI>().visible);
		Host.Tap(230, 194);
		Host.Run(1.5f);
		Play.Tap("Arena");
		Host.Run(1.5f);
		Assert.Equal("Arena", topBar(1));
		Assert.Equal("Time", topBar(2));
		Play.Tap("10 Minutes");
		Host.Run(1.5f);
		Assert.Equal("10 minutes", topBar(2));
		Assert.Equal(600, RoundManager.customRoundData.roundTime);
		Assert.True(Play.Shows("Ready"));

		// Three backs step from Ready through time and level to mode; the fourth leaves for the
		// main menu, whose button is back at x 250.
		for (int step = 0; step < 3; step++)
		{
			Play.Tap("upTexture");
			Host.Run(1.5f);
		}
		Assert.True(UIBase.getUIType<MPPGModeUI>().visible);
		Play.Tap("upTexture");
		Host.Run(1.5f);
		Assert.True(UIBase.getUIType<MPPGModeUI>() == null);
		Assert.Equal(250, Play.Find("singlePlayerUp").rect.x, 0);
	}

	[Fact]
	public void CharacterSelectCyclesLocksReadiesAndLaunches()
	{
		toCharacterSelect();
		// x 190 is the left seat's column and 530 the right seat's.
		Assert.Equal(190, Host.ScreenRecord.Find(d => d.text == "The striker.").rect.x, 0);
		Assert.Equal(530, Play.Find("Striker").rect.x, 0);
		string[] cycle = { "Brute", "Speedster", "Heavy", "Striker" };
		foreach (string name in cycle)
		{
			// Each tap at (330, 280) steps the left seat forward through the four characters and
			// wraps back to Striker; the name label at y 208 left of x 360 belongs to that seat.
			Host.Tap(330, 280);
			Host.Run(0.5f);
			Assert.Equal(name, Host.ScreenRecord.Find(d => d.rect.x < 360 && d.kind == "Label" && d.rect.y == 208).text);
		}
		// (50, 280) steps the other way onto a locked character; pressing Unlock starts a purchase
		// on the press alone, before release.
		Host.Tap(50, 280);
		Host.Run(0.5f);
		Assert.True(Play.Shows("lockedTexture") && Play.Shows("Unlock"));
		Host.PointerDown(190, 357);
		Host.Frame();
		Assert.True(GlobalData.instance.pidManager.purchasing);
		Host.PointerUp();
		Host.Run(0.5f);
		Assert.True(Play.Shows("lockedTexture"));
		Store.AppStore.MarkPaid("characterPack");
		// After MarkPaid a single frame clears the lock with no new tap; the next tap returns to
		// Striker, so both seats end as striker.
		Host.Frame();
		Assert.False(Play.Shows("lockedTexture"));
		Host.Tap(330, 280);
		Host.Run(0.5f);

		Host.Tap(190, 357);
		Host.Run(0.5f);
		Assert.True(Play.Shows("Ready!") && Play.Shows("Unready"));
		Host.Tap(530, 357);
		Host.Run(0.5f);
		// With both seats ready, the game asks for confirmation; No clears the ready state.
		Assert.True(Play.Shows("Are you ready to go?\n(10 rounds remiaing)"));
		Play.Tap("No");
		Host.Run(0.5f);
		Assert.False(Play.Shows("Ready!"));

		Host.Tap(190, 357);
		Host.Tap(530, 357);
		Host.Run(0.5f);
		Play.Tap("Yes");
		Assert.True(Play.WaitFor("Game Time!", 1));
		Host.Run(1.5f);
		Assert.Equal("Arena1", Application.loadedLevelName);
		Assert.Equal(new[] { PlayerTypeHolder.PlayerTypes.striker, PlayerTypeHolder.PlayerTypes.striker }, RoundManager.customRoundData.playerTypes);
	}

	[Fact]
	public void ARoundSplitsTheScreenCountsDownAndScores()
	{
		Levels.Start("Arena1", PlayerTypeHolder.PlayerTypes.brute, PlayerTypeHolder.PlayerTypes.striker);
		// Starting a level spends one round: 10 becomes 9 here, and 2 becomes 1 in the last-round
		// test.
		Assert.Equal(9, LevelManager.availableRounds);
		PlayerDesignator first = PlayerDesignator.getPlayerByID(0), second = PlayerDesignator.getPlayerByID(1);
		Assert.Equal("brute(Clone)", first.spawnedPlayer.name);
		Assert.Equal(PlayerCamera.CameraScreenPlacement.left, first.playerCamera.cameraScreenPlacement);
		Assert.Equal(PlayerCamera.CameraScreenPlacement.right, second.playerCamera.cameraScreenPlacement);
		// Team 1 is blue: the second seat wears blue, and a goal scored for 1 announces Blue.
		Assert.Equal(Color.blue, second.playerController.jerseyPieces[0].material.color);
		Assert.Equal(2, Host.ScreenRecord.FindAll(d => d.texture == "windowTexture").Count);
		foreach (string count in new[] { "3", "2", "1", "Swing!" }) Assert.True(Play.WaitFor(count, 1), count);

		Levels.Score(1);
		Assert.InRange(Vector3.Distance(BallObject.instance.transform.position, new Vector3(0, 4, 0)), 0, 0.5f);
		Assert.True(Play.WaitFor("1 point for Blue!", 1));
		Assert.Equal(Color.blue, Play.Find("1 point for Blue!").color);
		Assert.Equal(1, RoundManager.instance.getTeamScore(1));
		Assert.Single(Host.ScreenRecord.FindAll(d => d.text == "1" && d.color == Color.blue));
		Assert.Null(GUI.skin.label.font);
	}

	[Fact]
	public void EverySeatsScoreAndClockAreDrawnInItsOwnWindow()
	{
		Levels.Start("Team1");
		Host.Run(1);
		System.Collections.Generic.List<GUI.Drawn> screen = Host.ScreenRecord;
		Assert.Equal(4, screen.FindAll(d => d.texture == "windowTexture").Count);
		// The four records after each window must lie within its x span, so each seat's score and
		// clock are drawn inside its own window.
		for (int i = 0; i < screen.Count; i++)
			if (screen[i].texture == "windowTexture")
				for (int label = i + 1; label <= i + 4; label++)
					Assert.InRange(screen[label].rect.x, screen[i].rect.xMin, screen[i].rect.xMax);
	}

	[Fact]
	public void ABallRolledAlongTheFloorIntoAGoalScoresForItsTeam()
	{
		Levels.Start("Arena1");
		Host.Run(4);
		// Placed at (-20, -10, 0) and sent along -x, the ball reaches the goal that scores for
		// Blue.
		BallObject.instance.transform.position = new Vector3(-20, -10, 0);
		BallObject.instance.rigidbody.velocity = new Vector3(-10, 0, 0);
		Assert.True(Play.WaitFor("1 point for Blue!", 1));
		Assert.Equal(1, RoundManager.instance.getTeamScore(1));
	}

	[Fact]
	public void ATieGoesToOvertimeAndTheEndScreenOffersShareRetryAndMenu()
	{
		Levels.Start("Arena1");
		// With no goal in the first 65 seconds the round ties into overtime, which plays its own
		// music and gives a clock above 25.
		Assert.True(Play.WaitFor("Overtime!", 65));
		Assert.Contains("overTimeMusic", Host.sounds);
		Assert.True(RoundManager.instance.currentTime > 25);
		Play.RandomAtTop();
		Levels.Score(0);
		Assert.True(Play.WaitFor("Red Team Wins!", 35));
		Host.Run(1);
		Assert.True(Play.Shows("Team Red: 1") && Play.Shows("Team Blue: 0"));
		Assert.True(Play.Shows("Red won (scoreClose)\nFinal Score: 1 : 0"));
		Play.Tap("Share");
		// The share URL carries the end text percent-encoded: spaces as %20, the line break as %0A
		// and colons as %3A.
		Assert.Contains("p[title]=Red%20won%20(scoreClose)%0AFinal%20Score%3A%201%20%3A%200", Host.openedURLs[0]);
		Play.Tap("Retry");
		Host.Run(0.1f);
		Assert.Equal(0, RoundManager.instance.getTeamScore(0));
		Host.Run(4);
		Levels.Score(0);
		Assert.True(Play.WaitFor("Red Team Wins!", 65));
		Host.Run(1);
		Play.Tap("Main Menu");
		Assert.Equal("ShellUI", Application.loadedLevelName);
	}

	[Fact]
	public void TheLastRoundOffersMoreRoundsBeforeTheEndScreen()
	{
		Play.Start();
		PlayerPrefs.SetInt("availableRounds", 2);
		Levels.Load("Arena1");
		Assert.Equal(1, LevelManager.availableRounds);
		Host.Run(4);
		Levels.Score(0);
		Host.Run(62);
		Assert.Equal(LoadingUI.LoadingUIState.ad, LoadingUI.instance.loadingUIState);
		Assert.True(Play.Shows("moreRoundsAd1") || Play.Shows("moreRoundsAd2"));
		Assert.False(UIBase.getUIType<EndGameUI>().visible);
		Store.AppStore.MarkPaid("moreRounds");
		Host.Tap(360, 240);
		Host.Run(1);
		// 11 is the one round left plus the ten bought, and the end screen follows once the ad
		// closes.
		Assert.Equal(11, LevelManager.availableRounds);
		Assert.True(UIBase.getUIType<EndGameUI>().visible);
	}

	[Fact]
	public void EveryFifthRoundEndShowsARandomAdFirst()
	{
		Play.Start();
		// With 4 ends already counted, this one is the fifth, so an ad comes first, though not one
		// of the more-rounds ads.
		PlayerPrefs.SetInt("roundEndCount", 4);
		Levels.Load("Arena1");
		Host.Run(4);
		Levels.Score(0);
		Host.Run(62);
		Assert.Equal(LoadingUI.LoadingUIState.ad, LoadingUI.instance.loadingUIState);
		Assert.False(Play.Shows("moreRoundsAd1") || Play.Shows("moreRoundsAd2"));
		Play.Tap("xButtonUp");
		Host.Run(1);
		Assert.True(UIBase.getUIType<EndGameUI>().visible);
	}
}
