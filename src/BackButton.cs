/*
 * Draws a textured back button in the top-left corner and, when it is pressed, runs whatever
 * callback the last callIn supplied.
 */
using UnityEngine;

public class BackButton : SlickUIBase
{  

    public delegate void blankDelegate();
    public Texture2D upTexture;
    public Texture2D downTexture;
    public blankDelegate backButtonAction;
	public string text;
     protected override bool initialVisibility
    { get { return false; } }

    Rect buttonRect = new Rect(10, 10, 160, 80);
    protected override void drawSlickUI()
    {
		// The shadow copy sits 3 pixels left and 3 down, tinted black; the color resets to white
		// afterward so the button itself is untinted.
		Rect dropShadow = buttonRect;
		dropShadow.x -=3;
		dropShadow.y +=3;
		
		
		GUI.color = Color.black;
		GUI.DrawTexture(dropShadow, upTexture);
		GUI.color = Color.white;
		
		if (UIUtilities.texturedButton(buttonRect, upTexture, downTexture, text))
        {
            backButtonAction();
        }
    }

    public void callIn(blankDelegate newAction)
    {
        callIn(newAction, "Back");
    }
	public void callIn(blankDelegate newAction, string newText)
	{
		this.visible = true;
		backButtonAction = newAction;
		text = newText;
	}
}
