// Stand-in for the NGUI UI kit: the tweens (TweenPosition, TweenRotation, TweenScale, TweenWidth,
// TweenColor). An enabled tween moves its value from `from` to `to` over `duration` seconds of
// game time, then switches itself off.
using System.Linq;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor;
	bool forward = true;

	protected abstract void Sample(float f);

	void Update()
	{
		// Scaled Time.deltaTime is used, so a time scale of 0 freezes it; NGUI's tweens ignore the
		// time scale by default.
		factor += (forward ? 1 : -1) * (duration > 0 ? Time.deltaTime / duration : 1f);
		if (factor > 0 && factor < 1) { Sample(factor); return; }
		factor = Mathf.Clamp01(factor);
		Sample(factor);
		// It always stops at an end, unlike NGUI's Loop and PingPong styles.
		enabled = false;
	}

	public void ResetToBeginning()
	{
		factor = forward ? 0 : 1;
		Sample(factor);
	}
	public void PlayForward() { forward = true; enabled = true; }

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponents<T>().FirstOrDefault() ?? go.AddComponent<T>();
		t.duration = duration;
		t.forward = true;
		t.factor = 0;
		t.enabled = true;
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = go.transform.localPosition;
		t.to = pos;
		return t;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation t = Begin<TweenRotation>(go, duration);
		t.from = go.transform.localRotation.eulerAngles;
		t.to = rot.eulerAngles;
		return t;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

/// <summary>Sets the width of the widget on its object, if it has one.</summary>
public class TweenWidth : UITweener
{
	public int from = 100, to = 100;
	protected override void Sample(float f)
	{
		UIWidget w = GetComponents<UIWidget>().FirstOrDefault();
		if (w != null) w.width = Mathf.RoundToInt(from + (to - from) * f);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	/// <summary>
	/// Only a widget is tinted; NGUI's TweenColor also tints a light, material or sprite renderer.
	/// </summary>
	protected override void Sample(float f)
	{
		UIWidget w = GetComponents<UIWidget>().FirstOrDefault();
		if (w != null) w.color = new Color(Mathf.Lerp(from.r, to.r, f), Mathf.Lerp(from.g, to.g, f), Mathf.Lerp(from.b, to.b, f), Mathf.Lerp(from.a, to.a, f));
	}
}
