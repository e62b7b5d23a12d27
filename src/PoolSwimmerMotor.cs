/*
 * Moves a racer along its local z axis each frame and keeps the animator speed and particle
 * emission in step with currentSpeed. Speed comes from an IRaceController on the same object,
 * player or AI, through UpdateSpeed. The race game's phase callbacks start and stop that input and
 * set animator triggers. At the finish, the placement the game returns is stored and later shown
 * as a result animation.
 */
using UnityEngine;
using Core;

/// <summary>
/// Moves a swimmer along z at currentSpeed until it crosses the finish line, after which speedLocked
/// freezes movement.
/// </summary>
class PoolSwimmerMotor : ARacerMotor
{
	public PoolSwimmerFXManager fxManager;

	private PoolPlayerController	player;

	private int		m_numSwimStyle;

	void Start()
	{
		raceController = (IRaceController)GetComponent(typeof(IRaceController));
		
		if (raceController == null)
		{
			enabled = false;
			Debug.LogError("No IRaceController component found");
		}


		if (!fxManager)
		{
			enabled = false;
			Debug.LogError("No FX manager linked.");
		}


		// The arm-splash relay sits on a child object; if it is absent, no swimming sound plays.
		PoolSwimmerAnimationEvent _swimmerScript = GetComponentInChildren<PoolSwimmerAnimationEvent>();
		if (_swimmerScript != null)
		{
			_swimmerScript.OnArmSplashing += OnArmSplashing;
		}


		SeekAnimator();
	}

	void Update()
	{
		if (speedLocked == false)
		{
			transform.Translate(new Vector3(0,0,currentSpeed * Time.deltaTime));


			// HUD Status bar update
			if (tag.Equals("Player"))
			{
				// The player controller is looked up on the first frame, so the activity meter
				// starts updating on the next frame.
				if (player == null)
				{
					player = GetComponent<PoolPlayerController>();
				}
				else if (player.enabled == true)
				{
					float _defaultSpeed = currentSpeed - player.baseSpeed;
					float _maxFromDefaultSpeed = player.maxSpeed - player.baseSpeed;
					// Example: speed 2.7, base 0.4 and max 5 give 2.3 / 4.6 = 0.5 for the activity
					// meter.
					float _percent = _defaultSpeed / _maxFromDefaultSpeed;

					((PoolGameMode)raceGame).UpdateActivityMeter(_percent);
				}
			}
		}
	}
	
	internal void BeginActivity()
	{
		fxManager.SetState(PoolSwimmerFXManager.State.Enable);
		raceController.ActivateInput();
	}
	
	internal void EndActivity()
	{
		raceController.DeactivateInput();
	}
	
	public void UpdateSpeed(float newSpeed)
	{
		if (speedLocked == false)
		{
			currentSpeed = newSpeed;
			// The animator's playback speed equals the movement speed, so the swim stroke rate
			// follows how fast the racer moves.
			motorAnimator.speed = currentSpeed;
			fxManager.SetSpeed(newSpeed);
		}
	}
	
	private void SeekAnimator()
	{
		motorAnimator = (Animator)GetComponentInChildren(typeof(Animator));
		
		if (!motorAnimator)
		{
			Debug.LogError("No Animator found");
		}
	}
	
	// FX
	internal void ResetSwimmer()
	{
		UpdateSpeed(0);

		speedLocked = false;
		
		// Speed is zero at this point, so the animator speed is restored to 1 to let the idle
		// animations play at normal pace.
		motorAnimator.speed = 1;
		
		fxManager.SetState(PoolSwimmerFXManager.State.Disabled);
		fxManager.SetSpeed(1);
			
		EndActivity();
	}

	
	void OnArmSplashing()
	{
		int swimFxId = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Swimming", gameObject);
	}
	
	
	// ONLINE
	public override void OnFinishLineTrigger()
	{
		// Speed must be zeroed before speedLocked is set, because UpdateSpeed does nothing once
		// online.
		UpdateSpeed(0);

		speedLocked = true;

		motorAnimator.SetTrigger("Finished");

		motorAnimator.speed = 1;

		fxManager.SetState(PoolSwimmerFXManager.State.Quiet);
		fxManager.SetSpeed(1);

		// Stores the placement returned by the game; OnResultEntered reads it to pick the result
		// animation.
		m_numSwimStyle = raceGame.NotifyFinishLineTriggered(gameObject);
		
		EndActivity();
	}
	
	internal override void OnRaceStarted()
	{
		motorAnimator.SetTrigger("Diving");
	}
	
	internal override void OnIntroEntered(){}
	
	internal override void OnPlayEntered()
	{
		BeginActivity();
		motorAnimator.SetTrigger ("Swimming");
	}

	internal override void OnGameEnter()
	{
		EndActivity();
	}
	
	internal override void OnPauseEntered()	{}
	internal override void OnPauseExited()	{}
	internal override void OnRaceSetup()	{}
	internal override void OnOutroEntered()	{}
	internal override void OnIntroExited()	{}
	internal override void OnPlayExited()	{}
	internal override void OnOutroExited()	{}
	
	internal override void OnResultEntered()
	{
		// Toggling enabled resets the Animator to its default state, so the placement trigger
		// starts from a clean state.
		motorAnimator.enabled = false;
		motorAnimator.enabled = true;
		
		// Placements 1 to 3 each have their own trigger, and any other value, including 0, falls
		// back to "Fourth".
		switch (m_numSwimStyle)
		{
		case 1:
			motorAnimator.SetTrigger("First");
			break;
		case 2:
			motorAnimator.SetTrigger("Second");
			break;
		case 3:
			motorAnimator.SetTrigger("Third");
			break;
		default:
			motorAnimator.SetTrigger("Fourth");
			break;
		}
		
		fxManager.SetState(PoolSwimmerFXManager.State.Disabled);
	}
	
	internal override void OnResultExited()
	{
		// The swimmer is reset only while the game still has a current state.
		if (raceGame.GetCurrentState() != null)
		{	
			ResetSwimmer();
			
			motorAnimator.SetTrigger("Reset");
		}
	}

}
