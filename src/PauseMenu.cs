/*
 * Runs an in-game pause panel that slides in from the left edge, along with a tutorial button that
 * slides up, a skip-level button and an on-screen control hint. A touch-release handler moves the
 * menu from off to button when a horizontal swipe starts near the left edge. The arrow button then
 * moves it to on, and an untouched button state falls back to off after about three seconds.
 * Update eases every offset toward the target for the current state and slows time while the menu
 * is on. DrawUI reads those offsets to draw, and handles the taps that change state or load
 * scenes.
 */
using UnityEngine;

public class PauseMenu : UIBase {
	
	/// <summary>
	/// Target offsets for each state: xOffset places the panel, and buttonXOffset is added to it
	/// for the arrow button. Button and off share the same values, so in both states the 240-wide
	/// panel sits at -217 and only 23 units of it show.
	/// </summary>
	PauseMenuStateOffset[] pauseMenuStateOffsets = new PauseMenuStateOffset[]{
		new PauseMenuStateOffset(0, 0, PauseMenu.PauseMenuState.on),
		new PauseMenuStateOffset(-217, 20, PauseMenu.PauseMenuState.button),
		new PauseMenuStateOffset(-217, 20, PauseMenu.PauseMenuState.off),
	};
	
	public Texture2D background;
	
	public Texture2D soundOnUpTexture, soundOnDownTexture, soundOffUpTexture, soundOffDownTexture, helpUpTexture, helpDownTexture, restartUpTexture,
	restartDownTexture, quitUpTexture, quitDownTexture, arrowOpenUpTexture, arrowOpenDownTexture, arrowCloseUpTexture, arrowCloseDownTexture;
	
	public enum PauseMenuState{on, button, off};
	
	/// <summary>
	/// Starts at y 1000, below the bottom edge, and Update slides it up while skipButtonOn holds.
	/// DrawUI draws the button one height above this rect and the remaining-skips label inside it.
	/// </summary>
	Rect skipButtonRect = new Rect(395,1000,325,50);
	public Texture2D tutorialButtonUp, tutorialButtonDown;
	Rect tutorialRect = new Rect(260,30,440,0);
	Rect tutorialButtonRect = new Rect(395,1000,325,50);
	/// <summary>
	/// Horizontal offset of the control hint text; Update moves it between -800 (off screen) and 0
	/// according to tutorialOn.
	/// </summary>
	float tutorialXOffset = -800;
	float tutorialOffXOffset = -800;
	bool tutorialOn;
	
	GUIStyle labelStyle;
	
	/// <summary>
	/// The skip button shows only in single-player, while the menu is fully on, the hint is closed,
	/// a skip is left and the next level is not yet progressed.
	/// </summary>
	bool skipButtonOn{
		get{
			return LevelManager.nextLevel != null && !LevelManager.nextLevel.progressed && LevelManager.skipsAvailible > 0 && pauseMenuState == PauseMenuState.on && !tutorialOn && RoundManager.customRoundData!=null && RoundManager.customRoundData.gameType == LevelData.GameMode.singlePlayer;
		}
	}
	
	//window for ingame menu
	Rect fullRect = new Rect(0, 0, 240, 480);
	
	Rect closeRect = new Rect(135, 180, 120, 120);
	
	Rect buttonsRect = new Rect(0, 0, 200, 480);
	
	/// <summary>
	/// Becomes false once the menu has settled in the off state; DrawUI then draws only the open
	/// arrow.
	/// </summary>
	private bool enableUI = true;
	
	
	PauseMenuState pauseMenuState = PauseMenuState.off;
	
	/// <summary>
	/// Returns the entry in pauseMenuStateOffsets whose state matches pauseMenuState; each enum
	/// value has one entry there.
	/// </summary>
	PauseMenuStateOffset currentPauseMenuStateOffset{
		get{
			foreach(PauseMenuStateOffset fadeOffset in pauseMenuStateOffsets){
				if(fadeOffset.state == pauseMenuState){
					return fadeOffset;
				}
			}
			print("crap no state");
			return null;
		}
	}
	
	/// <summary>
	/// Scaled time at which the button state began, which Update uses to drop back to off.
	/// </summary>
	float buttonOnTime;
	
	float xOffset;
	float buttonXOffset;
	
	protected override void OnEnable(){
		MultiTouchManager.endTouchEvent += handleDragEvent;
		// Starting at the current state's offsets keeps the panel from sliding in from zero when
		// it is enabled.
		xOffset = currentPauseMenuStateOffset.xOffset;
		buttonXOffset = currentPauseMenuStateOffset.buttonXOffset;
		base.OnEnable();
	}
	
	protected override void OnDisable()
	{
		MultiTouchManager.endTouchEvent -= handleDragEvent;
		base.OnDisable();
	}
	
	private void handleDragEvent(MultiTouch touch){
		// Width of the left-edge touch zone, 80 native units scaled to the screen; for example 160
		// pixels when the native width is 800 and the screen is 1600.
		float buttonWidth = (80f/GlobalData.instance.nativeResolution.x * Screen.width);
		// happens once a player releases their touch
		if( (pauseMenuState == PauseMenuState.off) && Vector3.Distance(touch.touchDownPosition, touch.touchUpPosition) > (Screen.width/4) ){
			// The swipe must also be mostly horizontal, moving less than a quarter of the screen
			// height vertically, and it must begin inside the left zone.
			float dragVerticalDistance = Mathf.Abs(touch.touchDownPosition.y - touch.touchUpPosition.y);
			float maxVerticalDistance = Screen.height / 4;
			if(dragVerticalDistance < maxVerticalDistance){
				if(touch.touchDownPosition.x < buttonWidth){
					pauseMenuState = PauseMenuState.button;
					buttonOnTime = Time.timeSinceLevelLoad;
				}
			}
		}
	}
	
	float cachedTimeScale;
	void Awake(){
		// Remembers the starting time scale so that every exit from the paused state can restore
		// it.
		cachedTimeScale = Time.timeScale;
	}
	
	void Update(){
		
		// Each eased value uses t = speed * deltaTime / timeScale / remaining distance, so it
		// moves about speed units per real second whatever the time scale. At speed 1000, with a
		// 0.016 s frame and 217 units left, t is about 0.074 and the value moves 16 units. Once a
		// frame's step exceeds the remaining distance, t clamps to 1 and the value lands exactly
		// on its target.
		float tutorialButtonTargetY = tutorialOn ? GlobalData.instance.nativeResolution.y - tutorialButtonRect.height : GlobalData.instance.nativeResolution.y;
		tutorialButtonRect.y = Mathf.Lerp(tutorialButtonRect.y, tutorialButtonTargetY, ((300f*Time.deltaTime)/ Time.timeScale) / (Mathf.Abs(tutorialButtonRect.y - tutorialButtonTargetY)));
		
		float skipButtonTargetY = skipButtonOn ? GlobalData.instance.nativeResolution.y - skipButtonRect.height : GlobalData.instance.nativeResolution.y + skipButtonRect.height;
		skipButtonRect.y = Mathf.Lerp(skipButtonRect.y, skipButtonTargetY, ((600f*Time.deltaTime)/ Time.timeScale) / (Mathf.Abs(skipButtonRect.y - skipButtonTargetY)));
		
		float tutorialTargetXOffset = tutorialOn ? 0 : tutorialOffXOffset;
		float tutorialXOffsetDistance = Mathf.Abs(tutorialXOffset - tutorialTargetXOffset);
		tutorialXOffset = Mathf.Lerp(tutorialXOffset, tutorialTargetXOffset, ((1500*Time.deltaTime)/ Time.timeScale) / tutorialXOffsetDistance);
		
		
		float xOffsetDistance = Mathf.Abs(currentPauseMenuStateOffset.xOffset - xOffset);
		xOffset = Mathf.Lerp(xOffset, currentPauseMenuStateOffset.xOffset, ((1000*Time.deltaTime)/ Time.timeScale) / xOffsetDistance);
		
		float buttonMoveDistance = Mathf.Abs(currentPauseMenuStateOffset.buttonXOffset - buttonXOffset);
		buttonXOffset = Mathf.Lerp(buttonXOffset, currentPauseMenuStateOffset.buttonXOffset, ((1000*Time.deltaTime)/ Time.timeScale) / buttonMoveDistance);
		// timeSinceLevelLoad advances in scaled time, so comparing it against 3 * timeScale makes
		// the button state time out after about three real seconds.
		if(pauseMenuState == PauseMenuState.button && Time.timeSinceLevelLoad - buttonOnTime > 3*Time.timeScale){
			pauseMenuState = PauseMenuState.off;
		}
		// While the menu is on, time is slowed to 0.0001 rather than stopped, and touch input and
		// the round are paused. Otherwise they resume only once the loading UI is off.
		if(pauseMenuState == PauseMenuState.on){
			MultiTouchManager.enabledMultiTouch = false;
			RoundManager.instance.paused = true;
			Time.timeScale = 0.0001f;
		}else if(LoadingUI.instance.loadingUIState == LoadingUI.LoadingUIState.off){
			MultiTouchManager.enabledMultiTouch = true;
			if(RoundManager.instance != null){
				RoundManager.instance.paused = false;
			}
			Time.timeScale = cachedTimeScale;
		}
		// The exact zero tests succeed because the easing above lands exactly on its targets.
		enableUI = !((tutorialXOffsetDistance == 0) && (buttonMoveDistance == 0) && (xOffsetDistance == 0) && pauseMenuState == PauseMenuState.off);
	}
	
	protected override void DrawUI ()
	{
		// When the menu is settled and off, only the open arrow is drawn, and tapping it goes
		// straight to on.
		if(!enableUI){
			Rect openRect = closeRect;
			openRect.x += xOffset + buttonXOffset;
			if(UIUtilities.texturedButton(openRect, arrowOpenUpTexture, arrowOpenDownTexture)){
				pauseMenuState = PauseMenuState.on;
			}
			return;
		}
		this.moveInFrontOf<EndGameUI>();
		this.moveInFrontOf<PopupText>();
		// The full-screen box dims the scene while paused; any state other than on closes the
		// hint.
		if(pauseMenuState == PauseMenuState.on){
			GUI.Box(UIUtilities.fullScreenRect, string.Empty);	
		}else{
			tutorialOn = false;
		}
		if(labelStyle == null){
			labelStyle = new GUIStyle(GUI.skin.label);
			labelStyle.alignment = TextAnchor.UpperLeft;
			labelStyle.font = UIManager.instance.standardFont;
		}
		Rect oTutorialRect = tutorialRect;
		oTutorialRect.x+=tutorialXOffset;
		string oText = "-Touch location to shoot rope there.\n-Hold to hang on to rope\n-Slide finger to swing.\n-Release touch to release rope.\n-Repeat steps 1-4!";
		// Drawn in black, then again one unit up and left in white, which gives a drop shadow.
		GUI.color = Color.black;
		GUI.Label(oTutorialRect, oText, labelStyle);
		oTutorialRect.x--;
		oTutorialRect.y--;
		GUI.color = Color.white;
		GUI.Label(oTutorialRect, oText, labelStyle);
		if(UIUtilities.texturedButton(tutorialButtonRect, tutorialButtonUp, tutorialButtonDown, "Go To Tutorial", true)){
			pauseMenuState = PauseMenuState.off;
			Time.timeScale = cachedTimeScale;
			// Switches the round data to tutorial mode before loading the tutorial scene.
			RoundManager.customRoundData.gameType = LevelData.GameMode.tutorial;
			RoundManager.customRoundData.currentLevel = null;
			Application.LoadLevel("Tutorial1");
		}
		Rect oSkipButtonRect = skipButtonRect;
		oSkipButtonRect.y -= skipButtonRect.height;
		
		if(UIUtilities.texturedButton(oSkipButtonRect, tutorialButtonUp, tutorialButtonDown, "Skip Level", true)){
			LevelManager.skipsAvailible--;
			pauseMenuState = PauseMenuState.off;
			Time.timeScale = cachedTimeScale;
			RoundManager.instance.skipLevel();
		}
		GUI.Label(skipButtonRect, "(" + LevelManager.skipsAvailible + " Remaining)");
		
		Rect loadLevelRect = fullRect;
		loadLevelRect.x+=xOffset;
		GUI.DrawTexture(loadLevelRect, background);
		

		// load level buttons
		Rect closeRectOffseted = closeRect;
		closeRectOffseted.x += xOffset + buttonXOffset;
		bool closeButtonTouched = false;
		
		
		// The arrow button may consume the current event; restoring this copy lets the four panel
		// buttons drawn next still see the same input.
		Event restorEvent = new Event(Event.current);
		if(UIUtilities.texturedButton(closeRectOffseted,
			pauseMenuState == PauseMenuState.button ? arrowOpenUpTexture : arrowCloseUpTexture,
			pauseMenuState == PauseMenuState.button ? arrowOpenDownTexture : arrowCloseDownTexture)){
			closeButtonTouched = true;
		}
		Event.current = restorEvent;
		
		int i = 0;
		// i maps each division to a button in the order getRectDivisions yields them.
		foreach(Rect iButton in buttonsRect.getRectDivisions(1, 4)){
			Rect button = iButton;
			button.x += xOffset;
			switch (i){
				// restart button
				case 0:
					if(UIUtilities.texturedButton(button, restartUpTexture, restartDownTexture)){
						pauseMenuState = PauseMenuState.off;
						Time.timeScale = cachedTimeScale;
						// Returns to ShellUI instead of reloading when no rounds are available and
						// the current level is not a tutorial.
						Application.LoadLevel(LevelManager.availableRounds <= 0 && RoundManager.customRoundData.currentLevel != null && RoundManager.customRoundData.currentLevel.gameType != LevelData.GameMode.tutorial ? "ShellUI" : Application.loadedLevelName);
						closeButtonTouched = false;
					}
					break;
				// sound button
				case 1:
					if(UIUtilities.texturedButton(button, SoundManager.muted ? soundOffUpTexture : soundOnUpTexture, SoundManager.muted ? soundOffDownTexture : soundOnDownTexture)){
						SoundManager.muted = !SoundManager.muted;
						closeButtonTouched = false;
					}
					break;
				//help button
				case 2:
					if(UIUtilities.texturedButton(button, helpUpTexture, helpDownTexture)){
						tutorialOn = !tutorialOn;
						closeButtonTouched = false;
					}
					break;
				//end button
				case 3:
					if(UIUtilities.texturedButton(button, quitUpTexture, quitDownTexture)){
						pauseMenuState = PauseMenuState.off;
						Time.timeScale = cachedTimeScale;
						Application.LoadLevel("ShellUI");
						closeButtonTouched = false;
					}
					break;
			}
			i++;
		}
		
		// A panel button pressed in the same frame clears closeButtonTouched, so it wins over the
		// overlapping arrow. Otherwise the arrow moves button to on and on to off.
		if(closeButtonTouched){
			if(pauseMenuState == PauseMenuState.button){
				pauseMenuState = PauseMenuState.on;
			}else if(pauseMenuState == PauseMenuState.on){
				pauseMenuState = PauseMenuState.off;
			}
		}
	}
}
/// <summary>
/// Offsets for one menu state, used as an entry in PauseMenu's table.
/// </summary>
[System.Serializable]
public class PauseMenuStateOffset {
	public PauseMenuStateOffset(int myXOffset, int myButtonOffset, PauseMenu.PauseMenuState myState){
		xOffset = myXOffset;
		buttonXOffset = myButtonOffset;
		state = myState;
	}
	
	public int xOffset;
	public int buttonXOffset;
	public PauseMenu.PauseMenuState state;
}
