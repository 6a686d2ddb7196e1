using System.Collections.Generic;
using System.Collections;
using UnityEngine;



/// <summary>
/// Each weakening lingers for 0.3 s after it is created and is then removed in Update.
/// </summary>
struct WeakeningTimePair
{
	internal WeakeningTimePair(float myWeakening)
	{
		weakening = myWeakening;
		endTime = Time.timeSinceLevelLoad + 0.3f;
	}
	internal float endTime
	{
		get;
		private set;
	}
	internal float weakening
	{
		get;
		private set;
	}

}

///
/// This is a class to manage what happens when a limb is dismembered, 
/// to mimic things like they get pinched, the player explodes, the limbs 
/// have different effects depending on the prior state of the limb,
/// etc etc etc
/// 
public class Dismemberable : MonoBehaviour 
{
	public bool broken
	{
		get;
		private set;
	}
	public bool necessary = false;//if it breaks, kill player?

	public Dismemberable[] children;

	private ReleasedPlayerChild _releasedPlayerChild;
	private ReleasedPlayerChild releasedPlayerChild
	{
		get
		{
			if(_releasedPlayerChild == null)
			{
				_releasedPlayerChild = GetComponent<ReleasedPlayerChild>();
			}
			return _releasedPlayerChild;
		}
	}

	//have some predefined weakening effects
	List<WeakeningTimePair> weakeningEffects = new List<WeakeningTimePair>();

	//keep track of weakenables
	Dictionary<GameObject, WeakenDismemberable> weakenDismemberables = new Dictionary<GameObject, WeakenDismemberable>();

	//blood shot upon dismemberment
	public GameObject bloodFountain;

	//joint for this guy
	Joint joint;

	//break data
	float breakForce;
	float breakTorque;

	void Awake()
	{
		//get the joint this gameobject is related to
		joint = GetComponent<Joint>();

		//remember regular jointage...
		breakForce = joint.breakForce;
		breakTorque = joint.breakTorque;

		//if it has children, make sure it doesn't release until the parent is released
		if(children.Length > 0)
		{
			// A joint with children cannot break until its children have broken; applyWeakening
			// restores the stored values once they have.
			joint.breakForce = joint.breakTorque = Mathf.Infinity;
		}
	}
	
	void Update()
	{
		//catch expired weakeningTimePairs
		foreach(WeakeningTimePair pair in weakeningEffects)
		{
			// Only one expired entry is removed per frame. The break is needed because removing
			// from the list during foreach would throw.
			if(Time.timeSinceLevelLoad > pair.endTime)
			{
				weakeningEffects.Remove(pair);
				applyWeakening();
				break; //that's cleaner than other possible options
			}
		}

		//we dismember the limb if it's children have been dismembered
		bool childrenDismembered = childrenAreDismembered;
		// This reacts only on the frame the children become dismembered, not on every frame after.
		if(childrenDismembered && !wasVulnerable)
		{
			applyWeakening();
		}
		wasVulnerable = childrenDismembered;
	}


	void OnJointBreak(float jointBreakForce)
	{
		dismemberEffect(30.0f);
	}

	private bool wasVulnerable = false;
	void OnCollisionEnter(Collision c)
	{
		//if we have a high enough impact, break the joint
		 if(joint != null) {	if(c.impactForceSum.magnitude + c.frictionForceSum.magnitude > joint.breakForce * 3) {
		 SendMessage("OnJointBreak", c.impactForceSum.magnitude + c.frictionForceSum.magnitude);
		 joint.connectedBody = null;
		 }	}


		//if we should weaken 'em
		if(!weakenDismemberables.ContainsKey(c.gameObject))
		{
			WeakenDismemberable wd = c.gameObject.GetComponent<WeakenDismemberable>();
			// Weakeners owned by this limb's own player are ignored.
			if(wd != null && wd.playerID != releasedPlayerChild.playerControllerID)
			{
				weakenDismemberables.Add(c.gameObject, wd);
				applyWeakening();
			}
		}
	}

	void OnCollisionExit(Collision c)
	{
		if(weakenDismemberables.ContainsKey(c.gameObject))
		{
			//apply weakening with a wakening on timer...
			weakeningEffects.Add(new WeakeningTimePair(weakenDismemberables[c.gameObject].weakeningEffect));
			weakenDismemberables.Remove(c.gameObject);
		}
	}





	//when we die, do all of our localized die variables... because we don't want all limbs to do all the effects...
	void onSuicide(PlayerController playerController)
	{
		//dismember when we die
		if(!broken)
			dismemberEffect(2 + Random.value * 2);

		playerController.SendMessage("confirmSuicideReceived");
	}

	void applyWeakening()
	{
		//can't fight someone without a joint or with a broken joint!
		//DUH (no lengthening of the lines...)
		if(joint == null || broken || joint.connectedBody == null) return;

		// Factors multiply together. For example, a break force of 100 with two effects of 0.5
		// gives 25. A joint whose children are still attached is not weakened.
		if((weakeningEffects.Count > 0 || weakenDismemberables.Count > 0) && childrenAreDismembered)
		{

			float newBreakForce = breakForce;
			float newBreakTorque = breakTorque;

			foreach(WeakeningTimePair pair in weakeningEffects)
			{
				newBreakForce *= pair.weakening;
				newBreakTorque *= pair.weakening;
			}

			foreach(WeakenDismemberable wd in weakenDismemberables.Values)
			{
				newBreakForce *= wd.weakeningEffect;
				newBreakTorque *= wd.weakeningEffect;
			}


			if(joint.breakForce != newBreakForce)
			{
				joint.breakForce = newBreakForce;
			}
			
			if(joint.breakTorque != newBreakTorque)
			{
				joint.breakTorque = newBreakTorque;
			}
		}else
		{
			// With no effects, or with children still attached, the joint goes back to its stored
			// strength or to unbreakable.
			if(childrenAreDismembered)//if the joint's children are dismembered, this should also be...
			{
				//reapply standard breaking force to this joint
				joint.breakForce = breakForce;
				joint.breakTorque = breakTorque;
			}else{//otherwise, don't release until the child joints are dismembered!
				joint.breakForce = Mathf.Infinity;
				joint.breakTorque = Mathf.Infinity;
			}
		}
	}


	private void dismemberEffect(float time)
	{
		if(joint == null) return;

		SoundManager.instance.playAudio(SoundManager.SoundTypes.dismember, 0.5f);
		
		//detach any previously connected limb
		if(joint.connectedBody != null)
		{
			joint.connectedBody = null;
		}


		// broken is set before the joint is destroyed, so parents see the change on their next
		// Update.
		broken = true;


		//blood gushes out
		bloodFountain = Instantiate(bloodFountain) as GameObject;
		bloodFountain.transform.parent = transform;
		//place it at the joint
		bloodFountain.transform.position = transform.TransformPoint(joint.axis);
		bloodFountain.transform.rotation = Quaternion.LookRotation(bloodFountain.transform.position - transform.position);


		Destroy(joint);
		
		//wait to destroy
		StartCoroutine(waitToDestroy(time));
		
	}
	
	private IEnumerator waitToDestroy(float time)
	{
		yield return new WaitForSeconds(time);
		
		Destroy(gameObject);
	}
	
	private bool childrenAreDismembered
	{
		get
		{
			// Missing children count as dismembered, and a limb with no children counts as fully
			// dismembered.
			bool childrenDismembered = true;
			//if every child is dismembered, this limb can be released...
			//if none of the children exist, it is also dismembered...
			foreach(Dismemberable child in children)
			{
				//if the child doesn't exist, who cares (it's still dismembered)...
				if(child == null) continue;
				
				if(!child.broken)
				{
					childrenDismembered = false;
					break;
				}
			}

			return childrenDismembered;
		}
	}
}
