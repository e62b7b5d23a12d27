// Stand-in for the NGUI toolkit, not NGUI: tweens the local scale of its transform.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float value)
	{
		transform.localScale = from * (1f - value) + to * value;
	}

	/// <summary>Scales go from its current scale to scale over duration (at once when 0).</summary>
	static public TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = go.GetComponent<TweenScale>();
		if (comp == null) comp = go.AddComponent<TweenScale>();
		comp.duration = duration;
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.tweenFactor = 0f;
		comp.Play(true);
		if (duration <= 0f)
		{
			comp.tweenFactor = 1f;
			comp.Apply(1f);
			comp.enabled = false;
		}
		return comp;
	}
}
