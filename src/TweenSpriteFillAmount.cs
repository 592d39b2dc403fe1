using UnityEngine;

/// <summary>
/// Tween the sprite's Fill Amount visible range.
/// </summary>

[AddComponentMenu("NGUI/Tween/Sprite Fill Amount")]
public class TweenSpriteFillAmount : UITweener
{
	Transform mTrans;
	UISprite mWidget;

	public float from = 1.0f;
	public float to = 1.0f;

	/// <summary>
	/// Convenience shortcut to the sprite's fill amount.
	/// </summary>

	public float FillAmount
	{
		get
		{
			// Without a UISprite, reads return 0 and writes are dropped.
			if (mWidget != null) return mWidget.fillAmount;
			return 0f;
		}
		set
		{
			if (mWidget != null) mWidget.fillAmount = value;
		}
	}

	void Awake () { mWidget = GetComponent<UISprite>(); }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { FillAmount = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenSpriteFillAmount Begin (GameObject go, float duration, float fillAmount)
	{
		TweenSpriteFillAmount comp = UITweener.Begin<TweenSpriteFillAmount>(go, duration);
		// Starts from the sprite's current fill so the tween continues from where it is.
		comp.from = comp.FillAmount;
		comp.to = fillAmount;

		// A zero or negative duration jumps straight to the end value and leaves the tweener
		// disabled.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
