using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the host, as the example does, from a clean slate.</summary>
public static class Play
{
	static Play() { Scenes.Register(); }

	public static void Start(string scene = "ShellUI", bool tutorialEntered = true)
	{
		Host.Reset();
		Store.AppStore.Clear();
		// What a fresh start of the game would have: the game's static state at its initial values.
		setStatic(typeof(RoundManager), "_customRoundData", null);
		((System.Collections.IDictionary)getStatic(typeof(MultiTouchManager), "touches")).Clear();
		setStatic(typeof(MultiTouchManager), "touchUpdate", null);
		((System.Collections.IDictionary)getStatic(typeof(TutorialSkipButton), "failCount")).Clear();
		MultiTouchManager.enabledMultiTouch = true;
		PlayerController.acceptPlayerInput = true;
		LoadingUI.loadingClosedResponse = null;
		setStatic(typeof(UnityEngine.Random), "generator", new System.Random());
		if (tutorialEntered) PlayerPrefs.SetInt("tutorialEntered", 1);
		Host.LoadScene(scene);
		Host.Frame();
	}

	/// <summary>From now on Random.value is 1 and Random.Range gives its top, as Unity may.</summary>
	public static void RandomAtTop() { setStatic(typeof(UnityEngine.Random), "generator", new Top()); }
	class Top : System.Random { public override int Next(int min, int max) { return max <= min ? min : max - 1; } }

	static object getStatic(System.Type type, string name) { return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); }
	static void setStatic(System.Type type, string name, object value) { type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value); }

	/// <summary>The first drawn element with this text or texture name, or null.</summary>
	public static GUI.Drawn Find(string textOrTexture)
	{
		return Host.ScreenRecord.LastOrDefault(d => d.text == textOrTexture || d.texture == textOrTexture);
	}

	public static bool Shows(string textOrTexture) { return Find(textOrTexture) != null; }

	/// <summary>Runs frames until the text or texture shows, for at most the given seconds.</summary>
	public static bool WaitFor(string textOrTexture, float seconds)
	{
		for (float t = 0; t < seconds && !Shows(textOrTexture); t += 1 / 60f) Host.Frame();
		return Shows(textOrTexture);
	}

	/// <summary>Taps the middle of what shows this text or texture.</summary>
	public static void Tap(string textOrTexture)
	{
		GUI.Drawn drawn = Find(textOrTexture);
		Assert.True(drawn != null, textOrTexture + " is not on the screen");
		Host.Tap(drawn.rect.center.x, drawn.rect.center.y);
	}
}

public static class Levels
{
	/// <summary>Starts a level the way its select screen does: round data first, then the load.</summary>
	public static void Start(string name, params PlayerTypeHolder.PlayerTypes[] playerTypes)
	{
		Play.Start();
		Load(name, playerTypes);
	}

	public static void Load(string name, params PlayerTypeHolder.PlayerTypes[] playerTypes)
	{
		LevelData level = Scenes.Levels.Find(l => l.name == name);
		RoundManager.customRoundData.currentLevel = level;
		RoundManager.customRoundData.gameType = level.gameType;
		RoundManager.customRoundData.roundTime = 60;
		RoundManager.customRoundData.playerTypes = playerTypes.Length > 0 ? playerTypes : null;
		Host.LoadScene(name);
		Host.Run(0.1f);
	}

	/// <summary>Starts a lesson the way the main menu does.</summary>
	public static void Tutorial(string name)
	{
		Play.Start();
		RoundManager.customRoundData.gameType = LevelData.GameMode.tutorial;
		RoundManager.customRoundData.currentLevel = null;
		Host.LoadScene(name);
		Host.Run(0.1f);
	}

	/// <summary>Puts the ball into the goal that scores for the team.</summary>
	public static void Score(int team)
	{
		foreach (GoalObject goal in GoalObject.enumerable)
			if (goal.pointGoesTo == team) BallObject.instance.transform.position = goal.transform.position;
		Host.Run(0.1f);
	}
}
