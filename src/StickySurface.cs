/*
 * While the player has no rope, touching a hookable collider pins this part to it. Each contact
 * point gets a kinematic anchor, parented to the hit object and hinged to this body. Once the
 * player has a rope again, Update destroys every such anchor and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickySurface : MonoBehaviour {

	[HideInInspector]
	public PlayerController playerController;
	
	List<RigidbodyTimePair> connectedRigidbodies = new List<RigidbodyTimePair>();
	
	void OnCollisionEnter(Collision c)
	{
		if (!playerController.hasRope && c.gameObject.GetComponent<HookableCollider>() != null)
		{
			foreach (ContactPoint cp in c.contacts)
			{
				GameObject stickyGo = new GameObject(gameObject.name + "'s sticky joint");
				stickyGo.transform.position = cp.point;
				stickyGo.transform.parent	= c.transform;
					
				Rigidbody stickyBody = stickyGo.AddComponent<Rigidbody>();
				stickyBody.isKinematic = true;
				
				HingeJoint joint = stickyGo.AddComponent<HingeJoint>();
				joint.hingeJoint.connectedBody = rigidbody;
				
				connectedRigidbodies.Add(new RigidbodyTimePair(Time.timeSinceLevelLoad, stickyBody));
			}
		}
	}
	
	void Update()
	{
		if (!playerController.hasRope)
		{
		}
		else
		{
			if (connectedRigidbodies.Count > 0)
			{
				foreach (RigidbodyTimePair rigidbodyTime in connectedRigidbodies)
				{
					Destroy(rigidbodyTime.rigidbody.gameObject);
				}
				connectedRigidbodies = new List<RigidbodyTimePair>();
			}
		}
		
	}
	
	
}

struct RigidbodyTimePair
{
	internal RigidbodyTimePair(float myTime, Rigidbody myRigidbody)
	{
		time		= myTime;
		rigidbody	= myRigidbody;
	}

	internal float time
	{
		get;
		private set;
	}
	
	internal Rigidbody rigidbody
	{
		get;
		private set;
	}
}
