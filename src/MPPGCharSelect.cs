/*
 * Lets each player pick a character type and mark ready, each panel placed in the rect
 * PlayerCamera gives for that player, mapped into fullRect. Entering the screen sizes the type,
 * flip-animation and ready arrays by the game type's player count, so every player starts at the
 * first enum value and unready. Touch-down points arrive through the MultiTouchManager event, are
 * tested by rectContainsTouch during drawSlickUI, and are cleared at its end. Once every player is
 * ready, LoadingUI shows a yes/no prompt. Yes shows a popup whose callback loads the chosen level;
 * no unreadies everyone.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class MPPGCharSelect : SlickUIBase {
	public Texture2D backgroundTexture;
	public Texture2D leftButtonUp, leftButtonDown, rightButtonUp, rightButtonDown, readyButtonUp, readyButtonDown;
	public Texture2D selectBackground, selectBackgroundLight;
	public Texture2D lockedTexture;
	public Texture2D popupBpxTexture;
	public Texture2D popupCancelDown, popupCancelUp, popupGoDown, popupGoUp;

	Rect		fullRect = new Rect(20,90,680,380);
	Vector2	lightenerBuffer = new Vector2(-3,-3);

	Vector2	thumbnailSize = new Vector2(300, 180);
	float	arrowsOffset = 140;
	Vector2	scrollArrowSize = new Vector2(50,125);
	float	readyOffset = 77.5f;
	Vector2	readySize = new Vector2(120, 40);

	/// <summary>
	/// Per-player flip progress: 0 means idle, and setting 0.01 starts a flip that advances 5 per
	/// real second until it reaches 1 and resets to 0.
	/// </summary>
	float[]	tweenStates;
	bool[]	readyState;

	Rect thumbImageRect = new Rect(0.25f, 0.1f, 0.5f, 0.9f);
	Rect charTitleRect = new Rect(0.5f, 0.1f, 0, 0);
	Rect playerDescriptionRect = new Rect(0.5f, 1.15f, 0, 0);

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
		MultiTouchManager.newTouchEvent += handleNewTouch;
	}

	private void OnDestroy()
	{
		// Unsubscribes from the static touch event so it no longer calls into this destroyed
		// object.
		MultiTouchManager.newTouchEvent -= handleNewTouch;
	}

	void handleNewTouch(MultiTouch touch)
	{
		touchDownPoints.Add(UIUtilities.InputToGUIPoint(touch.touchDownPosition));
	}

	void handleStateChange(SlickUIBase.SlickUIState slickUIState)
	{
		if (slickUIState == SlickUIState.entering)
		{
			getUIType<BackButton>().callIn(handleBackClicked);
			getUIType<MPPGTopBar>().currentStep = 3;
			// Fresh arrays on every entry discard earlier picks and ready flags.
			RoundManager.customRoundData.playerTypes = new PlayerTypeHolder.PlayerTypes[RoundManager.playerCount(RoundManager.customRoundData.gameType)];
			tweenStates = new float[RoundManager.playerCount(RoundManager.customRoundData.gameType)];
			readyState = new bool[RoundManager.playerCount(RoundManager.customRoundData.gameType)];
		}
	}

	void handleBackClicked()
	{
		exit(TweenMethods.right);
		getUIType<MPPGTimeUI>().enter(TweenMethods.left);
	}
	
	protected override void drawSlickUI()
	{
		GUISkin cachedSkin = GUI.skin;
		GUI.skin = UIManager.instance.skin;
		GUI.Box(fullRect, string.Empty);
		GUI.skin = cachedSkin;

		bool allReady = true;

		for (int i = 0; i < RoundManager.customRoundData.playerTypes.Length; i++)
		{
			Rect viewportRect = UIUtilities.transformRect(fullRect, PlayerCamera.getScreenRect(RoundManager.getScreenPlacements(i, RoundManager.customRoundData.playerTypes.Length - 1)));

			Rect titleCircleRect = new Rect();
			Rect playerThumbRect = new Rect();
			if (tweenStates[i] == 0)
			{
				playerThumbRect = UIUtilities.createCenteredRect(viewportRect.center, thumbnailSize);
				titleCircleRect = UIUtilities.createCenteredRect(viewportRect.center, Vector2.one * Mathf.Min(playerThumbRect.height, playerThumbRect.width) * 2 / 3);
			}
			else //tweenstate > 0
			{
				tweenStates[i] += 5 * Time.deltaTime / Time.timeScale;
				// Height follows PingPong(t + 0.5, 0.5) * 2: t = 0.01 gives 0.98 of full height, t
				// = 0.5 gives 0, and t near 1 gives full again, so the panel squashes shut and
				// reopens.
				playerThumbRect = UIUtilities.createCenteredRect(viewportRect.center, new Vector2(thumbnailSize.x, thumbnailSize.y * Mathf.PingPong(tweenStates[i] + 0.5f, 0.5f) * 2));
				titleCircleRect = UIUtilities.createCenteredRect(viewportRect.center, Vector2.one * Mathf.Min(playerThumbRect.height, playerThumbRect.width) * 2 / 3);

				if (tweenStates[i] >= 1)
				{
					tweenStates[i] = 0;
				}
			}

			Rect rightArrowRect 	= UIUtilities.createCenteredRect(viewportRect.center + new Vector2(arrowsOffset, 0),  scrollArrowSize);
			Rect leftArrowRect		= UIUtilities.createCenteredRect(viewportRect.center - new Vector2(arrowsOffset, 0),  scrollArrowSize);
			Rect readyButtonRect	= UIUtilities.createCenteredRect(viewportRect.center + new Vector2(0,readyOffset),	  readySize);

			if (!readyState[i])
			{
				GUI.DrawTexture(UIUtilities.addBufferToRect(playerThumbRect, lightenerBuffer), selectBackgroundLight);
				GUI.DrawTexture(playerThumbRect, selectBackground);
				GUI.DrawTexture(UIUtilities.transformRect(playerThumbRect, thumbImageRect), GlobalData.instance.playerTypeHolder.getThumbFromPlayerType(RoundManager.customRoundData.playerTypes[i]));
				GUI.Label(UIUtilities.transformRect(playerThumbRect, charTitleRect), GlobalData.instance.playerTypeHolder.getDisplayNameFromPlayerType(RoundManager.customRoundData.playerTypes[i]));

				UIUtilities.texturedButton(rightArrowRect, rightButtonUp, rightButtonDown);
				if (rectContainsTouch(rightArrowRect))
				{
					RoundManager.customRoundData.playerTypes[i] = changePlayerType(RoundManager.customRoundData.playerTypes[i], 1);
					tweenStates[i] = 0.01f;
				}
				
				UIUtilities.texturedButton(leftArrowRect, leftButtonUp, leftButtonDown);
				if (rectContainsTouch(leftArrowRect))
				{
					RoundManager.customRoundData.playerTypes[i] = changePlayerType(RoundManager.customRoundData.playerTypes[i], -1);
					tweenStates[i] = 0.01f;
				}

				// Descriptions appear only with two or fewer players; the text is drawn black,
				// then white one pixel up and left, as a shadow.
				if (RoundManager.customRoundData.playerTypes.Length <= 2)
				{
					Rect descriptionRect = UIUtilities.transformRect(playerThumbRect, playerDescriptionRect);
					GUI.color = Color.black;
					GUI.Label(descriptionRect, GlobalData.instance.playerTypeHolder.getPlayerTypeData(RoundManager.customRoundData.playerTypes[i]).descriptionText);
					descriptionRect.x -= 1;
					descriptionRect.y -= 1;
					GUI.color = Color.white;
					GUI.Label(descriptionRect, GlobalData.instance.playerTypeHolder.getPlayerTypeData(RoundManager.customRoundData.playerTypes[i]).descriptionText);
				}

				bool unlocked = GlobalData.instance.playerTypeHolder.getPlayerTypeData(RoundManager.customRoundData.playerTypes[i]).isUnlocked;

				if (unlocked)
				{
					UIUtilities.texturedButton(readyButtonRect, readyButtonUp, readyButtonDown, "Ready");
					if (rectContainsTouch(readyButtonRect))
					{
						readyState[i] = true;
						tweenStates[i] = 0.01f;
					}
				}
				else
				{
					GUI.DrawTexture(titleCircleRect, lockedTexture);
					UIUtilities.texturedButton(readyButtonRect, readyButtonUp, readyButtonDown, "Unlock");
					if (rectContainsTouch(readyButtonRect))
					{
						GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.characterPack);
					}
				}

				allReady = false;
			}
			else //ready
			{
				GUI.DrawTexture(UIUtilities.addBufferToRect(playerThumbRect, lightenerBuffer), selectBackgroundLight);
				GUI.DrawTexture(playerThumbRect, selectBackground);
				GUI.DrawTexture(UIUtilities.transformRect(playerThumbRect, thumbImageRect), GlobalData.instance.playerTypeHolder.getThumbFromPlayerType(RoundManager.customRoundData.playerTypes[i]));
				GUI.Label(playerThumbRect, "Ready!");

				UIUtilities.texturedButton(readyButtonRect, readyButtonUp, readyButtonDown, "Unready");
				if (rectContainsTouch(readyButtonRect))
				{
					readyState[i] = false;
					tweenStates[i] = 0.01f;
				}
			}
		}

		// launching stops the prompt being raised again after Yes; until then it is raised on
		// every draw pass while everyone is ready. The rounds line is added only without unlimited
		// rounds or unlock-all and when not on trial.
		if ((allReady) && (!launching))
		{
			string text = "Are you ready to go?";
			if ((GlobalData.instance.pidManager.getProductQuantity(PIDManager.PIDEnum.unlimitedRounds) <= 0) && (GlobalData.instance.pidManager.getProductQuantity(PIDManager.PIDEnum.unlockAll) <= 0) && (!GlobalData.instance.pidManager.onTrial))
			{
				text = text +  "\n(" + LevelManager.availableRounds + " rounds remiaing)";
			}

			LoadingUI.instance.callInAreYouSure(text, 
			                                    new ButtonTextActionPair[] {new ButtonTextActionPair("Yes", goAction), new ButtonTextActionPair("No", cancelAction)});
		}

		// Touches are consumed once per draw pass, so a tap acts on only one pass.
		touchDownPoints = new List<Vector2>();
	}

	void cancelAction()
	{
		for (int i = 0; i < readyState.Length; i++)
		{
			readyState[i] = false;
			tweenStates[i] = 0.01f;
		}
	}

	bool launching = false;
	void goAction()
	{
		launching = true;
		getUIType<PopupText>().callIn(PopupData.create("Game Time!", new Color(1f, 0.8745098f, 0f), 0.8f, launchGame));
	}

	List<Vector2>	touchDownPoints = new List<Vector2>();
	bool rectContainsTouch(Rect rect)
	{
		// Hits count only while this UI is fully on, so taps during enter or exit tweens do
		// nothing.
		if (currentState != SlickUIState.on)
		{
			return false;
		}
		foreach (Vector2 touchPoint in touchDownPoints)
		{
			if (rect.Contains(touchPoint))
			{
				return true;
			}
		}
		return false;
	}

	void launchGame()
	{
		Application.LoadLevel(RoundManager.customRoundData.currentLevel.name);
	}

	PlayerTypeHolder.PlayerTypes changePlayerType(PlayerTypeHolder.PlayerTypes playerType, int steps)
	{
		int playerTypeCount = System.Enum.GetValues(typeof(PlayerTypeHolder.PlayerTypes)).Length;
		while (true)
		{
			// Adding the type count before the modulo keeps backward steps non-negative: with 5
			// types, type 0 and steps -1 gives (0 - 1 + 5) % 5 = 4. Types without a prefab are
			// skipped by widening the step by one in the same direction and retrying.
			PlayerTypeHolder.PlayerTypes nextPlayerType = (PlayerTypeHolder.PlayerTypes)((((int)playerType) + steps + playerTypeCount) % playerTypeCount);
			if (GlobalData.instance.playerTypeHolder.isThereAPrefab(nextPlayerType))
			{
				return nextPlayerType;
			}
			steps += steps < 0 ? -1 : 1;
		}
	}
}
