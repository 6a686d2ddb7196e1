/*
 * Tutorial overlay with a blinking circle marker, a climbing hint and an opening popup. It stays
 * visible whenever nothing is pressed.
 */
using UnityEngine;

public class Tutorial1UI : SlickUIBase {
	protected override bool initialVisibility{get{return true;}}
	
	private int circTime = 0;
	private bool showCirc = true;
	public Texture circle;
	private int tutorialPopUpNum = 0;

	protected override void drawSlickUI()
	{
		circTime ++;
		// The counter flips the circle on the 31st call and restarts from zero. While a touch or
		// mouse button is down, the circle is always drawn.
		if(circTime > 30){
			showCirc = !showCirc;
			circTime = 0;
		}
		if(showCirc || touchIsDown){
			GUI.DrawTexture(new Rect(328, 125, 64, 64), circle);
		}
		GUI.color = Color.yellow;
		GUI.Label(new Rect(210, 50, 300, 220), "Hold Above Player To Climb.");
	}
	
	protected override void slickUIUpdate()
	{
		base.slickUIUpdate();
		if(!touchIsDown){
			visible = true;
		}
	}

	bool touchIsDown
	{
		get{
			return Input.touchCount != 0 || Input.GetKey(KeyCode.Mouse0);
		}
	}
	
	void gotoLevel(){
	}

	void Start () {
		LoadingUI.instance.callInAreYouSure("Lesson 1: Touch Where\nYou Want To Go.", new ButtonTextActionPair[] {
			new ButtonTextActionPair("Next", nextTutorialPopUp) }
		);
	}
	
	void nextTutorialPopUp () {
	}
}
