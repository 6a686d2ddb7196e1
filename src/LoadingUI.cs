/*
 * Runs a full-screen overlay that pauses play. It shows either a spinning loading emblem, a popup
 * ad sliding up from below, or a prompt with a row of buttons. Every state other than off blocks
 * UI input, disables multi-touch, pauses the round and drops the time scale near zero. Switching
 * to off stamps closeTime; a moment later Update undoes the pause, then runs and clears the static
 * loadingClosedResponse callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingUI : MonoBehaviour
{
	public Texture loadingEmblem;
	public Texture2D[] areYouSureButtonUpTextures;
	public Texture2D[] areYouSureButtonDownTextures;
	public PopupAdBase[] ads;
	float	closeTime;
	Rect		areYouSureTextRect = new Rect(0, 110, 720, 0);
	Vector2	buttonSizes = new Vector2(150,60);
	Rect		buttonRect = new Rect(0, 340, 720, 0);
	ButtonTextActionPair[] buttonSettings = new ButtonTextActionPair[0];

	public Font				buttonFont;

	public delegate void	BlankVoid();

	/// <summary>
	/// Ad position as a fraction of screen height: 1 puts it just below the screen, and 0.1 is its
	/// resting place while the ad state is active.
	/// </summary>
	float yOffset = 1;

	private	LoadingUIState _loadingUIState;

	public LoadingUIState loadingUIState
	{
		get
		{
			return _loadingUIState;
		}
		set
		{
			// State changes are dropped while a purchase is in progress, so the overlay can
			// neither open nor close then.
			if (GlobalData.instance.pidManager.purchasing)
			{
				return;
			}
			if (value == LoadingUIState.off)
			{
				closeTime = Time.timeSinceLevelLoad;
			}
			else
			{
				if (UIManager.instance != null)
				{
					UIManager.instance.blockAllInput = true;
				}
				MultiTouchManager.enabledMultiTouch = false;
				if (RoundManager.instance != null)
				{
					RoundManager.instance.paused = true;
				}
				// The scale is set near zero rather than zero because code here divides by it to
				// get real time, e.g. 0.0000016 / 0.0001 = 0.016 real seconds.
				Time.timeScale = 0.0001f;
				PlayerController.acceptPlayerInput = false;	
			}
			if (value == LoadingUIState.ad)
			{
				yOffset = 1;
			}
			_loadingUIState = value;
		}
	}

	/// <summary>
	/// With no eligible ad the overlay never opens, and the pending close callback runs at once and
	/// is cleared, so callers set loadingClosedResponse before calling.
	/// </summary>
	public void callInAd()
	{
		PopupAdBase newAd = randomValidAd;
		if (newAd != null)
		{
			callInAd(newAd.adType);
		}
		else
		{
			if (loadingClosedResponse != null)
			{
				loadingClosedResponse();
			}
			loadingClosedResponse = null;
		}
	}
	
	public void callInAd(PopupAdBase.AdTypes adType)
	{
		currentAdType = adType;
		instance.loadingUIState = LoadingUIState.ad;
		currentAd.popupStart();
	}

	public PopupAdBase randomValidAd
	{
		get
		{
			List<PopupAdBase> validAds = new List<PopupAdBase>();
			foreach (PopupAdBase ad in ads)
			{
				if ((!ad.isBought) && ad.canBeChosenRandomly)
				{
					validAds.Add(ad);	
				}
			}
			if (validAds.Count > 0)
			{
				// Integer Random.Range excludes its upper bound, so any index from 0 to Count - 1
				// can be drawn.
				return validAds[Random.Range(0, validAds.Count)];
			}
			return null;
		}
	}
	
	private PopupAdBase currentAd
	{
		get
		{
			foreach (PopupAdBase ad in ads)
			{
				if (ad.adType == currentAdType)
				{
					return ad;
				}
			}
			return null;
		}
	}

	PopupAdBase.AdTypes currentAdType;

	string areYouSureText;
	public void callInAreYouSure(string titleText, ButtonTextActionPair[] newButtonSettings)
	{
		loadingUIState = LoadingUIState.areYouSure;
		buttonSettings = newButtonSettings;
		areYouSureText = titleText;
	}

	public static BlankVoid loadingClosedResponse;

	float cachedTimescale;

	public static LoadingUI instance
	{
		get;
		private set;
	}

	void Awake ()
	{
		// The starting time scale is kept here; Update and the prompt buttons restore it when the
		// overlay closes.
		cachedTimescale = Time.timeScale;
		instance = this;
		loadingUIState = LoadingUIState.off;
	}

	void Update()
	{
		if ((Time.deltaTime / Time.timeScale) > 1)  //If had a needlessly long recent frame...
		{
			return;	//...ignore this frame
		}
		// The delay is 0.1 times the time scale in scaled seconds; with the scale at 0.0001 that
		// is 0.00001 scaled seconds, about 0.1 real seconds.
		if ((loadingUIState == LoadingUIState.off) && (Time.timeSinceLevelLoad - closeTime) > (0.1f * Time.timeScale))
		{
			if (UIManager.instance != null)
			{
				UIManager.instance.blockAllInput = false;
			}
			MultiTouchManager.enabledMultiTouch = true;
			if (RoundManager.instance != null)
			{
				RoundManager.instance.paused = false;
			}
			Time.timeScale = cachedTimescale;
			if (loadingClosedResponse != null)
			{
				Time.timeScale = cachedTimescale;
				loadingClosedResponse();
				Time.timeScale = 1;
			}
			loadingClosedResponse = null;
			PlayerController.acceptPlayerInput = true;
			// Moves closeTime 100 seconds ahead so this block stops firing on the following
			// frames.
			closeTime = Time.timeSinceLevelLoad + 100;
		}
		if (loadingUIState == LoadingUIState.ad)
		{
			// The factor is 3 times the real frame time over the remaining distance, so the ad
			// moves 3 screen heights per real second: from 1 to 0.1 takes 0.3 seconds.
			yOffset = Mathf.Lerp(yOffset, 0.1f, 3 * (Time.deltaTime / Time.timeScale) / Mathf.Abs(yOffset - 0.1f));
		}
		else
		{
			yOffset = Mathf.Lerp(yOffset, 1, 3 * (Time.deltaTime / Time.timeScale) / Mathf.Abs(yOffset - 1));
		}
	}

	public enum LoadingUIState
	{
		off,
		darkening,
		loading,
		ad,
		areYouSure
	}

	static GUIStyle guiStyle;
	GUIStyle buttonStyle;

	void OnGUI()
	{
		if (loadingUIState != LoadingUIState.off)
		{
			if (guiStyle == null)
			{
				guiStyle = new GUIStyle(GUI.skin.label);
				guiStyle.font = buttonFont;
				guiStyle.alignment = TextAnchor.UpperCenter;
			}

			Rect fullRect = new Rect(-10,-10, Screen.width + 20, Screen.height + 20);
			GUI.Box(fullRect, string.Empty);
			GUI.Box(fullRect, string.Empty);
			if (loadingUIState == LoadingUIState.loading)
			{
				float loadingEmblemSize = Screen.height / 3;
				Matrix4x4 matrix = GUI.matrix;
				GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * 200 / Time.timeScale, new Vector2(Screen.width / 2, Screen.height / 2));
	
				GUI.DrawTexture(new Rect((Screen.width / 2) - (loadingEmblemSize / 2), (Screen.height / 2) - (loadingEmblemSize / 2), loadingEmblemSize, loadingEmblemSize), loadingEmblem);
				GUI.matrix = matrix;
				string loadingText = "Loading";
				// The bound cycles from 0 up to 4, giving zero to three dots.
				for (int i = 1; i < ((4 * Time.timeSinceLevelLoad / Time.timeScale) % 4); i++)
				{
					loadingText = loadingText + ".";
				}
				GUI.Label(new Rect((Screen.width / 2) - (Screen.width / 6), (Screen.height / 2) + (loadingEmblemSize / 2), Screen.width / 3, 50), loadingText, guiStyle);
			}

			if (loadingUIState == LoadingUIState.areYouSure)
			{
				Matrix4x4 matrix = GUI.matrix;
				GUIUtility.ScaleAroundPivot(UIUtilities.UIScale, Vector2.zero);
				GUI.skin = UIManager.instance.skin;

				int i = 0;
				if (buttonStyle == null)
				{
					buttonStyle = new GUIStyle(GUI.skin.label);
					buttonStyle.font = UIManager.instance.standardFont;
					buttonStyle.alignment = TextAnchor.MiddleCenter;
				}
				foreach (Rect divisionRect in UIUtilities.getRectDivisions(buttonRect, buttonSettings.Length, 1))
				{
					Rect buttonDrawRect = UIUtilities.createCenteredRect(divisionRect.center, buttonSizes);
					if (UIUtilities.texturedButton(buttonDrawRect, areYouSureButtonUpTextures[i % areYouSureButtonUpTextures.Length], areYouSureButtonDownTextures[i % areYouSureButtonDownTextures.Length], buttonSettings[i].text, true, buttonStyle))
					{
						// The overlay closes and the time scale is restored before the action
						// runs; the return skips the rest of this draw pass.
						loadingUIState = LoadingUIState.off;
						if (buttonSettings[i].action != null)
						{
							Time.timeScale = cachedTimescale;
							buttonSettings[i].action();
						}
						return;
					}
					i++;
				}

				GUI.Label(areYouSureTextRect, areYouSureText);

				GUI.matrix = matrix;
			}
		}
		// The ad also keeps drawing while yOffset slides back toward 1 after leaving the ad state.
		if ((yOffset != 1) || (loadingUIState == LoadingUIState.ad))
		{
			currentAd.drawAd(new Rect(Screen.width * 0.1f, Screen.height * yOffset, Screen.width * 0.8f, Screen.height * 0.8f), Event.current);
		}
	}
}

public class ButtonTextActionPair
{
	public string text;
	public blankVoid action;
	public ButtonTextActionPair(string myText, blankVoid myAction)
	{
		text = myText;
		action = myAction;
	}
	public delegate void blankVoid();
}
