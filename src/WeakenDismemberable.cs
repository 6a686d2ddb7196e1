/*
 * Holds a weakening amount and reports the owning player's id from ReleasedPlayerChild, or -1
 * without one. The lookup repeats while still null.
 */
using UnityEngine;

public class WeakenDismemberable : MonoBehaviour {
	
	public float weakeningEffect = 1f;
	
	ReleasedPlayerChild _releasedPlayerChild;
	ReleasedPlayerChild releasedPlayerChild
	{
		get
		{
			if (_releasedPlayerChild == null)
			{
				_releasedPlayerChild = GetComponent<ReleasedPlayerChild>();
			}
			return _releasedPlayerChild;
		}
	}
	
	public int playerID
	{
		get
		{
			if (releasedPlayerChild == null)
			{
				return -1;
			}
			return releasedPlayerChild.playerControllerID;
		}
	}
}
