// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUIStyle, GUISkin, GUIUtility,
// Event) and its assets (Texture, Font): buttons answer pointer events through the inverse of
// GUI.matrix, and each Repaint records what is drawn, which is the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Drawing is recorded only during a Repaint, and the same calls on other events draw nothing.
	/// GUI.startOwner resets colour, matrix and skin and restarts the control count. A button's id
	/// comes from its owner's hash and its place in the call order, so a press and its release
	/// match only when the same buttons are called in the same order on both events.
	/// </summary>
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12, Ignore = 11 }

	public class Event
	{
		public static Event current { get; set; }
		public EventType type = EventType.Ignore;
		internal Vector2 rawMousePosition;
		public Event() { }
		public Event(Event other) { type = other.type; rawMousePosition = other.rawMousePosition; }
		/// <summary>In the space of the current GUI.matrix, as in Unity.</summary>
		public Vector2 mousePosition
		{
			get { return GUI.matrix.inverse.MultiplyPoint(rawMousePosition); }
			set { rawMousePosition = GUI.matrix.MultiplyPoint(value); }
		}
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public void Use() { type = EventType.Used; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public Font font;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			font = other.font;
			alignment = other.alignment;
			normal = other.normal;
			hover = other.hover;
			active = other.active;
		}
		static readonly GUIStyle noStyle = new GUIStyle();
		/// <summary>Draws nothing.</summary>
		public static GUIStyle none { get { return noStyle; } }
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle { alignment = TextAnchor.MiddleCenter };
		public GUIStyle box = new GUIStyle { alignment = TextAnchor.UpperCenter };
	}

	public sealed class GUILayoutOption { internal float height; }

	public static class GUI
	{
		/// <summary>One drawn element of a Repaint: its kind, on-screen rect, text or texture name, and colour.</summary>
		public class Drawn
		{
			public string kind, text, texture;
			public Rect rect;
			public Color color;
			public override string ToString()
			{
				return kind + " " + rect + (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : string.Empty) + (texture != null ? " [" + texture + "]" : string.Empty) + " " + color;
			}
		}
		internal static List<Drawn> record = new List<Drawn>();
		internal static List<Drawn> screen = new List<Drawn>();
		static readonly GUISkin defaultSkin = new GUISkin();

		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static GUISkin skin { get; set; }
		static GUI() { reset(); }
		internal static void reset() { color = Color.white; matrix = Matrix4x4.identity; skin = defaultSkin; }

		static bool repainting { get { return Event.current != null && Event.current.type == EventType.Repaint; } }
		static void draw(string kind, Rect rect, string text, Texture texture)
		{
			if (!repainting) return;
			Vector3 a = matrix.MultiplyPoint(new Vector3(rect.x, rect.y)), b = matrix.MultiplyPoint(new Vector3(rect.xMax, rect.y));
			Vector3 c = matrix.MultiplyPoint(new Vector3(rect.x, rect.yMax)), d = matrix.MultiplyPoint(new Vector3(rect.xMax, rect.yMax));
			float minX = Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x)), minY = Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y));
			float maxX = Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x)), maxY = Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y));
			record.Add(new Drawn { kind = kind, rect = Rect.MinMaxRect(minX, minY, maxX, maxY), text = text, texture = texture == null ? null : texture.name, color = color });
		}

		public static void Label(Rect position, string text) { draw("Label", position, text, null); }
		/// <summary>
		/// The style is ignored here, so its font and alignment change nothing that is recorded; in
		/// Unity they decide how the text is laid out.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { draw("Label", position, text, null); }
		public static void Box(Rect position, string text) { draw("Box", position, text, null); }
		public static void Box(Rect position, string text, GUIStyle style) { draw("Box", position, text, style.normal.background); }
		public static void Box(Rect position, Texture image) { draw("Box", position, null, image); }
		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null) throw new System.ArgumentNullException("image");
			draw("DrawTexture", position, null, image);
		}
		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		/// <summary>
		/// As in Unity: a press inside the button makes it the hot control (known by its owner and its
		/// place among the owner's controls) and uses up the event; it is true on the MouseUp inside it.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (style != GUIStyle.none) draw("Button", position, text, null);
			string id = owner + "#" + ++controlCount;
			Event e = Event.current;
			if (e == null || !position.Contains(e.mousePosition)) return false;
			if (e.type == EventType.MouseDown) { hotControl = id; e.Use(); }
			if (e.type != EventType.MouseUp || hotControl != id) return false;
			hotControl = null;
			e.Use();
			return true;
		}
		internal static string hotControl;
		internal static object owner;
		static int controlCount;
		internal static void startOwner(object behaviour) { owner = behaviour.GetHashCode(); controlCount = 0; reset(); }
	}

	public static class GUILayout
	{
		static Rect area;
		static float cursor;
		public static void BeginArea(Rect screenRect) { area = screenRect; cursor = 0; }
		public static void EndArea() { }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { height = height }; }
		/// <summary>
		/// Stacks buttons straight down from the area's top, inset by 4 and 4 units apart, each 20
		/// high unless a Height option is given (the last one wins); Unity sizes them from the
		/// button style in a separate Layout pass.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			float height = 20;
			foreach (GUILayoutOption o in options) height = o.height;
			Rect r = new Rect(area.x + 4, area.y + cursor + 4, area.width - 8, height);
			cursor += height + 4;
			return GUI.Button(r, text);
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	/// <summary>A blank placeholder image, known by its name.</summary>
	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Placeholders are opaque white.</summary>
		public Color GetPixel(int x, int y) { return Color.white; }
	}

	public class Font : Object { }
}
