// Stand-in for the NGUI UI library's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha) and
// SpringPanel. They run on unscaled time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// NGUI's tweener also has EaseIn, EaseOut and BounceOut; only these three curves exist here.
	/// </summary>
	public enum Method { Linear, EaseInOut, BounceIn }

	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;

	[SerializeField] float mFactor;
	bool mStarted;
	float mWait;

	// Protected so the engine finds it on the subclasses.
	protected void Update ()
	{
		// Time is always unscaled here, while NGUI's tweener follows scaled time when
		// ignoreTimeScale is off.
		float dt = RealTime.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f) return;
			dt = -mWait;
			mWait = 0f;
		}

		mFactor += duration > 0f ? dt / duration : 1f;
		// The tween always stops after one pass; NGUI's Loop and PingPong styles are absent.
		if (duration <= 0f || mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(mFactor, true);
			enabled = false;
		}
		else Sample(mFactor, false);
	}

	public void Sample (float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseInOut: f = (1f - Mathf.Cos(f * Mathf.PI)) * 0.5f; break;
			case Method.BounceIn: f = 1f - Bounce(1f - f); break;
		}
		OnUpdate(f, isFinished);
	}

	// Rises to 1 with three shrinking bounces on the way.
	static float Bounce (float f)
	{
		if (f < 1f / 2.75f) return 7.5625f * f * f;
		if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return 7.5625f * f * f + 0.75f; }
		if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return 7.5625f * f * f + 0.9375f; }
		f -= 2.625f / 2.75f;
		return 7.5625f * f * f + 0.984375f;
	}

	protected abstract void OnUpdate (float factor, bool isFinished);

	public void ResetToBeginning ()
	{
		mStarted = false;
		mFactor = 0f;
		Sample(mFactor, false);
	}

	/// <summary>
	/// Play only re-enables the tween and ignores its argument, while in NGUI Play(false) runs the
	/// tween backward.
	/// </summary>
	public void PlayForward () { Play(true); }

	// Only forward play is asked for.
	public void Play (bool forward) { enabled = true; }

	// Gets or adds the tween on the object and starts it from the beginning, once.
	public static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	protected static T Finish<T> (T comp, float duration) where T : UITweener
	{
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin (GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return Finish(comp, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }

	public static TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return Finish(comp, duration);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The alpha of the widget on this object, else of its panel.
	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return Finish(comp, duration);
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	// Moves the object's local position toward pos, closing the gap exponentially at this strength.
	public static SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update ()
	{
		Transform t = transform;
		// Only the local position moves, while NGUI's SpringPanel also shifts the panel's clip
		// offset and has an onFinished callback.
		Vector3 p = Vector3.Lerp(t.localPosition, target, 1f - Mathf.Exp(-strength * RealTime.deltaTime));
		if ((p - target).sqrMagnitude < 0.0001f) { p = target; enabled = false; }
		t.localPosition = p;
	}
}
