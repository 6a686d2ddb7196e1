using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The character types and what each one is made of.
/// </summary>
public class PlayerTypeHolder : MonoBehaviour
{
	public enum PlayerTypes
	{
		striker,
		brute,
		speedster,
		heavy,
		ghost
	}

	public List<PlayerTypeData> playerTypeDatas = new List<PlayerTypeData>();

	/// <summary>
	/// The data of the type, or null when the type has none.
	/// </summary>
	public PlayerTypeData getPlayerTypeData(PlayerTypes playerType)
	{
		foreach (PlayerTypeData data in playerTypeDatas)
		{
			if (data.playerType == playerType)
			{
				return data;
			}
		}
		return null;
	}

	public Texture2D getThumbFromPlayerType(PlayerTypes playerType)
	{
		return getPlayerTypeData(playerType).thumbnail;
	}

	public string getDisplayNameFromPlayerType(PlayerTypes playerType)
	{
		return getPlayerTypeData(playerType).displayName;
	}

	public bool isThereAPrefab(PlayerTypes playerType)
	{
		PlayerTypeData data = getPlayerTypeData(playerType);
		return data != null && data.prefab != null;
	}
}

[System.Serializable]
public class PlayerTypeData
{
	public PlayerTypeHolder.PlayerTypes playerType;
	public GameObject prefab;
	public Texture2D thumbnail;
	public string displayName;
	public string descriptionText;
	public bool free;

	public bool isUnlocked
	{
		get
		{
			return free || GlobalData.instance.pidManager.owns(PIDManager.PIDEnum.characterPack);
		}
	}
}
