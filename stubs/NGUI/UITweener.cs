// Stand-in for NGUI's tweens: UITweener (the timing), TweenAlpha (alpha of the object's UIPanel or UIWidget) and
// TweenPosition (transform.localPosition). Begin reuses or adds the tween and runs it from the current value over the frames.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	float duration;
	float mFactor;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}

	protected void Finish()
	{
		if (duration > 0f) return;
		Sample(1f);
		enabled = false;
	}

	/// <summary>
	/// Progress is linear, with no start delay, easing curve or loop style, where NGUI's tweens
	/// have settings for each.
	/// </summary>
	void Update()
	{
		mFactor = Mathf.Clamp01(mFactor + Time.deltaTime / duration);
		Sample(mFactor);
		if (mFactor >= 1f) enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	float from, to;
	UIPanel mPanel;
	UIWidget mWidget;

	float value
	{
		get { Cache(); return mPanel != null ? mPanel.alpha : mWidget.alpha; }
		set { Cache(); if (mPanel != null) mPanel.alpha = value; else mWidget.alpha = value; }
	}

	void Cache()
	{
		if (mPanel != null || mWidget != null) return;
		mPanel = gameObject.Peek(typeof(UIPanel)) as UIPanel;
		if (mPanel == null) mWidget = GetComponent<UIWidget>();
	}

	protected override void Sample(float factor) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.Finish();
		return comp;
	}
}

public class TweenPosition : UITweener
{
	Vector3 from, to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.transform.localPosition;
		comp.to = pos;
		comp.Finish();
		return comp;
	}
}
