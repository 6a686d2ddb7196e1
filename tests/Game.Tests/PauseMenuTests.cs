/*
 * Checks the in-level pause menu by driving the host with taps and timed runs, then reading the
 * recorded screen, the round clock and static flags. Most tests open the menu with openMenu or
 * repeat its steps by hand, so each menu action starts from a paused Level1 after its countdown.
 */
using UnityEngine;
using Xunit;

public class PauseMenuTests
{
	/// <summary>
	/// Starts the level and runs three seconds so the countdown is over. It then taps the pause
	/// button's spot and waits a second for the menu to open.
	/// </summary>
	static void openMenu(string level = "Level1")
	{
		Levels.Start(level);
		Host.Run(3);
		Host.Tap(30, 240);
		Host.Run(1);
	}

	[Fact]
	public void AnEdgeSwipeRevealsThePauseButtonWhichPausesUntilClosed()
	{
		Levels.Start("Level1");
		Host.Run(3);
		Assert.False(Play.Shows("background"));
		// The pointer goes down near the left edge and moves right over separate frames, so the
		// input arrives as a drag rather than a tap.
		Host.PointerDown(10, 240);
		Host.Frame();
		Host.PointerMove(300, 250);
		Host.Frame();
		Host.PointerUp();
		Host.Run(0.5f);
		Assert.True(Play.Shows("background"));
		// Three more seconds with no input must hide the revealed button again.
		Host.Run(3);
		Assert.False(Play.Shows("background"));

		Host.Tap(30, 240);
		Host.Run(1);
		float clock = RoundManager.instance.currentTime;
		// Pausing must drop timeScale near zero, set paused and turn multi-touch off, all at once.
		Assert.True(Time.timeScale < 0.001f && RoundManager.instance.paused && !MultiTouchManager.enabledMultiTouch);
		Assert.False(Play.Shows("windowTexture"));
		// A second of host time while paused must leave the round clock unchanged.
		Host.Run(1);
		Assert.Equal(clock, RoundManager.instance.currentTime);

		Host.Tap(230, 240);
		Host.Run(1);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Shows("windowTexture"));
		// After resuming, the clock must be lower than when paused, so it counts down again.
		Assert.True(RoundManager.instance.currentTime < clock);
	}

	[Fact]
	public void RestartReloadsTheLevelOrGoesHomeWithoutRounds()
	{
		openMenu();
		RoundManager before = RoundManager.instance;
		Host.Tap(60, 60);
		Host.Run(0.1f);
		Assert.Equal("Level1", Application.loadedLevelName);
		// Unity's == reports a destroyed object as null, so this shows the reload destroyed the
		// old RoundManager.
		Assert.True(before == null);

		// With no rounds left, the same restart tap must go to the shell scene instead.
		PlayerPrefs.SetInt("availableRounds", 0);
		Host.Run(3);
		Host.Tap(30, 240);
		Host.Run(1);
		Host.Tap(60, 60);
		Assert.Equal("ShellUI", Application.loadedLevelName);
	}

	[Fact]
	public void SoundHelpTutorialAndQuit()
	{
		openMenu();
		Host.Tap(60, 180);
		Assert.True(SoundManager.muted);
		Assert.True(Play.Shows("soundOffUpTexture"));
		string help = "-Touch location to shoot rope there.\n-Hold to hang on to rope\n-Slide finger to swing.\n-Release touch to release rope.\n-Repeat steps 1-4!";
		Assert.True(Play.Find(help).rect.x < 0);
		Host.Tap(60, 300);
		Host.Run(1);
		// The help text starts off-screen and must sit at x 259 one second after the help tap.
		Assert.Equal(259, Play.Find(help).rect.x, 0);
		Play.Tap("Go To Tutorial");
		Assert.Equal("Tutorial1", Application.loadedLevelName);
		Assert.Equal(LevelData.GameMode.tutorial, RoundManager.customRoundData.gameType);

		openMenu();
		Host.Tap(60, 420);
		Assert.Equal("ShellUI", Application.loadedLevelName);
	}

	[Fact]
	public void SkipLevelUsesASkipAndLoadsTheNextLevel()
	{
		openMenu();
		Assert.True(Play.Shows("(3 Remaining)"));
		Play.Tap("Skip Level");
		Assert.Equal(2, LevelManager.skipsAvailible);
		Assert.True(Play.WaitFor("Level Complete!", 2));
		Host.Run(2);
		Assert.Equal("Level2", Application.loadedLevelName);

		Host.Run(3);
		Host.Tap(30, 240);
		Host.Run(1);
		Assert.True(Play.Shows("(2 Remaining)"));
		// Once Level3 is progressed, the next second must move Skip Level below y 400.
		PlayerPrefs.SetInt("progressed_Level3", 1);
		Host.Run(1);
		Assert.True(Play.Find("Skip Level").rect.y > 400);
	}
}
