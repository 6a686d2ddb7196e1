/*
 * At start, the main menu slides in from the right, along with the first background named
 * "mainMenu".
 */
using UnityEngine;

public class UIStarter : MonoBehaviour 
{

	void Start () 
	{
		UIBase.getUIType<MainMenu>().enter(SlickUIBase.TweenMethods.right);
		foreach(Background background in UIBase.getUITypes<Background>())
		{
			if(background.backgroundName == "mainMenu")
			{
				background.enter(SlickUIBase.TweenMethods.right);
				break;
			}
		}
	}
}
