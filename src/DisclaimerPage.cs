using UnityEngine;
using Core;

public class DisclaimerPage : MonoBehaviour {
	private TweenAlpha appearTween;
	
	private bool isSwitchingPage;

	#region MonoBehaviour
	/// <summary>
	/// Initialise
	/// </summary>
	void Awake () {
		// Set up tweener
		gameObject.AddComponent<TweenAlpha>();
		appearTween = GetComponent<TweenAlpha>();
		appearTween.from = 1.0f;
		appearTween.to = 0.0f;
		appearTween.method = UITweener.Method.EaseIn;
		appearTween.duration = Singleton<GameSettings>.Instance.FadeDuration;
		appearTween.onFinished.Add(new EventDelegate(FinishedTweener));
		appearTween.enabled = false;
	}

	void OnEnable () {
	}

	/// <summary>
	/// Remove event delegate
	/// </summary>
	private void OnDestroy()
	{
		appearTween.onFinished.Clear();
	}
	#endregion
	
	/// <summary>
	/// Start the animation, trigger next page to switch in
	/// </summary>
	public void Disappear()
	{
		isSwitchingPage = false;
		appearTween.enabled = true;
		appearTween.Play(true);
	}
	
	#region Internal Callback
	/// <summary>
	/// Set to disable once the fading out is complete
	/// </summary>
	void FinishedTweener()
	{
		// When the fade ends, the page is parked at y = -1024, which moves it out of the way
		// rather than deactivating it.
		if(isSwitchingPage == false)
		{
			// Send alert to current parent game mode to tell them the page is done appearing
			SendMessageUpwards("PageFinishedAppearing");	
			// it is done, move to -1024
			transform.localPosition = new Vector3(0.0f, -1024.0f, 0.0f);
		}
	}
	#endregion
}
