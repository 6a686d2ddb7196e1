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
		if (tutorialEntered) PlayerPrefs.SetInt("tutorialEntered", 1);
		Host.LoadScene(scene);
		Host.Frame();
	}

	static object getStatic(System.Type type, string name) { return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); }
	static void setStatic(System.Type type, string name, object value) { type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value); }

	/// <summary>The first drawn element with this text or texture name, or null.</summary>
	public static GUI.Drawn Find(string textOrTexture)
	{
		return Host.ScreenRecord.LastOrDefault(d => d.text == textOrTexture || d.texture == textOrTexture);
	}

	public static bool Shows(string textOrTexture) { return Find(textOrTexture) != null; }

	/// <summary>Taps the middle of what shows this text or texture.</summary>
	public static void Tap(string textOrTexture)
	{
		GUI.Drawn drawn = Find(textOrTexture);
		Assert.True(drawn != null, textOrTexture + " is not on the screen");
		Host.Tap(drawn.rect.center.x, drawn.rect.center.y);
	}
}
