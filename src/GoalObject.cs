using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A goal: the ball entering its trigger scores points for the team it belongs to.
/// </summary>
public class GoalObject : MonoBehaviour
{
	static List<GoalObject> goals = new List<GoalObject>();

	public delegate void goalScoredDelegate(int teamID, int pointsScored);
	public static event goalScoredDelegate goalScored;

	public int pointGoesTo;
	public int points = 1;

	public static IEnumerable<GoalObject> enumerable
	{
		get { return goals.ToArray(); }
	}

	void OnEnable()
	{
		goals.Add(this);
	}

	void OnDisable()
	{
		goals.Remove(this);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<BallObject>() != null && goalScored != null)
		{
			goalScored(pointGoesTo, points);
		}
	}
}
