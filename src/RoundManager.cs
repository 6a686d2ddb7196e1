using UnityEngine;
using System.Collections.Generic;
//this will control the round because the rounds will now be declarabel
public class RoundManager : MonoBehaviour {
	/// <summary>
	/// A value of -1 turns off the score limit, so only the timer can end the round.
	/// </summary>
	public int winningScore = -1;//if you don't want it to end from score, make it -1
	public int overrridingGameTime = -1; //if you want to overrride the round time, use this variable
	//bool for whether you want a count down
	public bool showCountDown = true;
	//allow the UI to show up
	public bool showUI = true;
	//whether or not you want the pause win lose / keep going UI for multiplayer to show up at the end of the round
	public bool useMultiplayerEndGameUI = true;
	//boo to see if players are allowed to choose the player type they play with
	public bool allowPlayerToChoosePlayerType = true;
	
	
	
	public string endGameText = string.Empty;
	public bool failAtEndTimer = false;
	
	
	
	#region C# <=> Java variables!!
	[HideInInspector]
	public bool paused = false;
	#endregion
	
	//time stuff
	private bool timeIsRunning = true;
	
	//team based score dictionary
	private Dictionary<int, int> teamScores = new Dictionary<int, int>();
	
	
	private bool allowScoring = true;
	
	//okay now to make this pretty, let's use this tremendously cool structure to make playing (camera position) easier
	//define all the different camera scenarios
	static PlayerCamera.CameraScreenPlacement[][] screenPlacements = new PlayerCamera.CameraScreenPlacement[][]{
		new PlayerCamera.CameraScreenPlacement[]{PlayerCamera.CameraScreenPlacement.full, PlayerCamera.CameraScreenPlacement.left, PlayerCamera.CameraScreenPlacement.upperLeft, PlayerCamera.CameraScreenPlacement.upperLeft},
		new PlayerCamera.CameraScreenPlacement[]{PlayerCamera.CameraScreenPlacement.full, PlayerCamera.CameraScreenPlacement.right, PlayerCamera.CameraScreenPlacement.lowerLeft, PlayerCamera.CameraScreenPlacement.upperRight},
		new PlayerCamera.CameraScreenPlacement[]{PlayerCamera.CameraScreenPlacement.full, PlayerCamera.CameraScreenPlacement.full, PlayerCamera.CameraScreenPlacement.right, PlayerCamera.CameraScreenPlacement.lowerLeft},
		new PlayerCamera.CameraScreenPlacement[]{PlayerCamera.CameraScreenPlacement.full, PlayerCamera.CameraScreenPlacement.full, PlayerCamera.CameraScreenPlacement.full, PlayerCamera.CameraScreenPlacement.lowerRight}
	};
	/// <summary>
	/// Rows are the player id and columns are the total player count minus one. For example,
	/// getScreenPlacements(1, 1) gives player 1 of a two-player game the right half.
	/// </summary>
	public static PlayerCamera.CameraScreenPlacement getScreenPlacements(int index, int total)
	{
		return screenPlacements[index][total];
	}
	public static Color teamColor(int teamID)
	{
		#region funky colors...
		// Team ids wrap every six colours, so team 6 is red again. A negative id gives a negative
		// remainder and falls through to white.
		switch(teamID % 6)
		{
		case 0:
			return Color.red;
		case 1:
			return Color.blue;
		case 2:
			return Color.yellow;
		case 3:
			return Color.green;
		case 4:
			return Color.magenta;
		case 5:
			return Color.cyan;
		default:
			return Color.white;
		}
		#endregion
	}
	
	public static string teamName(int teamID)
	{
		#region team names
		// This uses the same modulo-six cycle as teamColor, so a team's name always matches its
		// colour.
		switch(teamID % 6)
		{
		case 0:
			return "Red";
		case 1:
			return "Blue";
		case 2:
			return "Yellow";
		case 3:
			return "Green";
		case 4:
			return "Magenta";
		case 5:
			return "Cyan";
		default:
			return "White";
		}
		#endregion
	}
	
	/// <summary>
	/// This is the number of player slots each mode needs; defender uses three. Any unlisted mode
	/// gives 0.
	/// </summary>
	public static int playerCount(LevelData.GameMode gameMode)
	{
		switch(gameMode)
		{
		case LevelData.GameMode.singlePlayer:
			return 1;
		case LevelData.GameMode.twoPlayer:
			return 2;
		case LevelData.GameMode.defender:
			return 3;
		case LevelData.GameMode.fourPlayerTeams:
			return 4;
		case LevelData.GameMode.fourPlayerFFA:
			return 4;
		default:
			return 0;
		}
	}

#region ad stuff
	const string playerPrefsEntryName = "roundEndCount";
	/// <summary>
	/// The count is kept in PlayerPrefs so it carries across sessions. It starts at 1 when unset
	/// and is saved on every write.
	/// </summary>
	int roundEndCount
	{
		get
		{
			return PlayerPrefs.GetInt(playerPrefsEntryName, 1);
		}
		set
		{
			PlayerPrefs.SetInt(playerPrefsEntryName, value);
			PlayerPrefs.Save();
		}
	}
#endregion
	
	//getters!
	public static RoundManager instance
	{
		get;
		private set;
	}
	static CustomRoundData _customRoundData;
	/// <summary>
	/// The getter never returns null because it creates an empty instance on first use. Code that
	/// needs to know whether a round was actually configured checks _customRoundData instead.
	/// </summary>
	public static CustomRoundData customRoundData
	{
		get
		{
			if(_customRoundData == null)
			{
				_customRoundData = new CustomRoundData();
			}
			return _customRoundData;
		}
	}
	public float currentTime
	{
		get;
		private set;
	}
	public int minutes
	{
		get
		{
			// Overtime and end of round can push currentTime below zero, so minutes and seconds
			// are clamped to 0.
			int m = Mathf.FloorToInt(currentTime / 60);//60 seconds per minute
			m = m < 0? 0: m;
			return m;
		}
	}
	
	public int seconds
	{
		get
		{
			int s = Mathf.FloorToInt(currentTime % 60);//60 seconds per minute
			s = s < 0? 0: s;
			return s;
		}
	}
	
	//formatted text
	public string formattedTimeText
	{
		get
		{
			// Seconds are padded to two digits. For example, 125 s shows as "2:05".
			return minutes + ":" + ((seconds < 10)? "0": string.Empty) + seconds;
		}
	}
	
	public int teamCount
	{
		get
		{
			return teamScores.Count;
		}
	}
	
	public int getTeamScore(int teamID)
	{	
		return teamScores[teamID];
	}
	
	public int[] teamEnumberable
	{
		get
		{
			List<int> myTeamIDs = new List<int>();
			foreach(int teamId in teamScores.Keys)
			{
				myTeamIDs.Add(teamId);
			}
			return myTeamIDs.ToArray();
		}
	}
	
	/// <summary>
	/// A team replaces the current leader only with a strictly higher score, so on a tie the
	/// earlier key is kept.
	/// </summary>
	public int winningTeamID
	{
		get
		{	
			int bestTeamID = 0;
			foreach(int teamId in teamScores.Keys)
			{
				if(teamScores[teamId] > teamScores[bestTeamID])
				{
					bestTeamID = teamId;
				}
			}
			return bestTeamID;
		}
	}
	
	/// <summary>
	/// This uses &gt;=, so among teams tied below the winner the last one enumerated is picked.
	/// </summary>
	public int runnerUpTeamID
	{
		get
		{
			int bestTeamID = 0;
			bool hasSet = false;
			int winningID = winningTeamID;
			foreach(int teamId in teamScores.Keys)
			{
				if(teamId == winningID)
				{
					continue;
				}
				if(!hasSet)
				{
					bestTeamID = teamId;
					hasSet = true;
				}
				if(teamScores[teamId] >= teamScores[bestTeamID])
				{
					bestTeamID = teamId;
				}
			}
			return bestTeamID;
		}
	}
	/// <summary>
	/// This is true when any other team has the same score as the leader; Update uses it to trigger
	/// overtime.
	/// </summary>
	public bool isThereATie
	{
		get
		{
			foreach(int key in teamScores.Keys)
			{
				if(winningTeamID != key && teamScores[key] == teamScores[winningTeamID])
				{
					return true;
				}
			}
			return false;
		}
	}
	
	private static GoalObject getTeamTargetGoal(int teamID)
	{
		foreach(GoalObject go in GoalObject.enumerable)
		{
			if(go.pointGoesTo == teamID)
			{
				return go;
			}
		}
		return null;
	}
	
	protected virtual void Start () 
	{
		//add to the end round count
		roundEndCount++;
		instance = this;

		//query the data in the instance and call configure that

		if(_customRoundData != null)
		{
			for(int id = 0; id < PlayerDesignator.count; id++)
			{
				if(PlayerDesignator.getPlayerByID(id) == null) continue;
				//if the round manager is in charge of configuring the player, do it!
				if(allowPlayerToChoosePlayerType && customRoundData.playerTypes != null)
					PlayerDesignator.getPlayerByID(id).playerType = customRoundData.playerTypes[id];

				// The column is the player count minus one, which matches the layout of the
				// screenPlacements table.
				PlayerDesignator.getPlayerByID(id).screenPlacement = screenPlacements[id][PlayerDesignator.count - 1];
				PlayerDesignator.getPlayerByID(id).initiate();
			}

			//time!
			currentTime = customRoundData.roundTime;

			GlobalData.instance.levelManager.registerBeginningOfRound(customRoundData.gameType);
		}else{
			//iterate through the players, configure them to have the right screen placement, and initiate them for software
			foreach(PlayerDesignator pd in PlayerDesignator.enumerable)
			{
				pd.screenPlacement = screenPlacements[pd.id][PlayerDesignator.count - 1];
				pd.initiate();
			}
		}

		// Teams come only from the players present. Each distinct teamID starts at 0, and scoring
		// for any other id throws.
		foreach(PlayerDesignator pl in PlayerDesignator.enumerable)
		{
			//populate the dictionary
			if(!teamScores.ContainsKey(pl.teamID))
			{
				teamScores.Add(pl.teamID, 0);
			}


			//set up the camera to show player UI
			
				
			pl.playerCamera.GetComponent<PlayerInGameUI>().enabled = showUI;//set the UI attached to the camera!



			//find the goal if it exists, to move the camera there
			GoalObject goal = getTeamTargetGoal(pl.teamID);
			if(goal != null)
			{
				// Only x and y are taken from the goal; the camera keeps its own z depth.
				pl.playerCamera.transform.position = new Vector3(goal.transform.position.x, goal.transform.position.y, pl.playerCamera.transform.position.z);
			}

			if(BackgroundParallex.prototype != null)
			{
				// Each player gets their own background clone. Its layer is set to the cull layer
				// of that player's screen placement, so each camera renders only its own parallax.
				BackgroundParallex spawnedBKD = (Instantiate(
					BackgroundParallex.prototype.gameObject,
					BackgroundParallex.prototype.transform.position,
					BackgroundParallex.prototype.transform.rotation) as GameObject).GetComponent<BackgroundParallex>();

				spawnedBKD.designatedCamera = pl.playerCamera.transform;


				foreach(LayerMaskCameraTypePair pair in UIManager.instance.cameraCullSettings)
				{
					if(pair.screenPlacement == pl.playerCamera.cameraScreenPlacement)
					{
						//get the layer mask for the char
						int layer = pair.objectLayer;
						
						//apply it to the char...
						spawnedBKD.gameObject.layer = layer;
						foreach(Transform childBKD in spawnedBKD.transform)
						{
							childBKD.gameObject.layer = layer;
						}
						break;
					}
				}
			}
		}

		// The prototype is destroyed only after every player has been given a clone.
		if(BackgroundParallex.prototype != null)
		{
			Destroy(BackgroundParallex.prototype.gameObject);
		}

		GoalObject.goalScored += handleGoalScored;
		// The clock and input stay frozen during the countdown. startMatch resets the time again,
		// so the countdown does not use up round time.
		timeIsRunning = false;//don't run the time until the players are in control...
		PlayerController.acceptPlayerInput = false;//don't start the game yet...
		currentTime = overrridingGameTime > 0? overrridingGameTime: _customRoundData == null? 360f: _customRoundData.roundTime;//overrriding time!

		if(showCountDown)
		{
			// This beep goes with the first popup. Each queued popup's callback plays the next
			// beep, and the last one calls startMatch.
			playCountDown();
			if(customRoundData.gameType == LevelData.GameMode.singlePlayer)
			{
				if(customRoundData != null && customRoundData.currentLevel != null)
					UIBase.getUIType<PopupText>().callIn(PopupData.create(customRoundData.currentLevel.displayName,
					                                                          new Color(1f, 0.8745098f, 0f), 0.8f, playCountDown));
				UIBase.getUIType<PopupText>().callIn(PopupData.create("Go!", new Color(1f, 0.8745098f, 0f), 0.8f, startMatch));
			}else{
				UIBase.getUIType<PopupText>().callIn(PopupData.create("3", new Color(1f, 0.8745098f, 0f), 0.8f, playCountDown));
				UIBase.getUIType<PopupText>().callIn(PopupData.create("2", new Color(1f, 0.8745098f, 0f), 0.8f, playCountDown));
				UIBase.getUIType<PopupText>().callIn(PopupData.create("1", new Color(1f, 0.8745098f, 0f), 0.8f, playCountDown));
				UIBase.getUIType<PopupText>().callIn(PopupData.create("Swing!", new Color(1f, 0.8745098f, 0f), 0.8f, startMatch));
			}
		}else{
			startMatch();
		}

		// A locked level asks for the level pack purchase. A failed purchase sends the player back
		// to the shell, and either result unsubscribes both handlers.
		if(customRoundData.currentLevel != null && !customRoundData.currentLevel.isUnlocked) //if we didn't unlock this level yet... we gotta pay 'em
		{
			GlobalData.instance.pidManager.purchaseProduct(PIDManager.PIDEnum.levelPack);
			PIDManager.productPurchaseFailed += gotoShellAndClearEvents;
			PIDManager.productPurchasedEvent += handleProductpuchased;
		}
	}

	void handleProductpuchased (PIDManager.PIDEnum pidEnum)
	{
		PIDManager.productPurchaseFailed -= gotoShellAndClearEvents;
		PIDManager.productPurchasedEvent -= handleProductpuchased;
	}

	void gotoShellAndClearEvents()
	{
		PIDManager.productPurchaseFailed -= gotoShellAndClearEvents;
		PIDManager.productPurchasedEvent -= handleProductpuchased;
		gotoShell();
	}
	void gotoShell()
	{
		Application.LoadLevel("ShellUI");
	}
	
	void playCountDown()
	{
		SoundManager.instance.playAudio(SoundManager.SoundTypes.countDown);
	}
	
	void startMatch()
	{
		playCountDown();//message on 0 boyyy!
		PlayerController.acceptPlayerInput = true;
		timeIsRunning = true;
		currentTime = overrridingGameTime > 0? overrridingGameTime: _customRoundData == null? 360f: _customRoundData.roundTime;
	}

	/// <summary>
	/// The purchase and goal events are static, so they must be released here. Otherwise they would
	/// keep calling into a destroyed manager.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
		PIDManager.productPurchaseFailed -= gotoShellAndClearEvents;
		PIDManager.productPurchasedEvent -= handleProductpuchased;
		GoalObject.goalScored -= handleGoalScored;
	}

	protected virtual void Update () 
	{
		if(timeIsRunning && !paused)
		{
			// Dividing by timeScale makes the round clock run in unscaled time during slow motion.
			// For example, deltaTime 0.01 at timeScale 0.5 removes 0.02 s.
			currentTime -= Time.deltaTime / Time.timeScale;
			if(currentTime <= 0)
			{
				if(isThereATie)
				{
					// Overtime adds 30 s. When that runs out, the tie is checked again, so
					// overtime can repeat.
					currentTime += 30f;
					UIBase.getUIType<PopupText>().callIn(PopupData.create("Overtime!", new Color(1f, 0.8745098f, 0f), 0.8f));
					SoundManager.instance.changeMusic(SoundManager.MusicTypes.overTime);
				}else{
					//if we failed on time end... do that
					if(failAtEndTimer)
					{
						timeIsRunning = false;
						SoundManager.instance.playAudio(SoundManager.SoundTypes.fail);
						UIBase.getUIType<PopupText>().callIn(PopupData.create("You Fail!", new Color(1f, 0.8745098f, 0f), 0.8f, restart));
					}else{
						endGame();
					}
				}
			}
		}

		//always set UI to whatever state it should be
		foreach(PlayerDesignator pd in PlayerDesignator.enumerable)
		{
			// This runs every frame so that pausing and unpausing hide and restore the in-game UI.
			pd.playerCamera.GetComponent<PlayerInGameUI>().enabled = showUI && !paused;
		}
	}

	//called for buttons
	void restart()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	
	void handleGoalScored(int teamID, int pointsScored)
	{
		//if we're not allowing scoring, forget this event...
		if(!allowScoring) return;

		SoundManager.instance.playAudio(SoundManager.SoundTypes.goal, 0.25f);
		
		BallObject.instance.scoreGoal();
		
		scoreForTeam(teamID, pointsScored);
		
		//show the popup
		UIBase.getUIType<PopupText>().callIn(PopupData.create(pointsScored + " point" + ((pointsScored > 1)? "s": string.Empty) + " for " + teamName(teamID) + "!",
			teamColor(teamID), 3f));
		
		//configure for the winning score
		if(winningScore != -1 &&
			teamScores[teamID] >= winningScore)
		{
			endGame();
		}
	}
	
	public void scoreForTeam(int teamID, int pointsScored)
	{
		teamScores[teamID] += pointsScored;
	}
	
	
	void endGame()
	{
		// Play is frozen right away, before any ad, so nothing moves or scores while the ad is
		// shown.
		timeIsRunning = false;
		currentTime = 0;
		PlayerController.acceptPlayerInput = false;
		allowScoring = false;

		// The more-rounds ad is offered only in a multiplayer level with one available round.
		// Otherwise a normal ad plays every fifth round end, and standardEndGame runs when the
		// loading screen closes.
		if(LevelManager.availableRounds == 1 && customRoundData.currentLevel != null && customRoundData.currentLevel.gameType != LevelData.GameMode.singlePlayer)
		{
			LoadingUI.loadingClosedResponse = standardEndGame;
			LoadingUI.instance.callInAd(PopupAdBase.AdTypes.moreRounds);
		}else if(roundEndCount % 5 == 0)
		{
			LoadingUI.loadingClosedResponse = standardEndGame;
			LoadingUI.instance.callInAd();
		}else{
			standardEndGame();
		}
	}

	public void skipLevel()
	{
		standardEndGame();
	}

	/// <summary>
	/// This repeats the freeze from endGame because it can also be reached directly through
	/// skipLevel.
	/// </summary>
	void standardEndGame()
	{
		timeIsRunning = false;
		currentTime = 0;
		PlayerController.acceptPlayerInput = false;
		allowScoring = false;
		
		//based on whether we want the other UI to come up let's do one UI or the other
		if(useMultiplayerEndGameUI)
		{
			// Popups are disabled so none of them are drawn over the end screen.
			UIBase.getUIType<PopupText>().enabled = false;
			UIBase.getUIType<EndGameUI>().visible = true;
		}else{
			//show UI for that <3
			UIBase.getUIType<PopupText>().callIn(PopupData.create(endGameText,
			                                                              new Color(1, 0.8745098f, 0),
			                                                              0.8f,
			                                                              loadNextLevel));
		}
	}

	void loadNextLevel()
	{
		// With no next level, a finished single-player run offers a share link. Both choices then
		// return to the shell.
		if(LevelManager.nextLevel == null)
		{
			if(customRoundData.gameType == LevelData.GameMode.singlePlayer)
			{
				LoadingUI.instance.callInAreYouSure("You won the single player!\nDo you want to share it with your friends?",
				                                    new ButtonTextActionPair[]{new ButtonTextActionPair("Yes", new
				                                        FBShareAction("I Beat Single Player!",
				"That's right! I beat the single player campaign. Bet you can't beat me in multiplayer! Let's go! Download the app and train up. You'll need practice to beat me!",
				"ach_BeatSinglePlayer.png",
			    gotoShell).action), new ButtonTextActionPair("No", gotoShell)});
			}else{
				Application.LoadLevel("ShellUI");
			}
		}else{
			//for the past victory spin, we're using our launch level data to determine exactly what we need...
			customRoundData.currentLevel = LevelManager.nextLevel;
			// The next level is marked as progressed before it loads, and customRoundData carries
			// it into the new scene.
			customRoundData.currentLevel.progressed = true;
			Application.LoadLevel(customRoundData != null? customRoundData.currentLevel.name: "ShellUI");
		}
		
	}
}

//create a class to store this data
public class CustomRoundData
{
	/// <summary>
	/// This is static data that survives scene loads. RoundManager reads it in Start to configure
	/// players, time and level.
	/// </summary>
	public LevelData.GameMode gameType;
	public LevelData currentLevel;
	//iniiated from the leveldata...
	public float roundTime;
	public PlayerTypeHolder.PlayerTypes[] playerTypes;
}
