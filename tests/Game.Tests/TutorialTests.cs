/*
 * Plays the tutorial lessons, checking that play stays frozen while each lesson's dialogs show.
 * Dialogs are closed by tapping one fixed spot. Single lessons then have their hold, swing,
 * scoring and skip steps driven and checked. Levels.Tutorial starts each lesson with tutorial
 * round data and no current level.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Theory]
	[InlineData("Tutorial1", "Lesson 1: Touch Where\nYou Want To Go.", 1)]
	[InlineData("Tutorial2", "Lesson 2: Moving.", 3)]
	[InlineData("Tutorial3", "Lesson 3: Swinging!", 3)]
	[InlineData("Tutorial6", "Lesson 4: Going Places!", 2)]
	[InlineData("Tutorial4", "Goal Time!", 3)]
	public void EachLessonWalksThroughItsStepsWhilePlayIsFrozen(string scene, string first, int steps)
	{
		Levels.Tutorial(scene);
		Assert.True(Play.Shows(first));
		// Each dialog step must keep timeScale near zero with the loading screen in areYouSure.
		// After the last step it must be off and time back at 1.
		for (int step = 0; step < steps; step++)
		{
			Assert.True(Time.timeScale < 0.001f);
			Assert.Equal(LoadingUI.LoadingUIState.areYouSure, LoadingUI.instance.loadingUIState);
			Host.Tap(360, 340);
			Host.Run(0.2f);
		}
		Assert.Equal(LoadingUI.LoadingUIState.off, LoadingUI.instance.loadingUIState);
		Assert.Equal(1, Time.timeScale);
	}

	/// <summary>
	/// Taps through the given number of dialogs, then runs three seconds so the lesson is in play
	/// before the test acts.
	/// </summary>
	static void closeDialogs(int steps)
	{
		for (int step = 0; step < steps; step++)
		{
			Host.Tap(360, 340);
			Host.Run(0.2f);
		}
		Host.Run(3);
	}

	[Fact]
	public void HoldingTellsTheSecondLessonToLetGo()
	{
		Levels.Tutorial("Tutorial2");
		closeDialogs(3);
		Assert.True(Play.Shows("Touch and Hold Here!"));
		Host.Touch(1, 600, 150);
		// Three seconds into the hold, the let-go prompt must still be hidden; it must appear
		// within the next 1.5 seconds.
		Host.Run(3);
		Assert.False(Play.Shows("Now Let Go!"));
		Host.Run(1.5f);
		Assert.True(Play.Shows("Now Let Go!"));
		Host.Release(1);
		Host.Frame();
		Assert.True(UIBase.getUIType<Tutorial2UI>().visible);
	}

	[Fact]
	public void TheSwingLessonsCircleSweepsWhileHeld()
	{
		Levels.Tutorial("Tutorial3");
		closeDialogs(3);
		Assert.True(Play.Shows("Hold Here"));
		Host.Touch(1, 360, 100);
		Host.Run(0.5f);
		// Records the circle's x half a second into the hold; another half second later it must
		// lie further right.
		float x = Host.ScreenRecord.Find(d => d.texture == "circle").rect.x;
		Host.Run(0.5f);
		Assert.True(Play.Shows("Slide Touch Left & Right To Swing!"));
		Assert.True(Host.ScreenRecord.Find(d => d.texture == "circle").rect.x > x);
	}

	[Fact]
	public void TheGoingPlacesLessonHidesForTheFirstThreeSecondsOfAHold()
	{
		Levels.Tutorial("Tutorial6");
		closeDialogs(2);
		Assert.True(Play.Shows("Touch and Hold HERE."));
		Host.Touch(1, 580, 260);
		Host.Run(1);
		// One second into the hold the lesson UI must be hidden; by 3.5 seconds it is back with
		// its Let Go prompt.
		Assert.False(UIBase.getUIType<Tutorial6UI>().visible);
		Host.Run(2.5f);
		Assert.True(UIBase.getUIType<Tutorial6UI>().visible);
		Assert.True(Play.Shows("Let Go!"));
	}

	[Fact]
	public void ALessonsGoalLeadsToTheNextLessonAndTheLastBackHome()
	{
		Levels.Tutorial("Tutorial6");
		closeDialogs(2);
		// Scoring in Tutorial6 must lead to Tutorial4, and scoring there returns to the shell.
		Levels.Score(0);
		Assert.True(Play.WaitFor("Well Done!", 5));
		Host.Run(2);
		Assert.Equal("Tutorial4", Application.loadedLevelName);

		closeDialogs(3);
		Levels.Score(0);
		Assert.True(Play.WaitFor("GOAL!", 2));
		Host.Run(2);
		Assert.Equal("ShellUI", Application.loadedLevelName);
	}

	[Fact]
	public void TheSkipButtonAppearsAfterThreeFailsAndSkips()
	{
		Levels.Tutorial("Tutorial4");
		closeDialogs(3);
		Assert.False(Play.Shows("Skip"));
		// Two minutes without play must bring up the Skip button, and tapping it must return to
		// the shell.
		Host.Run(120);
		Assert.True(Play.WaitFor("Skip", 2));
		Host.Run(1);
		Play.Tap("Skip");
		Assert.Equal("ShellUI", Application.loadedLevelName);
	}
}
