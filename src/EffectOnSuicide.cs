/*
 * Spawns spawnedEffect at this object's position and rotation when onSuicide is invoked.
 */
using UnityEngine;

public class EffectOnSuicide : MonoBehaviour {
	
	
	 
	public GameObject spawnedEffect;
	
	void onSuicide ( PlayerController playerController ) {
		Instantiate( spawnedEffect, transform.position, transform.rotation );
	}
}
