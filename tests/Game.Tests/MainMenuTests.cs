/*
 * Plays the main menu through taps at screen positions and checks where each button leads. Each
 * test starts the shell with Play.Start and runs a couple of seconds so the menus finish sliding
 * in. It then taps and reads the recorded screen through Play.Shows and Play.Find. In these tests
 * a purchase is refused until Store.AppStore.MarkPaid has marked that product, and PlayerPrefs
 * counters set beforehand decide when an ad appears.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	/// <summary>
	/// playX is the middle of the stub's 720-pixel-wide screen; the three y values are the rows of
	/// the single player, multiplayer and tutorial buttons.
	/// </summary>
	const float playX = 360, singleY = 260, multiY = 325, tutorialY = 395;

	[Theory]
	[InlineData(singleY)]
	[InlineData(multiY)]
	[InlineData(tutorialY)]
	public void FirstLaunchSendsEveryPlayButtonToTheTutorial(float y)
	{
		// With the tutorial never entered, every play row lands in Tutorial1 with the tutorial
		// game type and no level chosen.
		Play.Start(tutorialEntered: false);
		Host.Run(2);
		Host.Tap(playX, y);
		Assert.Equal("Tutorial1", Application.loadedLevelName);
		Assert.Equal(LevelData.GameMode.tutorial, RoundManager.customRoundData.gameType);
		Assert.Null(RoundManager.customRoundData.currentLevel);
	}

	[Fact]
	public void SinglePlayerOpensTheLevelSelectAndBackBringsANewMainMenu()
	{
		Play.Start();
		Host.Run(2);
		MainMenu first = UIBase.getUIType<MainMenu>();
		Host.Tap(playX, singleY);
		Host.Run(1.5f);
		// Checked with == rather than Assert.Null: Assert.Null tests only the reference, while ==
		// uses any equality operator Object declares, and the old menu is still referenced here.
		Assert.True(first == null);
		Assert.True(UIBase.getUIType<SinglePlayerLevelSelect>().visible);
		Assert.Equal(-2, Play.Find("Single Player").rect.x, 0);
		Assert.True(Play.Shows("genericBackground"));
		Assert.False(Play.Shows("mainMenuBackground"));

		Play.Tap("upTexture");
		Host.Frame();
		// One frame after Back, the main menu button has already left its resting x of 250, so the
		// menu slides in rather than appearing at once.
		Assert.True(Play.Find("singlePlayerUp").rect.x < 250);
		Host.Run(1.5f);
		Assert.True(UIBase.getUIType<SinglePlayerLevelSelect>() == null);
		Assert.Equal(250, Play.Find("singlePlayerUp").rect.x, 0);
		Assert.True(Play.Shows("mainMenuBackground") && !Play.Shows("genericBackground"));

		// Back while the level select is still sliding in, or as the old main menu leaves.
		foreach (Vector2 back in new[] { new Vector2(8, 85), new Vector2(9, 50) })
		{
			// In each pair, x is a number of frames and y is the back button's y at that moment; x
			// / 60 matches the stub's 1/60 s frame, so 8 waits 8/60 s.
			Host.Tap(playX, singleY);
			Host.Run(back.x / 60);
			Host.Tap(20, back.y);
			Host.Run(1.5f);
			Assert.True(UIBase.getUIType<SinglePlayerLevelSelect>() == null);
			Assert.True(Play.Shows("singlePlayerUp") && Play.Shows("mainMenuBackground"));
		}
		// Debug.LogError and LogException feed Host.errors, so any error logged during these taps
		// fails the test.
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MultiplayerOpensTheModeScreenWhileRoundsAreLeft()
	{
		Play.Start();
		Host.Run(2);
		Host.Tap(playX, multiY);
		Host.Run(1.5f);
		Assert.True(UIBase.getUIType<MPPGModeUI>().visible);
		Assert.True(Play.Shows("button1UpTexture"));
		Assert.True(UIBase.getUIType<MainMenu>() == null);
	}

	[Fact]
	public void OutOfRoundsOffersPurchasesThatTheStoreRefuses()
	{
		Play.Start();
		PlayerPrefs.SetInt("availableRounds", 0);
		Host.Run(2);
		Host.Tap(playX, multiY);
		Assert.True(Play.Shows("You are out of rounds\nMore will be unlocked soon!"));
		Assert.True(Play.Shows("Get More") && Play.Shows("Back"));
		// With no MarkPaid the purchase is refused: after half a second the loading screen is off,
		// no unlimited rounds are owned, and the mode screen never opened.
		Play.Tap("Get Unlimited");
		Assert.True(GlobalData.instance.pidManager.purchasing);
		Host.Run(0.5f);
		Assert.Equal(LoadingUI.LoadingUIState.off, LoadingUI.instance.loadingUIState);
		Assert.Equal(0, GlobalData.instance.pidManager.getProductQuantity(PIDManager.PIDEnum.unlimitedRounds));
		Assert.Equal(0, LevelManager.availableRounds);
		Assert.True(UIBase.getUIType<MPPGModeUI>() == null);
	}

	[Fact]
	public void StoreBuysThroughTheStoreAndLocksOwnedProducts()
	{
		Play.Start();
		Host.Run(2);
		Host.Tap(670, 40);
		Host.Run(1);
		foreach (string product in new[] { "Character Pack", "Level Pack", "Unlimited Rounds", "Unlock All", "Restore", "Close" })
			Assert.True(Play.Shows(product), product);
		Assert.Equal(140, Play.Find("Character Pack").rect.x, 0);

		Play.Tap("Level Pack");
		Host.Run(0.5f);
		Assert.Equal(0, GlobalData.instance.pidManager.getProductQuantity(PIDManager.PIDEnum.levelPack));

		Store.AppStore.MarkPaid("levelPack");
		Play.Tap("Level Pack");
		Host.Run(0.5f);
		Assert.Equal(1, GlobalData.instance.pidManager.getProductQuantity(PIDManager.PIDEnum.levelPack));
		// The record drawn just before a product's label is its button background, which becomes
		// purchaseLocked once the product is owned; a further tap leaves the quantity at 1.
		Assert.Equal("purchaseLocked", Host.ScreenRecord[Host.ScreenRecord.FindIndex(d => d.text == "Level Pack") - 1].texture);
		Play.Tap("Level Pack");
		Host.Run(0.5f);
		Assert.Equal(1, GlobalData.instance.pidManager.getProductQuantity(PIDManager.PIDEnum.levelPack));

		Play.Tap("Close");
		Host.Run(1);
		Assert.False(Play.Shows("Character Pack"));
	}

	[Fact]
	public void OptionsFlipNotificationsAndSoundAndKeepThem()
	{
		string prefs = System.IO.Path.GetTempFileName();
		Play.Start();
		Host.UsePlayerPrefsFile(prefs);
		Host.Run(2);
		Host.Tap(50, 40);
		Host.Run(1);
		Play.Tap("notificationOnUp");
		Play.Tap("soundOnUp");
		Assert.True(Play.Shows("notificationOffUp") && Play.Shows("soundOffUp"));
		// The music source is a non-public static field, so it is read by reflection under its
		// exact name.
		AudioSource music = (AudioSource)typeof(SoundManager).GetField("persistantMusicMaker", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		Assert.True(music.mute);

		Host.UsePlayerPrefsFile(prefs);
		Assert.False(NotificationsManager.notificationsActive);
		Assert.True(SoundManager.muted);
	}

	[Fact]
	public void EveryTenthOpeningCallsInAnAd()
	{
		Play.Start();
		// Starting from 9, the first opening shows no ad and the second does, leaving the count at
		// 1; while the ad is up timeScale is near zero, and closing it restores 1.
		PlayerPrefs.SetInt("mainMenuOpenCount", 9);
		Host.LoadScene("ShellUI");
		Host.Run(1);
		Assert.Equal(LoadingUI.LoadingUIState.off, LoadingUI.instance.loadingUIState);
		Host.LoadScene("ShellUI");
		Host.Run(1);
		Assert.Equal(LoadingUI.LoadingUIState.ad, LoadingUI.instance.loadingUIState);
		Assert.True(Time.timeScale < 0.001f);
		Assert.Equal(1, PlayerPrefs.GetInt("mainMenuOpenCount", 0));

		Play.Tap("xButtonUp");
		Host.Run(1);
		Assert.Equal(LoadingUI.LoadingUIState.off, LoadingUI.instance.loadingUIState);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TappingTheAdAsksTheStore()
	{
		Play.Start();
		PlayerPrefs.SetInt("mainMenuOpenCount", 10);
		Host.LoadScene("ShellUI");
		Host.Run(1);
		Host.Tap(360, 240);
		Assert.True(GlobalData.instance.pidManager.purchasing);
	}
}
