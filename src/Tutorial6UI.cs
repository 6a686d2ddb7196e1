/*
 * Runs the going-places lesson, prompting the player to touch and hold, and after a hold of over
 * three seconds to let go.
 */
using UnityEngine;

public class Tutorial6UI : SlickUIBase
{
	private float timeStart;
	public Texture circle;
	private int circTime;
	
	bool showCirc = true;
	private int tutorialPopUpNum;

	protected override bool initialVisibility
	{	get {	return true;	}	}
	
	protected override void drawSlickUI ()
	{
		// Blinks the circle every 31 draw calls.
		circTime += 1;
		if(circTime >30)
		{
			showCirc = !showCirc;
			circTime = 0;
		}
		if (touchIsDown)
		{
			GUI.color = Color.yellow;
			GUI.Label(new Rect(500,	200,	220,	220), "Let Go!");
		}
		else
		{
			if(showCirc || touchIsDown)
			{
				GUI.DrawTexture(new Rect(550,230,64,64), circle);
			}
			GUI.color = Color.yellow;
			GUI.Label(new Rect(500,	140,	220,	220), "Touch and Hold HERE.");
		}
	}
	protected override void slickUIUpdate ()
	{
		base.slickUIUpdate();
		// While nothing is touched, the hint stays visible and the timer restarts. A hold hides
		// the hint for its first 3 seconds, then shows it again with the let-go text.
		if (!touchIsDown)
		{
			visible = true;
			timeStart = Time.timeSinceLevelLoad;
		}
		else
		{
			if (Time.timeSinceLevelLoad - timeStart > 3.0f)
			{
				visible = true;
			}
		else
		{
			visible = false;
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
            "Lesson 4: Going Places!",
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
   void showPopUp()
   	{
		// Only count 1 shows a popup; its Next raises the count to 2, which matches nothing and
		// ends the chain.
		if(tutorialPopUpNum == 1 )
		{
            LoadingUI.instance.callInAreYouSure(
				"After letting go\nattach another rope!",
            new ButtonTextActionPair[] { new ButtonTextActionPair("Next", nextTutorialPopUp)
            });
		}
   }
}
