using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every screen. Enabled screens are kept in one static draw order, back to front, and
/// UIManager draws the visible ones in that order.
/// </summary>
public class UIBase : MonoBehaviour
{
	static List<UIBase> drawOrder = new List<UIBase>();

	/// <summary>
	/// A copy of the draw order, back to front.
	/// </summary>
	public static UIBase[] uiBases
	{
		get { return drawOrder.ToArray(); }
	}

	private bool _visible = true;
	public virtual bool visible
	{
		get { return _visible; }
		set { _visible = value; }
	}

	/// <summary>
	/// The event this screen was handed for the current pass, so a screen that swaps Event.current
	/// can put it back.
	/// </summary>
	protected Event currentEvent { get; private set; }

	/// <summary>
	/// The rearmost registered screen of type T, or null.
	/// </summary>
	public static T getUIType<T>() where T : UIBase
	{
		foreach (UIBase ui in drawOrder)
		{
			if (ui is T)
			{
				return (T)ui;
			}
		}
		return null;
	}

	public static T[] getUITypes<T>() where T : UIBase
	{
		List<T> found = new List<T>();
		foreach (UIBase ui in drawOrder)
		{
			if (ui is T)
			{
				found.Add((T)ui);
			}
		}
		return found.ToArray();
	}

	/// <summary>
	/// Moves this screen just in front of the first T; when that is this screen itself, it goes to
	/// the very back.
	/// </summary>
	public void moveInFrontOf<T>() where T : UIBase
	{
		T target = getUIType<T>();
		if (target == null)
		{
			return;
		}
		drawOrder.Remove(this);
		drawOrder.Insert(drawOrder.IndexOf(target) + 1, this);
	}

	/// <summary>
	/// Moves this screen in front of every T.
	/// </summary>
	public void moveInFrontOfGeneral<T>() where T : UIBase
	{
		int last = -1;
		for (int i = 0; i < drawOrder.Count; i++)
		{
			if (drawOrder[i] is T && drawOrder[i] != this)
			{
				last = i;
			}
		}
		if (last > drawOrder.IndexOf(this))
		{
			drawOrder.Remove(this);
			drawOrder.Insert(last, this);
		}
	}

	public void moveInBehind<T>() where T : UIBase
	{
		T target = getUIType<T>();
		if (target == null || target == this)
		{
			return;
		}
		drawOrder.Remove(this);
		drawOrder.Insert(drawOrder.IndexOf(target), this);
	}

	public void moveToBack()
	{
		drawOrder.Remove(this);
		drawOrder.Insert(0, this);
	}

	/// <summary>
	/// Called by UIManager with the event this screen gets for the pass.
	/// </summary>
	public void draw(Event handedEvent)
	{
		currentEvent = handedEvent;
		Event.current = handedEvent;
		DrawUI();
	}

	protected virtual void DrawUI() { }

	/// <summary>
	/// Whether the screen claims a native GUI point, so pointer events there reach it alone.
	/// </summary>
	public virtual bool locationWithinUI(Vector2 position)
	{
		return false;
	}

	protected virtual void OnEnable()
	{
		if (!drawOrder.Contains(this))
		{
			drawOrder.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		drawOrder.Remove(this);
	}
}
