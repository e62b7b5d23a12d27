/*
 * Moves a runner forward along its local z each frame at currentSpeed and eases that speed toward
 * the target set by ApplySpeed. It keeps the animator rate, the speed particles and, for the
 * object tagged Player, the UI speed dial in step with that speed. Race-state callbacks drive it:
 * intro finds the animator, play starts the controller and the run, the finish line locks speed
 * and plays a placing animation, and leaving results resets it.
 */
using UnityEngine;
using Core;

class RunnerMotor : ARacerMotor
{
    public float speedForParticles = 4f;
    public float speedSmoothFactor = 1f;

    private float _desiredSpeed = 0f;
    private RunnerFXManager _fxManager = null;

    private RunnerPlayerController _pController = null;

    // Use this for initialization
    void Start()
    {
        raceController = GetComponent(typeof(IRaceController)) as IRaceController;

        RunnerAnimationEvent _animationEvent = GetComponentInChildren<RunnerAnimationEvent>();
        _fxManager = GetComponentInChildren<RunnerFXManager>();

        if (_fxManager == null)
        {
            enabled = false;
            Debug.LogError("No fxManager found for this motor");
        }
        if (raceController == null)
        {
            enabled = false;
            Debug.LogError("No controller found for this motor");
        }
        if (_animationEvent != null)
        {
            _animationEvent.OnFootStep += OnFootStep;
            _animationEvent.OnJumpLanding += OnJumpLanding;
        }
    }
	
	void Update()
	{
		if (!speedLocked)
		{
            transform.Translate(new Vector3(0f, 0f, currentSpeed * Time.deltaTime));
            // Each frame closes speedSmoothFactor × deltaTime of the gap: at factor 1 and 60 fps,
            // going from 2 toward 5 reaches about 2.05 after one frame.
            currentSpeed = Mathf.Lerp(currentSpeed, _desiredSpeed, speedSmoothFactor * Time.deltaTime);

            #region EnergyBar Speed UI
            if (gameObject.tag.Equals("Player"))
            {
                if (_pController == null)
                {
                    // The controller is looked up on the first frame, so the dial only updates
                    // from the next frame on.
                    _pController = GetComponent<RunnerPlayerController>();
                }
                else if (_pController.enabled)
                {
                    // Normalizes so that base speed minus the hurdle penalty maps to 0 and
                    // maxSpeed maps to 1: with base 3, penalty 1 and max 5, a speed of 3.5 gives
                    // 1.5 / 3 = 0.5.
                    float normSpeed = (currentSpeed - _pController.baseSpeed + _pController.hurdleSpeedPenalty) / (_pController.maxSpeed - _pController.baseSpeed + _pController.hurdleSpeedPenalty);

                    (raceGame as RunGameMode).UpdateSpeedIndicator(normSpeed);
                }
            }
            #endregion


            if (motorAnimator != null)
            {
                if (currentSpeed != 0f)
                {
                    // Animation plays at a third of the speed in units per second, so speed 6 runs
                    // it at 2x; at zero speed it falls back to the normal rate.
                    motorAnimator.speed = currentSpeed / 3;
                }
                else
                {
                    motorAnimator.speed = 1;
                }
                motorAnimator.SetFloat("Speed", currentSpeed);
            }

            // A speed exactly equal to speedForParticles changes neither state, so the trail stays
            // as it was.
            if (currentSpeed > speedForParticles)
            {
                _fxManager.ShowSpeedEffect();
            }

            if (currentSpeed < speedForParticles)
            {
                _fxManager.HideSpeedEffect();
            }
		}
	}

    internal override void ApplySpeed(float a_speed)
    {
        if (!speedLocked)
        {
            // While locked, new targets are ignored; OnFinishLineTrigger sets the target to 0
            // before locking.
            _desiredSpeed = a_speed;
        }
    }

	private void SeekAnimator()
    {
        motorAnimator = GetComponentInChildren<Animator>();

        if (!motorAnimator)
        {
            Debug.LogError("No Animator found");
        }
    }

    /// <summary>
    /// Clears speed and the lock, then deactivates the controller through OnGameEnter;
    /// motorAnimator must already have been found.
    /// </summary>
    private void Reset()
    {
        currentSpeed = 0;
        _desiredSpeed = 0;
        speedLocked = false;

        motorAnimator.speed = 1;
        OnGameEnter();
    }

    private void OnFootStep()
    {
        int sfxStepID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Step", gameObject);
    }

    private void OnJumpLanding()
    {
        int sfxStepID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Step", gameObject);
    }

    internal override void OnRaceSetup()
    {
        raceController.ActivateInput();
        // Each race starts already moving at speed 2.
        currentSpeed = 2f;
    }

    internal override void OnGameEnter()
    {
        raceController.DeactivateInput();
    }
	
	#region EventHandlers
    public override void OnFinishLineTrigger()
    {
        ApplySpeed(0f);
        // Locking skips the whole Update body, so the runner stops translating at once even though
        // the target was only just set to 0.
        speedLocked = true;
		
		motorAnimator.speed = 1;
        OnGameEnter();
		_fxManager.HideSpeedEffect();

        // The game returns this runner's finishing place; places 1 to 3 get their own triggers,
        // and any other value plays Fourth.
        switch (raceGame.NotifyFinishLineTriggered(gameObject))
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
    }

    internal override void OnRaceStarted()
    {
        motorAnimator.SetTrigger("Starting");
    }

    internal override void OnIntroEntered()
    {
        SeekAnimator();
    }

    internal override void OnPlayEntered()
    {
        OnRaceSetup();
        motorAnimator.SetTrigger("Running");
    }

    internal override void OnOutroEntered()
    {
    }

    internal override void OnResultEntered()
    {
    }

    internal override void OnPauseEntered()
    {
    }

    internal override void OnIntroExited()
    {
    }

    internal override void OnPlayExited()
    {
    }

    internal override void OnOutroExited()
    {
    }

    internal override void OnResultExited()
    {
        if (raceGame.GetPlayer() != null)
        {
            Reset();
            motorAnimator.SetTrigger("Reset");
        }
    }

    internal override void OnPauseExited()
    {
    }

    internal void TriggerFailEffect()
    {
        _fxManager.PlayFailEffect();
    }

    internal float GetCurrentSpeed()
    {
        return currentSpeed;
    }
	#endregion EventHandlers
}
