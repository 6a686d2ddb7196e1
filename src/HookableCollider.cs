using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A surface the rope can hook onto.
/// </summary>
public class HookableCollider : MonoBehaviour
{
	[HideInInspector]
	public PlayerController connectedPlayerController;

	/// <summary>
	/// The ray's hits on hookable surfaces within the distance; true when there is any.
	/// </summary>
	public static bool raycast(Ray ray, out HookableColliderRaycastHitPair[] hookableColliderRaycastHitPairs, float distance)
	{
		List<HookableColliderRaycastHitPair> pairs = new List<HookableColliderRaycastHitPair>();
		foreach (RaycastHit hit in Physics.RaycastAll(ray, distance))
		{
			HookableCollider hookableCollider = hit.collider.GetComponent<HookableCollider>();
			if (hookableCollider != null)
			{
				pairs.Add(new HookableColliderRaycastHitPair(hit, hookableCollider));
			}
		}
		hookableColliderRaycastHitPairs = pairs.ToArray();
		return pairs.Count > 0;
	}
}

public class HookableColliderRaycastHitPair
{
	public RaycastHit raycastHit;
	public HookableCollider hookableCollider;

	public HookableColliderRaycastHitPair(RaycastHit myRaycastHit, HookableCollider myHookableCollider)
	{
		raycastHit = myRaycastHit;
		hookableCollider = myHookableCollider;
	}
}
