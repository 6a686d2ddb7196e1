/*
 * Shows queued text popups through the SlickUIBase visibility transition, starting hidden. callIn
 * shows a popup at once when idle, or queues it. handleCallIn sets visible and starts a coroutine
 * that hides the popup after its time. When the base class reports the off state,
 * handleStateChange runs the popup's callbacks, clears it and shows the next queued one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupText : SlickUIBase {
	
	
	Rect textRect = new Rect(360, 190, 0, 0);

	PopupData currentPopup;
	GUIStyle labelStyle;
	List<PopupData> queue = new List<PopupData>();
	
	protected override bool initialVisibility{
		get{
			return false;
		}
	}
	
	/// <summary>
	/// Subscribing before base.Awake puts the handler in place before the base class sets itself
	/// up.
	/// </summary>
	public override void Awake(){
		stateChange +=handleStateChange;
		base.Awake();
	}
	
	protected override void drawSlickUI ()
	{

		if(labelStyle == null){
			labelStyle = new GUIStyle(GUI.skin.label);
			labelStyle.font = UIManager.instance.titleFont;
		}

		// Keeps this popup drawn in front of each of these UIs.
		this.moveInFrontOfGeneral<MainMenu>();
		this.moveInFrontOfGeneral<SinglePlayerLevelSelect>();
		this.moveInFrontOfGeneral<MPPGCharSelect>();
		this.moveInFrontOfGeneral<MPPGLevelUI>();
		this.moveInFrontOfGeneral<MPPGModeUI>();
		this.moveInFrontOfGeneral<MPPGTimeUI>();
		this.moveInFrontOfGeneral<PlayerInGameUI>();
		// With no current popup, only the layering above runs.
		if(currentPopup == null){
			return;
		}
		Rect oTextRect = textRect;
		// Drawn in black, then two units up and left in the popup colour, for a shadow.
		GUI.color = Color.black;
		GUI.Label(oTextRect, currentPopup.text, labelStyle);
		oTextRect.x-=2;
		oTextRect.y-=2;
		GUI.color = currentPopup.color;
		GUI.Label(oTextRect, currentPopup.text, labelStyle);
	}
	
	public void callIn(PopupData newPopup){
		// Shows the popup at once only when nothing is queued and the UI is fully off; a popup
		// still transitioning out makes the new one wait.
		if(queue.Count == 0 && currentState == SlickUIState.off){
			handleCallIn(newPopup);
		}else{
			queue.Add(newPopup);
		}
	}

	private void handleCallIn(PopupData newPopup){
		currentPopup = newPopup;
		visible = true;
		StartCoroutine(
			waitToHide(currentPopup.time)
		);
	}
	
	/// <summary>
	/// Stops any pending waitToHide coroutine when the object is destroyed.
	/// </summary>
	void OnDestroy(){
		StopAllCoroutines();
	}
	
	IEnumerator waitToHide(float time){
		// Scaled by timeScale for the same reason as in PlayerInGameUI: about time real seconds at
		// a steady scale.
		yield return new WaitForSeconds(time * Time.timeScale);
		visible = false;
	}
	
	/// <summary>
	/// Callbacks run only after the hide transition reaches off, and then the oldest queued popup
	/// is shown.
	/// </summary>
	private void handleStateChange(SlickUIState slickUIState){
		if(slickUIState == SlickUIState.off){
			
			if(currentPopup != null){
				if(currentPopup.callBack != null){
					currentPopup.callBack();
				}
				if(currentPopup.callBackPopupTextIdentified != null){
					currentPopup.callBackPopupTextIdentified(this);
				}
			}
			currentPopup = null;
			
			if(queue.Count != 0){
				handleCallIn(queue[0]);
				queue.RemoveAt(0);
			}			
		}
	}
}

/// <summary>
/// Holds one popup's text, colour, display time and callbacks. The create overloads default to
/// white and 3 seconds, and each sets only one callback kind; the shorter ones pass an empty
/// blankVoid.
/// </summary>
public class PopupData {
	public string text;
	public float time;
	public Color color;
	public blankVoid callBack;
	public identifiedPopupTextDelegate callBackPopupTextIdentified;
	public identifiedPlayerInGameUIDelegate callBackPlayerInGameUIIdentified;

	public delegate void blankVoid();
	public delegate void identifiedPopupTextDelegate(PopupText popupText);
	public delegate void identifiedPlayerInGameUIDelegate(PlayerInGameUI playerInGameUI);

	public static PopupData create(string myText){
		return create(myText, Color.white, 3, () => {});
	}
	public static PopupData create(string myText, float myTime){
		return create (myText, Color.white, myTime, () => {});
	}
	public static PopupData create(string myText, Color myColor){
		return create (myText, myColor, 3, () => {});
	}
	public static PopupData create(string myText, Color myColor, float myTime){
		return create (myText, myColor, myTime, () => {});
	}
	public static PopupData create(string myText, Color myColor, float myTime, blankVoid myCallback){
		return new PopupData{text = myText, time = myTime, color = myColor, callBack = myCallback};
	}
	public static PopupData create(string myText, Color myColor, float myTime, identifiedPopupTextDelegate myCallback){
		return new PopupData{text = myText, time = myTime, color = myColor, callBackPopupTextIdentified = myCallback};
	}
	public static PopupData create(string myText, Color myColor, float myTime, identifiedPlayerInGameUIDelegate myCallback){
		return new PopupData{text = myText, time = myTime, color = myColor, callBackPlayerInGameUIIdentified = myCallback};
	}
}
