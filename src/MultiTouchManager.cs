using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiTouchManager : MonoBehaviour {

	//Events
	public delegate void multiTapDel(MultiTouch[] touches);
	public static event multiTapDel multiTouchEvent;
	
	public delegate void newTouchDel (MultiTouch touch);
	public static event newTouchDel newGUITouchEvent;
	public static event newTouchDel newTouchEvent;
	public static event newTouchDel endTouchEvent;
	public static event newTouchDel tapEvent;
	public static event newTouchDel dragEvent;
	public static event newTouchDel holdEvent;

	public delegate void pinchDel(MultiTouch touch1, MultiTouch touch2);
	public static event pinchDel pinchEvent;

	//fields and components
	public static bool enabledMultiTouch = true;

	public delegate void blankTouchManagerDel();
	public static event blankTouchManagerDel touchUpdate;

	//fields
	public float multiTapRadius;
	public float multiTapTime;

	public bool allowMouse = true;

	//touch dictionary
	private static Dictionary<int, MultiTouch> touches = new Dictionary<int, MultiTouch>();

	//for multi-finger tapping
	List<MultiTouch> prevMultiTapTouches = new List<MultiTouch>();

	//for pinch zoom detection
	bool detectingPinch = false;

	/// <summary>
	/// Enumerates the live dictionary lazily, so adding or removing touches during the loop throws.
	/// </summary>
	public static IEnumerable<MultiTouch> multiTouches{
		get{
			foreach(MultiTouch mTouch in touches.Values)
				yield return mTouch;
		}
	}

	void Awake(){
		newTouchEvent += multiTouchDetector;
	}

	void OnDestroy(){
		newTouchEvent -= multiTouchDetector;
	}

	void Update () {
		//don't allow pressing with mouse once touches have been seen
		if(Input.touchCount > 0) allowMouse = false;
		//update all the current touches
		if(enabledMultiTouch && touchUpdate != null) touchUpdate();

		//searches
		flushOldTouches();
		// Existing touches update before the flush, so a release raises endTouchEvent in the same
		// frame. New touches get their first update next frame.
		searchForNewTouches();
		pinchDetector();
	}

	void flushOldTouches(){
		//make a copy of the touch ids
		List<int> touchIDs = new List<int>();
		// Keys are copied because removing from a dictionary while enumerating it throws.
		foreach(int touchID in touches.Keys) touchIDs.Add(touchID);

		//flush the touches that aren't active
		foreach(int activeTouchID in touchIDs){
			if(!touches[activeTouchID].active){
				if(enabledMultiTouch && endTouchEvent != null)
					endTouchEvent(touches[activeTouchID]);
				touches.Remove(activeTouchID);
			}
		}
	}

	void searchForNewTouches(){
		//search for new touches
		foreach(Touch touch in Input.touches){
			if(!touches.ContainsKey(touch.fingerId)) addNewTouch(touch.fingerId);
		}

		//search for a mouse press
		if(allowMouse && !touches.ContainsKey(MultiTouch.MOUSE_ID) && Input.GetKey(KeyCode.Mouse0) && Input.touchCount == 0){
			addNewTouch(MultiTouch.MOUSE_ID);
		}
	}

	void addNewTouch(int id){
		MultiTouch newTouch = new MultiTouch(id);
		touches.Add(id, newTouch);

		//connect to some stuff
		newTouch.tapEvent += handleTap;
		newTouch.dragEvent += handleDrag;
		newTouch.holdEvent += handleHold;

		// GUI listeners see each new touch before newTouchEvent listeners do.
		if(enabledMultiTouch && newGUITouchEvent != null) newGUITouchEvent(newTouch);

		if(enabledMultiTouch && newTouchEvent != null) newTouchEvent(newTouch);
	}

	//resend the tap info
	void handleTap(MultiTouch touch, Vector2 position){
		if(enabledMultiTouch && tapEvent != null) tapEvent(touch);
	}

	void handleDrag(MultiTouch touch, Vector2 position){
		if(enabledMultiTouch && dragEvent != null) dragEvent(touch);
	}

	void handleHold(MultiTouch touch, Vector2 position){
		if(enabledMultiTouch && holdEvent != null) holdEvent(touch);
	}

	/// <summary>
	/// Touches with equal down times keep the order in which they were seen.
	/// </summary>
	int sortMultiTap(MultiTouch touch1, MultiTouch touch2){
		if(touch1.touchDownTime > touch2.touchDownTime)
			return 1;
		if(touch1.touchDownTime == touch2.touchDownTime)
			return prevMultiTapTouches.IndexOf(touch1) - prevMultiTapTouches.IndexOf(touch2);
		return -1;
	}

	void multiTouchDetector(MultiTouch touch){
		//cache
		prevMultiTapTouches.Add(touch);

		//search out and destroy previous multitap touches with long pauses
		foreach(MultiTouch mTouch in prevMultiTapTouches.ToArray())
			if(mTouch.timeSinceDown > multiTapTime*Time.timeScale)
				prevMultiTapTouches.Remove(mTouch);

		//dictionary
		Dictionary<MultiTouch,List<MultiTouch>> sortedMultiTouches = new Dictionary<MultiTouch,List<MultiTouch>>();

		foreach(MultiTouch mTouch in prevMultiTapTouches){
			List<MultiTouch> tapGroup = new List<MultiTouch>();
			// Groups form by chaining. With radius 50, A–B at 40 and B–C at 40 give one group
			// A,B,C even though A–C is 80.
			recursiveTapDetector(mTouch, tapGroup);
			if(tapGroup.Count > 1){
				tapGroup.Sort(sortMultiTap);
				//only add it if that same tapGroup doesn't already exist
				bool isNewGroup = true;
				foreach(MultiTouch multiTouch in sortedMultiTouches.Keys)
					if(tapGroup.SequenceEqual(sortedMultiTouches[multiTouch])) isNewGroup = false;
				
				// A group found from each of its members is therefore raised once.
				if(isNewGroup)sortedMultiTouches.Add(mTouch,tapGroup);
			}
		}
	
		foreach(MultiTouch mTouch in sortedMultiTouches.Keys){
			if(enabledMultiTouch && multiTouchEvent != null) multiTouchEvent(sortedMultiTouches[mTouch].ToArray());
		}
	}

	void recursiveTapDetector(MultiTouch thisTouch, List<MultiTouch> touches){
		//break the recursion (want something to be in common with the thisTouch)
		touches.Add(thisTouch);
		foreach(MultiTouch mTouch in prevMultiTapTouches)
			if(mTouch != thisTouch && !touches.Contains(mTouch) && Vector2.Distance(mTouch.touchDownPosition,thisTouch.touchDownPosition) < multiTapRadius)
				recursiveTapDetector(mTouch,touches);
	}
	
	void pinchDetector(){
		// Fires once when exactly two touches exist and re-arms whenever the count changes.
		if(enabledMultiTouch && pinchEvent != null && touches.Values.Count == 2){
			if(!detectingPinch){
				detectingPinch = true;
				MultiTouch touch1 = null;
				MultiTouch touch2 = null;
				foreach(MultiTouch mTouch in touches.Values){
					if(touch1 == null)touch1=mTouch;
					else if(touch2 == null)touch2=mTouch;
				}
				pinchEvent(touch1,touch2);
			}
		}
		else detectingPinch = false;
	}
}
