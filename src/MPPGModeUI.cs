/*
 * Shows four game-mode buttons in a 2 by 2 grid. Each is first drawn as a translucent black copy,
 * shifted 5 pixels left and down as a shadow, then as the live button. Only the first two cells
 * act on a press: they store the mode and move to MPPGLevelUI. Back spawns the main menu from its
 * prefab and exits right. This object then destroys itself once its state reaches off.
 */
using SimpleJSON;
using UnityEngine;

public class MPPGModeUI : MPPGBaseUI {

	public GameObject mainMenuPrefab;
	public Texture2D button1UpTexture, button1DownTexture, button2UpTexture, button2DownTexture, button3UpTexture, button3DownTexture, button4UpTexture, button4DownTexture;
	public Texture2D buttonBackdrop;

	/// <summary>
	/// Indexed by grid cell; entries 2 and 3 are never read, since only cells 0 and 1 respond.
	/// </summary>
	LevelData.GameMode[] buttonGameModes = new LevelData.GameMode[] {LevelData.GameMode.twoPlayer, LevelData.GameMode.fourPlayerTeams, LevelData.GameMode.defender, LevelData.GameMode.fourPlayerFFA };

	bool toDestroy;

	protected override bool initialVisibility
	{
		get
		{
			return false;
		}
	}

	public override void Awake()
	{
		stateChange += handleStateChange;
		base.Awake();
	}

	void handleStateChange(SlickUIBase.SlickUIState slickUIState)
	{
		if (slickUIState == SlickUIState.entering)
		{
			// When entering from the right, the background named generic enters and every other
			// background exits left.
			if (enterMethod == TweenMethods.right)
			{
				foreach (Background background in UIBase.getUITypes<Background>())
				{
					if (background.backgroundName == "generic")
					{
						background.enter(TweenMethods.right);
					}
					else
					{
						background.exit(TweenMethods.left);
					}
				}
			}
			getUIType<BackButton>().callIn(handleBackClicked);
			getUIType<MPPGTopBar>().currentStep = 0;
			getUIType<MPPGTopBar>().visible = true;
		}
		if (slickUIState == SlickUIState.exiting)
		{
			// Leaving to the right hides the top bar and back button; leaving left keeps them
			// visible.
			if (exitMethod == TweenMethods.right)
			{
				getUIType<MPPGTopBar>().visible = false;
				getUIType<BackButton>().visible = false;
			}
		}
		if ((toDestroy) && (slickUIState == SlickUIState.off))
		{
			Destroy(gameObject);	
		}
	}
	
	void handleBackClicked()
	{
		MainMenu mainMenu = (Instantiate(mainMenuPrefab) as GameObject).GetComponentInChildren<MainMenu>();
		// toDestroy is set before the exit so that the off state reached after the exit tween
		// destroys this object.
		toDestroy = true;
		mainMenu.enter(TweenMethods.left);
		exit(TweenMethods.right);
	}

	protected override void drawSlickUI()
	{
		int i = 0;
		GUI.color = new Color(0,0,0,0.75f);
		foreach (Rect rect in UIUtilities.getRectDivisions(buttonSelectionUI, 2, 2))
		{
			Rect adjusted = UIUtilities.addBufferToRect(rect, Vector2.one * 3);
			adjusted.x -= 5;
			adjusted.y += 5;
			switch (i)
			{
			case 0:
				GUI.DrawTexture(adjusted, button1UpTexture);
				break;
			case 1:
				GUI.DrawTexture(adjusted, button2UpTexture);
				break;
			case 2:
				GUI.DrawTexture(adjusted, button3UpTexture);
				break;
			case 3:
				GUI.DrawTexture(adjusted, button4UpTexture);
				break;
			}
			i++;
		}

		i = 0;
		GUI.color = Color.white;
		foreach (Rect rect in UIUtilities.getRectDivisions(buttonSelectionUI, 2, 2))
		{
			Rect adjusted = UIUtilities.addBufferToRect(rect, Vector2.one * 3);
			bool pressed = false;
			switch (i)
			{
			case 0:
				pressed = UIUtilities.texturedButton(adjusted, button1UpTexture, button1DownTexture);
				break;
			case 1:
				pressed = UIUtilities.texturedButton(adjusted, button2UpTexture, button2DownTexture);
				break;
			case 2:
				pressed = UIUtilities.texturedButton(adjusted, button3UpTexture, button3DownTexture);
				break;
			case 3:
				pressed = UIUtilities.texturedButton(adjusted, button4UpTexture, button4DownTexture);
				break;
			}
			
			if ((i < 2) && (pressed))
			{
				exit(TweenMethods.left);
				getUIType<MPPGLevelUI>().enter(TweenMethods.right);
				RoundManager.customRoundData.gameType = buttonGameModes[i];
			}
			
			i++;
		}
	}
}
