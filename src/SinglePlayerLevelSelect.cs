/*
 * Draws the single player level select menu as pages of nine level buttons in a 3x3 grid, with
 * arrows to move between pages. drawSlickUI runs each GUI pass. It slides between pages when a
 * tween is active, draws the shadowed title, and eases each arrow off screen when no page exists
 * in its direction. handleStateChange swaps the background and hooks up the back button on entry.
 * Pressing back creates a main menu and marks this menu for destruction once its exit state
 * reaches off. Clicking a playable level stores it in RoundManager's custom round data and loads
 * the scene named after it.
 */
using UnityEngine;

public class SinglePlayerLevelSelect : SlickUIBase 
{
	public GameObject mainMenuPrefab;
	public Texture2D levelButtonBackgroundUp;
	public Texture2D levelButtonBackgroundDown;
	public Texture2D leftButtonTextureUp;
	public Texture2D leftButtonTextureDown;
	public Texture2D rightButtonTextureUp;
	public Texture2D rightButtonTextureDown;
	public Texture2D topBackground;
	public Texture2D greyedLevelButtonTexture;
	public Texture2D lockedSymbol;

	const float BUTTON_BUFFER = 15;

	#region private fields
	/// <summary>
	/// Layout rectangles in native resolution units; lockedRect is given as fractions of a grid
	/// cell and positions the lock icon.
	/// </summary>
	private Rect titleBakgroundRect = new Rect(0f, 14f, 725f, 60f);
	private Rect titleRect = new Rect(0f, 15f, 720f, 75f);
	private Rect arrowRect = new Rect(5f, 210f, 60f, 150f);
	private Rect screenRect = new Rect(70f, 100f, 580f, 365f);
	private Vector2 levelButtonsBuffer = new Vector2(BUTTON_BUFFER, 10f);
	private Rect lockedRect = new Rect(0.3f, 0.2f, 0.4f, 0.6f);

	private enum TweenState
	{
		none,
		left,
		right
	}

	/// <summary>
	/// Zero-based page; page p shows level indices p*9 through p*9+8.
	/// </summary>
	private int currentPage;

	private GUIStyle titleLable;
	/// <summary>
	/// How far each arrow has slid off screen; 0 when shown, moving toward 1.5 times the arrow
	/// width (90) when disabled.
	/// </summary>
	private float leftArrowOffset;
	private float rightArrowOffset;
	/// <summary>
	/// Horizontal position of the outgoing page during a slide, moving from 0 to plus or minus the
	/// native width.
	/// </summary>
	private float tweenCounter;

	/// <summary>
	/// Set only by the back button, so the menu destroys itself only after it has finished exiting.
	/// </summary>
	private bool toDestroy;

	private TweenState tweenState;

	private GUIStyle buttonLabel;
	
	#endregion
	protected override bool initialVisibility 
	{
		get 
		{
			// The menu starts hidden until something calls enter on it.
			return false;
		}
	}
	
	public override void Awake()
	{
		// Subscribed before base.Awake runs, so any state change raised from there already reaches
		// the handler.
		stateChange +=  handleStateChange;
		base.Awake();
	}
	
	//Is called when the menu state changes. Think of it as an event
	private void handleStateChange(SlickUIState slickUIState)
	{
		if(slickUIState == SlickUIState.entering)
		{
			//Switch to the generic background
			if(enterMethod == TweenMethods.right)
			{
				foreach(Background background in UIBase.getUITypes<Background>())
				{
					if(background.backgroundName == "generic")
						background.enter(TweenMethods.right);
					else
						background.exit(TweenMethods.left);
				}
			}

			//Set up the back button
			UIBase.getUIType<BackButton>().callIn(handleBackClicked);

		}

		if(slickUIState == SlickUIState.exiting)
		{
			if(exitMethod == TweenMethods.right)
				UIBase.getUIType<BackButton>().visible = false;
		}

		// Destroy waits for the off state so the exit tween can finish drawing first.
		if(toDestroy && slickUIState == SlickUIState.off)
		{
			Destroy(gameObject);
		}
	}

	private void handleBackClicked()
	{
		// Sets toDestroy before calling exit, so the off state reached at the end of the exit is
		// already marked for destruction.
		MainMenu mainMenu = (Instantiate(mainMenuPrefab) as GameObject).GetComponentInChildren<MainMenu>();
		toDestroy = true;
		mainMenu.enter(TweenMethods.left);
		exit(TweenMethods.right);
	}

	protected override void drawSlickUI ()
	{
		moveInBehind<BackButton>();

		switch(tweenState)
		{
			//No tween
		case TweenState.none:
			tweenCounter = 0;
			drawButtonGrid(currentPage);
			break;

			//Left to right tween
		case TweenState.right:

			float inPosition = -GlobalData.instance.nativeResolution.x;

			// Lerping by speed times deltaTime over the remaining distance moves about 2500 units
			// per second, which is roughly 42 per frame at 60 fps. Dividing by timeScale cancels
			// game speed scaling. Because the factor reaches 1 near the end, the counter lands
			// exactly on the target, which the exact equality check below relies on.
			tweenCounter = Mathf.Lerp(tweenCounter, inPosition, 2500 * Time.deltaTime / Time.timeScale / Mathf.Abs(inPosition - tweenCounter));

			// currentPage was already incremented, so the new page enters from the right, starting
			// at the native width and ending at 0, while the previous page leaves to the left.
			drawButtonGrid(currentPage, tweenCounter + GlobalData.instance.nativeResolution.x);
			drawButtonGrid(currentPage - 1, tweenCounter);

			if(tweenCounter + GlobalData.instance.nativeResolution.x == 0)
				tweenState = TweenState.none;

			break;

		case TweenState.left:

			float outPosition = GlobalData.instance.nativeResolution.x;

			tweenCounter = Mathf.Lerp(tweenCounter, outPosition, 2500 * Time.deltaTime / Time.timeScale / Mathf.Abs(outPosition - tweenCounter));
			
			// currentPage was already decremented, so the new page enters from the left while the
			// page it replaces leaves to the right.
			drawButtonGrid(currentPage, tweenCounter - GlobalData.instance.nativeResolution.x);
			drawButtonGrid(currentPage + 1, tweenCounter);
			
			if(tweenCounter - GlobalData.instance.nativeResolution.x == 0)
				tweenState = TweenState.none;
			
			break;
		}

		Rect backgroundRect = titleBakgroundRect;
		GUI.color = Color.black;
		GUI.DrawTexture(backgroundRect, topBackground);
		
		// Each title element is drawn twice: a black copy first, then a white copy shifted 2 units
		// up and left, which gives a drop shadow.
		backgroundRect.x-= 2;
		backgroundRect.y-= 2;
		GUI.color = Color.white;
		GUI.DrawTexture(backgroundRect, topBackground);
		
		if(titleLable == null)
		{
			titleLable = new GUIStyle(GUI.skin.label);
			titleLable.font = UIManager.instance.titleFont;
		}
		
		Rect r = titleRect;
		GUI.color = Color.black;
		GUI.Label(r, "Single Player", titleLable);
		r.x-= 2;
		r.y-= 2;
		GUI.color = Color.white;
		GUI.Label(r, "Single Player", titleLable);

		//Left page arrow button
		r = arrowRect;
		r.x -= leftArrowOffset;
		// The left arrow is usable from page 1 upward; on page 0 it slides off screen to the left.
		bool enabled = currentPage >= 1;

		if(enabled)
			leftArrowOffset = Mathf.Lerp(leftArrowOffset, 0, 300 * Time.deltaTime / Time.timeScale / Mathf.Abs(leftArrowOffset));
		else
			leftArrowOffset = Mathf.Lerp(leftArrowOffset, arrowRect.width * 1.5f, 300 * Time.deltaTime / Time.timeScale / Mathf.Abs(arrowRect.width - leftArrowOffset));

		GUI.color = Color.black;
		GUI.DrawTexture(r, leftButtonTextureUp);
		
		r.x -= 2;
		r.y -= 2;
		GUI.color = Color.white;
		
		if(UIUtilities.texturedButton(r, leftButtonTextureUp, leftButtonTextureDown))
		{
			if(tweenState == TweenState.none && enabled)
			{
				tweenState = TweenState.left;
				currentPage--;
			}
		}

		r = arrowRect;
		// Mirrors the left arrow's margin against the right edge, and a positive offset pushes it
		// off screen to the right.
		r.x = GlobalData.instance.nativeResolution.x - (arrowRect.x + arrowRect.width) + rightArrowOffset;

		// The right arrow is enabled only if a level exists past this page; for page 0 that is
		// index 9.
		enabled = GlobalData.instance.levelManager.getLevelsByIndex(LevelData.GameMode.singlePlayer, (currentPage + 1) * 9) != null;

		if(enabled)
			rightArrowOffset = Mathf.Lerp(rightArrowOffset, 0, 300 * Time.deltaTime / Time.timeScale / Mathf.Abs(rightArrowOffset));
		else
			rightArrowOffset = Mathf.Lerp(rightArrowOffset, arrowRect.width * 1.5f, 300 * Time.deltaTime / Time.timeScale / Mathf.Abs(arrowRect.width - rightArrowOffset));
		
		GUI.color = Color.black;
		GUI.DrawTexture(r, rightButtonTextureUp);
		
		r.x -= 2;
		r.y -= 2;
		GUI.color = Color.white;
		
		if(UIUtilities.texturedButton(r, rightButtonTextureUp, rightButtonTextureDown))
		{
			// Page changes are ignored while a slide is in progress, so the page shifts by only
			// one step per tween.
			if(tweenState == TweenState.none && enabled)
			{
				tweenState = TweenState.right;
				currentPage++;
			}
		}
					
	}

	private void drawButtonGrid(int page)
	{
		drawButtonGrid(page, 0);
	}

	private void drawButtonGrid(int page, float xOffset)
	{
		if(buttonLabel == null)
		{
			buttonLabel = new GUIStyle(GUI.skin.label);
			buttonLabel.font = UIManager.instance.standardFont;
		}

		Rect containerRect = screenRect;
		containerRect.x += xOffset;

		GUISkin origSkin = GUI.skin;
		GUI.skin = UIManager.instance.skin;

		GUI.Box(containerRect, string.Empty);

		GUI.skin = origSkin;

		int count = 0;
		// Cells are filled in order and the loop stops at the first missing level, so the last
		// page may be partly empty. Slot 4 on page 1, for example, reads index 13.
		foreach(Rect r in UIUtilities.getRectDivisions(containerRect, 3, 3))
		{
			LevelData level = GlobalData.instance.levelManager.getLevelsByIndex(LevelData.GameMode.singlePlayer, count + page * 9 );
			if(level == null)
				break;

			Rect buttonRect = UIUtilities.addBufferToRect(r, levelButtonsBuffer);

			// A level can be clicked once it has progress, and the very first level always can.
			// Other levels are drawn greyed out.
			if(level.progressed || (count == 0 && page == 0))
			{
				if(UIUtilities.texturedButton(buttonRect, levelButtonBackgroundUp, levelButtonBackgroundDown))
				{
					if(level.isUnlocked)
					{
						RoundManager.customRoundData.currentLevel = level;
						RoundManager.customRoundData.gameType = LevelData.GameMode.singlePlayer;
						Application.LoadLevel(level.name);
					}
					else
					{
						// Clicking a reachable level that is locked starts the level pack purchase
						// instead of loading the level.
						GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.levelPack);
					}
				}
			}
			else
				GUI.DrawTexture(buttonRect, greyedLevelButtonTexture);
			
			
			if(!level.isUnlocked)
			{
				GUI.color = new Color(1f, 1f, 1f, 0.5f);
				GUI.DrawTexture(UIUtilities.transformRect(r, lockedRect), lockedSymbol);
			}

			string name = level.displayName;
			
			GUI.color = Color.black;
			GUI.Label(buttonRect, name, buttonLabel);
			buttonRect.x --;
			buttonRect.y --;
			// Greyed levels get a slightly dimmer name, and GUI.color is reset afterward so the
			// tint does not leak into the next cell.
			GUI.color = (level.progressed || (count == 0 && page == 0))? Color.white : Color.white * 0.9f;
			GUI.Label(buttonRect, name, buttonLabel);
			GUI.color = Color.white;
			count ++;
		}
	}
}
