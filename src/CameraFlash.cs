/*
 * Awake caches this object's TweenAlpha in a static field; the static Flash rewinds and replays it
 * forward, or logs an error if none was cached.
 */
using UnityEngine;

public class CameraFlash : MonoBehaviour
{
	private static TweenAlpha s_tweenAlpha;

	void Awake()
	{
		s_tweenAlpha = GetComponent<TweenAlpha>();
	}

	internal static void Flash()
	{
		if(s_tweenAlpha)
		{
			s_tweenAlpha.Reset();
			s_tweenAlpha.PlayForward();
		}
		else
		{
			Debug.LogError("No tween color found");
		}
	}
}
