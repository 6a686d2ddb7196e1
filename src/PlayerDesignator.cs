using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One player slot of a level: which player, team and character go here, and the player spawned
/// for it.
/// </summary>
public class PlayerDesignator : MonoBehaviour
{
	static List<PlayerDesignator> designators = new List<PlayerDesignator>();

	public int id;
	public int teamID;
	public PlayerTypeHolder.PlayerTypes playerType;
	public PlayerCamera.CameraScreenPlacement screenPlacement;
	[HideInInspector]
	public GameObject spawnedPlayer;

	public static int count
	{
		get { return designators.Count; }
	}

	public static IEnumerable<PlayerDesignator> enumerable
	{
		get { return designators.ToArray(); }
	}

	public static PlayerDesignator getPlayerByID(int id)
	{
		foreach (PlayerDesignator designator in designators)
		{
			if (designator.id == id)
			{
				return designator;
			}
		}
		return null;
	}

	public static PlayerDesignator[] getPlayersByTeam(int teamID)
	{
		return designators.FindAll(designator => designator.teamID == teamID).ToArray();
	}

	public PlayerController playerController
	{
		get { return spawnedPlayer.GetComponent<PlayerController>(); }
	}

	public PlayerCamera playerCamera
	{
		get { return playerController.playerCamera; }
	}

	void OnEnable()
	{
		designators.Add(this);
	}

	void OnDisable()
	{
		designators.Remove(this);
	}

	/// <summary>
	/// Spawns the character's prefab at this slot and hands it this designator, its camera placement
	/// and its team colour.
	/// </summary>
	public void initiate()
	{
		GameObject prefab = GlobalData.instance.playerTypeHolder.getPlayerTypeData(playerType).prefab;
		spawnedPlayer = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
		PlayerController controller = playerController;
		controller.playerDesignator = this;
		controller.playerCamera.cameraScreenPlacement = screenPlacement;
		controller.teamColor = RoundManager.teamColor(teamID);
	}
}
