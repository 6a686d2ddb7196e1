using UnityEngine;

/// <summary>
/// The level's ball; scoring puts it back where it started, still.
/// </summary>
public class BallObject : MonoBehaviour
{
	public static BallObject instance { get; private set; }

	Vector3 startPosition;
	Quaternion startRotation;

	void Awake()
	{
		instance = this;
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void scoreGoal()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
		if (rigidbody != null)
		{
			rigidbody.velocity = Vector3.zero;
		}
	}
}
