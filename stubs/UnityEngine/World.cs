// Stand-in for Unity's player loop and its services (Time, Application, Input, Screen, PlayerPrefs,
// Resources, Debug): the frame loop that calls the game's messages by reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	static class World
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Component> pendingWake;
		internal static string pendingLevel;
		internal static int frameCount;
		static float fixedAccumulator;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Awake and OnEnable, as a component becomes active; held back while a scene is built.</summary>
		internal static void wake(Component c)
		{
			if (pendingWake != null) { if (!pendingWake.Contains(c)) pendingWake.Add(c); return; }
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!c.awoken) { c.awoken = true; invoke(c, "Awake", null); }
			if (c.isEnabled && !c.onEnableDone && !c.destroyed && c.gameObject.activeInHierarchy)
			{
				c.onEnableDone = true;
				invoke(c, "OnEnable", null);
			}
		}

		internal static void build(Action builder)
		{
			pendingWake = new List<Component>();
			try { builder(); }
			finally
			{
				List<Component> woken = pendingWake;
				pendingWake = null;
				foreach (Component c in woken) wake(c);
			}
		}

		static MethodInfo find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static bool invoke(Component c, string name, object arg)
		{
			if (!(c is MonoBehaviour)) return false;
			MethodInfo m = find(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && c.isActiveAndEnabled && c.awoken) list.Add((MonoBehaviour)c);
			return list;
		}

		static void call(string message)
		{
			foreach (MonoBehaviour b in behaviours())
				if (b.isActiveAndEnabled && b.started) invoke(b, message, null);
		}

		internal static void step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { coroutines.Remove(co); return; }
			}
			catch (Exception e) { coroutines.Remove(co); Debug.LogException(e); return; }
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeTime = wait != null ? Time.time + wait.seconds : 0;
			co.resumeFrame = frameCount + 1;
		}

		internal static void frame(Queue<Event> events)
		{
			frameCount++;
			Time.advance();
			// Objects made by a Start are started in the same pass.
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour b in behaviours())
					if (!b.started && b.isActiveAndEnabled) { any = b.started = true; invoke(b, "Start", null); }
			}
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				call("FixedUpdate");
				Physics.step(Time.fixedDeltaTime);
			}
			call("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!coroutines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (frameCount >= co.resumeFrame && Time.time >= co.resumeTime) step(co);
			}
			call("LateUpdate");
			while (events.Count > 0) gui(events.Dequeue());
			GUI.record.Clear();
			gui(new Event { type = EventType.Repaint, rawMousePosition = Input.guiMousePosition });
			GUI.screen = new List<GUI.Drawn>(GUI.record);
			destroyPending();
			if (pendingLevel != null) loadLevel();
		}

		static void gui(Event e)
		{
			bool up = e.type == EventType.MouseUp;
			foreach (MonoBehaviour b in behaviours())
			{
				if (!b.isActiveAndEnabled || find(b.GetType(), "OnGUI") == null) continue;
				GUI.startOwner(b);
				Event.current = e;
				invoke(b, "OnGUI", null);
			}
			if (up) GUI.hotControl = null;
			Event.current = null;
		}

		internal static void destroyPending()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) destroyNow(o);
			}
		}

		static void destroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				if (c is Transform) { destroyNow(c.gameObject); return; }
				c.disable();
				if (c.awoken) invoke(c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			List<GameObject> hierarchy = go.transform.hierarchyObjects();
			foreach (GameObject g in hierarchy)
				foreach (Component c in g.components.ToArray()) c.disable();
			foreach (GameObject g in hierarchy)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c.awoken) invoke(c, "OnDestroy", null);
					c.destroyed = true;
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		internal static void loadLevel()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keptOnLoad) destroyNow(go);
			destroyPending();
			coroutines.RemoveAll(co => co.owner.destroyed);
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevelName = level;
			Application.loadedLevel = Host.sceneNames.IndexOf(level);
			List<GameObject> kept = new List<GameObject>(objects);
			build(Host.scenes[level]);
			foreach (GameObject go in kept)
				if (!go.destroyed) go.SendMessage("OnLevelWasLoaded", Application.loadedLevel, SendMessageOptions.DontRequireReceiver);
		}

		internal static void reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) destroyNow(go);
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			pendingLevel = null;
			fixedAccumulator = 0;
			frameCount = 0;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Each frame advances time by this fixed 1/60 s times timeScale, whereas Unity's deltaTime
		/// follows the real time between frames.
		/// </summary>
		internal const float frameTime = 1f / 60f;
		static float _timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime defaults to 0.02 but
		/// can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
		internal static void advance()
		{
			deltaTime = frameTime * _timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void reset() { _timeScale = 1; time = timeSinceLevelLoad = 0; deltaTime = frameTime; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			if (!Host.scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene list"); return; }
			World.pendingLevel = name;
		}
		public static void LoadLevel(int index) { LoadLevel(Host.sceneNames[index]); }
		/// <summary>
		/// Only prints and records the URL in Host.openedURLs, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); Host.openedURLs.Add(url); }
	}

	public enum KeyCode { Mouse0 = 323 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		internal static bool mouseHeld;
		internal static List<Touch> touchList = new List<Touch>();
		/// <summary>Pixels from the bottom-left corner.</summary>
		public static Vector3 mousePosition { get; internal set; }
		internal static Vector2 guiMousePosition { get { return new Vector2(mousePosition.x, Screen.height - mousePosition.y); } }
		/// <summary>
		/// Only the left mouse button is known, and any other key gives false, while Unity reports
		/// each key's state.
		/// </summary>
		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 && mouseHeld; }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 480;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Only ints are kept, unlike Unity's PlayerPrefs, which also store floats and strings.
		/// </summary>
		internal static Dictionary<string, int> values = new Dictionary<string, int>();
		internal static string file;
		public static int GetInt(string key, int defaultValue) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void Save()
		{
			// Save writes key=value lines to the path given to load and does nothing before that.
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(file, lines);
		}
		internal static void load(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.LastIndexOf('=');
				if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
			}
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/&lt;path&gt;.txt beside the game as a TextAsset.</summary>
		public static Object Load(string path)
		{
			// Finds only a .txt file and always returns it as a TextAsset, while Unity's
			// Resources.Load returns whatever asset lies at the path.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Also records each error in Host.errors, which Unity's Debug.LogError does not;
		/// LogException goes through here too.
		/// </summary>
		public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); Host.errors.Add(message.ToString()); }
		public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}
}
