/*
 * Draws a yellow hint label telling the player to triple tap.
 */
using UnityEngine;

public class DiggingUI : SlickUIBase {

	protected override void drawSlickUI()
	{
		GUI.color = Color.yellow;
		
		GUI.Label(new Rect(250, 0, 220, 220), "Triple Tap To EXPLODE!");
	}
}
