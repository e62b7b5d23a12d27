/*
 * Turns watch accelerometer motion into swimming speed. Each frame it measures motion, eases an
 * activity value toward that measure and sends baseSpeed + activity × multiplier to
 * PoolSwimmerMotor. When activitySequence signals a completed sequence, a cheat penalty forces the
 * target to 0 for cheatPenaltyDuration seconds and shows a warning. The component stays disabled
 * until ActivateInput.
 */
using UnityEngine;

public class PoolPlayerController : MonoBehaviour, IRaceController
{
	public MotionSequence	activitySequence;
	public float			cheatPenaltyDuration = 1.0f;
	public float			activitySpeedMultiplier7S = 25.0f;	// mult
	public float			activitySpeedMultiplier10S = 35.0f;	// mult
	public float			baseSpeed = 0.4f;		// [unit/s]
	public float			maxSpeed = 5;		// [unit/s]

	private float			_maxAcceleration;
	private float			_activity;
	private float			_accelMultiplier;
	private float			_cheatPenalty;
	
	public float _chargeRate = 0.0045f;
	public float _dischargeRate = 0.03f;
	
	private Vector3			_lastAcceleration = new Vector3();
	private PoolSwimmerMotor	_swimmerScript;
	private InteropWatch	_interopWatch = new InteropWatch();

	void Start()
	{
		// The device model string chooses which activity multiplier applies.
		if (SystemInfo.deviceModel.Contains("Kurio7S"))
		{
			_accelMultiplier = activitySpeedMultiplier7S;
		}
		else
		{
			_accelMultiplier = activitySpeedMultiplier10S;
		}

		_swimmerScript = GetComponent<PoolSwimmerMotor>();
		
		// Subscribed in Start and unsubscribed in OnDestroy, so the handler is never left attached
		// to the sequence.
		activitySequence.sequenceDone += OnCheatEnter;
		enabled = false;
	}

	void OnDestroy()
	{
		activitySequence.sequenceDone -= OnCheatEnter;
	}


	private void OnCheatEnter()
	{
		_cheatPenalty = cheatPenaltyDuration;
		_swimmerScript.RaceGame.ShowActivityWarning(true);
	}

	private void OnCheatExit()
	{
		activitySequence.Reset(true);
		_swimmerScript.RaceGame.ShowActivityWarning(false);
	}

	void Update()
	{
		UpdateActivity();

		_swimmerScript.UpdateSpeed(baseSpeed + _activity * _accelMultiplier);
	}
	
	private void UpdateActivity()
	{
		float newActivity;
		
		if (_cheatPenalty == 0)
		{
			newActivity = GetAccelerometerActivity(3.25f);
		}
		else
		{
			newActivity = 0;
			_cheatPenalty -= Time.deltaTime;
			// When the countdown passes zero it is set back to exactly 0, so the == 0 test above
			// starts reading the accelerometer again.
			if (_cheatPenalty < 0)
			{
				_cheatPenalty = 0;
				OnCheatExit();
			}
		}
		
		
		// Rising activity eases in with _chargeRate (0.0045 per frame) and falling activity eases
		// out with _dischargeRate (0.03). Speed therefore builds more slowly than it decays, and
		// both rates are per frame, not per second.
		if (newActivity > _activity)
		{
			ChargeActivity(newActivity);
		}
		else
		{
			DischargeActivity(newActivity);
		}
		
		
		// Caps activity so that speed never exceeds maxSpeed. Example: base 0.4, max 5 and
		// multiplier 35 cap activity at 4.6 / 35 ≈ 0.131, so the starting value of 0.3 set in
		// ActivateInput is clamped on the first frame.
		if (_activity * _accelMultiplier > (maxSpeed - baseSpeed))
		{
			_activity = (maxSpeed - baseSpeed) / _accelMultiplier;
		}
	}

	public void ActivateInput()
	{
		enabled = true;
		_activity = 0.3f;
	}

	public void DeactivateInput()
	{
		enabled = false;
		ResetVariables();
	}


	// Module functions
	private void ChargeActivity(float _targetActivity)
	{
		_activity = Mathf.Lerp(_activity, _targetActivity, _chargeRate);
	}
	
	private void DischargeActivity(float _targetActivity)
	{
		_activity = Mathf.Lerp(_activity, _targetActivity, _dischargeRate);
	}

	private void ResetVariables()
	{
		_activity = 0;
	}
	
	
	public float GetAccelerometerActivity(float coef_resistance)
	{
		Vector3 acceleration = _interopWatch.GetAcceleration();

		Vector3 deltaAcceleration = acceleration - _lastAcceleration;
		// _maxAcceleration only ever grows, so each result is measured against the largest change
		// seen so far and can be at most 1 / coef_resistance.
		if (deltaAcceleration.magnitude > _maxAcceleration)
		{
			_maxAcceleration = deltaAcceleration.magnitude;
		}
		_lastAcceleration = acceleration;
		
		if (_maxAcceleration < 0.00001f)
		{
			return 0;
		}
		
		// Example: a change of 2 against a maximum of 4 with coef 3.25 gives 2 / 13 ≈ 0.154.
		return deltaAcceleration.magnitude / (_maxAcceleration * coef_resistance);
	}
}
