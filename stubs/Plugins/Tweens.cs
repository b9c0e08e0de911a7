// Stand-in for the NGUI plug-in's tweens, written from the game's calls in src/: UITweener and
// TweenAlpha, TweenPosition, TweenRotation, TweenScale. A tween really runs: each Update of an
// enabled tween moves it toward its end on unscaled time (so it runs while the game is paused),
// applies its value, and when it reaches the end it disables itself and runs its onFinished
// delegates. The brief screen closing, the pause screen, the options screen and the message
// board wait for that. from, to, duration and delay are inspector values, set by the host.
using System.Collections.Generic;
using UnityEngine;

// Stand-in for the NGUI UITweener: the common part of every tween. Its position runs from 0
// (from) to 1 (to); PlayForward runs it toward 1, PlayReverse toward 0.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay = 0f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;
	private int mDirection = 1;
	private float mWaited;

	public void PlayForward()
	{
		Play(1);
	}

	public void PlayReverse()
	{
		Play(-1);
	}

	// Jumps back to where the current direction starts (from when forward, to when reversed).
	public void ResetToBeginning()
	{
		mFactor = mDirection > 0 ? 0f : 1f;
		mWaited = 0f;
		ApplyFactor(mFactor);
	}

	public void AddOnFinished(EventDelegate del)
	{
		EventDelegate.Add(onFinished, del);
	}

	public void RemoveOnFinished(EventDelegate del)
	{
		EventDelegate.Remove(onFinished, del);
	}

	public void SetOnFinished(EventDelegate del)
	{
		EventDelegate.Set(onFinished, del);
	}

	private void Play(int direction)
	{
		mDirection = direction;
		mWaited = 0f;
		enabled = true;
	}

	protected void Update()
	{
		float dt = Time.unscaledDeltaTime;
		if (mWaited < delay)
		{
			mWaited += dt;
			if (mWaited < delay) return;
			dt = mWaited - delay;
		}

		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		bool done = mDirection > 0 ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		ApplyFactor(mFactor);

		if (done)
		{
			// Disabled first, so a finished delegate may play this tween again.
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	// Applies the tween's value at position factor (0 = from, 1 = to).
	protected abstract void ApplyFactor(float factor);
}

// Stand-in for the NGUI TweenAlpha: fades the widget on its object; child widgets fade with it
// (their own alpha times the tween's); an object with no widget fades its renderer's material.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private readonly Dictionary<UIWidget, float> mChildAlpha = new Dictionary<UIWidget, float>();

	protected override void ApplyFactor(float factor)
	{
		float a = Mathf.Lerp(from, to, factor);
		UIWidget own = GetComponent<UIWidget>();
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);

		if (widgets.Length == 0)
		{
			Renderer r = GetComponent<Renderer>();
			if (r != null && r.material != null)
			{
				Color c = r.material.color;
				c.a = a;
				r.material.color = c;
			}
			return;
		}

		foreach (UIWidget w in widgets)
		{
			if (w == own)
			{
				w.alpha = a;
				continue;
			}
			float baseAlpha;
			if (!mChildAlpha.TryGetValue(w, out baseAlpha))
			{
				baseAlpha = w.alpha;
				mChildAlpha[w] = baseAlpha;
			}
			w.alpha = baseAlpha * a;
		}
	}
}

// Stand-in for the NGUI TweenPosition: moves its transform's local position.
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void ApplyFactor(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

// Stand-in for the NGUI TweenRotation: turns its transform's local rotation between two sets of
// euler angles.
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void ApplyFactor(float factor)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}
}

// Stand-in for the NGUI TweenScale: scales its transform's local scale.
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void ApplyFactor(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
