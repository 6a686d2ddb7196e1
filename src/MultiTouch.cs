/*
 * Follows one finger, or the mouse when the id is MOUSE_ID, from press to release and raises tap,
 * drag, hold and touchUp events. The constructor subscribes update to
 * MultiTouchManager.touchUpdate. Each update recomputes velocity, ends the touch once input is no
 * longer down, and moves an unknown state to drag or hold. endTouch unsubscribes, fires touchUp,
 * then fires tap only if the state is still unknown and the press was short.
 */
using UnityEngine;

public class MultiTouch
{
	public event blankTouchLocationEvent touchUp;
	public event blankTouchLocationEvent tapEvent;
	public event blankTouchLocationEvent dragEvent;
	public event blankTouchLocationEvent holdEvent;

	public delegate void blankTouchLocationEvent (MultiTouch multiTouch, Vector2 position);

	public const int MOUSE_ID = -1;

	public enum state
	{
		unknown,
		tap,
		drag,
		hold
	};

	//last known position of the touch or mouse
	private Vector2 _position;

	/// <summary>
	/// Velocity in pixels per second, not per-frame movement.
	/// </summary>
	public Vector2 deltaMovement{get; private set;}

	public bool claimedByGUI = false;

	//vars
	private int touchID;

	private Vector2 prevPosition;

	private float lastUpdateTime;

	public Vector2 touchDownPosition{get; private set;}

	public float touchDownTime{get; private set;}

	public Vector2 touchUpPosition{get; private set;}

	public float touchUpTime{get; private set;}

	public bool active{get; private set;}

	/// <summary>
	/// Compared after scaling by Time.timeScale; at timeScale 0.5 the threshold becomes 0.2
	/// seconds.
	/// </summary>
	private static float holdTime = 0.4f;

	public state currentState{get; private set;}

	public Vector2 position{
		get{
			// If the finger is no longer among Input.touches, the last known position is returned.
			if(touchID == MOUSE_ID)
				_position = Input.mousePosition;
			else
				foreach(Touch touch in Input.touches){
					if(touch.fingerId == touchID){
						_position = touch.position;
						break;
					}
				}
			return _position;
		}
	}

	public float timeSinceDown{
		get{
			return Time.timeSinceLevelLoad - touchDownTime;
		}
	}

	public float timeSinceRelease{
		get{
			return Time.timeSinceLevelLoad - touchUpTime;
		}
	}

	private bool touchIsDown{
		get{
			if(touchID == MOUSE_ID)
				return Input.GetKey(KeyCode.Mouse0);
			foreach(Touch touch in Input.touches)
				if(touch.fingerId == touchID)
					return true;
			return false;
		}
	}

	//constructors
	public MultiTouch(int MYtouchID){
		currentState = state.unknown;
		active = true;

		touchID = MYtouchID;

		MultiTouchManager.touchUpdate += update;

		// touchID must be assigned first because the position getter reads it.
		touchDownPosition = position;
		touchDownTime = Time.timeSinceLevelLoad;

		prevPosition = position;
		lastUpdateTime = Time.timeSinceLevelLoad;
	}

	private void update(){
		//update the deltaMovement
		if(Time.timeSinceLevelLoad != lastUpdateTime){
			// Moving 5 pixels in 0.02 seconds gives a magnitude of 250.
			deltaMovement = (position-prevPosition)/(Time.timeSinceLevelLoad-lastUpdateTime);
			prevPosition = position;
			lastUpdateTime = Time.timeSinceLevelLoad;
		}

		//handle released
		if(!touchIsDown) endTouch();

		//broadcast the touch detection stuff
		broadcastState();
	}

	private void endTouch(){
		active = false;

		touchUpTime = Time.timeSinceLevelLoad;
		touchUpPosition = position;

		MultiTouchManager.touchUpdate -= update;

		//tap event
		if(touchUp != null)
			touchUp(this, position);
		// Taps only count when no drag or hold was detected and the press lasted less than the
		// scaled hold time.
		if(currentState == state.unknown && Time.timeSinceLevelLoad-touchDownTime < holdTime*Time.timeScale){
			if(tapEvent!=null)
				tapEvent(this, position);
			currentState = state.tap;
		}
	}

	void broadcastState(){
		//travel into state
		if(currentState == state.unknown){
			// A speed above 10 pixels per second counts as a drag.
			if(deltaMovement.magnitude > 10){
				//send drag info
				if(dragEvent != null)
					dragEvent(this, position);
				currentState = state.drag;
			}
			// This check still runs after a drag is detected in the same update, so a touch can
			// fire drag and then hold and finish as hold.
			if(Time.timeSinceLevelLoad-touchDownTime >= holdTime*Time.timeScale){
				//send hold info
				if(holdEvent != null)
					holdEvent(this, position);
				currentState = state.hold;
			}
		}
	}
}
