/*
 * Shows the end-of-round screen: a winner banner, per-team scores, Retry and Main Menu buttons,
 * and an optional share card picked from endGameFBShares. The share entry is chosen once, as the
 * screen enters. The on and off states hide and restore every PlayerInGameUI and the PauseMenu.
 * FBShareEndGame decides from RoundManager's final scores whether an entry fits the result, and
 * builds its title, summary and share URL from those scores.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndGameUI : SlickUIBase
{
	public FBShareEndGame[] endGameFBShares;
    private GUIStyle titleLabelStyle;
    private GUIStyle blockStandardLabelStyle;
    private GUIStyle largeStandardButtonStyle;
	private GUIStyle thumbTitleStyle;
    private FBShareEndGame chosenAd;

    Rect titleRect  =   new Rect(360, 10, 0, 0);
	Rect backgroundRect1	=	new Rect(60, 85, 280, 315);
	Rect backgroundRect2	=	new Rect(380, 85, 280, 315);
	Rect scoreRect			=	new Rect(520, 150, 0, 210);
	
	Rect shareThumbRect 	=	new Rect(140, 150, 125, 125);
	Rect shareTitleRect 	=	new Rect(75, 275, 255, 125);
	Rect retryRect = new Rect(100, 410, 200, 50);
	Rect shareRect = new Rect(100, 90, 200, 50);
	Rect mainMenuRect = new Rect(420, 410, 200, 50);

    protected override bool initialVisibility
    { get { return false; } }

    /// <summary>
    /// Collects the entries whose isValid holds for the current result; Random.Range with int
    /// bounds excludes the upper one, so the index falls between 0 and Count-1.
    /// </summary>
    private FBShareEndGame randomValidAd
    {
        get
        {
			List<FBShareEndGame> validAds = new List<FBShareEndGame>();

            foreach (FBShareEndGame ad in endGameFBShares)
            {
                if( ad.isValid )
                {
                    validAds.Add(ad);
                }
            }
            // Picks uniformly among valid entries; with none there is no entry to show.
            return validAds.Count > 0 ? validAds[Random.Range(0, validAds.Count)] : null;
        }
    }

    protected override void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the handler attached only while
        // the component is enabled.
        stateChange += handleStateChange;
        base.OnEnable();
    }
    protected override void OnDisable()
    {
        stateChange -= handleStateChange;
        base.OnDisable();
    }
    private void handleStateChange(SlickUIState slickUIState)
    {
        if (slickUIState == SlickUIState.entering)
        {
            // Choosing in the entering state rather than on each draw keeps one card in place for
            // the whole display.
            chosenAd = randomValidAd;
        }

        if (slickUIState == SlickUIState.on)
        {
            foreach (PlayerInGameUI UI in UIBase.getUITypes<PlayerInGameUI>())
            {
                UI.visible = false;
            }
            UIBase.getUIType<PauseMenu>().visible = false;
        }
        if (slickUIState == SlickUIState.off)
        {
            foreach (PlayerInGameUI UI in UIBase.getUITypes<PlayerInGameUI>())
            {
                UI.visible = true;
            }
            UIBase.getUIType<PauseMenu>().visible = true;
        }
    }

    protected override void drawSlickUI()
    {
        // Repeated on every draw, this keeps the screen in front of PopupText.
        moveInFrontOf<PopupText>();
		GUI.Box(UIUtilities.fullScreenRect,string.Empty);
		GUI.Box(UIUtilities.fullScreenRect,string.Empty);
		GUI.Box(UIUtilities.fullScreenRect,string.Empty);
		
		GUI.Box(backgroundRect1,string.Empty);
		GUI.Box(backgroundRect2,string.Empty);

        // Styles are built lazily here because GUI.skin is only usable during GUI calls; each one
        // is created once and then reused.
        if (titleLabelStyle == null)
        {
            titleLabelStyle = new GUIStyle(GUI.skin.label);
            titleLabelStyle.font = UIManager.instance.titleFont;
        }
		Rect drawRect = titleRect;
		
		// The title is drawn in black, then drawn again shifted 1 pixel left and up in the winning
		// team's color, leaving a one-pixel shadow down and to the right.
		GUI.color = Color.black;

        GUI.Label(drawRect, RoundManager.teamName(RoundManager.instance.winningTeamID) + " Team Wins!", titleLabelStyle);
		drawRect.x--;
		drawRect.y--;
		GUI.color = RoundManager.teamColor( RoundManager.instance.winningTeamID );
		GUI.Label(drawRect, RoundManager.teamName(RoundManager.instance.winningTeamID) + " Team Wins!", titleLabelStyle);

        if (blockStandardLabelStyle == null)
        {
            blockStandardLabelStyle = new GUIStyle(GUI.skin.label);
            blockStandardLabelStyle.font = UIManager.instance.blockStandardFont;
        }
		int teamID = 0;
        // scoreRect is split into one division per team, with teamID counting up from 0 alongside,
        // so row n shows team n using the same shadow trick.
        foreach (Rect rect in UIUtilities.getRectDivisions(scoreRect, 1, RoundManager.instance.teamCount))
        {
			string teamScore = "Team " + RoundManager.teamName(teamID) + ": " +RoundManager.instance.getTeamScore(teamID);
			
			drawRect = rect;
			
			GUI.color = Color.black;

			GUI.Label(drawRect,  teamScore, blockStandardLabelStyle);
			drawRect.x--;
			drawRect.y--;
			GUI.color = RoundManager.teamColor( teamID );
			GUI.Label(drawRect, teamScore, blockStandardLabelStyle);
			
			
			
			teamID++;
        }
		// Resets the tint so the share card and the buttons are drawn untinted.
		GUI.color = Color.white;
		
		if(thumbTitleStyle == null)
		{
			thumbTitleStyle = new GUIStyle(GUI.skin.label);
			thumbTitleStyle.font = UIManager.instance.standardFont;
			
		}
		
		if(chosenAd != null)
		{
			GUI.Box(shareThumbRect,chosenAd.texture);
			GUI.Label(shareTitleRect,chosenAd.fullTitle, thumbTitleStyle);
		}
        if (largeStandardButtonStyle == null)
        {
            largeStandardButtonStyle = new GUIStyle(GUI.skin.button);
            largeStandardButtonStyle.font = UIManager.instance.largeStandardFont;
        }
		// Share appears only when an entry was chosen, and it opens that entry's share URL.
		if(chosenAd != null && GUI.Button(shareRect, "Share",largeStandardButtonStyle))
        {
            UIUtilities.playButtonSound();
			Application.OpenURL(chosenAd.url);
        }
        if ( GUI.Button(retryRect, "Retry",largeStandardButtonStyle) )
        {
            UIUtilities.playButtonSound();
            // Retry reloads the currently loaded level from scratch.
            Application.LoadLevel(Application.loadedLevel);
        }
		if (GUI.Button(mainMenuRect, "Main Menu", largeStandardButtonStyle) )
        {
            UIUtilities.playButtonSound();
            Application.LoadLevel("ShellUI");
        }
    }


}
[System.Serializable]
public class FBShareEndGame
{

    public enum FBShareEndGameTypes
    {
        player,
        scoreClose,
        scoreNormal,
        scoreFar
    }

    public Texture texture;
	public string title;
	public string summary;
    		
    public FBShareEndGameTypes type;
    public int teamID;
    public PlayerTypeHolder.PlayerTypes representedType;

    public bool isValid
    {
        get
        {
            // The winner's score minus the runner-up's; for example, 7 to 3 gives 4, which only a
            // scoreNormal entry for the winning team accepts.
            int scoreDif = RoundManager.instance.getTeamScore(RoundManager.instance.winningTeamID)
                        - RoundManager.instance.getTeamScore(RoundManager.instance.runnerUpTeamID);

            // The three score bands split the margin into close at 1 or less, normal from 2 to 4,
            // and far at 5 or more; each band also requires teamID to be the winning team.
            if (type == FBShareEndGameTypes.scoreClose)
            {
                if (RoundManager.instance.winningTeamID == teamID && scoreDif <= 1)
                {
                    return true;
                }
            }
            else if (type == FBShareEndGameTypes.scoreNormal)
            {
                if (RoundManager.instance.winningTeamID == teamID 
                    && scoreDif > 1
                    && scoreDif < 5)
                {
                    return true;
                }
            }
            else if (type == FBShareEndGameTypes.scoreFar)
            {
				
                if (RoundManager.instance.winningTeamID == teamID 
                    && scoreDif >= 5)
                {
                    return true;
                }
            }
            else if (type == FBShareEndGameTypes.player)
            {
                // A player entry is valid if any winning-team player has representedType and the
                // current level exists and is a two-player game.
                foreach (PlayerDesignator player in PlayerDesignator.getPlayersByTeam(RoundManager.instance.winningTeamID))
                {
                    if (player.playerType == representedType
                        && RoundManager.customRoundData.currentLevel != null
                        && RoundManager.customRoundData.currentLevel.gameType == LevelData.GameMode.twoPlayer)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
	public string fullTitle
	{
		get {
			
			// Each asterisk becomes a line break followed by the final score; for example, title
			// "Win!*" with 5 to 2 becomes "Win!" and then "Final Score: 5 : 2" on the next line.
			return title.Replace("*","\n" + "Final Score: " +RoundManager.instance.getTeamScore(RoundManager.instance.winningTeamID) + " : "+ RoundManager.instance.getTeamScore(RoundManager.instance.runnerUpTeamID));
		}
	}  
	public string fullSummary
	{
		get {
			return summary.Replace("*","\n" + "Final Score: " + RoundManager.instance.getTeamScore(RoundManager.instance.winningTeamID )+ " : "+ RoundManager.instance.getTeamScore(RoundManager.instance.runnerUpTeamID));
		}
	}
    public string textureName
    {
        get { return URLManager.getFileName(texture, ".png"); }
    }
	public string url
	{
		// Combines the expanded title and summary with the texture's .png file name through
		// URLManager.
		get {return URLManager.getFBShareURL(fullTitle, fullSummary, textureName);		}
	}
}
