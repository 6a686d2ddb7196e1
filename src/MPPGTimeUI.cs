/*
 * Runs the round-length step of the multiplayer setup flow. On entering, it points the back button
 * at the level panel and marks step 2 on the top bar. Each frame it draws a background box and
 * four duration buttons. A click stores the matching duration in the custom round data and hands
 * over to character selection.
 */
using UnityEngine;

public class MPPGTimeUI : MPPGBaseUI {

    public Texture2D buttonUpTexture;
    public Texture2D buttonDownTexture;

    public Texture2D backgroundTexture;
    GUIStyle labelStyle;

    Vector2 backgroundBuffer = new Vector2(-5, -5);
    Vector2 buttonBuffer = new Vector2(0, 4);

    /// <summary>
    /// Parallel arrays: the button at a given index shows buttonNames[index] and sets
    /// buttonTimeValues[index] seconds, e.g. "3 Minute" gives 180.
    /// </summary>
    string[] buttonNames = new string[] { "1 Minute", "3 Minute", "5 Minute", "10 Minutes"};
    int[] buttonTimeValues = new int[] { 60, 180, 300, 600 };

    public override void Awake()
    {
        stateChange += handleStateChange;
        base.Awake();
    }

    void handleStateChange(SlickUIState slickUIState)
    {
        if (slickUIState == SlickUIState.entering)
        {
            // Back leaves to the right and brings the level panel in from the left, reversing the
            // forward slide.
            UIBase.getUIType<BackButton>().callIn(handleBackClicked);
            UIBase.getUIType<MPPGTopBar>().currentStep = 2;
        }
    }

    void handleBackClicked()
    {
        exit(TweenMethods.right);
        UIBase.getUIType<MPPGLevelUI>().enter(TweenMethods.left);
    }

    protected override bool initialVisibility
    {
        get
        {
            return false;
        }
    }

    protected override void drawSlickUI()
    {
        // The background box is drawn with the manager's skin, then the previous skin is put back
        // so the buttons keep the skin that was active on entry.
        GUISkin tempSkin = GUI.skin;
        GUI.skin = UIManager.instance.skin;
        GUI.Box(UIUtilities.addBufferToRect(buttonSelectionUI, backgroundBuffer), string.Empty);
        GUI.skin = tempSkin;

        // Built lazily because GUI.skin can only be read during OnGUI, not in Awake.
        if (labelStyle == null)
        {
            labelStyle = new GUIStyle(GUI.skin.label);
            labelStyle.font = UIManager.instance.largeStandardFont;
        }

        int index = 0;
        foreach (Rect r in UIUtilities.getRectDivisions(buttonSelectionUI, 1, 4))
        {
            if (UIUtilities.texturedButton(UIUtilities.addBufferToRect(r, buttonBuffer), buttonUpTexture, buttonDownTexture, buttonNames[index], true, labelStyle))
            {
                exit(TweenMethods.left);
                RoundManager.customRoundData.roundTime = buttonTimeValues[index];
                UIBase.getUIType<MPPGCharSelect>().enter(TweenMethods.right);
                // Sizes the player-type array to the player count of the already chosen game type,
                // so character selection starts with one empty slot per player.
                RoundManager.customRoundData.playerTypes = new PlayerTypeHolder.PlayerTypes[RoundManager.playerCount(RoundManager.customRoundData.gameType)];
                // Stops the loop so no further buttons are drawn after this panel has begun to
                // exit.
                break;
            }
            index++;
        }
    }
}
