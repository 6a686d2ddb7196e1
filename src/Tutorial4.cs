/*
 * Drives the goal lesson. Start opens a chain of popups, and any goal shows popupText and hands
 * off loading nextLevelName. A level left running past 120 seconds feeds the skip button's fail
 * count.
 */
using UnityEngine;

public class Tutorial4 : MonoBehaviour {
	
	public string popupText;
	public string nextLevelName;
	private int tutorialPopUpNum;

    void OnEnable()
    {
        GoalObject.goalScored += handleGoalScored;
    }

    void OnDisable()
    {
        GoalObject.goalScored -= handleGoalScored;
    }

    private void handleGoalScored(int teamID, int pointsScored)
    {
        // loadLevel is handed to the popup as its callback rather than called here.
        UIBase.getUIType<PopupText>().callIn(PopupData.create(
            popupText,
            new Color(1, .8745098f, 0),
            1.2f,
            loadLevel
        ));
    }

    private void loadLevel()
    {
        Application.LoadLevel(nextLevelName);
    }
	void Update () {
		
		// Past 120 seconds this runs on every frame, so registerFail adds one per frame and the
		// skip button's threshold of 3 is reached within three frames.
		if(Time.timeSinceLevelLoad > 120)
		{
			TutorialSkipButton.registerFail();
		}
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
   
   void Start()
   {
		LoadingUI.instance.callInAreYouSure(
		"Goal Time!",
		new ButtonTextActionPair[] { new ButtonTextActionPair("Next", nextTutorialPopUp)
		    });
	}
	
	   void showPopUp()
   {
	   if(tutorialPopUpNum == 1 )
		{
			LoadingUI.instance.callInAreYouSure(
				"Swing into the ball\nto move it!",
			new ButtonTextActionPair[] { new ButtonTextActionPair("Next", nextTutorialPopUp)
			});
		}
		else if(tutorialPopUpNum == 2 )
		{
			LoadingUI.instance.callInAreYouSure(
				"Get the ball in the\ngoal for points!",
			new ButtonTextActionPair[] { new ButtonTextActionPair("Ok!", nextTutorialPopUp)
			});
		}
	}
}
