/*
 * Keeps six level-load buttons on screen across scene loads. The buttons are hidden after any
 * load, and touching with seven or more fingers brings them back.
 */
using UnityEngine;

public class TempLevelSelect : MonoBehaviour {
	
	bool hide;
	
	void OnGUI()
	{
		if (!hide)
		{
			GUILayout.BeginArea(new Rect(0, 0, 200, 1000));
			
			if (GUILayout.Button("1 player simple", GUILayout.Height(40)))
			{
				Application.LoadLevel("1Basic");
			}
			if (GUILayout.Button("2 player simple", GUILayout.Height(40)))
			{
				Application.LoadLevel("2Basic");
			}
			if (GUILayout.Button("4 player simple", GUILayout.Height(40)))
			{
				Application.LoadLevel("4Basic");
			}
			
			if (GUILayout.Button("1 player complex", GUILayout.Height(40)))
			{
				Application.LoadLevel("1Complex");
			}
			if (GUILayout.Button("2 player complex", GUILayout.Height(40)))
			{
				Application.LoadLevel("2Complex");
			}
			if (GUILayout.Button("4 player complex", GUILayout.Height(40)))
			{
				Application.LoadLevel("4Complex");
			}
			
			
			GUILayout.EndArea();
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Hidden after the first load; kept from the start, so the picker persists across levels.
	/// </summary>
	void OnLevelWasLoaded()
	{
		hide = true;
	}
	
	void Update()
	{
		// More than six, so at least seven simultaneous touches reopen the picker.
		if (Input.touchCount > 6)
		{
			hide = false;
		}
	}
}
