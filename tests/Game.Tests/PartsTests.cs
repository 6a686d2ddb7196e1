/*
 * Exercises single game parts: the debug level picker, pointer hover, dialogs and popups, touch
 * gestures, sound, sharing, the loading screen and effects. Each test starts a scene, drives it
 * with taps, touches or direct calls, and checks the recorded screen, callbacks or object state.
 * Non-public fields are read by reflection where a test needs internal state, and destroyed
 * objects are checked with == so that Object's equality decides.
 */
using Object = UnityEngine.Object;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PartsTests
{
	[Fact]
	public void TheDebugPickerLoadsALevelThenHidesUntilManyTouches()
	{
		Play.Start("TempLevelSelect");
		string[] labels = { "1 player simple", "2 player simple", "4 player simple", "1 player complex", "2 player complex", "4 player complex" };
		foreach (string label in labels) Assert.True(Play.Shows(label), label);
		Play.Tap("4 player complex");
		Host.Run(0.5f);
		Assert.Equal("4Complex", Application.loadedLevelName);
		Assert.False(Play.Shows("1 player simple"));
		// Seven touches held at once, 30 pixels apart, bring the hidden picker back.
		for (int finger = 0; finger < 7; finger++) Host.Touch(finger, 400 + finger * 30, 400);
		Host.Frame();
		Assert.True(Play.Shows("1 player simple"));
	}

	[Fact]
	public void HoveringFlickersTheNearestObjectUnderThePointer()
	{
		Levels.Start("Level1");
		Host.Run(1);
		Host.PointerMove(360, 240);
		Host.Frame();
		PlayerController pc = PlayerDesignator.getPlayerByID(0).playerController;
		Assert.True(GameUtilities.mouseOverAlphaObject == pc.gameObject);
		Color color = pc.jerseyPieces[0].material.color;
		// While hovered, the jersey turns a grey of at least 0.5, equal in all three channels.
		Assert.True(color.r == color.g && color.g == color.b && color.r >= 0.5f);
		Assert.True(Play.Shows("Triple Tap To EXPLODE!"));
	}

	[Fact]
	public void TheConfirmationDialogRunsItsButtonAndQueuesTheNextCall()
	{
		Play.Start();
		AreYouSure dialog = UIBase.getUIType<AreYouSure>();
		List<string> ran = new List<string>();
		dialog.callIn("Sure?", "Really.", () => ran.Add("yes"), () => ran.Add("no"));
		Host.Run(1);
		Assert.True(Play.Shows("Sure?") && Play.Shows("Really.") && Play.Shows("No"));
		// A second call while the first dialog is up does not replace it on the next frame, but it
		// shows within a second.
		dialog.callIn("Second", "Next one.", new[] { "A", "B", "C" }, new AreYouSure.areYouSureButtonActions[] { null, () => ran.Add("b"), null });
		Host.Frame();
		Assert.True(Play.Shows("Sure?"));
		Host.Run(1);
		Assert.True(Play.Shows("Second"));
		Play.Tap("B");
		// Only B's action ran: A and C carry null actions, and neither of the first dialog's
		// actions ran when it gave way.
		Assert.Equal(new[] { "b" }, ran);
		Host.Run(1);
		Assert.False(dialog.visible);
		// One label with no actions: the mismatched call is never shown.
		dialog.callIn("Broken", "Labels and actions differ.", new[] { "A" }, new AreYouSure.areYouSureButtonActions[0]);
		Host.Run(1);
		Assert.False(Play.Shows("Broken") || Play.Shows("A"));
	}

	[Fact]
	public void PopupsShowOneAtATimeAndCallBackInOrder()
	{
		Play.Start();
		PopupText popup = UIBase.getUIType<PopupText>();
		List<string> called = new List<string>();
		popup.callIn(PopupData.create("First", Color.white, 1, () => called.Add("first")));
		popup.callIn(PopupData.create("Second", Color.red, 1, () => called.Add("second")));
		Host.Run(0.5f);
		Assert.True(Play.Shows("First"));
		Assert.False(Play.Shows("Second"));
		// First's callback has run by the time Second appears, and Second's runs within two more
		// seconds, after which the popup hides.
		Assert.True(Play.WaitFor("Second", 2));
		Assert.Equal(new[] { "first" }, called);
		Host.Run(2);
		Assert.Equal(new[] { "first", "second" }, called);
		Assert.False(popup.visible);
	}

	[Fact]
	public void TouchesBecomeTapsDragsHoldsMultiTapsAndPinches()
	{
		Play.Start();
		List<string> seen = new List<string>();
		MultiTouchManager.newTouchDel tap = t => seen.Add("tap"), drag = t => seen.Add("drag"), hold = t => seen.Add("hold");
		MultiTouchManager.multiTapDel multi = touches => seen.Add("multi" + touches.Length);
		MultiTouchManager.pinchDel pinch = (a, b) => seen.Add("pinch");
		// The events are static, so the handlers are removed in finally to keep them from firing
		// in later tests.
		MultiTouchManager.tapEvent += tap;
		MultiTouchManager.dragEvent += drag;
		MultiTouchManager.holdEvent += hold;
		MultiTouchManager.multiTouchEvent += multi;
		MultiTouchManager.pinchEvent += pinch;
		try
		{
			Host.Touch(1, 100, 100);
			Host.Frame();
			Host.Release(1);
			Host.Run(0.1f);
			Assert.Equal(new[] { "tap" }, seen);
			seen.Clear();
			Host.Touch(2, 130, 100);
			Host.Frame();
			Host.Release(2);
			Host.Frame();
			Host.Touch(3, 160, 100);
			Host.Frame();
			Host.Release(3);
			Host.Run(1);
			// Taps at 130 and 160 follow close on the earlier ones and raise multi2 then multi3
			// ahead of each tap, the count growing by one each time.
			Assert.Equal(new[] { "multi2", "tap", "multi3", "tap" }, seen);
			seen.Clear();
			Host.Touch(4, 600, 100);
			Host.Frame();
			Host.Release(4);
			Host.Run(1);
			// A tap 500 pixels away after a second's pause is a plain tap again.
			Assert.Equal(new[] { "tap" }, seen);
			seen.Clear();

			Host.Touch(5, 100, 300);
			Host.Frame();
			Host.Touch(5, 200, 300);
			Host.Frame();
			Host.Run(0.5f);
			Host.Touch(6, 600, 300);
			Host.Run(0.5f);
			Host.Release(5);
			Host.Release(6);
			Host.Run(0.5f);
			// Moving finger 5 by 100 pixels makes a drag, adding finger 6 makes a pinch, and
			// keeping both down makes a hold.
			Assert.Equal(new[] { "drag", "pinch", "hold" }, seen);
			seen.Clear();

			Host.Touch(8, 300, 200);
			Host.Touch(9, 320, 200);
			Host.Frame();
			// Two fingers down in the same frame raise multi2 and pinch together.
			Assert.Equal(new[] { "multi2", "pinch" }, seen);
			Host.Release(8);
			Host.Release(9);
			Host.Run(0.5f);
			seen.Clear();

			// With multi-touch off, not even a plain tap is raised.
			MultiTouchManager.enabledMultiTouch = false;
			Host.Touch(7, 100, 100);
			Host.Frame();
			Host.Release(7);
			Host.Run(0.5f);
			Assert.Empty(seen);
		}
		finally
		{
			MultiTouchManager.tapEvent -= tap;
			MultiTouchManager.dragEvent -= drag;
			MultiTouchManager.holdEvent -= hold;
			MultiTouchManager.multiTouchEvent -= multi;
			MultiTouchManager.pinchEvent -= pinch;
		}
	}

	[Fact]
	public void SoundsWaitOutTheirBufferAndStopWhenMuted()
	{
		Levels.Start("Level1");
		AudioSource music = (AudioSource)typeof(SoundManager).GetField("persistantMusicMaker", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Assert.Equal("inGameMusic", music.clip.name);
		Host.sounds.Clear();
		SoundManager.instance.playAudio(SoundManager.SoundTypes.goal, 1, 1);
		SoundManager.instance.playAudio(SoundManager.SoundTypes.goal, 1, 1);
		Host.Run(1.1f);
		SoundManager.instance.playAudio(SoundManager.SoundTypes.goal, 1, 1);
		// The second goal, still within the buffer, is dropped; after 1.1 s a third plays, so two
		// are recorded.
		Assert.Equal(new[] { "goal", "goal" }, Host.sounds.FindAll(s => s == "goal"));
		SoundManager.muted = true;
		SoundManager.instance.playAudio(SoundManager.SoundTypes.explode);
		Assert.DoesNotContain("explode", Host.sounds);
		Assert.True(music.mute);
		Host.LoadScene("ShellUI");
		Host.Run(0.5f);
		Assert.Equal("mainMenuMusic", music.clip.name);
	}

	[Fact]
	public void TheShareActionEscapesItsTextAndOpensTheURL()
	{
		Play.Start();
		bool followed = false;
		// fbShareAction returns an action, invoked here at once; it runs the callback and records
		// the opened URL.
		URLManager.fbShareAction("A title", "Some summary", "my image.png", () => followed = true)();
		Assert.True(followed);
		string url = Host.openedURLs[0];
		Assert.Contains("p[title]=A%20title", url);
		Assert.Contains("p[summary]=Some%20summary", url);
		// The image name is escaped inside a longer path, with the space as %20 and the slash as
		// %2F.
		Assert.Contains("SwingStriker%2Fmy%20image.png", url);
	}

	[Fact]
	public void TheLoadingScreenTurnsItsEmblemAndClosesAfterATenthOfASecond()
	{
		Levels.Start("Level1");
		Host.Run(3);
		int responses = 0;
		// Setting the state directly brings up the loading screen, which pauses the round, blocks
		// all input and turns off player input.
		LoadingUI.instance.loadingUIState = LoadingUI.LoadingUIState.loading;
		Host.Run(0.5f);
		Assert.True(Play.Shows("loadingEmblem"));
		Assert.Contains(Host.ScreenRecord, d => d.text != null && d.text.StartsWith("Loading"));
		Assert.True(RoundManager.instance.paused && UIManager.instance.blockAllInput && !PlayerController.acceptPlayerInput);

		// Go opens a second dialog from inside the first one's action.
		LoadingUI.instance.callInAreYouSure("One", new[] { new ButtonTextActionPair("Go", () => LoadingUI.instance.callInAreYouSure("Two", new ButtonTextActionPair[] { new ButtonTextActionPair("Done", null) })) });
		Host.Frame();
		Play.Tap("Go");
		Assert.True(Play.Shows("Two"));
		LoadingUI.loadingClosedResponse = () => responses++;
		Play.Tap("Done");
		Host.Run(0.5f);
		// Closing runs loadingClosedResponse once and restores the time scale, input and
		// multi-touch.
		Assert.Equal(1, responses);
		Assert.Equal(1, Time.timeScale);
		Assert.True(!RoundManager.instance.paused && !UIManager.instance.blockAllInput && PlayerController.acceptPlayerInput && MultiTouchManager.enabledMultiTouch);
	}

	[Fact]
	public void EffectsPushSmokeAndRemoveThemselves()
	{
		Levels.Start("Level1");
		Host.Run(3);
		PlayerController pc = PlayerDesignator.getPlayerByID(0).playerController;
		// An explosion one unit left of the ball pushes it along +x at 50 to 61 and spawns 7 to 9
		// smoke puffs, held in a non-public field that is read by reflection.
		GameObject explosion = (GameObject)Object.Instantiate(pc.GetComponent<EffectOnSuicide>().spawnedEffect, BallObject.instance.transform.position + Vector3.left, Quaternion.identity);
		Host.Frame();
		IDictionary<GameObject, float> puffs = (IDictionary<GameObject, float>)typeof(ExploderExplosion).GetField("childEffects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(explosion.GetComponent<ExploderExplosion>());
		Assert.InRange(puffs.Count, 7, 9);
		GameObject puff = new List<GameObject>(puffs.Keys)[0];
		Assert.True(BallObject.instance.rigidbody.velocity.x > 0);
		Assert.InRange(BallObject.instance.rigidbody.velocity.magnitude, 50, 61);
		Host.Run(2.5f);
		Assert.True(explosion == null);
		Assert.True(puff == null);

		GameObject blood = (GameObject)Object.Instantiate(pc.GetComponent<Bloodsploder>().bloodsplosion);
		EffectDestroyer timed = ((GameObject)Object.Instantiate(pc.GetComponent<Bloodsploder>().bloodsplosion)).GetComponent<EffectDestroyer>();
		// With useEffectTime set and effectTime 3, this copy outlives the default one at 1.2 s and
		// is gone by 3.2 s.
		timed.useEffectTime = true;
		timed.effectTime = 3;
		Host.Run(1.2f);
		Assert.True(blood == null);
		Assert.True(timed != null);
		Host.Run(2);
		Assert.True(timed == null);
	}
}
