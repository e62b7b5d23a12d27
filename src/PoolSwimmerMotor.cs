using UnityEngine;
using Core;

/// <summary>
/// Moves a swimmer along z at _speed until it crosses the finish line, after which m_isOnline
/// freezes movement.
/// </summary>
class PoolSwimmerMotor : ARacerMotor
{
	public PoolSwimmerFXManager fxManager;

	private PoolPlayerController	player;

	private int		m_numSwimStyle;

	void Start()
	{
		// This takes the player or AI controller found on the same object.
		_controllerModule = (IRaceController)GetComponent(typeof(IRaceController));
		
		if (_controllerModule == null)
		{
			enabled = false;
			Debug.LogError("No IRaceController component found");
		}


		if (!fxManager)
		{
			enabled = false;
			Debug.LogError("No FX manager linked.");
		}


		PoolSwimmerAnimationEvent _swimmerScript = (PoolSwimmerAnimationEvent)GetComponentInChildren<PoolSwimmerAnimationEvent>();
		if (_swimmerScript != null)
		{
			_swimmerScript.OnArmSplashing += OnArmSplashing;
		}


		SeekAnimator();
	}

	void Update()
	{
		if (m_isOnline == false)
		{
			transform.Translate(new Vector3(0,0,_speed * Time.deltaTime));


			// HUD Status bar update
			if (tag.Equals("Player"))
			{
				if (player == null)
				{
					player = GetComponent<PoolPlayerController>();
				}
				else if (player.enabled == true)
				{
					// The meter shows the share of the speed range above base. For example, speed
					// 2.7 with base 0.4 and max 5 gives 0.5.
					float _defaultSpeed = _speed - player.baseSpeed;
					float _maxFromDefaultSpeed = player.maxSpeed - player.baseSpeed;
					float _percent = _defaultSpeed / _maxFromDefaultSpeed;

					((PoolGameMode)_game).UpdateActivityMeter(_percent);
				}
			}
		}
	}
	
	internal override void BeginActivity()
	{
		fxManager.SetState(PoolSwimmerFXManager.State.Enable);
		_controllerModule.ActivateInput();
	}
	
	internal override void EndActivity()
	{
		_controllerModule.DeactivateInput();
	}
	
	public void UpdateSpeed(float newSpeed)
	{
		if (m_isOnline == false)
		{
			_speed = newSpeed;
			// Animation playback speed follows swim speed.
			_diveAnimator.speed = _speed;
			fxManager.SetSpeed(newSpeed);
		}
	}
	
	private void SeekAnimator()
	{
		_diveAnimator = (Animator)GetComponentInChildren(typeof(Animator));
		
		if (!_diveAnimator)
		{
			Debug.LogError("No Animator found");
		}
	}
	
	// FX
	internal void ResetSwimmer()
	{
		// Speed is set to 0 while still offline, so it takes effect before UpdateSpeed starts
		// ignoring calls.
		UpdateSpeed(0);

		m_isOnline = false;
		
		_diveAnimator.speed = 1;
		
		fxManager.SetState(PoolSwimmerFXManager.State.Disabled);
		fxManager.SetSpeed(1);
			
		EndActivity();
	}

	
	void OnArmSplashing()
	{
		int swimFxId = Singleton<GameServices>.Instance.musicPlayer.AddFX("SFX_Swimming", gameObject);
	}
	
	
	// ONLINE
	public override void OnFinishLineTrigger()
	{
		// Speed must be zeroed before m_isOnline is set, because UpdateSpeed does nothing once
		// online.
		UpdateSpeed(0);

		m_isOnline = true;

		_diveAnimator.SetTrigger("Finished");

		_diveAnimator.speed = 1;

		fxManager.SetState(PoolSwimmerFXManager.State.Quiet);
		fxManager.SetSpeed(1);

		// The returned finishing place selects the result animation.
		m_numSwimStyle = _game.NotifyFinishLineTriggered(gameObject);
		
		EndActivity();
	}
	
	internal override void OnDive()
	{
		_diveAnimator.SetTrigger("Diving");
	}
	
	internal override void OnIdle(){}
	
	internal override void OnSwim()
	{
		BeginActivity();
		_diveAnimator.SetTrigger ("Swimming");
	}

	internal override void Stop()
	{
		EndActivity();
	}
	
	internal override void OnPause()	{}
	internal override void OnPauseExit()	{}
	internal override void OnReady()	{}
	internal override void OnRaceUpdate()	{}
	
	internal override void OnResultEnter()
	{
		((Animator)_diveAnimator).enabled = false;
		((Animator)_diveAnimator).enabled = true;
		
		switch (m_numSwimStyle)
		{
		case 1:
			_diveAnimator.SetTrigger("First");
			break;
		case 2:
			_diveAnimator.SetTrigger("Second");
			break;
		case 3:
			_diveAnimator.SetTrigger("Third");
			break;
		// Any place other than 1 to 3 uses the fourth animation.
		default:
			_diveAnimator.SetTrigger("Fourth");
			break;
		}
		
		fxManager.SetState(PoolSwimmerFXManager.State.Disabled);
	}
	
	internal override void ResetIfRequested()
	{
		if (_game.GetCurrentState() != null)
		{	
			ResetSwimmer();
			
			_diveAnimator.SetTrigger("Reset");
		}
	}
	
	internal override void OnCleanup() {}
}
