using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Layout and button helpers shared by the screens; all rects are in native-resolution GUI units.
/// </summary>
public static class UIUtilities
{
	/// <summary>
	/// Screen size over native resolution, e.g. a 1440 x 960 screen at 720 x 480 native gives (2, 2).
	/// </summary>
	public static Vector2 UIScale
	{
		get
		{
			Vector2 native = GlobalData.instance.nativeResolution;
			return new Vector2(Screen.width / native.x, Screen.height / native.y);
		}
	}

	public static Rect fullScreenRect
	{
		get
		{
			Vector2 native = GlobalData.instance.nativeResolution;
			return new Rect(0, 0, native.x, native.y);
		}
	}

	/// <summary>
	/// Splits the rect into equal cells, row by row: 2 columns and 2 rows give top-left, top-right,
	/// bottom-left, bottom-right.
	/// </summary>
	public static IEnumerable<Rect> getRectDivisions(this Rect rect, int columns, int rows)
	{
		float width = rect.width / columns;
		float height = rect.height / rows;
		for (int row = 0; row < rows; row++)
		{
			for (int column = 0; column < columns; column++)
			{
				yield return new Rect(rect.x + column * width, rect.y + row * height, width, height);
			}
		}
	}

	/// <summary>
	/// Insets the rect by the buffer on each side; a negative buffer grows it.
	/// </summary>
	public static Rect addBufferToRect(this Rect rect, Vector2 buffer)
	{
		return new Rect(rect.x + buffer.x, rect.y + buffer.y, rect.width - 2 * buffer.x, rect.height - 2 * buffer.y);
	}

	public static Rect createCenteredRect(Vector2 center, Vector2 size)
	{
		return new Rect(center.x - size.x / 2, center.y - size.y / 2, size.x, size.y);
	}

	/// <summary>
	/// Places a rect given in fractions (0..1) of the outer rect, e.g. (0.5, 0.5, 0.5, 0.5) is its
	/// lower-right quarter.
	/// </summary>
	public static Rect transformRect(Rect outer, Rect relative)
	{
		return new Rect(outer.x + relative.x * outer.width, outer.y + relative.y * outer.height, relative.width * outer.width, relative.height * outer.height);
	}

	/// <summary>
	/// Turns an input position (pixels from the bottom-left) into a native GUI point (from the
	/// top-left).
	/// </summary>
	public static Vector2 InputToGUIPoint(this Vector2 inputPosition)
	{
		Vector2 scale = UIScale;
		return new Vector2(inputPosition.x / scale.x, (Screen.height - inputPosition.y) / scale.y);
	}

	public static void playButtonSound()
	{
		if (SoundManager.instance != null)
		{
			SoundManager.instance.playAudio(SoundManager.SoundTypes.button1);
		}
	}

	public static bool texturedButton(Rect rect, Texture2D up, Texture2D down)
	{
		return texturedButton(rect, up, down, null);
	}

	public static bool texturedButton(Rect rect, Texture2D up, Texture2D down, string text)
	{
		return texturedButton(rect, up, down, text, false);
	}

	public static bool texturedButton(Rect rect, Texture2D up, Texture2D down, string text, bool shadowed)
	{
		return texturedButton(rect, up, down, text, shadowed, GUI.skin.label, Vector2.zero);
	}

	public static bool texturedButton(Rect rect, Texture2D up, Texture2D down, string text, bool shadowed, GUIStyle style)
	{
		return texturedButton(rect, up, down, text, shadowed, style, Vector2.zero);
	}

	public static bool texturedButton(Rect rect, Texture2D up, Texture2D down, string text, bool shadowed, Vector2 textOffset)
	{
		return texturedButton(rect, up, down, text, shadowed, GUI.skin.label, textOffset);
	}

	/// <summary>
	/// Draws the down texture while the pointer is held over the button, else the up one (a null
	/// texture draws nothing), then the caption; true when a click on the button ends on it.
	/// </summary>
	static bool texturedButton(Rect rect, Texture2D up, Texture2D down, string text, bool shadowed, GUIStyle style, Vector2 textOffset)
	{
		Event current = Event.current;
		bool over = current != null && rect.Contains(current.mousePosition);
		Texture2D texture = over && Input.GetKey(KeyCode.Mouse0) ? down : up;
		if (texture != null)
		{
			GUI.DrawTexture(rect, texture);
		}
		if (text != null)
		{
			GUIStyle captionStyle = new GUIStyle(style);
			captionStyle.alignment = TextAnchor.MiddleCenter;
			Rect textRect = rect;
			textRect.x += textOffset.x;
			textRect.y += textOffset.y;
			if (shadowed)
			{
				Color color = GUI.color;
				GUI.color = Color.black;
				GUI.Label(new Rect(textRect.x + 1, textRect.y + 1, textRect.width, textRect.height), text, captionStyle);
				GUI.color = color;
			}
			GUI.Label(textRect, text, captionStyle);
		}
		if (current != null && GUI.Button(rect, string.Empty, GUIStyle.none))
		{
			playButtonSound();
			return true;
		}
		return false;
	}
}
