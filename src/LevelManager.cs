/*
 * Holds the level list in play order and keeps the multiplayer round count and the skip count in
 * PlayerPrefs. While enabled, it listens to PIDManager's purchase event, and each more-rounds
 * purchase adds ten stored rounds. Each multiplayer round start takes one away unless unlimited
 * rounds are owned, in which case availableRounds reports int.MaxValue. Lookup by mode index and
 * nextLevel both walk the list in order, passing over other modes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The list of levels, in play order, and the rounds the multiplayer modes may still use.
/// </summary>
public class LevelManager : MonoBehaviour
{
	const int startingRounds = 10;
	const int roundsPerPurchase = 10;
	const int startingSkips = 3;

	public List<LevelData> levels = new List<LevelData>();

	void OnEnable()
	{
		PIDManager.productPurchasedEvent += handleProductPurchased;
	}

	void OnDisable()
	{
		PIDManager.productPurchasedEvent -= handleProductPurchased;
	}

	void handleProductPurchased(PIDManager.PIDEnum pidEnum)
	{
		if (pidEnum == PIDManager.PIDEnum.moreRounds)
		{
			storedRounds += roundsPerPurchase;
		}
	}

	/// <summary>
	/// The index-th level of the mode, or null.
	/// </summary>
	public LevelData getLevelsByIndex(LevelData.GameMode gameMode, int index)
	{
		// The index counts only levels of the given mode. With Scenes' list, twoPlayer index 1 is
		// Arena2.
		foreach (LevelData level in levels)
		{
			if (level.gameType == gameMode)
			{
				if (index == 0)
				{
					return level;
				}
				index--;
			}
		}
		return null;
	}

	/// <summary>
	/// A multiplayer round uses up one of the available rounds.
	/// </summary>
	public void registerBeginningOfRound(LevelData.GameMode gameMode)
	{
		// Single-player rounds, and any mode whose playerCount is 1 or less, cost nothing.
		if (RoundManager.playerCount(gameMode) > 1 && !unlimitedRounds)
		{
			storedRounds--;
		}
	}

	static bool unlimitedRounds
	{
		get
		{
			return GlobalData.instance.pidManager.owns(PIDManager.PIDEnum.unlimitedRounds);
		}
	}

	static int storedRounds
	{
		get
		{
			// Until a value is saved, the count starts at 10.
			return PlayerPrefs.GetInt("availableRounds", startingRounds);
		}
		set
		{
			PlayerPrefs.SetInt("availableRounds", value);
			PlayerPrefs.Save();
		}
	}

	public static int availableRounds
	{
		get
		{
			return unlimitedRounds ? int.MaxValue : storedRounds;
		}
	}

	public static int skipsAvailible
	{
		get
		{
			return PlayerPrefs.GetInt("skipsAvailible", startingSkips);
		}
		set
		{
			PlayerPrefs.SetInt("skipsAvailible", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The level after the loaded one in the same mode, or null after the last.
	/// </summary>
	public static LevelData nextLevel
	{
		get
		{
			List<LevelData> levels = GlobalData.instance.levelManager.levels;
			// A loaded scene that is not in the list, such as ShellUI or a temp level, gives -1
			// and so null.
			int index = levels.FindIndex(level => level.name == Application.loadedLevelName);
			if (index < 0)
			{
				return null;
			}
			// Level3 gives Level4. Level12 gives null, because every entry after it belongs to
			// another mode.
			for (int i = index + 1; i < levels.Count; i++)
			{
				if (levels[i].gameType == levels[index].gameType)
				{
					return levels[i];
				}
			}
			return null;
		}
	}

	public static string gameTypesTitle(LevelData.GameMode gameMode)
	{
		switch (gameMode)
		{
		case LevelData.GameMode.singlePlayer:
			return "Single Player";
		case LevelData.GameMode.twoPlayer:
			return "2 Player";
		case LevelData.GameMode.fourPlayerTeams:
			return "4 Player Teams";
		case LevelData.GameMode.defender:
			return "Defender";
		case LevelData.GameMode.fourPlayerFFA:
			return "4 Player FFA";
		default:
			return "Tutorial";
		}
	}
}

[System.Serializable]
public class LevelData
{
	public enum GameMode
	{
		singlePlayer,
		twoPlayer,
		fourPlayerTeams,
		defender,
		fourPlayerFFA,
		tutorial
	}

	/// <summary>
	/// The scene's name.
	/// </summary>
	public string name;
	public string displayName;
	public GameMode gameType;
	public Texture2D silhouette;
	public bool free;

	public bool isUnlocked
	{
		get
		{
			// owns also counts unlock-all, so that purchase opens every level too.
			return free || GlobalData.instance.pidManager.owns(PIDManager.PIDEnum.levelPack);
		}
	}

	public bool progressed
	{
		get
		{
			// Stored as 1 or 0 under a key per scene, e.g. "progressed_Level3".
			return PlayerPrefs.GetInt("progressed_" + name, 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("progressed_" + name, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
