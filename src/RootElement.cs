/*
 * Base for UI elements that fade in and out with an alpha tween. Appear plays the tween forward
 * and Disappear plays it backward, and each calls the subclass hook. When a tween ends,
 * ForwardTweenFinished moves Appearing to Idle, or deactivates the object after Disappearing. The
 * duration is 0.8 of the shared FadeDuration, which is 0.16 s with the default 0.2.
 */
using UnityEngine;
using Core;

public abstract class RootElement : MonoBehaviour {
	protected UITweener ForwardTweener;
	
	protected enum RootElementStates
	{
		RES_Appearing = 0,
		RES_Disappearing,
		RES_Idle,
		
		RES_Count,
		RES_None,
	};

	protected RootElementStates State = RootElementStates.RES_None;
	
	protected virtual void Awake()
	{
		if( ForwardTweener == null )
		{
			TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
			ForwardTweener = GetComponent<TweenAlpha>();
			(ForwardTweener as TweenAlpha).from = 0.0f;
			ForwardTweener.onFinished.Add( new EventDelegate( () => { ForwardTweenFinished(); } ) );
		}
		ForwardTweener.duration = Singleton<GameSettings>.Instance.FadeDuration * 0.8f;
	}
	
	protected virtual void OnEnable()
	{
	}
	
	protected virtual void OnDestroy()
	{
		ForwardTweener.onFinished.Clear();
	}
	
	
	public void Appear()
	{
		if( ForwardTweener )
		{
			// Skips when the element is already fully shown (factor 1), so repeated Appear
			// messages neither restart the fade nor rerun the hook.
			if( ForwardTweener.tweenFactor < 1.0f )
			{
				ForwardTweener.Play( true );
				State = RootElementStates.RES_Appearing;

				SpecificOnAppear();
			}
		}
	}
	
	public void Disappear()
	{
		if( ForwardTweener )
		{
			ForwardTweener.Play( false );
			State = RootElementStates.RES_Disappearing;
			
			SpecificOnDisappear();
		}
	}

	protected abstract void SpecificOnAppear();
	protected abstract void SpecificOnDisappear();
	
	void ForwardTweenFinished()
	{
		switch( this.State )
		{
		case RootElementStates.RES_Appearing:
			State = RootElementStates.RES_Idle;
			break;
		case RootElementStates.RES_Disappearing:
			State = RootElementStates.RES_None;
			gameObject.SetActive( false );
			break;
		}
	}
}
