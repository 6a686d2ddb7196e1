/*
 * Runs the moving lesson. A chain of popups introduces it, then the on-screen hint asks the player
 * to touch and hold, switching to a let-go message once a hold lasts past four seconds.
 */
using UnityEngine;

public class Tutorial2UI : SlickUIBase
{
   	private bool secondText;
	private float timeStart;
	public Texture circle;
	private int circTime;
	
	bool showCirc = true;
	private int tutorialPopUpNum;

	protected override bool initialVisibility
	{	get {	return true;	}	}
	
	protected override void drawSlickUI ()
	{
		// circTime counts draw calls and flips showCirc once it exceeds 30, so the circle blinks
		// every 31 calls; while a touch is held the circle stays lit.
		circTime += 1;
		if(circTime >30)
		{
			showCirc = !showCirc;
			circTime = 0;
		}
		if(!secondText)
		{
			if(showCirc || touchIsDown)
			{
				GUI.DrawTexture(new Rect(600,150,64,64), circle);
			}
			GUI.color = Color.yellow;
			GUI.Label(new Rect(	500,	50,	220,	220), "Touch and Hold Here!");
		}
		else
		{
			GUI.color = Color.yellow;
			GUI.Label(new Rect(500,	50,	220,	220), "Now Let Go!");
		}
	}
	protected override void slickUIUpdate ()
	{
		base.slickUIUpdate();
		// Releasing restarts the timer on each update, so only an unbroken hold of over 4 seconds
		// sets secondText, and nothing here clears it.
		if (!touchIsDown)
		{
			visible = true;
			timeStart = Time.timeSinceLevelLoad;
		}
		else
		{
			if (Time.timeSinceLevelLoad - timeStart > 4.0f)
			{
				secondText = true;
			}
		}
	}
    private bool touchIsDown
	{
		get {
			return Input.touchCount != 0
				|| Input.GetKey( KeyCode.Mouse0);
		}
	}
	
	void Start ()
   	{
		
		LoadingUI.instance.callInAreYouSure(
            "Lesson 2: Moving.",
        new ButtonTextActionPair[] { new ButtonTextActionPair("Next", nextTutorialPopUp)
            });

   	}
   
   	void nextTutorialPopUp()
   	{
		tutorialPopUpNum++;
        showPopUp();
   	}
   
   void lastTutorialPopUp()
   	{
		tutorialPopUpNum--;
        showPopUp();
		
   	}
   /// <summary>
   /// Only counts 1 and 2 show a popup; the Next on popup 2 raises the count to 3, which shows
   /// nothing and ends the chain.
   /// </summary>
   void showPopUp()
   	{
		if(tutorialPopUpNum == 1 )
		{
            LoadingUI.instance.callInAreYouSure(
				"Touch AND HOLD\n to shoot a rope.",
            new ButtonTextActionPair[] { new ButtonTextActionPair("Next", nextTutorialPopUp)
            });
		}
		else if(tutorialPopUpNum == 2)
		{
            LoadingUI.instance.callInAreYouSure(
				"Once you pass the rope\nlet go to fly!",
            new ButtonTextActionPair[] { new ButtonTextActionPair("Next.", nextTutorialPopUp)
            });
		}
   }
}
