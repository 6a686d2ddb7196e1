/*
 * Shows levels for the chosen game type in a 3 by 3 grid, cell i holding the level
 * getLevelsByIndex returns for index i, or Coming Soon when that is null. Pressing an unlocked
 * level stores it in the custom round data and moves on to MPPGTimeUI. Pressing a locked one
 * starts the level pack purchase. Back returns to MPPGModeUI.
 */
using SimpleJSON;
using UnityEngine;

public class MPPGLevelUI : MPPGBaseUI {
	protected override bool initialVisibility
	{
		get
		{
			return false;
		}
	}

	public Texture2D upLevelButtonTexture;
	public Texture2D downLevelButtonTexture;
	public Texture2D buttonBackdrop;
	public Texture2D lockSymbol;
	
	Vector2	levelButtonBuffer = new Vector2(10, 10);
	Rect	thumbTitleRect = new Rect(0.5f,0.25f,0,0);
	Rect	silhouetteRect = new Rect(0.25f,0.2f,0.5f,0.8f);
	Vector2	silhouetteBuffer = new Vector2(10, 10);

	public override void Awake()
	{
		stateChange += handleStateChange;
		base.Awake();
	}
	
	private void handleStateChange(SlickUIBase.SlickUIState slickUIState)
	{
		if (slickUIState == SlickUIState.entering)
		{
			getUIType<MPPGTopBar>().currentStep = 1;
		}
		// The back button is registered only once the screen is fully on, while the top bar step
		// is set on entering.
		if (slickUIState == SlickUIState.on)
		{
			getUIType<BackButton>().callIn(handleBackClicked);
		}
	}
	
	void handleBackClicked()
	{
		exit(TweenMethods.right);
		getUIType<MPPGModeUI>().enter(TweenMethods.left);
	}
	
	GUIStyle labelStyle;

	protected override void drawSlickUI()
	{
		GUI.DrawTexture(buttonSelectionUI, buttonBackdrop);

		if (labelStyle == null)
		{
			labelStyle = new GUIStyle(GUI.skin.label);
			labelStyle.font = UIManager.instance.standardFont;
		}

		int i = 0;
		foreach (Rect rect in UIUtilities.getRectDivisions(UIUtilities.addBufferToRect(buttonSelectionUI, levelButtonBuffer), 3, 3))
		{
			LevelData data = GlobalData.instance.levelManager.getLevelsByIndex(RoundManager.customRoundData.gameType, i);

			if (UIUtilities.texturedButton(rect, upLevelButtonTexture, downLevelButtonTexture))
			{
				if (data != null)
				{
					if (data.isUnlocked)
					{
						exit(TweenMethods.left);
						getUIType<MPPGTimeUI>().enter(TweenMethods.right);
						RoundManager.customRoundData.currentLevel = data;
					}
					else
					{
						GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.levelPack);
					}
				}
				
				// Any press, even on an empty cell, stops drawing the remaining cells for this
				// pass.
				break;
			}

			Rect thumbTitleRectAdjusted = UIUtilities.transformRect(rect, thumbTitleRect);
			string displayText = data == null ? "Coming Soon!" : data.displayName;

			GUI.color = Color.black;
			GUI.Label(thumbTitleRectAdjusted, displayText, labelStyle);
			thumbTitleRectAdjusted.x -= 1;
			thumbTitleRectAdjusted.y -= 1;
			GUI.color = Color.white;
			GUI.Label(thumbTitleRectAdjusted, displayText, labelStyle);

			// Unlocked levels show their silhouette when one is set; locked ones show the lock
			// symbol in the same place.
			if (data != null)
			{
				if (data.isUnlocked)
				{
					if (data.silhouette != null)
					{
						GUI.DrawTexture(UIUtilities.addBufferToRect(UIUtilities.transformRect(rect, silhouetteRect), silhouetteBuffer), data.silhouette);
					}
				}
				else
				{
					GUI.DrawTexture(UIUtilities.addBufferToRect(UIUtilities.transformRect(rect, silhouetteRect), silhouetteBuffer), lockSymbol);
				}
			}

			i++;
		}
	}
}
