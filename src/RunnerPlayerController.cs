/*
 * Turns device shaking into player speed. Each frame it reads the accelerometer, scales the change
 * against the largest change seen so far, and smooths that into an activity amount. The motor's
 * target becomes baseSpeed plus activity times a device-dependent multiplier, capped at maxSpeed.
 * When activitySequence raises sequenceDone, activity is zeroed for cheatPenaltyDuration and a
 * warning is shown. Hurdle detection binds the hurdle and arms a check, and the hurdle's collision
 * then grades the current speed into an outcome.
 */
using UnityEngine;
using Core;

public class RunnerPlayerController : MonoBehaviour, IRaceController, IHurdleHandler
{
    public MotionSequence activitySequence = null;
    public float cheatPenaltyDuration = 1f;

    public float activitySpeedMultiplier10S = 45f;
    public float activitySpeedMultiplier7S = 35f;
    private float _activitySpeedMultiplier;

    public float baseSpeed = 3f;
    public float maxSpeed = 3f;
    public float chargeRate = 0.0045f;
    public float dischargeRate = 0.0045f;
    public float hurdlePenaltyDuration = 0.5f;
    public float hurdleSpeedPenalty = 1f;
    public float maxSpeedRatioRequiredToJump = 0.65f;

    private float _activityAmount;
    private float _cheatPenaltyTimer = 0f;

    private Vector3 oldAcceleration = new Vector3();
    private float maxDeltaMagnitude = 0.0f;
    InteropWatch watch = new InteropWatch();

    private bool _hurdleChecked = false;
    private GameObject _lastComparedHurdle = null;
    private float _penaltyTimer = 0.0f;

    private enum PlayerPenaltyState
    {
        Normal = 0,
        Penalty = 1
    }

    private PlayerPenaltyState _penaltyState = PlayerPenaltyState.Normal;
    private RunnerMotor _racer;
    private RunAIHurdleMotor.HurdleEvent _lastHurdleEvent;

    // Use this for initialization
    void Start()
    {
        // A matching device model string selects activitySpeedMultiplier7S; every other device
        // uses the 10S value.
        if (SystemInfo.deviceModel.Contains("Kurio7S"))
        {
            _activitySpeedMultiplier = activitySpeedMultiplier7S;
        }
        else
        {
            _activitySpeedMultiplier = activitySpeedMultiplier10S;
        }

        _racer = GetComponent<RunnerMotor>();

        activitySequence.sequenceDone += OnCheatEnter;
        enabled = false;
    }

    private void OnDestroy()
    {
        activitySequence.sequenceDone -= OnCheatEnter;
    }

    private void OnCheatEnter()
    {
        _cheatPenaltyTimer = cheatPenaltyDuration;
        _racer.RaceGame.ShowActivityWarning(true);
    }

    private void OnCheatExit()
    {
        activitySequence.Reset(true);
        _racer.RaceGame.ShowActivityWarning(false);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateActivity();

        if (_penaltyState == PlayerPenaltyState.Normal)
        {
            _racer.ApplySpeed(baseSpeed + _activityAmount * _activitySpeedMultiplier);
        }
        else
        {
            _penaltyTimer += Time.deltaTime;

            if (_penaltyTimer > hurdlePenaltyDuration)
            {
                StopPenalty();
            }

            // During a penalty the target drops by hurdleSpeedPenalty while activity still adds on
            // top; the timer check runs first, so the frame that ends the penalty still applies
            // the reduced speed.
            _racer.ApplySpeed(baseSpeed - hurdleSpeedPenalty + _activityAmount * _activitySpeedMultiplier);
        }
    }

    private void UpdateActivity()
    {
        float newActivity = 0f;

        // Activity is read only while no cheat penalty runs; during one the target is 0, so the
        // amount discharges toward 0.
        if (_cheatPenaltyTimer == 0f)
        {
            newActivity = this.GetAccelerometerActivity(3.25f);
        }
        else
        {
            newActivity = 0f;

            _cheatPenaltyTimer -= Time.deltaTime;

            // Going below zero ends the penalty, puts the timer back to exactly 0 so the equality
            // check above passes again, and resets the sequence.
            if (_cheatPenaltyTimer < 0f)
            {
                _cheatPenaltyTimer = 0f;
                OnCheatExit();
            }
        }

        if (newActivity > _activityAmount)
        {
            ChargeActivity(newActivity);
        }
        else
        {
            DischargeActivity(newActivity);
        }

        // Caps the activity bonus at maxSpeed - baseSpeed: with max 6, base 3 and multiplier 45,
        // activity is held at or below about 0.0667; with equal base and max speeds the cap is 0.
        if (_activityAmount * _activitySpeedMultiplier > maxSpeed - baseSpeed)
        {
            _activityAmount = (maxSpeed - baseSpeed) / _activitySpeedMultiplier;
        }
    }

    public void ActivateInput()
    {
        enabled = true;

        // An activity of 0.3 is trimmed on the first frame by the cap in UpdateActivity whenever
        // it exceeds (maxSpeed - baseSpeed) / multiplier.
        _activityAmount = 0.3f;
    }

    public void DeactivateInput()
    {
        enabled = false;
        ResetVariables();
    }

    public RunAIHurdleMotor.HurdleEvent OnHurdleCollision()
    {
        if (_hurdleChecked)
        {
            // With max 6 and ratio 0.65, a speed below 2.6 kicks, below 3.9 falls, below 4.29
            // touches, and anything at or above 4.29 clears.
            float kickThreshold = maxSpeedRatioRequiredToJump * maxSpeed / 1.50f;
            float fallThreshold = maxSpeedRatioRequiredToJump * maxSpeed;
            float touchThreshold = maxSpeedRatioRequiredToJump * maxSpeed * 1.10f;

            if (_racer.GetCurrentSpeed() < kickThreshold)
            {
                _lastHurdleEvent = RunAIHurdleMotor.HurdleEvent.Kicked;
            }
            else if (_racer.GetCurrentSpeed() < fallThreshold)
            {
                _lastHurdleEvent = RunAIHurdleMotor.HurdleEvent.Falling;
            }
            else if (_racer.GetCurrentSpeed() < touchThreshold)
            {
                _lastHurdleEvent = RunAIHurdleMotor.HurdleEvent.Touched;
            }
            else
            {
                _lastHurdleEvent = RunAIHurdleMotor.HurdleEvent.None;
            }

            switch (_lastHurdleEvent)
            {
                case RunAIHurdleMotor.HurdleEvent.Kicked:
                    StartHardPenalty();

                    // Any exception from the shake or the sound is swallowed, and the penalty has
                    // already started by then.
                    try
                    {
                        UnityEngine.Camera.main.GetComponent<CameraShaker>().DoShake(.1f, 0.2f);
                        int sfxImpactID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Impact", gameObject);
                    }
                    catch
                    { }
                    break;

                case RunAIHurdleMotor.HurdleEvent.Touched:
                    _racer.animator.SetTrigger("Jump");
                    int sfxGoodID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Good");
                    break;

                case RunAIHurdleMotor.HurdleEvent.Falling:
                    StartPenalty();
                    _racer.animator.SetTrigger("Fail");

                    try
                    {
                        UnityEngine.Camera.main.GetComponent<CameraShaker>().DoShake(.075f, 0.15f);
                        int sfxImpactID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Impact", gameObject);
                    }
                    catch
                    { }
                    break;

                case RunAIHurdleMotor.HurdleEvent.None:
                    _racer.animator.SetTrigger("Jump");
                    int sfxJumpID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Good");
                    break;

                default:
                    break;
            }
            // Disarming makes a second collision with the same hurdle return Null until a new
            // hurdle is detected.
            _hurdleChecked = false;

            return _lastHurdleEvent;
        }

        // Null, not None, tells the hurdle that no check was armed, so it plays no animation.
        return RunAIHurdleMotor.HurdleEvent.Null;
    }

    public void OnHurdleDetection(GameObject source)
    {
        // Repeated detections of the same hurdle arm it only once.
        if (source != _lastComparedHurdle)
        {
            _lastComparedHurdle = source;
            source.GetComponent<RunPlayerHurdleMotor>().BindHandler(this, _racer);

            int sfxBadID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Alert");

            _hurdleChecked = true;
            _lastHurdleEvent = RunAIHurdleMotor.HurdleEvent.Falling;
        }
    }

    public void StartPenalty()
    {
        _racer.TriggerFailEffect();
        _penaltyState = PlayerPenaltyState.Penalty;
        _penaltyTimer = 0.0f;
    }

    public void StartHardPenalty()
    {
        // The player has a single penalty level, so a kick slows the runner exactly like a fall.
        StartPenalty();
    }

    public void StopPenalty()
    {
        _penaltyState = PlayerPenaltyState.Normal;
        _penaltyTimer = 0.0f;
    }

    private void ChargeActivity(float a_targetActivity)
    {
        // The rate is applied per frame and isn't scaled by deltaTime: 0.0045 moves 0.45% of the
        // gap each frame, so the smoothing depends on frame rate.
        _activityAmount = Mathf.Lerp(_activityAmount, a_targetActivity, chargeRate);
    }

    private void DischargeActivity(float a_targetActivity)
    {
        _activityAmount = Mathf.Lerp(_activityAmount, a_targetActivity, dischargeRate);
    }

    private void ResetVariables()
    {
        _activityAmount = 0f;
        _cheatPenaltyTimer = 0f;

        _hurdleChecked = false;
        _penaltyState = PlayerPenaltyState.Normal;
        _penaltyTimer = 0.0f;
    }

    public float GetAccelerometerActivity(float coef_resistance)
    {
        Vector3 acceleration = watch.GetAcceleration();

        Vector3 delta = acceleration - oldAcceleration;
        if (delta.magnitude > maxDeltaMagnitude)
        {
            maxDeltaMagnitude = delta.magnitude;
        }
        oldAcceleration = acceleration;
        // Until any change has been seen the peak is 0, and returning 0 here avoids dividing by
        // it.
        if (maxDeltaMagnitude < 0.00001f)
        {
            return 0f;
        }

        // With coef_resistance 3.25, a change equal to the peak gives about 0.31. The peak is
        // never lowered, so one hard jolt shrinks every later reading.
        return delta.magnitude / (maxDeltaMagnitude * coef_resistance);
    }
}
