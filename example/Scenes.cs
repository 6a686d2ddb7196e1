// Unity's part: the scenes, built in code as Unity would load them from the scene files this project
// does not have. Each builder makes the objects and sets the serialized fields a scene would hold;
// textures are blank placeholders named after their field; prefabs are kept out of the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds every scene in code and registers each one with Host under its scene name. Scenes.Levels
/// is the one list that every scene's LevelManager reads.
/// </summary>
public static class Scenes
{
	/// <summary>The single-player levels, then the multiplayer ones, then the tutorial, in play order.</summary>
	public static readonly List<LevelData> Levels = new List<LevelData>();
	/// <summary>Single-player levels whose round fails when the clock runs out.</summary>
	public const string FailLevel = "Level3";
	/// <summary>
	/// The lessons in the order they chain: Register points each one's skip button at the next, so
	/// play runs Tutorial1, 2, 3, 6, 4 and then ShellUI.
	/// </summary>
	static readonly string[] tutorials = { "Tutorial1", "Tutorial2", "Tutorial3", "Tutorial6", "Tutorial4" };
	/// <summary>
	/// These scenes are not in Levels, so the level manager never lists them. Register picks each
	/// one's mode from its index modulo 3.
	/// </summary>
	static readonly string[] tempLevels = { "1Basic", "2Basic", "4Basic", "1Complex", "2Complex", "4Complex" };

	/// <summary>
	/// Runs once, before Scenes is first used, and fills Levels in play order: Level1 to Level12,
	/// then the three arenas, the two team levels and the five tutorials, 22 entries in all.
	/// </summary>
	static Scenes()
	{
		// Only Level1 to Level6 are free; Level7 to Level12 unlock through LevelData.isUnlocked.
		for (int i = 1; i <= 12; i++) Levels.Add(level("Level" + i, "Level " + i, LevelData.GameMode.singlePlayer, i <= 6));
		Levels.Add(level("Arena1", "Arena", LevelData.GameMode.twoPlayer, true));
		Levels.Add(level("Arena2", "Tower", LevelData.GameMode.twoPlayer, true));
		Levels.Add(level("Arena3", "Cavern", LevelData.GameMode.twoPlayer, false));
		Levels.Add(level("Team1", "Fortress", LevelData.GameMode.fourPlayerTeams, true));
		Levels.Add(level("Team2", "Canyon", LevelData.GameMode.fourPlayerTeams, false));
		foreach (string tutorial in tutorials) Levels.Add(level(tutorial, tutorial, LevelData.GameMode.tutorial, true));
	}

	static LevelData level(string name, string displayName, LevelData.GameMode mode, bool free)
	{
		// The silhouette is a placeholder named after the scene, e.g. "Level3Silhouette".
		return new LevelData { name = name, displayName = displayName, gameType = mode, free = free, silhouette = new Texture2D(64, 64) { name = name + "Silhouette" } };
	}

	/// <summary>Puts every scene in the host's scene list, ShellUI first.</summary>
	public static void Register()
	{
		Host.AddScene("ShellUI", ShellUI);
		foreach (LevelData data in Levels)
		{
			// The lambda reads this local, so each registered builder keeps its own level and not
			// whichever one the loop reached last.
			LevelData captured = data;
			// Tutorials are skipped here because the loop below registers them through Tutorial,
			// with the scene that follows each one.
			if (data.gameType != LevelData.GameMode.tutorial) Host.AddScene(data.name, () => Level(captured.name, captured.gameType));
		}
		for (int i = 0; i < tutorials.Length; i++)
		{
			// Both names are declared inside the loop body, so each closure gets its own pair; the
			// last lesson's next scene is ShellUI.
			string name = tutorials[i], next = i + 1 < tutorials.Length ? tutorials[i + 1] : "ShellUI";
			Host.AddScene(name, () => Tutorial(name, next));
		}
		for (int i = 0; i < tempLevels.Length; i++)
		{
			// Index modulo 3 gives single, two-player, then four-player teams. For example, i = 4
			// ("2Complex") gives 4 % 3 = 1, so it is two-player.
			LevelData.GameMode mode = i % 3 == 0 ? LevelData.GameMode.singlePlayer : i % 3 == 1 ? LevelData.GameMode.twoPlayer : LevelData.GameMode.fourPlayerTeams;
			string name = tempLevels[i];
			Host.AddScene(name, () => Level(name, mode));
		}
		// This scene holds only the one component; it does not call shared, so it has no
		// GlobalData, sound or UI manager.
		Host.AddScene("TempLevelSelect", () => add<TempLevelSelect>(new GameObject("TempLevelSelect")));
	}

	/// <summary>Adds a component and fills what the inspector would: placeholder textures and fonts, empty arrays, lists, strings and styles.</summary>
	public static T add<T>(GameObject go) where T : Component
	{
		// The component is added before any field is touched, so the values its own field
		// initializers give are already in place and are kept.
		T c = go.AddComponent<T>();
		// Walks from T up its base classes, stopping at MonoBehaviour so that inherited fields
		// such as UIBase's are filled too. DeclaredOnly means each class's fields are seen once.
		// For a type whose chain never reaches MonoBehaviour, the walk ends when BaseType runs out
		// to null.
		for (Type t = typeof(T); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				// Only null fields are filled. Value-type fields box to non-null, so ints, floats,
				// enums and structs are left as they are.
				if (f.GetValue(c) != null) continue;
				// The branches are tried in order. A field that a Texture2D can be assigned to
				// gets a 64x64 texture named after the field. Arrays get an empty array of their
				// element type, and IList fields get a new instance of their own type.
				if (f.FieldType.IsAssignableFrom(typeof(Texture2D))) f.SetValue(c, new Texture2D(64, 64) { name = f.Name });
				else if (f.FieldType == typeof(Font)) f.SetValue(c, new Font { name = f.Name });
				else if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
				else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		// Returning the component lets callers set a field in the same expression, as in
		// add<GoalObject>(goal).pointGoesTo = team.
		return c;
	}

	static GameObject child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the position given is relative to the parent.
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	static Texture2D[] textures(string name, int count)
	{
		Texture2D[] list = new Texture2D[count];
		// Names count from 1: textures("areYouSureButtonUp", 2) gives areYouSureButtonUp1 and
		// areYouSureButtonUp2.
		for (int i = 0; i < count; i++) list[i] = new Texture2D(64, 64) { name = name + (i + 1) };
		return list;
	}

	/// <summary>A renderer whose material shows a placeholder texture.</summary>
	static Renderer renderer(GameObject go, string texture)
	{
		Renderer renderer = go.AddComponent<Renderer>();
		// Each call makes a new material and texture, both carrying the given name, so no two
		// renderers share a material.
		renderer.sharedMaterial = new Material { name = texture, mainTexture = new Texture2D(64, 64) { name = texture } };
		return renderer;
	}

	static GameObject prefab(GameObject go)
	{
		Host.MarkPrefab(go);
		// Returns the same object, so a prefab can be created and marked in one expression.
		return go;
	}

	/// <summary>What every scene holds: global data, UI manager, loading screen with its ads, sound and touch input.</summary>
	static void shared(SoundManager.MusicTypes music)
	{
		GameObject global = new GameObject("GlobalData");
		GlobalData globalData = add<GlobalData>(global);
		globalData.levelManager = add<LevelManager>(global);
		// This is the same list object, not a copy, so LevelManager's lookups follow the play
		// order kept here.
		globalData.levelManager.levels = Levels;
		globalData.playerTypeHolder = add<PlayerTypeHolder>(global);
		foreach (PlayerTypeHolder.PlayerTypes type in Enum.GetValues(typeof(PlayerTypeHolder.PlayerTypes)))
		{
			// The last type has no prefab yet, so character select skips it.
			bool last = (int)type == Enum.GetValues(typeof(PlayerTypeHolder.PlayerTypes)).Length - 1;
			// The display name only capitalises the first letter, so "striker" becomes "Striker".
			// Types 0 and 1 are free and the rest unlock through the character pack. Each call to
			// player builds a fresh prefab, so every scene builds its own characters.
			globalData.playerTypeHolder.playerTypeDatas.Add(new PlayerTypeData
			{
				playerType = type, prefab = last ? null : player(type.ToString()), displayName = char.ToUpper(type.ToString()[0]) + type.ToString().Substring(1),
				thumbnail = new Texture2D(64, 64) { name = type + "Thumb" }, descriptionText = "The " + type + ".", free = (int)type < 2
			});
		}
		globalData.pidManager = add<PIDManager>(global);

		GameObject ui = new GameObject("UIManager");
		UIManager uiManager = add<UIManager>(ui);
		// add leaves GUISkin fields alone, so the skin is given here.
		uiManager.skin = new GUISkin { name = "skin" };
		List<LayerMaskCameraTypePair> pairs = new List<LayerMaskCameraTypePair>();
		// Placement p draws on layer 8 + p and its camera sees layer 0 plus that layer. For
		// example, placement 2 gets objectLayer 10 and cameraLayers 1 | 1024 = 1025.
		foreach (PlayerCamera.CameraScreenPlacement placement in Enum.GetValues(typeof(PlayerCamera.CameraScreenPlacement)))
			pairs.Add(new LayerMaskCameraTypePair { screenPlacement = placement, objectLayer = 8 + (int)placement, cameraLayers = 1 | (1 << (8 + (int)placement)) });
		uiManager.cameraCullSettings = pairs.ToArray();

		GameObject loading = new GameObject("LoadingUI");
		LoadingUI loadingUI = add<LoadingUI>(loading);
		loadingUI.loadingEmblem = new Texture2D(64, 64) { name = "loadingEmblem" };
		loadingUI.areYouSureButtonUpTextures = textures("areYouSureButtonUp", 2);
		loadingUI.areYouSureButtonDownTextures = textures("areYouSureButtonDown", 2);
		List<PopupAdBase> ads = new List<PopupAdBase>();
		foreach (PopupAdBase.AdTypes adType in Enum.GetValues(typeof(PopupAdBase.AdTypes)))
		{
			// Each ad type gets its own child object under the loading screen, named e.g.
			// "levelPackPopupAd".
			PopupAdBase ad = add<PopupAdBase>(child(loading, adType + "Ad", Vector3.zero));
			ad.adType = adType;
			ad.adTextures = textures(adType + "Ad", 2);
			// The four listed ad types advertise the matching product; any other ad type falls
			// through to the character pack.
			ad.pidAdvertised = adType == PopupAdBase.AdTypes.levelPackPopup ? PIDManager.PIDEnum.levelPack
				: adType == PopupAdBase.AdTypes.moreRounds ? PIDManager.PIDEnum.moreRounds
				: adType == PopupAdBase.AdTypes.unlimitedRounds ? PIDManager.PIDEnum.unlimitedRounds
				: adType == PopupAdBase.AdTypes.unlockAll ? PIDManager.PIDEnum.unlockAll : PIDManager.PIDEnum.characterPack;
			// Only the more-rounds ad is left out of random picks.
			ad.canBeChosenRandomly = adType != PopupAdBase.AdTypes.moreRounds;
			ads.Add(ad);
		}
		loadingUI.ads = ads.ToArray();

		GameObject sound = new GameObject("SoundManager");
		SoundManager soundManager = add<SoundManager>(sound);
		soundManager.defaultLevelMusic = music;
		// Each sound type gets a one-clip list, added in the order Enum.GetValues returns, so the
		// nth entry belongs to the nth sound type.
		foreach (SoundManager.SoundTypes type in Enum.GetValues(typeof(SoundManager.SoundTypes)))
			soundManager.clips.Add(new SoundManagerAudioClipList { clips = new List<AudioClip> { new AudioClip { name = type.ToString() } } });
		// Music clips follow the same enum order, named e.g. "mainMenuMusic".
		foreach (SoundManager.MusicTypes type in Enum.GetValues(typeof(SoundManager.MusicTypes)))
			soundManager.music.Add(new AudioClip { name = type + "Music" });

		MultiTouchManager touch = add<MultiTouchManager>(new GameObject("MultiTouchManager"));
		touch.multiTapRadius = 60;
		touch.multiTapTime = 0.6f;
		add<PopupText>(new GameObject("PopupText"));
	}

	public static void ShellUI()
	{
		shared(SoundManager.MusicTypes.mainMenu);
		Background generic = add<Background>(new GameObject("GenericBackground"));
		generic.backgroundName = "generic";
		generic.firstBackground = true;
		Background main = add<Background>(new GameObject("MainMenuBackground"));
		main.backgroundName = "mainMenu";
		// Both backgrounds get a 720x480 placeholder named from their backgroundName, e.g.
		// "genericBackground"; only the generic one is marked as the first.
		foreach (Background background in new[] { generic, main }) background.backgroundTexture = new Texture2D(720, 480) { name = background.backgroundName + "Background" };

		// The three prefabs are created before any is filled, because the main menu refers to both
		// screens and both screens refer back to the main menu.
		GameObject singlePlayerUI = prefab(new GameObject("SinglePlayerUI"));
		GameObject multiPlayerUI = prefab(new GameObject("MultiPlayerUI"));
		GameObject mainMenuPrefab = prefab(new GameObject("MainMenu"));
		mainMenu(mainMenuPrefab, singlePlayerUI, multiPlayerUI);
		add<SinglePlayerLevelSelect>(singlePlayerUI).mainMenuPrefab = mainMenuPrefab;
		add<MPPGModeUI>(multiPlayerUI).mainMenuPrefab = mainMenuPrefab;
		// The multiplayer prefab carries its steps as children: level, time, character select and
		// top bar.
		add<MPPGLevelUI>(child(multiPlayerUI, "MPPGLevelUI", Vector3.zero));
		add<MPPGTimeUI>(child(multiPlayerUI, "MPPGTimeUI", Vector3.zero));
		add<MPPGCharSelect>(child(multiPlayerUI, "MPPGCharSelect", Vector3.zero));
		add<MPPGTopBar>(child(multiPlayerUI, "MPPGTopBar", Vector3.zero));

		// This second main menu is not marked as a prefab, so it is the live menu in the scene. It
		// is wired to the same two screen prefabs as the marked copy.
		mainMenu(new GameObject("MainMenu"), singlePlayerUI, multiPlayerUI);
		add<BackButton>(new GameObject("BackButton"));
		add<AreYouSure>(new GameObject("AreYouSure"));
		add<UIStarter>(new GameObject("UIStarter"));
	}

	static void mainMenu(GameObject go, GameObject singlePlayerUI, GameObject multiPlayerUI)
	{
		MainMenu menu = add<MainMenu>(go);
		menu.singlePlayerUI = singlePlayerUI;
		menu.multiPlayerUI = multiPlayerUI;
	}

	/// <summary>A level: round rules for its mode, a slot a player with teams, ball, goals, a hookable ceiling and the in-game screens.</summary>
	public static RoundManager Level(string name, LevelData.GameMode mode)
	{
		bool single = mode == LevelData.GameMode.singlePlayer;
		shared(SoundManager.MusicTypes.inGame);
		RoundManager round = add<RoundManager>(new GameObject("RoundManager"));
		// The multiplayer end screen is used only by modes that are neither single-player nor
		// tutorial.
		round.useMultiplayerEndGameUI = !single && mode != LevelData.GameMode.tutorial;
		round.endGameText = single ? "Level Complete!" : "Well Done!";
		// Only single-player and tutorial rounds get these rules. Other modes keep whatever
		// RoundManager holds after add. FailLevel gets 20 seconds and fails at the end of the
		// clock, as every tutorial does; other single-player levels get 180 seconds.
		if (single || mode == LevelData.GameMode.tutorial)
		{
			round.winningScore = 1;
			round.overrridingGameTime = name == FailLevel ? 20 : 180;
			round.failAtEndTimer = name == FailLevel || mode == LevelData.GameMode.tutorial;
		}

		// At least one slot is made even when playerCount gives 0 or less for the mode.
		int players = Math.Max(1, RoundManager.playerCount(mode));
		for (int i = 0; i < players; i++)
		{
			GameObject slot = new GameObject("Player" + (i + 1));
			// Slots spread evenly from x = -15 to 15. Two players stand at -15 and 15; four stand
			// at -15, -5, 5 and 15. A lone player stands at 0, which also avoids dividing by
			// players - 1 = 0.
			slot.transform.position = new Vector3(players == 1 ? 0 : -15 + 30f * i / (players - 1), 0, 0);
			PlayerDesignator designator = add<PlayerDesignator>(slot);
			designator.id = i;
			// Teams alternate by slot, so in a four-player level Player1 and Player3 are team 0.
			designator.teamID = i % 2;
		}

		GameObject ball = new GameObject("Ball");
		// The position is set before BallObject is added, so it is already in place when
		// BallObject's Awake records the start that scoring returns to.
		ball.transform.position = new Vector3(0, 4, 0);
		add<BallObject>(ball);
		// Freezing Z keeps the ball in the play plane.
		add<Rigidbody>(ball).constraints = RigidbodyConstraints.FreezePositionZ;
		add<SphereCollider>(ball).radius = 1;
		// Single-player and tutorial levels get one goal, other modes two. Goal0 stands at x = 25
		// and Goal1 at x = -25, and each scores for the team with its own index.
		for (int team = 0; team < (single || mode == LevelData.GameMode.tutorial ? 1 : 2); team++)
		{
			GameObject goal = new GameObject("Goal" + team);
			goal.transform.position = new Vector3(team == 0 ? 25 : -25, -7, 0);
			add<GoalObject>(goal).pointGoesTo = team;
			BoxCollider area = add<BoxCollider>(goal);
			area.size = new Vector3(4, 8, 10);
			// As a trigger, the goal lets the ball pass into it, which raises GoalObject's
			// OnTriggerEnter.
			area.isTrigger = true;
		}
		GameObject ceiling = new GameObject("Ceiling");
		ceiling.transform.position = new Vector3(0, 15, 0);
		add<BoxCollider>(ceiling).size = new Vector3(80, 2, 10);
		// Only the ceiling is hookable; the floor below is plain.
		add<HookableCollider>(ceiling);
		GameObject floor = new GameObject("Floor");
		floor.transform.position = new Vector3(0, -12, 0);
		add<BoxCollider>(floor).size = new Vector3(80, 2, 10);

		add<PauseMenu>(new GameObject("PauseMenu"));
		EndGameUI endGame = add<EndGameUI>(new GameObject("EndGameUI"));
		List<FBShareEndGame> shares = new List<FBShareEndGame>();
		// Two teams times three score types gives six share entries, each titled with that team's
		// name.
		for (int team = 0; team < 2; team++)
			foreach (FBShareEndGame.FBShareEndGameTypes type in new[] { FBShareEndGame.FBShareEndGameTypes.scoreClose, FBShareEndGame.FBShareEndGameTypes.scoreNormal, FBShareEndGame.FBShareEndGameTypes.scoreFar })
				shares.Add(new FBShareEndGame { type = type, teamID = team, texture = new Texture2D(64, 64) { name = "share " + type }, title = RoundManager.teamName(team) + " won (" + type + ")*", summary = "We played a round.*" });
		endGame.endGameFBShares = shares.ToArray();

		GameObject backdrop = new GameObject("BackgroundParallex");
		// The backdrop sits behind the play plane at z = 20. As the first BackgroundParallex to
		// wake, it becomes the prototype that gets cloned.
		backdrop.transform.position = new Vector3(0, 0, 20);
		add<BackgroundParallex>(backdrop);
		renderer(child(backdrop, "Hills", Vector3.zero), "hills");
		add<DiggingUI>(new GameObject("DiggingUI"));
		add<Test>(new GameObject("Test"));
		// The RoundManager is returned so Tutorial can change its rules afterwards.
		return round;
	}

	/// <summary>A lesson: a tutorial level, the lesson's script and the skip button to the next scene.</summary>
	public static void Tutorial(string name, string next)
	{
		// A lesson is a full tutorial-mode level with the lesson's script added on top.
		RoundManager round = Level(name, LevelData.GameMode.tutorial);
		GameObject lesson = new GameObject(name);
		switch (name)
		{
			case "Tutorial1": add<Tutorial1UI>(lesson); break;
			case "Tutorial2": add<Tutorial2UI>(lesson); break;
			case "Tutorial3": add<Tutorial3>(lesson); break;
			case "Tutorial6": add<Tutorial6UI>(lesson); break;
			// Tutorial4, and any name not listed above, gets the goal lesson. Its winningScore of
			// -1 replaces the 1 that Level gave tutorials.
			default:
				Tutorial4 goal = add<Tutorial4>(lesson);
				goal.popupText = "GOAL!";
				goal.nextLevelName = next;
				round.winningScore = -1;
				break;
		}
		// The skip button leads to the next lesson, or to ShellUI after the last one.
		add<TutorialSkipButton>(new GameObject("TutorialSkipButton")).nextLevel = next;
	}

	static GameObject effect(string name, float seconds)
	{
		GameObject go = prefab(new GameObject(name));
		ParticleSystem particles = go.AddComponent<ParticleSystem>();
		// Effects play once for the given seconds; EffectDestroyer receives the particle system it
		// watches.
		particles.loop = false;
		particles.duration = seconds;
		add<EffectDestroyer>(go).particleSystems = new[] { particles };
		return go;
	}

	/// <summary>A character prefab: body, limbs that can break off, a camera with the player's HUD.</summary>
	static GameObject player(string type)
	{
		GameObject root = prefab(new GameObject(type));
		Rigidbody body = add<Rigidbody>(root);
		add<SphereCollider>(root).radius = 1;
		// The root's own renderer is the only jersey piece listed for the controller.
		Renderer jersey = renderer(root, "jersey");
		PlayerController controller = add<PlayerController>(root);
		controller.ropeMaterial = new Material { name = "rope", mainTexture = new Texture2D(8, 8) { name = "rope" } };
		// Every call to effect makes a new prefab, so each character owns its own effects.
		controller.ropeConnectEffect = effect("RopeConnectEffect", 0.5f);
		controller.jerseyPieces = new[] { jersey };
		controller.touchBuffer = 3;
		add<Bloodsploder>(root).bloodsplosion = effect("Bloodsplosion", 1);
		GameObject explosion = prefab(new GameObject("Explosion"));
		ExploderExplosion exploder = add<ExploderExplosion>(explosion);
		exploder.radius = 10;
		exploder.force = 20;
		exploder.maxForce = 60;
		exploder.smokeEffect = effect("SmokePuff", 3);
		// Smoke is the one effect switched back to looping after effect set it not to loop.
		exploder.smokeEffect.GetComponent<ParticleSystem>().loop = true;
		add<EffectOnSuicide>(root).spawnedEffect = explosion;

		string[] limbs = { "Head", "LeftArm", "RightArm", "Legs" };
		// Each limb sits 1.6 units from the body in its own direction: head up, arms to the sides,
		// legs down.
		Vector3[] places = { new Vector3(0, 1.6f, 0), new Vector3(-1.6f, 0, 0), new Vector3(1.6f, 0, 0), new Vector3(0, -1.6f, 0) };
		for (int i = 0; i < limbs.Length; i++)
		{
			GameObject limb = child(root, limbs[i], places[i]);
			add<Rigidbody>(limb);
			add<BoxCollider>(limb).size = Vector3.one * 0.8f;
			renderer(limb, limbs[i]);
			// A FixedJoint with breakForce 500 ties each limb to the body's rigidbody.
			FixedJoint joint = limb.AddComponent<FixedJoint>();
			joint.breakForce = 500;
			joint.connectedBody = body;
			Dismemberable dismemberable = add<Dismemberable>(limb);
			// Only the head is marked necessary. Both arms are sticky, and only the right arm
			// carries WeakenDismemberable.
			dismemberable.necessary = limbs[i] == "Head";
			dismemberable.bloodFountain = effect("BloodFountain", 1);
			add<ReleasedPlayerChild>(limb);
			if (limbs[i].EndsWith("Arm")) add<StickySurface>(limb);
			if (limbs[i] == "RightArm") add<WeakenDismemberable>(limb).weakeningEffect = 0.5f;
		}

		// The camera sits 10 units in front of the player on -Z. Its size starts at 10, and
		// PlayerCamera's minimum is 8.
		GameObject cameraObject = child(root, "Camera", new Vector3(0, 0, -10));
		cameraObject.AddComponent<Camera>().orthographicSize = 10;
		cameraObject.AddComponent<AudioListener>();
		PlayerCamera playerCamera = add<PlayerCamera>(cameraObject);
		playerCamera.minOrthographicsSize = 8;
		playerCamera.arrowPrefab = prefab(new GameObject("Arrow"));
		renderer(child(playerCamera.arrowPrefab, "ArrowHead", Vector3.zero), "arrow");
		add<PlayerInGameUI>(cameraObject);
		add<ReleasedPlayerChild>(cameraObject);
		// PlayerDesignator reaches the camera through the controller, so this link has to be set
		// on the prefab.
		controller.playerCamera = playerCamera;
		return root;
	}
}
