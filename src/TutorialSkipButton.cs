/*
 * Shows a Skip button to the next level once the current level has logged three or more failures.
 */
using UnityEngine;
using System.Collections.Generic;
public class TutorialSkipButton : SlickUIBase
{
	public string nextLevel;
	/// <summary>
	/// Because the field is static, counts keyed by level name persist across level loads; the
	/// first registerFail for a level adds 0 and then increments it to 1.
	/// </summary>
	private static Dictionary<string,int > failCount = new Dictionary<string, int>();
	protected override bool initialVisibility
	{	get {	return false;	}	}
	
	public static void registerFail()
	{
		if(!failCount.ContainsKey(Application.loadedLevelName))
		{
			failCount.Add(Application.loadedLevelName, 0);
		}
		failCount[Application.loadedLevelName]++;
	}
	protected override void slickUIUpdate ()
	{
		if(failCount.ContainsKey(Application.loadedLevelName))
		{
			if(failCount[Application.loadedLevelName] >= 3)
			{
				// Nothing here hides the button again once the count reaches 3.
				this.visible = true;
			}
		}
	}
	Rect buttonRect = new Rect( 20, 10, 150, 50);
	GUIStyle buttonStyle;
	protected override void drawSlickUI ()
	{
		if(buttonStyle == null )
		{
			buttonStyle = new GUIStyle(GUI.skin.button);
			buttonStyle.font = UIManager.instance.largeStandardFont;
		}
		if(GUI.Button( buttonRect, "Skip", buttonStyle))
		{
			UIUtilities.playButtonSound();
			Application.LoadLevel(nextLevel);
		}
	}
}
