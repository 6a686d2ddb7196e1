/*
 * Slides a UIBase element on and off screen. Setting visible, or calling enter and exit, moves a
 * four-state machine. Update eases offSet toward goalOffset and completes the transition once
 * within 5 pixels. DrawUI shifts GUI.matrix by offSet around the subclass's drawSlickUI.
 */
using UnityEngine;

public class SlickUIBase : UIBase {
	public enum SlickUIState { on, exiting, off, entering }
	public enum TweenMethods { left,right,top,bottom }

	public TweenMethods enterMethod;
	public TweenMethods exitMethod;

	TweenMethods cachedExitTweenMethod;
	TweenMethods cachedEnterTweenMethod;

	protected delegate void stateDelegate(SlickUIState slickUIState);
	protected event stateDelegate stateChange;

	//internal vars
	private SlickUIState _currentState;

	//is set to the rect of the thingy that we want to animate
	protected Vector2 offSet{get; private set;}
	protected Vector2 goalOffset{
		get{
			if(currentState == SlickUIState.exiting || currentState == SlickUIState.off)
				return tweenMethodsOffset(exitMethod);
			if(currentState == SlickUIState.entering || currentState == SlickUIState.on)
				return Vector2.zero;
			return Vector2.zero;
		}
	}

	protected virtual Rect tweenRect{ get { return UIUtilities.fullScreenRect; } }

	Vector2 tweenMethodsOffset(TweenMethods tweenMethod){
		Rect tRect = tweenRect;
		switch(tweenMethod){
		// Each offset pushes tweenRect just past an edge; with xMax 800, left gives (-800, 0).
		case TweenMethods.left: return new Vector2(-tRect.xMax,0);
		// Places the rect's left edge at the screen's right edge.
		case TweenMethods.right: return new Vector2(Screen.width-tRect.x,0);
		case TweenMethods.top: return new Vector2(0,-tRect.yMax);
		case TweenMethods.bottom: return new Vector2(0,tRect.height);
		}
		return Vector2.zero;
	}

	protected SlickUIState currentState{ 
		get{return _currentState;}
		private set{
			SlickUIState prevState = _currentState;
			_currentState = value;
			// Listeners hear only real transitions, not repeated assignments of the same state.
			if(prevState != _currentState && stateChange != null) stateChange(value);
		}
	}

	public override bool visible{
		get { return base.visible; }
		set{
			//turn it on
			if(value){
				base.visible = true;
				if(currentState == SlickUIState.off){
					// The start offset is reset only from off, so re-entering during an exit
					// continues from the current position.
					offSet = tweenMethodsOffset(enterMethod);
				}
				currentState = SlickUIState.entering;
			}
			//turn it off, animate then the SlickUIState.off will set the visible property to false
			else if(currentState != SlickUIState.off)
				currentState = SlickUIState.exiting;
		}
	}

	public void exit(TweenMethods newTweenMethod){
		if(currentState == SlickUIState.on || currentState == SlickUIState.entering){
			//cache the old tween method
			cachedExitTweenMethod = exitMethod;
			exitMethod = newTweenMethod;
			visible = false;
			// Subscribing after visible is set keeps the handler from catching this exiting
			// transition. It runs on the next change, usually off, and then restores the previous
			// exitMethod.
			stateChange += handleSpecailExitEnd;
		}
	}

	void handleSpecailExitEnd(SlickUIState slickUIState){
		//restore the "old" tween method
		stateChange -= handleSpecailExitEnd;
		exitMethod = cachedExitTweenMethod;
	}

	public void enter(TweenMethods newTweenMethod){
		if(currentState == SlickUIState.off || currentState == SlickUIState.exiting){
			//cache the old tween method
			cachedEnterTweenMethod = enterMethod;
			enterMethod = newTweenMethod;
			visible = true;
			// Subscribed after the entering transition, so the override lasts until the element
			// reaches on or is sent out again.
			stateChange += handleSpecailEnterEnd;
		}
	}	

	void handleSpecailEnterEnd(SlickUIState slickUIState){
		//restore the "old" tween method
		stateChange -= handleSpecailEnterEnd;
		enterMethod = cachedEnterTweenMethod;
	}

	void Update(){
		// The factor deltaTime/distance*4000/timeScale moves a roughly fixed number of pixels per
		// frame. With distance 800, deltaTime 0.02 and timeScale 1, t is 0.1, so the element moves
		// 80 pixels.
		offSet = Vector2.Lerp(offSet,goalOffset,Time.deltaTime/Vector2.Distance(offSet,goalOffset)*(4000/Time.timeScale));
		if(Vector2.Distance(offSet,goalOffset) < 5){
			offSet = goalOffset;
			if(currentState == SlickUIState.exiting){
				// The element is hidden before the state becomes off, so stateChange listeners see
				// it already invisible.
				base.visible = false;
				currentState = SlickUIState.off;
			}
			else if(currentState == SlickUIState.entering){
				currentState = SlickUIState.on;
			}
		}
		slickUIUpdate();
	}
	protected virtual void slickUIUpdate(){}

	protected sealed override void DrawUI(){
		Matrix4x4 oldMat = GUI.matrix;
		Matrix4x4 mat = GUI.matrix;
		// Overwrites the translation column with offSet, so any translation already in GUI.matrix
		// is replaced while the subclass draws.
		mat.SetColumn(3, new Vector4(offSet.x,offSet.y,1,1));
		GUI.matrix = mat;
		drawSlickUI();
		GUI.matrix = oldMat;
	}

	protected virtual void drawSlickUI(){}

	protected virtual bool initialVisibility{get{return true;}}

	/// <summary>
	/// Sets the state directly without animation, so an initially visible element appears in place
	/// at offset zero.
	/// </summary>
	public virtual void Awake(){
		if(initialVisibility){
			currentState = SlickUIState.on;
			base.visible = true;
		}
		else{
			currentState = SlickUIState.off;
			base.visible = false;
		}
	}
}
