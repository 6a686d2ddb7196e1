using UnityEngine;

/// <summary>
/// Draws every visible screen in draw order, scaled from the native resolution to the screen, and
/// decides which screens a pointer event reaches.
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager instance { get; private set; }

	public Font titleFont;
	public Font largeStandardFont;
	public Font standardFont;
	public Font blockStandardFont;
	public GUISkin skin;
	public LayerMaskCameraTypePair[] cameraCullSettings;

	/// <summary>
	/// While set, no screen gets pointer events (an overlay such as the loading screen is up).
	/// </summary>
	[HideInInspector]
	public bool blockAllInput;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void OnGUI()
	{
		// The native resolution is read from file a frame after the scene starts; nothing can be
		// laid out before that.
		if (GlobalData.instance == null || GlobalData.instance.nativeResolution.x <= 0)
		{
			return;
		}
		Event original = Event.current;
		Matrix4x4 screenMatrix = GUI.matrix;
		GUIUtility.ScaleAroundPivot(UIUtilities.UIScale, Vector2.zero);
		Matrix4x4 uiMatrix = GUI.matrix;

		// A pointer event goes to the front-most screen that claims its point, or to all of them
		// when none does.
		UIBase receiver = null;
		UIBase[] screens = UIBase.uiBases;
		if (original.isMouse)
		{
			for (int i = screens.Length - 1; i >= 0 && receiver == null; i--)
			{
				if (screens[i].visible && screens[i].locationWithinUI(original.mousePosition))
				{
					receiver = screens[i];
				}
			}
		}
		foreach (UIBase screen in screens)
		{
			if (screen == null || !screen.enabled || !screen.visible)
			{
				continue;
			}
			bool reaches = !original.isMouse || (!blockAllInput && (receiver == null || receiver == screen));
			GUI.matrix = uiMatrix;
			GUI.color = Color.white;
			screen.draw(reaches ? original : new Event());
		}
		GUI.matrix = screenMatrix;
		Event.current = original;
	}
}

/// <summary>
/// Which layer a screen placement's objects go on and which layers its camera draws.
/// </summary>
[System.Serializable]
public class LayerMaskCameraTypePair
{
	public PlayerCamera.CameraScreenPlacement screenPlacement;
	public int objectLayer;
	public LayerMask cameraLayers;
}
