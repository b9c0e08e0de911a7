// Stand-in for the NGUI plug-in's widgets and helpers, written from the game's calls in src/:
// UIWidget (colour, alpha, size, bottom anchor), UILabel (text), UISprite (sprite name), UIButton (onClick),
// UITexture (texture and UV rect), UISlider (value; a change runs its onChange delegates),
// EventDelegate (a callback; equal when made from the same method and target), BetterList<T>
// and NGUITools (soundVolume). Nothing is drawn: each widget only holds its state, which the
// host reads to print what is on screen. The tweens are in Tweens.cs.
using System.Collections.Generic;
using UnityEngine;

// Stand-in for the NGUI UIWidget: the base of every drawn UI element.
public class UIWidget : MonoBehaviour
{
	// An edge anchor of the widget; the game sets the pixel offset of the bottom one. Serializable,
	// so a copied widget gets its own.
	[System.Serializable]
	public class AnchorPoint
	{
		public int absolute;
	}

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public AnchorPoint bottomAnchor = new AnchorPoint();

	// The alpha part of color; TweenAlpha fades widgets through it.
	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

// Stand-in for the NGUI UILabel: a widget showing text (NGUI colour codes such as [FF0000]...[-]
// are kept in the text as the game wrote them).
public class UILabel : UIWidget
{
	public string text = string.Empty;
}

// Stand-in for the NGUI UISprite: a widget showing one sprite of an atlas, by name.
public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

// Stand-in for the NGUI UITexture: a widget showing a texture through a UV rectangle.
public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

// Stand-in for the NGUI UISlider: a value from 0 to 1. Whenever the value changes, from a drag
// (the host's `slide` command) or from code, its onChange delegates run.
public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float mValue = 1f;
	private bool mNotifying;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			// A delegate that sets the value again does not start another round of delegates.
			if (mNotifying) return;
			mNotifying = true;
			try { EventDelegate.Execute(onChange); }
			finally { mNotifying = false; }
		}
	}
}

// Stand-in for the NGUI UIButton: a tap runs the delegates of its onClick list, which the scene sets.
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}

// Stand-in for the NGUI EventDelegate: wraps a callback and runs it. Two made from the same method
// and the same target are equal, so a list's Remove finds one made earlier.
public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	public override bool Equals(object obj)
	{
		EventDelegate other = obj as EventDelegate;
		if (other == null) return false;
		if (mCallback == null || other.mCallback == null) return mCallback == other.mCallback;
		return mCallback.Equals(other.mCallback);
	}

	public override int GetHashCode()
	{
		return mCallback == null ? 0 : mCallback.GetHashCode();
	}

	// List helpers used by the tweens and the slider.
	internal static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (del != null && !list.Contains(del)) list.Add(del);
	}

	internal static void Remove(List<EventDelegate> list, EventDelegate del)
	{
		if (del != null) list.Remove(del);
	}

	internal static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		Add(list, del);
	}

	// Runs a copy of the list, so a callback may add or remove delegates while they run.
	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null || list.Count == 0) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}
}

// Stand-in for the NGUI BetterList<T>: a growable list with a public item count (size).
public class BetterList<T>
{
	private readonly List<T> mItems = new List<T>();

	public int size
	{
		get { return mItems.Count; }
	}

	public T this[int i]
	{
		get { return mItems[i]; }
	}

	public void Add(T item)
	{
		mItems.Add(item);
	}

	public void Clear()
	{
		mItems.Clear();
	}
}

// Stand-in for the NGUI NGUITools helpers: the volume of the UI's own sounds (0 mutes them).
public static class NGUITools
{
	public static float soundVolume = 1f;
}
