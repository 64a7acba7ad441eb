/*
 * Moves or scales objects over the frames along a named ease curve (Robert Penner's equations),
 * then calls the tween's callback. One position tween and one scale tween per object at a time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TweenManager : MonoBehaviour
{
	public enum EaseType
	{
		Linear,
		EaseInOutQuad,
		EaseInBack,
		EaseOutCirc,
		EaseOutElastic
	}

	private class TweenInfo
	{
		public GameObject target;
		public EaseType easeType;
		public Vector3 from;
		public Vector3 to;
		public float duration;
		/// <summary>
		/// Seconds elapsed, clamped to duration in Update.
		/// </summary>
		public float time;
		public bool isScale;
		public bool isLocal;
		public Action callback;
	}

	private static TweenManager sharedInstance = null;

	private List<TweenInfo> _tweenList = new List<TweenInfo>();

	public static TweenManager GetSharedInstance()
	{
		if (null == sharedInstance)
		{
			GameObject go = new GameObject();
			go.name = "TweenManager";
			sharedInstance = go.AddComponent<TweenManager>();
			DontDestroyOnLoad(go);
		}

		return sharedInstance;
	}

	public void PositionEase(GameObject target, EaseType easeType, Vector3 to, float duration, bool isLocal, Action callback)
	{
		PositionEaseStop(target);
		// The start is read at call time, so a tween that was stopped first leaves the new one
		// starting from wherever the object was left.
		AddTween(target, easeType, isLocal ? target.transform.localPosition : target.transform.position, to, duration, false, isLocal, callback);
	}

	public void ScaleEase(GameObject target, EaseType easeType, Vector3 to, float duration)
	{
		_tweenList.RemoveAll(tween => tween.target == target && tween.isScale);
		// Scale is always local and takes no callback.
		AddTween(target, easeType, target.transform.localScale, to, duration, true, true, null);
	}

	public void PositionEaseStop(GameObject target)
	{
		_tweenList.RemoveAll(tween => tween.target == target && !tween.isScale);
	}

	private void AddTween(GameObject target, EaseType easeType, Vector3 from, Vector3 to, float duration, bool isScale, bool isLocal, Action callback)
	{
		TweenInfo tween = new TweenInfo();
		tween.target = target;
		tween.easeType = easeType;
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		tween.isScale = isScale;
		tween.isLocal = isLocal;
		tween.callback = callback;
		_tweenList.Add(tween);
	}

	void Update()
	{
		// Iterates a copy, so tweens can be removed inside the loop and a callback may add new
		// ones.
		foreach (TweenInfo tween in _tweenList.ToArray())
		{
			// Destroyed targets compare equal to null in Unity and are dropped without their
			// callback.
			if (tween.target == null)
			{
				_tweenList.Remove(tween);
				continue;
			}

			tween.time = Mathf.Min(tween.time + Time.deltaTime, tween.duration);
			// A zero duration gives t = 1, so the tween lands on its end value and finishes in its
			// first Update.
			float t = tween.duration > 0 ? tween.time / tween.duration : 1.0f;
			Vector3 value = tween.from + (tween.to - tween.from) * Ease(tween.easeType, t);

			if (tween.isScale)
			{
				tween.target.transform.localScale = value;
			}
			else if (tween.isLocal)
			{
				tween.target.transform.localPosition = value;
			}
			else
			{
				tween.target.transform.position = value;
			}

			if (t >= 1.0f)
			{
				// The tween is removed before its callback runs, so a callback that starts another
				// tween on the same object keeps that new tween.
				_tweenList.Remove(tween);
				if (tween.callback != null)
				{
					tween.callback();
				}
			}
		}
	}

	private static float Ease(EaseType easeType, float t)
	{
		switch (easeType)
		{
		case EaseType.EaseInOutQuad:
			// For example, t 0.25 gives 0.125 and t 0.75 gives 0.875.
			return t < 0.5f ? 2.0f * t * t : -1.0f + (4.0f - 2.0f * t) * t;
		case EaseType.EaseInBack:
			// Dips behind the start first: t 0.5 gives about -0.088, while t 1 gives exactly 1.
			return t * t * (2.70158f * t - 1.70158f);
		case EaseType.EaseOutCirc:
			return (float)Math.Sqrt(1.0f - (t - 1.0f) * (t - 1.0f));
		case EaseType.EaseOutElastic:
			// The endpoints return t exactly, so the tween starts and ends on its from and to
			// values; between them it overshoots and settles.
			if (t <= 0.0f || t >= 1.0f)
			{
				return t;
			}
			return Mathf.Pow(2.0f, -10.0f * t) * (float)Math.Sin((t - 0.075f) * (2.0 * Math.PI) / 0.3f) + 1.0f;
		}

		// Linear and any unlisted type fall through to t.
		return t;
	}
}
