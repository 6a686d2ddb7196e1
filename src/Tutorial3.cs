/*
 * Runs the swinging lesson. Popups introduce it, and a blinking circle marks where to hold. While
 * a touch is held, a circle slides back and forth to show the swipe.
 */
using UnityEngine;

public class Tutorial3 : SlickUIBase
{
	private bool initialized;
	public Texture circle;
	private int circTime;
	
	bool showCirc = true;
	private int tutorialPopUpNum;
	float currentCircXCounter = 328;
	float currentCircX = 328;
	
	protected override void slickUIUpdate()
	{
		if(touchIsDown)
		{
			// The counter advances 100 per second, and PingPong folds it into 0 to 630, then 30 is
			// added, so x bounces between 30 and 660; for example, a counter of 700 gives 560 + 30
			// = 590.
			currentCircXCounter += 100.0f * Time.deltaTime;
			currentCircX = Mathf.PingPong(currentCircXCounter,630) +30;
		}
		else
		{
			// Letting go snaps both values back to 328, the x where the idle circle is drawn.
			currentCircX = 328;
			currentCircXCounter = 328;
		}
	}
	protected override void drawSlickUI ()
	{
		circTime += 1;
		if(circTime >30)
		{
			showCirc = !showCirc;
			circTime = 0;
		}
		if(!touchIsDown)
		{
			if(showCirc)
			{
				GUI.DrawTexture(new Rect(328,150,64,64), circle);
			}
			GUI.color = Color.yellow;
			GUI.Label(new Rect(	250,	100,	220,	220), "Hold Here");
		}
		else
		{
			GUI.DrawTexture(new Rect(currentCircX,190,64,64), circle);
			GUI.color = Color.yellow;
			GUI.Label(new Rect(	210,	80,	300,	220), "Slide Touch Left & Right To Swing!");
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
            "Lesson 3: Swinging!",
        new ButtonTextActionPair[] { new ButtonTextActionPair("Next", nextTutorialPopUp)
            });

   	}
   
   	void nextTutorialPopUp()
   	{
		tutorialPopUpNum ++;
        showPopUp();
   	}
   
   void lastTutorialPopUp()
   	{
		tutorialPopUpNum--;
        showPopUp();
		
   	}
   void showPopUp()
   	{
		// Count 0 is the lesson title shown from Start, and counts 1 and 2 show the instructions;
		// a count of 3 shows nothing.
		if(tutorialPopUpNum == 1 )
		{
            LoadingUI.instance.callInAreYouSure(
				"While HOLDING a rope,\nyou can swing on it.",
            new ButtonTextActionPair[] { new ButtonTextActionPair("Next", nextTutorialPopUp)
            });
		}
		else if(tutorialPopUpNum == 2)
		{
            LoadingUI.instance.callInAreYouSure(
				"To swing, slide your\nfinger left & right.",
            new ButtonTextActionPair[] { new ButtonTextActionPair("Next", nextTutorialPopUp)
            });
		}
   }
}
