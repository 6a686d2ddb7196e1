/*
 * Plays an explosion sound at start, scatters seven to nine smoke puffs one unit from the centre
 * at random angles, and pushes every rigidbody within radius outward. Each puff gets a stop time
 * one to two seconds ahead. Update stops emission on at most one due live puff per frame and
 * destroys this object once none remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExploderExplosion : MonoBehaviour {
	
	public GameObject smokeEffect;
	public float radius;
	public float force;
	public float maxForce;
	
	private Dictionary<GameObject,float> childEffects = new Dictionary<GameObject, float>();
	
	void Start () {
		SoundManager.instance.playAudio( SoundManager.SoundTypes.explode );
		for ( int idx = Random.Range(7,10); idx > 0; --idx ) {
			Quaternion rotation = Quaternion.Euler ( 0.0f, 0.0f, Random.value * 360 );
			// Each puff is keyed to the level time at which its emission stops.
			childEffects.Add ( Instantiate( smokeEffect, transform.position + (rotation * Vector3.up), rotation ) as GameObject, Time.timeSinceLevelLoad + Random.Range(1.0f,2.0f) );
		}
		foreach ( Collider col in Physics.OverlapSphere( transform.position, radius ) ){
			if ( col.rigidbody != null ){
				float distance = Vector3.Distance(col.transform.position, transform.position);
				// Force grows as the body gets closer: with radius 10 and distance 5 it is twice
				// force, and maxForce caps it.
				float appliedForce = force * (radius/distance);
				appliedForce = appliedForce > maxForce ?  maxForce : appliedForce;
				col.rigidbody.AddForce( appliedForce * (col.transform.position - transform.position).normalized, ForceMode.Impulse );
			}
		}
	}
	
	void Update () {
		// Keys are copied first so entries can be removed while looping.
		foreach ( GameObject go in new List<GameObject>(childEffects.Keys) ){
			if ( Time.timeSinceLevelLoad >= childEffects[go] ){
				// Destroyed or non-particle puffs are dropped from the map without stopping.
				if ( go == null || go.particleSystem == null ){
					childEffects.Remove(go);
					continue;
				}
				go.particleSystem.enableEmission = false;
				childEffects.Remove(go);
				break;
			}
		}
		
		if ( childEffects.Count == 0 ){
			Destroy ( gameObject );
		}
	}
}
