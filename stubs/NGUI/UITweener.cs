// Stand-in for the NGUI toolkit, not NGUI: base of the tweens; moves tweenFactor with time and applies it.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	/// <summary>The tween whose onFinished is running.</summary>
	static public UITweener current;

	public Method method = Method.Linear;
	public float duration = 1f;
	/// <summary>Tweens run in real time by default, so they also move while the game is paused.</summary>
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	const float Epsilon = 1e-5f;    // float sums of deltaTime that fall short of the end by rounding still end
	float factor = 0f;
	bool forward = true;

	public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }

	// Runs while enabled: a tween added with AddComponent plays forward from 0 at once.
	protected void Update ()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float step = duration > 0f ? delta / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));

		if (forward ? factor >= 1f - Epsilon : factor <= Epsilon)
		{
			factor = forward ? 1f : 0f;
			Apply(factor);
			enabled = false;

			UITweener previous = current;
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = previous; }
		}
		else Apply(factor);
	}

	/// <summary>Applies a factor (0 to 1) through the easing method.</summary>
	protected void Apply (float value)
	{
		if (method == Method.EaseIn) value = 1f - (float)Math.Sin(0.5f * Mathf.PI * (1f - value));
		else if (method == Method.EaseOut) value = (float)Math.Sin(0.5f * Mathf.PI * value);
		else if (method == Method.EaseInOut) value = value - (float)Math.Sin(value * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(value);
	}

	/// <summary>Plays forward (0 to 1) or backward (1 to 0) from the current factor.</summary>
	public void Play (bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	public void PlayForward () { Play(true); }

	/// <summary>Puts the factor back to the start of the current direction and applies it.</summary>
	public void Reset ()
	{
		factor = forward ? 0f : 1f;
		Apply(factor);
	}

	/// <summary>Applies the eased factor to the tweened property.</summary>
	abstract protected void OnUpdate (float value);
}
