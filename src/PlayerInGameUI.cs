/*
 * Draws one player's score and round time in the corners of that player's camera window, and shows
 * a queue of scaling popups over it. For inverted cameras, DrawUI rotates the GUI 180 degrees and
 * shifts the rects so they stay in the player's own window. Popups arrive through enquePopup. Each
 * one grows in, is held by a coroutine for its time, shrinks out and runs its callbacks, and then
 * the next queued popup starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlayerInGameUI : UIBase {
	public Vector2 invertedOffset;
	Vector2 scoreIndicatorOffset = new Vector2(55, 0);
	Vector2 scoreIndicatorSize;
	
	Vector2 timeIndicatorOffset = new Vector2(-55, 0);
	Vector2 timeIndicatorSize;
	
	public Texture2D windowTexture;
	
	private PlayerCamera _playerCamera;
	/// <summary>
	/// Looked up on first use and then cached; the component is on the same GameObject.
	/// </summary>
	public PlayerCamera playerCamera{
		get{
			if(_playerCamera == null){
				_playerCamera = GetComponent<PlayerCamera>();
			}
			return _playerCamera;
		}
	}
	
	private ReleasedPlayerChild _relasedPlayerChild;
	private ReleasedPlayerChild relasedPlayerChild{
		get{
			if(_relasedPlayerChild == null){
				_relasedPlayerChild = gameObject.GetComponent<ReleasedPlayerChild>();
			}
			return _relasedPlayerChild;
		}
	}
	
	/// <summary>
	/// Resolved on every access from the controller ID of the ReleasedPlayerChild on this object.
	/// </summary>
	private PlayerDesignator playerDesignator{
		get{
			return PlayerDesignator.getPlayerByID (relasedPlayerChild.playerControllerID);
		}
	}
	
	GUIStyle blockStandardLabelStyle;
	
	/// <summary>
	/// popupState and popupCounter drive the current popup: entering grows popupCounter toward 1,
	/// and exiting shrinks it to 0.
	/// </summary>
	SlickUIBase.SlickUIState popupState = SlickUIBase.SlickUIState.off;
	float popupCounter;
	/// <summary>
	/// Popups waiting while another is showing, served first in, first out.
	/// </summary>
	List<PopupData> queue = new List<PopupData>();
	PopupData currentPopup;
	
	
	protected override void DrawUI ()
	{
		Rect cameraRect = PlayerCamera.getGuiCameraRectNativeResolution(playerCamera.cameraScreenPlacement);
		
		PlayerCamera.drawWindowBox(cameraRect, windowTexture);
		
		if(blockStandardLabelStyle == null){
			blockStandardLabelStyle = new GUIStyle(GUI.skin.label);
			blockStandardLabelStyle.font = UIManager.instance.blockStandardFont;
		}
		
		Rect scoreIndicatorRect = UIUtilities.createCenteredRect(new Vector2(cameraRect.x + scoreIndicatorOffset.x, cameraRect.y + scoreIndicatorOffset.y), scoreIndicatorSize);
		Rect timeIndicatorRect = UIUtilities.createCenteredRect(new Vector2(cameraRect.x + cameraRect.width + timeIndicatorOffset.x, cameraRect.y + timeIndicatorOffset.y), timeIndicatorSize);
		
		// Rotating the GUI 180° about screen centre turns the rects upside down; shifting them
		// into the diagonally opposite window keeps them in this player's own window.
		if(playerCamera.invertedCamera){
			GUIUtility.RotateAroundPivot(180f, new Vector2(Screen.width / 2, Screen.height/2));
			// The x shift of nativeX - 2 * cameraRect.x - cameraRect.width moves the rect into the
			// mirrored window. For a window at x 0 spanning half the native width W, the shift is
			// W/2, and the rotation brings the rect back into the left half. Adding half the
			// native height does the same vertically.
			scoreIndicatorRect = new Rect (
				scoreIndicatorRect.x + GlobalData.instance.nativeResolution.x - 2 * cameraRect.x - cameraRect.width, 
				scoreIndicatorRect.y + GlobalData.instance.nativeResolution.y/2,
				scoreIndicatorRect.width,
				scoreIndicatorRect.height
			);
			timeIndicatorRect = new Rect (
				timeIndicatorRect.x + GlobalData.instance.nativeResolution.x - 2 * cameraRect.x - cameraRect.width, 
				timeIndicatorRect.y + GlobalData.instance.nativeResolution.y/2,
				timeIndicatorRect.width,
				timeIndicatorRect.height
			);
		}
		

		// Shows the score as 3/10 when a winning score of 10 is set, or just 3 when winningScore
		// is 0 or less.
		string scoreAsText = RoundManager.instance.getTeamScore(playerDesignator.teamID).ToString() + (RoundManager.instance.winningScore > 0 ? "/" + RoundManager.instance.winningScore : string.Empty);
		string timeAsText = RoundManager.instance.formattedTimeText;

		// Drawn in black first, then one unit up and left in the team colour, for a shadow.
		GUI.color = Color.black;
		GUI.Label(scoreIndicatorRect, scoreAsText, blockStandardLabelStyle);
		GUI.Label(timeIndicatorRect, timeAsText, blockStandardLabelStyle);
		scoreIndicatorRect.x--;
		scoreIndicatorRect.y--;
		timeIndicatorRect.x--;
		timeIndicatorRect.y--;
		GUI.color = RoundManager.teamColor(playerDesignator.teamID);
		GUI.Label(scoreIndicatorRect, scoreAsText, blockStandardLabelStyle);
		GUI.Label(timeIndicatorRect, timeAsText, blockStandardLabelStyle);
		GUI.color = Color.white;
		float maxScale = 1;
		
		
		if(popupStyle == null){
			popupStyle = new GUIStyle(UIManager.instance.skin.label);
			popupStyle.alignment = TextAnchor.MiddleCenter;
			popupStyle.font = UIManager.instance.titleFont;
		}
		
		
		if(popupState != SlickUIBase.SlickUIState.off){	
			if(popupState == SlickUIBase.SlickUIState.entering){
				// With t = 3 * deltaTime / (maxScale - popupCounter), each frame's step is about 3
				// * deltaTime, so growing from 0.01 to 1 takes about a third of a second.
				popupCounter = Mathf.Lerp(popupCounter, maxScale, (3* Time.deltaTime) / (maxScale-popupCounter));
			}
			if(popupState == SlickUIBase.SlickUIState.exiting){
				popupCounter = Mathf.Lerp(popupCounter, 0, (3* Time.deltaTime) / (popupCounter));
				// Once a step exceeds what is left, t clamps to 1 and popupCounter becomes exactly
				// 0, which ends the popup.
				if(popupCounter <= 0){
					handlePopupCompletion();
				}
			}
			
			if(currentPopup != null){
				Rect popupRect = cameraRect;
				// The GUI matrix is still rotated here, so an inverted upper window draws its
				// popup at the diagonally opposite rect, and the rotation brings it back over its
				// own window.
				if(playerCamera.invertedCamera){
					if(playerCamera.cameraScreenPlacement == PlayerCamera.CameraScreenPlacement.upperLeft){
						popupRect = PlayerCamera.getGuiCameraRectNativeResolution(PlayerCamera.CameraScreenPlacement.lowerRight);
					}
					if(playerCamera.cameraScreenPlacement == PlayerCamera.CameraScreenPlacement.upperRight){
						popupRect = PlayerCamera.getGuiCameraRectNativeResolution(PlayerCamera.CameraScreenPlacement.lowerLeft);
					}
				}
				// Saved so that the scale applied for this popup is undone after drawing.
				Matrix4x4 guiMatrix = GUI.matrix;
				if(popupCounter != 0){
					GUIUtility.ScaleAroundPivot(Vector2.one*popupCounter, popupRect.center);
				}
				// Alpha follows the scale, so the popup fades in and out as it grows and shrinks.
				GUI.color = new Color(0, 0, 0, popupCounter / maxScale);
				GUI.Label(popupRect, currentPopup.text, popupStyle);
				popupRect.x--;
				popupRect.y--;
				GUI.color = new Color(currentPopup.color.r, currentPopup.color.g, currentPopup.color.b,  popupCounter / maxScale);
				GUI.Label(popupRect, currentPopup.text, popupStyle);
				GUI.matrix = guiMatrix;
			}
		}
	}
	
	GUIStyle popupStyle;
	
	
	
	/// <summary>
	/// Shows the popup at once only when nothing is queued or showing; otherwise appends it to the
	/// queue.
	/// </summary>
	public void enquePopup(PopupData newPopup){
		if(queue.Count == 0 && popupState == SlickUIBase.SlickUIState.off){
			handleCallIn(newPopup);
		}else{
			queue.Add(newPopup);
		}
	}

	private void handleCallIn(PopupData newPopup){
		currentPopup = newPopup;
		popupState = SlickUIBase.SlickUIState.entering;
		// The popup starts at a scale of 0.01, nearly invisible.
		popupCounter = 1f/100f;
		StartCoroutine(
			waitToHide(currentPopup.time)
		);
	}
	
	IEnumerator waitToHide(float time){
		// WaitForSeconds counts scaled time, so multiplying by timeScale holds the popup for about
		// its time in real seconds while the scale stays steady.
		yield return new WaitForSeconds(time*Time.timeScale);
		popupState = SlickUIBase.SlickUIState.exiting;
	}
	
	/// <summary>
	/// Runs whichever callbacks were set, then shows the oldest queued popup.
	/// </summary>
	private void handlePopupCompletion(){
		popupState = SlickUIBase.SlickUIState.off;
		if(currentPopup.callBack != null){
			currentPopup.callBack();
		}
		if(currentPopup.callBackPlayerInGameUIIdentified != null){
			currentPopup.callBackPlayerInGameUIIdentified(this);
		}
		if(queue.Count != 0){
			handleCallIn(queue[0]);
			queue.RemoveAt(0);
		}
	}
	
}
