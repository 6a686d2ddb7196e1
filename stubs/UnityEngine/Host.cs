// The engine stand-in's own face, used only by the example and the tests (Unity has no such
// class): the scene list, prefabs, frames, pointer and touch input, the screen record.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<string> sceneNames = new List<string>();
		static Queue<Event> events = new Queue<Event>();

		/// <summary>Everything logged as an error, exceptions thrown by the game's messages among them.</summary>
		public static List<string> errors = new List<string>();
		public static List<string> sounds = new List<string>();
		public static List<string> openedURLs = new List<string>();

		/// <summary>Adds a scene to the build list; its builder makes the scene's objects.</summary>
		public static void AddScene(string name, Action builder)
		{
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = builder;
		}

		/// <summary>Keeps an object built by a scene out of the frame loop: it never wakes, only its clones do.</summary>
		public static void MarkPrefab(GameObject prefab)
		{
			foreach (GameObject go in prefab.transform.hierarchyObjects()) go.isPrefab = true;
		}

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			World.destroyPending();
			if (World.pendingLevel != null) World.loadLevel();
		}
		public static void LoadFirstScene() { LoadScene(sceneNames[0]); }

		public static void Frame() { World.frame(events); }
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.frameTime); i++) Frame();
		}

		/// <summary>Pointer at a GUI point (pixels from the top-left).</summary>
		public static void PointerDown(float x, float y)
		{
			PointerMove(x, y);
			Input.mouseHeld = true;
			events.Enqueue(new Event { type = EventType.MouseDown, rawMousePosition = new Vector2(x, y) });
		}
		public static void PointerMove(float x, float y) { Input.mousePosition = new Vector3(x, Screen.height - y, 0); }
		public static void PointerUp()
		{
			Input.mouseHeld = false;
			events.Enqueue(new Event { type = EventType.MouseUp, rawMousePosition = Input.guiMousePosition });
		}
		/// <summary>Down, a frame, up, a frame.</summary>
		public static void Tap(float x, float y)
		{
			PointerDown(x, y);
			Frame();
			PointerUp();
			Frame();
		}

		/// <summary>A finger down or moved, at a GUI point.</summary>
		public static void Touch(int fingerId, float x, float y)
		{
			Release(fingerId);
			Input.touchList.Add(new Touch { fingerId = fingerId, position = new Vector2(x, Screen.height - y) });
		}
		public static void Release(int fingerId) { Input.touchList.RemoveAll(t => t.fingerId == fingerId); }

		public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
		/// <summary>What the last Repaint drew, back to front.</summary>
		public static List<GUI.Drawn> ScreenRecord { get { return GUI.screen; } }
		public static void UsePlayerPrefsFile(string path) { PlayerPrefs.load(path); }

		/// <summary>Destroys every object and clears time, input, prefs and logs; the scene list stays.</summary>
		public static void Reset()
		{
			World.reset();
			Physics.reset();
			Time.reset();
			events.Clear();
			Input.touchList.Clear();
			Input.mouseHeld = false;
			Input.mousePosition = Vector3.zero;
			PlayerPrefs.values.Clear();
			PlayerPrefs.file = null;
			GUI.screen.Clear();
			errors.Clear();
			sounds.Clear();
			openedURLs.Clear();
			SetScreenSize(720, 480);
		}
	}
}
