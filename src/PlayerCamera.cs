/*
 * Follows one player with an orthographic camera drawn into the part of the screen chosen by
 * cameraScreenPlacement. Start removes any AudioListener, flips upper placements by 180 degrees,
 * and applies the layer settings from UIManager.instance.cameraCullSettings that match the
 * placement to the camera and to a spawned arrow. Each frame Update eases toward the player, zooms
 * to the gap to the rope attach point, adds shake set by callRumble, and keeps the arrow on the
 * view edge pointing at the ball when the ball is out of view.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {
	
	
	public GameObject arrowPrefab;
	
	[HideInInspector]
	public PlayerController playerController;
	
	public float minOrthographicsSize;
	
	public enum CameraScreenPlacement{
		right,
		left,
		full,
		upperLeft,
		upperRight,
		lowerLeft,
		lowerRight
	}
	
	public CameraScreenPlacement cameraScreenPlacement;
	
	private Color backgroundColor = new Color( 0.38671875f, 0.59765625f, 0.7890625f );
	
	public bool invertedCamera{
		get {
			return cameraScreenPlacement == CameraScreenPlacement.upperLeft ||
			cameraScreenPlacement == CameraScreenPlacement.upperRight;
		}
	}
	
	private PlayerInGameUI _playerInGameUI;
	
	public PlayerInGameUI playerInGameUI{
		get {
			if ( _playerInGameUI == null ) {
				_playerInGameUI = gameObject.GetComponent<PlayerInGameUI>();
			}
			return _playerInGameUI;
		}
	}
	
	private float zOffset;
	
	private float rumbleMagnitude = 0;
	private Vector3 centerPosition;
	private GameObject arrowInstance;
	
	/// <summary>
	/// The box spans from the camera to its far clip plane and matches the visible area, e.g.
	/// orthographicSize 5 with aspect 2 gives 20 by 10 units.
	/// </summary>
	public Bounds orthographicBounds{
		get {
			return new Bounds ( Vector3.Lerp( transform.position, transform.position + Vector3.forward * camera.farClipPlane , 0.5f), new Vector3(camera.orthographicSize * camera.aspect*2, camera.orthographicSize*2, camera.farClipPlane*2));
		}
	}
	
	// Use this for initialization
	void Start () {
		
		AudioListener audioListener = GetComponent<AudioListener>();
		if ( audioListener != null ) {
			Destroy ( audioListener );
		}
		
		camera.backgroundColor = backgroundColor;
		
		zOffset = this.transform.position.z;
		if ( invertedCamera ) {
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + 180);
		}
		
		arrowInstance = Instantiate ( arrowPrefab ) as GameObject;
		
		LayerMaskCameraTypePair pair = null;
		// An entry matching cameraScreenPlacement must exist, otherwise pair stays null when its
		// layers are read below.
		foreach ( LayerMaskCameraTypePair _pair in UIManager.instance.cameraCullSettings ) {
			if ( _pair.screenPlacement == cameraScreenPlacement ) {
				pair = _pair;
				break;
			}
		}
		
		arrowInstance.gameObject.layer = pair.objectLayer;
		
		foreach ( Transform child in arrowInstance.transform ) {
			child.gameObject.layer = pair.objectLayer;
		}
		
		camera.cullingMask = (int) pair.cameraLayers;
	}
	
	/// <summary>
	/// Shake starts at 0.25 and Update drains 0.5 per second, so it fades out in half a second.
	/// </summary>
	public void callRumble() {
		rumbleMagnitude = 0.25f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if ( playerController == null ) {
			Destroy ( gameObject );
		}
		
		//update the rumble vector.
		rumbleMagnitude -= 0.5f * Time.deltaTime;
		rumbleMagnitude = rumbleMagnitude < 0 ? 0 : rumbleMagnitude;
		Vector3 rumbleVector = new Vector3( Mathf.Cos ( Time.timeSinceLevelLoad * 20 ) * rumbleMagnitude, Mathf.Sin ( Time.timeSinceLevelLoad * 20 ) * rumbleMagnitude * 2, 0 );
		
		// Destroy above takes effect only after the frame, so this guard keeps the rest of Update
		// from using the missing player.
		if ( playerController == null ) {
			return;
		}
		
		//update the position of the camera.
		camera.rect = cameraScreenRect;
		// Dividing by timeScale turns scaled deltaTime back into real time, so easing keeps its
		// pace in slow motion; at 60 frames per second it closes 15 percent of the gap each frame.
		centerPosition = Vector3.Lerp ( centerPosition, 
		                               new Vector3(playerController.transform.position.x, playerController.transform.position.y, zOffset) , 
		                               9 * Time.deltaTime / Time.timeScale );
		
		//do scaling on the camera.
		camera.orthographicSize = Mathf.Lerp ( camera.orthographicSize, 
		                                      Mathf.Clamp( Mathf.Abs (transform.position.y - playerController.ropeAttachPoint.y ), minOrthographicsSize, 50 ) + 3, 
		                                      9 * Time.deltaTime / Time.timeScale );
		
		transform.position = centerPosition + rumbleVector;
		
		if ( BallObject.instance != null ) {
			arrowInstance.SetActive ( !orthographicBounds.Contains ( BallObject.instance.transform.position ) );
			
			if ( !orthographicBounds.Contains ( BallObject.instance.transform.position ) ) {
				arrowInstance.transform.rotation = Quaternion.LookRotation ( BallObject.instance.transform.position - playerController.transform.position, Vector3.forward );
				
				// The ray runs from the ball toward the player, so where it enters the view box is
				// the edge point on that line; z then sits just past the near clip plane so the
				// arrow draws in front.
				Ray ray = new Ray ( BallObject.instance.transform.position, playerController.transform.position - BallObject.instance.transform.position );
				float distance = 0;
				orthographicBounds.IntersectRay ( ray, out distance );
				
				Vector3 arrowPosition = ray.GetPoint(distance);
				arrowPosition.z = transform.position.z + camera.nearClipPlane + 0.1f;
				arrowInstance.transform.position = arrowPosition;
			}
		}
		else {
			arrowInstance.SetActive ( false );
		}
	}
	
	void OnDestroy () {
		Destroy ( arrowInstance.gameObject );
	}
	
	/// <summary>
	/// All three style states share one state object, so the box shows windowTexture whether idle,
	/// hovered or pressed.
	/// </summary>
	public static void drawWindowBox ( Rect rect, Texture2D windowTexture ) {
		GUIStyle windowBoxStyle = new GUIStyle(GUI.skin.box);
		GUIStyleState guiStyleState = new GUIStyleState();
		guiStyleState.background = windowTexture;
		windowBoxStyle.normal = windowBoxStyle.hover = windowBoxStyle.active = guiStyleState;
		GUI.Box( rect, string.Empty, windowBoxStyle );
	}
	
	private Rect screenRect{
		get {
			return getScreenRect(cameraScreenPlacement);
		}
	}
	
	/// <summary>
	/// These rectangles measure y from the top of the screen, so upper placements start at y 0.
	/// </summary>
	public static Rect getScreenRect( CameraScreenPlacement cameraScreenPlacement ){
		switch ( cameraScreenPlacement ) {
		case CameraScreenPlacement.full:
			return new Rect( 0, 0, 1, 1 );
		case CameraScreenPlacement.right:
			return new Rect( 0.5f, 0, 0.5f, 1 );
		case CameraScreenPlacement.left:
			return new Rect( 0, 0, 0.5f, 1 );
		case CameraScreenPlacement.upperLeft:
			return new Rect ( 0, 0, 0.5f, 0.5f );
		case CameraScreenPlacement.upperRight:
			return new Rect ( 0.5f, 0, 0.5f, 0.5f );
		case CameraScreenPlacement.lowerLeft:
			return new Rect ( 0, 0.5f, 0.5f, 0.5f );
		case CameraScreenPlacement.lowerRight:
			return new Rect ( 0.5f, 0.5f, 0.5f, 0.5f );
		default:
			return new Rect ( 0, 0, 1, 1 );
		}
	}
	
	private Rect cameraScreenRect {
		get {
			return getCameraScreenRect(cameraScreenPlacement);
		}
	}
	
	/// <summary>
	/// Viewport y starts at the bottom, so y becomes 1 - y - height: upperLeft (0, 0, 0.5, 0.5)
	/// becomes (0, 0.5, 0.5, 0.5).
	/// </summary>
	public static Rect getCameraScreenRect( CameraScreenPlacement cameraScreenPlacement ){
		Rect screenRect = getScreenRect ( cameraScreenPlacement );
		return new Rect( screenRect.x, -screenRect.y+1-screenRect.height, screenRect.width, screenRect.height);
	}
	
	public Rect guiCameraRect{
		get {
			return getGuiCameraRect ( cameraScreenPlacement );
		}
	}
	
	public static Rect getGuiCameraRect ( CameraScreenPlacement cameraScreenPlacement ) {
		Rect cameraScreenRect = getCameraScreenRect(cameraScreenPlacement);
		return new Rect( Screen.width * cameraScreenRect.x, Screen.height * cameraScreenRect.y, Screen.width * cameraScreenRect.width, Screen.height * cameraScreenRect.height );
	}
	
	/// <summary>
	/// Unlike getGuiCameraRect, this scales the top-origin rectangle, and by
	/// GlobalData.instance.nativeResolution instead of the current screen size.
	/// </summary>
	public static Rect getGuiCameraRectNativeResolution ( CameraScreenPlacement cameraScreenPlacement ) {
		Rect screenRect = getScreenRect(cameraScreenPlacement);
		return new Rect ( 
						  GlobalData.instance.nativeResolution.x * screenRect.x,
						  GlobalData.instance.nativeResolution.y * screenRect.y, 
						  GlobalData.instance.nativeResolution.x * screenRect.width, 
						  GlobalData.instance.nativeResolution.y * screenRect.height
						);
	}
	
	
	void onSuicide( PlayerController playerController ){
		// Answers by sending confirmSuicideReceived to the given controller.
		playerController.SendMessage ( "confirmSuicideReceived" );
	}
}
