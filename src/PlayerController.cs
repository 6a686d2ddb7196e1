/*
 * Runs one touch-steered player that shoots a rope at hookable surfaces, swings on it, and climbs
 * along it. Touches that begin inside this player's camera rect are claimed as the single movement
 * touch. Update and FixedUpdate compare the touch's world position with the rope to set the swing
 * force and the joint length. The player dies when every necessary dismemberable part is broken,
 * or on a three-finger tap made at least five seconds after spawning. A disabled copy made in
 * Start is switched on one second after death to take its place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class PlayerController : MonoBehaviour
{
	public float rotateSpeed	 	= 5f;
	public float ropeClimbSpeed		= 10f;
	/// <summary>
	/// Longest rope allowed: the range of the hook raycast and the upper clamp on the joint length.
	/// </summary>
	public float ropeConnectDistance = 50f;
	public float ropeExtendBuffer	 = 20f;
	/// <summary>
	/// Touches nearer than this to the rope-connected body are ignored for steering and climbing.
	/// </summary>
	public float touchBuffer		 = 20f;
	
	/// <summary>
	/// Largest angle from straight up at which the rope may be fired; steeper aims are snapped to
	/// this edge.
	/// </summary>
	public float ropeConnectAngle = 45f;
	
	public Material ropeMaterial;
	
	/// <summary>
	/// Static, so it pauses input for every player at once; each touch handler and each steering
	/// block checks it.
	/// </summary>
	public static bool acceptPlayerInput = true;
	
	public int id
	{ 	
		get { return playerDesignator.id; } 
	}
	
	private int idCounter;
	
	public Rigidbody ropeConnectedBody;
	
	public GoalObject goal;
	
	public PlayerCamera playerCamera;
	public GameObject ropeConnectEffect;
	
	public Vector3 ropeAttachPoint
	{
		get
		{
			if (ropeJoint != null)
			{
				return ropeJoint.transform.position;
			}
			return transform.position;
		}
	}
	
	private SpringJoint ropeJoint;
	private LineRenderer lineRenderer;
	
	
	public Renderer[] jerseyPieces;
	
	public PlayerDesignator playerDesignator;
	
	private bool suicideMessageReceived;
	
	/// <summary>
	/// Filled in Start with this transform and all of its descendants, and kept for the death check
	/// and the break-up in suicide.
	/// </summary>
	List<Transform> originalChildren = new List<Transform>();
	Color _teamColor;
	/// <summary>
	/// Write-only; the stored colour tints the rope line in Start and is handed on to the respawned
	/// copy.
	/// </summary>
	public Color teamColor
	{
		set
		{
			foreach (Renderer jerseyPiece in jerseyPieces)
			{
				jerseyPiece.material.color = value;
			}
			_teamColor = value;
		}
	}
	
	HookableCollider currentlyConnectedHookableCollider;
	
	MultiTouch movementTouch;
	
	private Vector3 ropeEndPoint;
	
	public bool hasRope
	{
		get;
		private set;
	}
	
	Vector3 _movementTouchWorldPosition;
	float lastMovementTouchWorldPositionUpdateTime;
	/// <summary>
	/// Projects the movement touch onto the player's plane, recomputing only when
	/// Time.timeSinceLevelLoad has changed since the last read. Callers must check that
	/// movementTouch is not null first.
	/// </summary>
	Vector3 movementTouchWorldPosition
	{
		get
		{
			if (lastMovementTouchWorldPositionUpdateTime != Time.timeSinceLevelLoad)
			{
				_movementTouchWorldPosition = touchPositionToWorldPosition(movementTouch.position);
				lastMovementTouchWorldPositionUpdateTime = Time.timeSinceLevelLoad;
			}
			return _movementTouchWorldPosition;
		}
	}
	
	bool ropeConnectEffectFired;
	
	float spawnTime;
	
	bool canSuicide
	{
		// spawnTime is set in both OnEnable and Start, so the five-second wait counts from the
		// later of the two.
		get { return Time.timeSinceLevelLoad - spawnTime >= 5f; }
	}
	
	GameObject respawned;
	/// <summary>
	/// Called first in Start, so the copy takes the hierarchy before the LineRenderer is added and
	/// before released children are moved out. The copy stays inactive until waitToDie.
	/// </summary>
	void createRespawn()
	{
		respawned = Instantiate(gameObject, transform.position, transform.rotation) as GameObject;
		respawned.transform.parent = transform.parent;
		respawned.GetComponentInChildren<PlayerCamera>().cameraScreenPlacement = playerCamera.cameraScreenPlacement;
		
		respawned.SetActive(false);
	}
	
	/// <summary>
	/// The four direction checks split the space around the player into 90-degree sectors measured
	/// from the rope. Left compares the touch direction with the rope rotated +90° about Z. With
	/// the rope straight up, that vector is (-1,0,0), so a touch left of the player gives an angle
	/// near 0 and returns true.
	/// </summary>
	bool leftDown
	{
		get
		{
			if (movementTouch == null			||
				ropeJoint == null				|| 
				ropeConnectedBody == null 		||
				Vector3.Distance(movementTouchWorldPosition, ropeConnectedBody.transform.position) < touchBuffer)
			{
				return false;
			}
			
			float angle = Vector3.Angle(movementTouchWorldPosition - transform.position, Quaternion.Euler(0, 0, 90) * (ropeJoint.transform.position - transform.position));
			return angle < 45f;
		}
	}
	/// <summary>
	/// Same test as leftDown with the rope rotated -90°, so with the rope straight up a touch to
	/// the right returns true.
	/// </summary>
	bool rightDown
	{
		get { 		
			if (movementTouch == null			||
				ropeJoint == null				|| 
				ropeConnectedBody == null 		||
				Vector3.Distance(movementTouchWorldPosition, ropeConnectedBody.transform.position) < touchBuffer)
			{
				return false;
			}
			
			float angle = Vector3.Angle(movementTouchWorldPosition - transform.position, Quaternion.Euler(0, 0, -90) * (ropeJoint.transform.position - transform.position));
			return angle < 45f; 
		}
	}
	bool upDown
	{
		get { 		
			if (movementTouch == null || 
				ropeJoint == null || 
				ropeConnectedBody == null  ||
				Vector3.Distance(movementTouchWorldPosition, ropeConnectedBody.transform.position) < touchBuffer)
			{
				return false;
			}
			
			float angle = Vector3.Angle(movementTouchWorldPosition - transform.position, ropeJoint.transform.position - transform.position);
			return angle < 45f; 
		}
	}
	/// <summary>
	/// More than 135° from the rope means within 45° of pointing away from the anchor.
	/// </summary>
	bool downDown
	{
		get { 		
			if (movementTouch == null || 
				ropeJoint == null 	  ||
				ropeConnectedBody == null 	||
				Vector3.Distance(movementTouchWorldPosition, ropeConnectedBody.transform.position) < touchBuffer)
			{
				return false;
			}
			
			float angle = Vector3.Angle(movementTouchWorldPosition - transform.position, ropeJoint.transform.position - transform.position);
			return angle > 135f; 
		}
	}
	
	private float motorForce;
	
	private float _jointDistance;
	/// <summary>
	/// The setter does nothing without a joint. Otherwise it clamps to between 1 and
	/// ropeConnectDistance, so 60 becomes 50 with the defaults. Because minDistance is 0, the
	/// spring only stops the player from moving farther than this.
	/// </summary>
	private float jointDistance
	{
		get { return _jointDistance; }
		set
		{
			if (ropeJoint != null)
			{
				_jointDistance = Mathf.Clamp(value, 1f, ropeConnectDistance);
				ropeJoint.minDistance = 0f;
				ropeJoint.maxDistance = _jointDistance;
			}
		}
	}
	
	/// <summary>
	/// The touch events are static, so handlers must be removed in OnDisable and suicide; otherwise
	/// events would still reach this player after it is gone.
	/// </summary>
	void OnEnable()
	{
		spawnTime = Time.timeSinceLevelLoad;
		
		MultiTouchManager.dragEvent 		+= handleDragHold;
		MultiTouchManager.holdEvent 		+= handleDragHold;
		MultiTouchManager.endTouchEvent 	+= handleTouchEnd;
		MultiTouchManager.multiTouchEvent 	+= handleMultiTouchEvent;
		MultiTouchManager.newTouchEvent 	+= handleNewTouch;
	}
	void OnDisable()
	{
		MultiTouchManager.dragEvent 		-= handleDragHold;
		MultiTouchManager.holdEvent 		-= handleDragHold;
		MultiTouchManager.endTouchEvent 	-= handleTouchEnd;
		MultiTouchManager.multiTouchEvent 	-= handleMultiTouchEvent;
		MultiTouchManager.newTouchEvent 	-= handleNewTouch;
	}
	
	/// <summary>
	/// The rope is fired toward the touch only if no movement touch is held yet; the touch is then
	/// kept for steering.
	/// </summary>
	void handleNewTouch(MultiTouch touch)
	{
		if (!acceptPlayerInput)
		{
			return;
		}
	
		if (playerCamera.guiCameraRect.Contains(touch.touchDownPosition))
		{
			if (movementTouch == null)
			{
				establishHook(touchPositionToWorldPosition(touch.position) - transform.position);
				movementTouch = touch;
			}
		}
	}
	
	/// <summary>
	/// Adopts a touch that began in this player's rect without firing the rope.
	/// </summary>
	void handleDragHold(MultiTouch touch)
	{	
		if (!acceptPlayerInput)
		{
			return;
		}
		
		if (movementTouch == null)
		{
			if (playerCamera.guiCameraRect.Contains(touch.touchDownPosition))
			{
				movementTouch = touch;
			}
		}
	}
	/// <summary>
	/// Letting go of the steering touch drops the rope.
	/// </summary>
	void handleTouchEnd(MultiTouch touch)
	{
		if (!acceptPlayerInput)
		{
			return;
		}
		if (touch == movementTouch)
		{
			if (hasRope)
			{
				clearRope();
			}
			
			movementTouch = null;
		}
	}
	/// <summary>
	/// Counts only touches that began inside this player's rect. Exactly three calls the timed
	/// suicide, which does nothing during the first five seconds.
	/// </summary>
	void handleMultiTouchEvent(MultiTouch[] touches)
	{
		if (!acceptPlayerInput)
		{
			return;
		}
	
		int touchesDowns = 0;
		foreach (MultiTouch touch in touches)
		{
			if (playerCamera.guiCameraRect.Contains(touch.touchDownPosition))
			{
				touchesDowns++;
			}
		}
		if (touchesDowns == 3)
		{
			suicide("Suicide!");
		}
	}
	
	/// <summary>
	/// Intersects the camera ray with a plane facing Z through the player, so the result lies at
	/// the player's depth. Returns the zero vector when there is no camera.
	/// </summary>
	Vector3 touchPositionToWorldPosition(Vector2 screenPosition)
	{
		if (playerCamera == null)
		{
			return new Vector3();
		}
		Plane playerPlane = new Plane(Vector3.forward, transform.position);
		float enter;
		playerPlane.Raycast(playerCamera.camera.ScreenPointToRay(screenPosition), out enter);
		return playerCamera.camera.ScreenPointToRay(screenPosition).GetPoint(enter);
	}

	void Start () 
	{	
		createRespawn();
		
		spawnTime = Time.timeSinceLevelLoad;
		
		lineRenderer 				= gameObject.AddComponent<LineRenderer>();
		lineRenderer.material 		= ropeMaterial;
		lineRenderer.material.color = _teamColor;
		lineRenderer.SetVertexCount(2);
		lineRenderer.SetWidth(.2f, .2f);
		lineRenderer.useWorldSpace  = true;
		
		playerCamera.playerController = this;
		
		if (ropeConnectedBody == null)
		{
			ropeConnectedBody = rigidbody;
		}
		
		// Runs before released children are moved to the parent below, so they stay in
		// originalChildren for the death check and break-up.
		recursiveTransformSearch(transform, originalChildren);
		
		
		foreach(StickySurface ss in GetComponentsInChildren<StickySurface>())
		{
			ss.playerController = this;
		}
		
		// Released children get the player id for lookups and a prefixed name, and are moved to
		// the same parent as the player.
		foreach(ReleasedPlayerChild rpc in GetComponentsInChildren<ReleasedPlayerChild>())
		{
			rpc.playerControllerID = id;
			rpc.gameObject.name = gameObject.name + "'s " + rpc.gameObject.name;
			rpc.transform.parent = transform.parent;
		}
		
		// Keeps the body in the XY plane, turning only about Z.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | 
								RigidbodyConstraints.FreezeRotationX | 
								RigidbodyConstraints.FreezeRotationY;
		
		// Fires an opening rope straight up.
		establishHook();
		
		if (ropeJoint != null)
		{
			ropeEndPoint = ropeJoint.transform.position;
		}
		
	}
	
	bool isDead;
	
	void Update()
	{
		if (isDead)
		{
			lineRenderer.enabled = false;
			return;
		}
	
		// Kill only if at least one necessary part exists and all of them are broken. Destroyed
		// children are skipped, and the loop stops at the first intact necessary part.
		bool allNecessaryBroken = true;
		bool noNecessaries = true;
		Dismemberable dismemberable = null;
		foreach (Transform child in originalChildren)
		{
			if (child == null)
			{
				continue;
			}
			
			dismemberable = child.GetComponent<Dismemberable>();
			if (dismemberable == null)
			{
				continue;
			}
			if (dismemberable.necessary)
			{
				noNecessaries = false;
				if (!dismemberable.broken)
				{
					allNecessaryBroken = false;
					break;
				}
			}
		}
		if (allNecessaryBroken && !noNecessaries)
		{
			kill();
		}
	
		if (lineRenderer)
		{
			if (hasRope)
			{
				// A Lerp fraction of 50·dt/distance moves the end about 50 units a second toward
				// the anchor; at dt 0.02 that is 1 unit per frame. Lerp clamps at 1, so the end
				// lands exactly on the anchor, and the equality below then fires the connect
				// effect once.
				ropeEndPoint = Vector3.Lerp(ropeEndPoint, ropeJoint.transform.position, 50f * Time.deltaTime / Vector3.Distance(ropeEndPoint, ropeJoint.transform.position));
				
				if (!ropeConnectEffectFired && ropeEndPoint == ropeJoint.transform.position)
				{
					Instantiate(ropeConnectEffect, ropeEndPoint, Quaternion.LookRotation(ropeConnectedBody.transform.position - ropeEndPoint));
					SoundManager.instance.playAudio(SoundManager.SoundTypes.ropeAttach);
					playerCamera.callRumble();
					ropeConnectEffectFired = true;
				}
				
				lineRenderer.enabled = true;
			}
			else if (movementTouch != null)
			{
				float maxLength = ropeConnectDistance;
				Vector3 movementDirection = (movementTouchWorldPosition - ropeConnectedBody.position).normalized;
				
				if (Vector3.Angle(Vector3.up, movementDirection) > ropeConnectAngle)
				{
					if (Vector3.Angle(movementDirection, Vector3.right) < 90f)
					{
						movementDirection = Quaternion.Euler(0, 0, -ropeConnectAngle) * Vector3.up;
					}
					else
					{
						movementDirection = Quaternion.Euler(0, 0, ropeConnectAngle) * Vector3.up;
					}
				}
				
				ropeEndPoint = Vector3.Lerp(ropeConnectedBody.transform.position, ropeConnectedBody.position + movementDirection * maxLength, Mathf.PingPong( Mathf.Clamp((Time.timeSinceLevelLoad - movementTouch.touchDownTime) * 3, 0, 2), 1));
				lineRenderer.enabled 	= true;
			}
			else
			{
				lineRenderer.enabled 	= false;
			}
			
			
			lineRenderer.SetPosition(0, ropeConnectedBody.transform.position);
			lineRenderer.SetPosition(1, ropeEndPoint);
		}
		
		if (acceptPlayerInput)
		{
			// The left and right sectors are disjoint, so at most one sets the force. With
			// neither, the force is reset to 0.
			if (leftDown)
			{
				motorForce = rotateSpeed;
			}
			
			if (rightDown)
			{
				motorForce = -rotateSpeed;
			}
			
			if (!leftDown && !rightDown)
			{
				motorForce = 0;
			}
		}
	}
	
	void FixedUpdate()
	{
		if (isDead)
		{
			return;
		}
	
		if (acceptPlayerInput)
		{
			// Climbing moves ropeClimbSpeed units per second: 10 × 0.02 = 0.2 per fixed step with
			// the defaults. The jointDistance setter then clamps the result.
			if (!downDown && upDown)
			{
				jointDistance -= ropeClimbSpeed * Time.fixedDeltaTime;
			}
			if (!upDown && downDown)
			{
				jointDistance += ropeClimbSpeed * Time.fixedDeltaTime;
			}
		}
		
		if (ropeJoint != null)
		{
			if (hasRope)
			{
				// Pushes perpendicular to the rope (rope direction rotated 90° about Z), so a
				// positive motorForce swings counterclockwise around the anchor.
				ropeConnectedBody.AddForce(Quaternion.Euler(0, 0, 90) * (ropeJoint.transform.position - ropeConnectedBody.transform.position).normalized * motorForce);
			}
			else
			{
				ropeConnectedBody.AddForce(Vector3.left * motorForce);
			}
		}
	}
	
	void establishHook()
	{
		establishHook(Vector3.up);
	}
	
	/// <summary>
	/// The miss sound plays on every shot, hit or not. The aim is snapped the same way as the
	/// Update preview, and any existing rope is cleared before the raycast.
	/// </summary>
	void establishHook(Vector3 direction)
	{
		SoundManager.instance.playAudio(SoundManager.SoundTypes.ropeMiss);
		
		if (Vector3.Angle(Vector3.up, direction) > ropeConnectAngle)
		{
			if (Vector3.Angle(direction, Vector3.right) < 90f)
			{
				direction = Quaternion.Euler(0, 0, -ropeConnectAngle) * Vector3.up;
			}
			else
			{
				direction = Quaternion.Euler(0, 0, ropeConnectAngle) * Vector3.up;
			}
		}
	
		clearRope();
		
		
		
		HookableColliderRaycastHitPair[] hookableColliderRaycastHitPairs;
		if (HookableCollider.raycast(new Ray(transform.position, direction), out hookableColliderRaycastHitPairs, ropeConnectDistance))
		{
			Vector3 point = Vector3.zero;
			HookableCollider connectedHookableCollider = null;
			// Picks the hit nearest the player. Hits 500 or more units away are never chosen.
			float topDistance = 500f;
			float distance;
			foreach (HookableColliderRaycastHitPair hookableColliderRaycastHitPair in hookableColliderRaycastHitPairs)
			{
				distance = Vector3.Distance(transform.position, hookableColliderRaycastHitPair.raycastHit.point);
				if (distance < topDistance)
				{
					point = hookableColliderRaycastHitPair.raycastHit.point;
					topDistance = distance;
					connectedHookableCollider = hookableColliderRaycastHitPair.hookableCollider;
				}
			}
			createAnchor(point, connectedHookableCollider);
			
			// Resetting the end to the body and clearing the flag makes Update animate the line
			// out and fire the connect effect on arrival.
			ropeEndPoint = ropeConnectedBody.transform.position;
			hasRope		 = true;
			ropeConnectEffectFired = false;
		}
	}
	
	/// <summary>
	/// Builds the anchor as a separate object with a plane-locked rigidbody and a spring joint
	/// pulling on the player's body. It is placed at the body when the connection is made, then
	/// moved to the hit point.
	/// </summary>
	void createAnchor(Vector3 position, HookableCollider myConnectedHookableCollider)
	{
		currentlyConnectedHookableCollider = myConnectedHookableCollider;
		currentlyConnectedHookableCollider.connectedPlayerController = this;
				
		GameObject ropeJointGO 	= new GameObject(name + "'s rope joint");
		
		Rigidbody anchorBody = ropeJointGO.AddComponent<Rigidbody>();
		anchorBody.constraints = RigidbodyConstraints.FreezePositionZ | 
						   RigidbodyConstraints.FreezeRotationX | 
						   RigidbodyConstraints.FreezeRotationY;
		
		ropeJoint 		= ropeJointGO.AddComponent<SpringJoint>();
		ropeJoint.rigidbody.drag = ropeJoint.rigidbody.angularDrag = 0;
		ropeJoint.spring = 1000;
		ropeJointGO.transform.position = ropeConnectedBody.transform.position;
		ropeJoint.connectedBody = ropeConnectedBody;
		ropeJointGO.transform.position = position;
		
		// Without a rigidbody on the hooked object, the anchor is parented to it and made
		// kinematic so it follows. Otherwise it is welded to that body with a FixedJoint.
		if (currentlyConnectedHookableCollider.rigidbody == null)
		{
			ropeJoint.transform.parent = currentlyConnectedHookableCollider.transform;
			anchorBody.isKinematic = true;
		}
		else
		{
			FixedJoint fixedJoint = ropeJoint.gameObject.AddComponent<FixedJoint>();
			fixedJoint.connectedBody = currentlyConnectedHookableCollider.rigidbody;
			anchorBody.isKinematic = false;
		}
		
		// The rope starts at the player-to-hit distance, clamped by jointDistance.
		jointDistance = Vector3.Distance(transform.position, position);
	}
	
	void clearRope()
	{
		if (currentlyConnectedHookableCollider != null)
		{
			currentlyConnectedHookableCollider.connectedPlayerController = null;
		}
		currentlyConnectedHookableCollider = null;
		if (hasRope)
		{
			Destroy(ropeJoint.gameObject);
		}
		hasRope = false;	
	}
	
	/// <summary>
	/// A kill skips the five-second suicide timer.
	/// </summary>
	public void kill()
	{
		suicide("Destroyed", false);
	}
	
	void suicide(string displayedText)
	{
		suicide (displayedText, true);
	}
	
	/// <summary>
	/// The isDead guard lets this run only once. A transform whose object confirms onSuicide is
	/// pushed by an explosion of force 1000 and radius 500; any other is destroyed. The player's
	/// own transform is in the list and its own onSuicide confirms, so the body is pushed, not
	/// destroyed.
	/// </summary>
	void suicide(string displayedText, bool useTimer)
	{
		if (isDead || (!canSuicide && useTimer))
		{
			return;
		}
		isDead = true;
		
		Rigidbody childRigidbody = null;
		foreach (Transform child in originalChildren)
		{
			if (child == null)
			{
				continue;
			}
			
			suicideMessageReceived = false;
			// SendMessage runs synchronously, so the flag reset just above reflects only this
			// child's reply.
			child.SendMessage("onSuicide", this, SendMessageOptions.DontRequireReceiver);
			if (suicideMessageReceived)
			{
				childRigidbody = child.GetComponent<Rigidbody>();
				if (childRigidbody != null)
				{
					childRigidbody.AddExplosionForce(1000f, transform.position, 500f);
				}
			}
			else
			{
				Destroy(child.gameObject);
			}
		}
		
		SendMessage("onSuicide", this, SendMessageOptions.DontRequireReceiver);
		
		if (ropeJoint != null)
		{
			Destroy(ropeJoint.gameObject);
		}
		
		MultiTouchManager.dragEvent 		-= handleDragHold;
		MultiTouchManager.holdEvent 		-= handleDragHold;
		MultiTouchManager.endTouchEvent 	-= handleTouchEnd;
		MultiTouchManager.multiTouchEvent 	-= handleMultiTouchEvent;
		MultiTouchManager.newTouchEvent 	-= handleNewTouch;
		
		StartCoroutine(waitToDie(displayedText));
	}
	
	void onSuicide(PlayerController playerController)
	{
		// Replies to the dying player, which sets suicideMessageReceived.
		playerController.SendMessage("confirmSuicideReceived", SendMessageOptions.RequireReceiver);	
	}
	
	/// <summary>
	/// After the wait it destroys this player, activates the copy with the same team colour,
	/// registers the copy with the designator, and queues the death text on its UI.
	/// </summary>
	IEnumerator waitToDie(string displayedText)
	{
		yield return new WaitForSeconds(1f * Time.timeScale);
		
		Destroy(gameObject);
				
		respawned.SetActive(true);
		respawned.GetComponent<PlayerController>().teamColor = _teamColor;
		playerDesignator.spawnedPlayer = respawned;
		respawned.GetComponentInChildren<PlayerInGameUI>().enquePopup(PopupData.create(displayedText, new Color(1f, .8745098f, 0f), .8f));
	}
	
	void confirmSuicideReceived()
	{
		suicideMessageReceived = true;
	}
	
	/// <summary>
	/// Depth-first, adding each parent before its children, starting with the transform passed in.
	/// </summary>
	void recursiveTransformSearch(Transform searchedTransform, List<Transform> transformList)
	{
		transformList.Add(searchedTransform);
		foreach (Transform child in searchedTransform)
		{
			recursiveTransformSearch(child, transformList);
		}
	}
	
	void OnDrawGizmos()
	{
		// Editor-only box of size 5 at the rope end.
		Gizmos.DrawWireCube(ropeEndPoint, Vector3.one * 5);
	}
}
