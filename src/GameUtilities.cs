/*
 * Raycasts through the scene while ignoring hits on see-through parts of a texture. It also picks
 * the nearest such hit under the mouse. alphaRaycastHits gathers every hit along the ray and then
 * drops hits with no renderer and hits whose main texture pixel at the hit point has an alpha at
 * or below the threshold, which defaults to 0.1. mouseOverAlphaObject casts from the main camera
 * through the mouse position and returns the closest surviving hit's object, or null if none
 * remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUtilities : MonoBehaviour
{
	public static RaycastHit[] alphaRaycastHits(Ray ray)
	{
		return alphaRaycastHits(ray, float.PositiveInfinity);
	}
	
	public static RaycastHit[] alphaRaycastHits(Ray ray, float distance)
	{
		return alphaRaycastHits(ray, distance, 0.1f);
	}
	
	public static RaycastHit[] alphaRaycastHits(Ray ray, float distance, float alphaThreshold)
	{
		List <RaycastHit> output = new List<RaycastHit>(Physics.RaycastAll(ray, distance));
		
		// Loops over a copy of the hits so that removing entries from the list does not change the
		// collection being enumerated.
		RaycastHit[] hits = output.ToArray();
		
		foreach(RaycastHit hit in hits)
		{
			if(hit.transform.renderer == null)
			{
				output.Remove(hit);
				continue;
			}
			
			Texture2D texture = hit.transform.renderer.material.mainTexture as Texture2D;
			
			// Turns the hit's UV into pixel indices; for example, UV (0.5, 0.25) on a 256x128
			// texture reads pixel (128, 32).
			Color color = texture.GetPixel(
				(int)(hit.textureCoord.x * hit.transform.renderer.material.mainTexture.width),
				(int)(hit.textureCoord.y * hit.transform.renderer.material.mainTexture.height));
			
			if(color.a <= alphaThreshold)
				output.Remove(hit);
		}
		return output.ToArray();
	}


	public static GameObject mouseOverAlphaObject
	{
		get
		{
			RaycastHit[] hits = GameUtilities.alphaRaycastHits(Camera.main.ScreenPointToRay(Input.mousePosition));
			
			float dist = float.PositiveInfinity;
			GameObject bestObject = null;
			
			foreach(RaycastHit h in hits)
			{
				float m = Vector3.Distance(Camera.main.transform.position, h.point);
				if(m < dist)
				{
					dist = m;
					bestObject = h.transform.gameObject;
				}
			}
			return bestObject;
		}
	}
}
