// Stand-in for the NGUI toolkit, not NGUI: tweens the alpha of the widgets on its object and its children.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate (float value)
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = Mathf.Lerp(from, to, value);
	}
}
