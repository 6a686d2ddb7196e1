/*
 * Forwards this detached body part's collisions to the owning player's object, looked up by id. It
 * also caches its Dismemberable lookup, so the search runs once even when none is found.
 */
using UnityEngine;

public class ReleasedPlayerChild : MonoBehaviour {
	
	[HideInInspector]
	public int playerControllerID = -1;
	
	bool searchedForDismemberable;
	Dismemberable _dismemberable;
	public Dismemberable dismemberable
	{
		get 
		{
			if (!searchedForDismemberable)
			{
				_dismemberable = GetComponent<Dismemberable>();
				searchedForDismemberable = true;
			}
			return _dismemberable;
		}
	}
	
	void OnCollisionEnter(Collision c)
	{
		PlayerDesignator.getPlayerByID(playerControllerID).playerController.gameObject.SendMessage("OnReleasedChildCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
	}
}
