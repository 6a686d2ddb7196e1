/*
 * Draws the progress bar shown across the multiplayer setup screens: three steps, "Mode", "Level"
 * and "Time", separated by pairs of yellow dots. Other panels set currentStep (the time panel sets
 * 2). The current step is drawn large, earlier steps are drawn white, and later steps are tinted
 * cyan. Steps before the current one show the value already chosen in the custom round data
 * instead of their default label.
 */
using UnityEngine;

public class MPPGTopBar : SlickUIBase {

    Rect backgroundRect = new Rect(150,14,570,60);
    public Texture background;

    public Texture yellowDot;
    Vector2 yellowDotSize = new Vector2(15, 15);
    float yellowDotOffset = 12;

    Rect topBarRect = new Rect(200, 14, 490, 60);
    string[] defaultLables = new string[]{"Mode","Level","Time"};
    GUIStyle largeTitle;
    GUIStyle smallTitle;

    /// <summary>
    /// Index of the active step: 0 for mode, 1 for level, 2 for time.
    /// </summary>
    [HideInInspector]
    public int currentStep;

    protected override bool initialVisibility
    {
        get 
        {
            return false;
        }
    }

    void Start()
    {
        moveInBehind<BackButton>();
    }
    protected override void drawSlickUI()
    {
        if (largeTitle == null)
        {
            largeTitle = new GUIStyle(GUI.skin.label);
            largeTitle.font = UIManager.instance.largeStandardFont;
        }
        if (smallTitle == null)
        {
            smallTitle = new GUIStyle(GUI.skin.label);
            smallTitle.font = UIManager.instance.standardFont;
        }

        // Draws a black drop shadow: a copy shifted 3 left and 3 down, widened by half, beneath
        // the white background.
        Rect r = backgroundRect;
        r.x -= 3;
        r.y += 3;
        r.width *= 1.5f;
        GUI.color = Color.black;
        GUI.DrawTexture(r, background);
        GUI.color = Color.white;
        GUI.DrawTexture(backgroundRect, background);
        int index = 0;
        int remainIndex = 0;
        // Five equal divisions: slots 1 and 3 hold dot separators, and slots 0, 2 and 4 hold the
        // steps. remainIndex counts only the step slots, so it runs 0, 1, 2.
        foreach (Rect rt in UIUtilities.getRectDivisions(topBarRect, 5, 1))
        {
            if(index == 1 || index == 3){
                GUI.color = Color.white;
                // Two dots, placed yellowDotOffset to either side of the slot centre.
                Rect rectTemp = UIUtilities.createCenteredRect(rt.center + Vector2.right * yellowDotOffset, yellowDotSize);
                GUI.DrawTexture(rectTemp, yellowDot);
                rectTemp = UIUtilities.createCenteredRect(rt.center - Vector2.right * yellowDotOffset, yellowDotSize);
                GUI.DrawTexture(rectTemp, yellowDot);
            }
            else
            {
                GUIStyle labelStyle = remainIndex == currentStep ? largeTitle : smallTitle;        
                GUI.color = remainIndex <= currentStep ? Color.white : new Color(0,1,1);

                if (remainIndex < currentStep)
                {
                    string textToWrite = string.Empty;
                    switch (remainIndex)
                    {
                        case 0:
                            textToWrite = LevelManager.gameTypesTitle(RoundManager.customRoundData.gameType);
                            break;
                        case 1:
                            textToWrite = RoundManager.customRoundData.currentLevel.displayName;
                            break;
                        case 2:
                            // Converts seconds to whole minutes and adds the plural only above
                            // one, e.g. 180 gives "3 minutes" and 60 gives "1 minute".
                            int minutes = Mathf.FloorToInt(RoundManager.customRoundData.roundTime / 60f);
                            textToWrite = minutes.ToString() + " minute" + (minutes > 1 ? "s" : string.Empty);
                            break;
                    }
                    GUI.Label(rt, textToWrite, labelStyle);
                }
                else
                {
                    GUI.Label(rt, defaultLables[remainIndex], labelStyle);
                }
                remainIndex++;
            }
            index++;
        }
        // Resets the tint so later GUI drawing is not left cyan.
        GUI.color = Color.white;
    }
}
