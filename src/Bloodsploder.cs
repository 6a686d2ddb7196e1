using UnityEngine;
using System.Collections.Generic;
[RequireComponent(typeof(Collider), typeof(Rigidbody))]
public class Bloodsploder : MonoBehaviour 
{
	private PlayerController _playerController;
	private PlayerController playerController
	{
		get
		{
			if(_playerController == null)
			{
				_playerController = gameObject.GetComponent<PlayerController>();
			}
			return _playerController;
		}
	}
	
	//velocity that the rope shooter bloodsquirt needs to bloodsquirt
	public float bloodsplodeVelocity = 10;
	//blood fountain
	public GameObject bloodsplosion;
	//distance between splosions
	private float lastBloodSplosionTime;
	
	//track them collisions so we don't double count for our own rope
	private Dictionary<GameObject, ReleasedPlayerChild> pastCollided = new Dictionary<GameObject, ReleasedPlayerChild>();
	//for if we hit ourselves
	void OnCollisionEnter(Collision c)
	{
		//before we check the collision... let's note this one was noted if we didn't get it before
		if(!pastCollided.ContainsKey(c.gameObject))
		{
			// The lookup is cached per object, including null for objects without
			// ReleasedPlayerChild, so GetComponent runs only once for each.
			pastCollided.Add(c.gameObject, c.gameObject.GetComponent<ReleasedPlayerChild>());
		}
		
		//make sure we didn't hit our own released child
		if(pastCollided[c.gameObject] == null ||
			pastCollided[c.gameObject].playerControllerID != playerController.id)
		{
			// There is a cooldown of one second between splosions, whatever the impact speed.
			if(Time.timeSinceLevelLoad - lastBloodSplosionTime > 1.0f)//one second between splosions
			{
				//if we hit a hard body, do the blood WOOOOOOO THUNDERFIST!
				if(bloodsplodeVelocity <= c.relativeVelocity.magnitude)
				{
					//make instance of blood splosion in this location
					float volume = c.relativeVelocity.magnitude / 100;
					
					//copy the blood splosion
					Instantiate(bloodsplosion, transform.position, transform.rotation);
					SoundManager.instance.playAudio(SoundManager.SoundTypes.playerHit, Mathf.Lerp(0.2f, 0.7f, volume));
					lastBloodSplosionTime = Time.timeSinceLevelLoad;
				}
			}
		}
	}
	
	/// <summary>
	/// Hits on released limbs go through the same cooldown and velocity check.
	/// </summary>
	void OnReleasedChildCollisionEnter(Collision c)
	{
		OnCollisionEnter(c);
	}
	
	
	
	//when we die, do all of our localized die variables...
	void onSuicide(PlayerController playerController)
	{
		// Five fountains are placed at random angles on a circle of radius 4 in the XY plane.
		for(int i = 0; i < 5; i++)
		{
			float theta = Random.value * Mathf.PI * 2;
			Instantiate(bloodsplosion, transform.position + new Vector3(Mathf.Cos(theta), Mathf.Sin(theta), 0) * 4, transform.rotation);
		}
	}

}
