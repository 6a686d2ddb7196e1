/*
 * Each frame, tints the object under the mouse a random shade of grey.
 */
using UnityEngine;

public class Test : MonoBehaviour {
	
	void Update()
	{
		GameObject hovered = GameUtilities.mouseOverAlphaObject;
		if (hovered != null)
		{
			hovered.renderer.material.color = Color.white * Random.Range(.5f, 1f);
		}
	}
}
