/*
 * Draws a purchasable advert inside a boxed rect, with a close button centred on its top-right
 * corner. drawAd calls the overridable ad content, which by default is a texture button that
 * starts a purchase of pidAdvertised. popupStart picks which of the adTextures that button shows.
 */
using UnityEngine;

public class PopupAdBase : MonoBehaviour {


		
	public PIDManager.PIDEnum pidAdvertised;
	
	public Texture2D xButtonUp;
	public Texture2D xButtonDown;
	
	public enum AdTypes{ad1, characterPopUp, levelPackPopup, moreRounds, unlimitedRounds, unlockAll}
	public AdTypes adType;
	
	public Texture2D[] adTextures;
	int usedTexturedIndex = 0;
	
	public bool canBeChosenRandomly = true;
	
	public void drawAd(Rect rect, Event currentEvent){
		// Inset applied to the rect before the ad content is drawn.
		Vector2 buffer = new Vector2(.01f*Screen.height, .01f*Screen.width);
		GUI.Box(rect, string.Empty);
		overridableAd(rect.addBufferToRect(buffer));
		// Restores the caller's event after the ad content, so the close button below sees the
		// same input.
		Event.current = currentEvent;
		// Draws a second box over the rect while any touch lies inside it.
		foreach(MultiTouch touch in MultiTouchManager.multiTouches){
			if(rect.Contains((touch.position.InputToGUIPoint() ))){
				GUI.Box(rect, string.Empty);
				break;
			}
		}
		
		if(UIUtilities.texturedButton(
			UIUtilities.createCenteredRect(
				new Vector2(rect.xMax, rect.y), Vector2.one*.1f*Screen.width
				), 
				xButtonUp, xButtonDown)
		){
			LoadingUI.instance.loadingUIState = LoadingUI.LoadingUIState.off;
		}
		
	}
	
	/// <summary>
	/// True once the advertised product is owned.
	/// </summary>
	public bool isBought{
		get{
			return GlobalData.instance.pidManager.owns(pidAdvertised);
		}
	}
	
	Texture2D usedTexture{
		get{
			return adTextures[usedTexturedIndex];
		}
	}
	
	public virtual void overridableAd(Rect rect){
		if(UIUtilities.texturedButton(rect, usedTexture, usedTexture)){
			GlobalData.instance.pidManager.purchaseProduct(pidAdvertised);
		}
	}
	
	public virtual void popupStart(){
		// An empty adTextures leaves index 0 with no texture.
		usedTexturedIndex = Random.Range(0, adTextures.Length);
	}
	
}
