/*
 * Fills the screen with a texture; only backgrounds flagged firstBackground start visible.
 */
using UnityEngine;

public class Background : SlickUIBase
{

    public bool firstBackground;
    public string backgroundName;
    public Texture backgroundTexture;

    protected override bool initialVisibility
    { get { return firstBackground; } }

    void Start()
    {
        // When getUIType returns a Background, this one moves in front of that type; otherwise it
        // moves to the back.
        if (UIBase.getUIType<Background>() != null)
        {
            moveInFrontOf<Background>();
        }
        else
        {
            moveToBack();
        }
    }


    protected override void drawSlickUI()
    {
        GUI.DrawTexture(UIUtilities.fullScreenRect, backgroundTexture);
    }
}
