using UnityEngine;

/// <summary>
/// The level's backdrop. The scene's own one is the prototype that RoundManager clones for each
/// player camera; a clone follows its camera at a fraction of its movement.
/// </summary>
public class BackgroundParallex : MonoBehaviour
{
	public static BackgroundParallex prototype { get; private set; }

	public float followFactor = 0.8f;
	[HideInInspector]
	public Transform designatedCamera;

	void Awake()
	{
		if (prototype == null)
		{
			prototype = this;
		}
	}

	void OnDestroy()
	{
		if (prototype == this)
		{
			prototype = null;
		}
	}

	void Update()
	{
		if (designatedCamera != null)
		{
			transform.position = new Vector3(designatedCamera.position.x * followFactor, designatedCamera.position.y * followFactor, transform.position.z);
		}
	}
}
