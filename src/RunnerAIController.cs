/*
 * AI runner. Start rolls random stats once from the inspector ranges and leaves the component
 * disabled until ActivateInput sets the motor to the base speed. On hurdle detection it rolls
 * against its dodge rating to clear, touch, fall on or kick the hurdle, then plays that outcome on
 * the hurdle. A fall or a kick also slows the motor for a timed penalty, which Update counts down
 * before restoring base speed. The motor must be a RunnerMotor for the penalty casts to succeed.
 */
using UnityEngine;
using Core;

public class RunnerAIController : MonoBehaviour, IRaceController, IHurdleHandler
{
    public float minDodgeRating = 0.6f;
    public float maxDodgeRating = 0.8f;
    public float minBaseSpeed = 4.2f;
    public float maxBaseSpeed = 5.2f;
    public float minSpeedPenalty = 1.5f;
    public float maxSpeedPenalty = 3.0f;
    public float minPenaltyDuration = 1.0f;
    public float maxPenaltyDuration = 2.0f;

    private float _dodgeRating;
    private float _baseSpeed;
    private float _speedPenalty;
    private float _penaltyDuration;


    private PenaltyState _penaltyState = PenaltyState.Normal;
    private enum PenaltyState
    {
        Normal = 0,
        Penalty = 1,
        HardPenalty = 2
    }

    private float _penaltyTimer = 0.0f;

    private GameObject _ignoredHurdleInstance = null;
    private ARacerMotor _racerMotor = null;

    // Use this for initialization
    void Start()
    {
        _racerMotor = GetComponent(typeof(ARacerMotor)) as ARacerMotor;

        if (_racerMotor == null)
        {
            enabled = false;
        }

        RandomizeStats();

        // Stays disabled so penalty timers don't tick before ActivateInput; stats are rolled only
        // here, not on each race.
        enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_penaltyState == PenaltyState.Penalty)
        {
            _penaltyTimer += Time.deltaTime;

            if (_penaltyTimer > _penaltyDuration)
            {
                StopPenalty();
            }
        }
        else if (_penaltyState == PenaltyState.HardPenalty)
        {
            _penaltyTimer += Time.deltaTime;

            // A hard penalty lasts half again as long: with a duration of 1.6 it ends after 2.4
            // seconds.
            if (_penaltyTimer > _penaltyDuration * 1.5f)
            {
                StopPenalty();
            }
        }
    }

    public void ActivateInput()
    {
        enabled = true;
        _racerMotor.ApplySpeed(_baseSpeed);

        _penaltyState = PenaltyState.Normal;
        _penaltyTimer = 0.0f;
    }

    public void DeactivateInput()
    {
        enabled = false;
    }

    public void OnHurdleDetection(GameObject source)
    {
        RunAIHurdleMotor.HurdleEvent Event = RunAIHurdleMotor.HurdleEvent.None;
        float rnd = UnityEngine.Random.value;

        // Bands scale with the dodge rating. With rating 0.7, rnd below 0.7 clears, below 0.77
        // touches and below 1.05 falls, which covers every remaining value because Random.value is
        // at most 1. A kick is only possible when the rating is below about 0.667.
        if (rnd < _dodgeRating)
        {
            Event = RunAIHurdleMotor.HurdleEvent.None;
            _racerMotor.animator.SetTrigger("Jump");

        }
        else if (rnd < _dodgeRating * 1.1)
        {
            Event = RunAIHurdleMotor.HurdleEvent.Touched;
            _racerMotor.animator.SetTrigger("Jump");
        }
        else if (rnd < _dodgeRating * 1.5)
        {
            Event = RunAIHurdleMotor.HurdleEvent.Falling;
            StartPenalty();
            _racerMotor.animator.SetTrigger("Fail");

            int sfxImpactID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Impact", gameObject);
        }
        else
        {
            Event = RunAIHurdleMotor.HurdleEvent.Kicked;
            StartHardPenalty();

            int sfxImpactID = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Impact", gameObject);
        }

        source.GetComponent<RunAIHurdleMotor>().PlayHurdleEvent(Event);
    }

    /// <summary>
    /// The AI resolves hurdles at detection time, so a later collision reports no further outcome.
    /// </summary>
    public RunAIHurdleMotor.HurdleEvent OnHurdleCollision()
    {
        return RunAIHurdleMotor.HurdleEvent.None;
    }

    public void StartPenalty()
    {
        ((RunnerMotor)_racerMotor).TriggerFailEffect();
        _penaltyTimer = 0.0f;
        _penaltyState = PenaltyState.Penalty;

        _racerMotor.ApplySpeed((_baseSpeed - _speedPenalty));
    }

    public void StartHardPenalty()
    {
        ((RunnerMotor)_racerMotor).TriggerFailEffect();
        _penaltyTimer = 0.0f;
        _penaltyState = PenaltyState.HardPenalty;

        // A hard penalty subtracts one and a half times the rolled penalty: base 4.8 and penalty 2
        // give a target of 1.8.
        _racerMotor.ApplySpeed((_baseSpeed - _speedPenalty * 1.5f));
    }

    public void StopPenalty()
    {
        _penaltyTimer = 0.0f;
        _penaltyState = PenaltyState.Normal;

        _racerMotor.ApplySpeed(_baseSpeed);
    }

    private void RandomizeStats()
    {
        _dodgeRating = UnityEngine.Random.Range(minDodgeRating, maxDodgeRating);
        _baseSpeed = UnityEngine.Random.Range(minBaseSpeed, maxBaseSpeed);
        _speedPenalty = UnityEngine.Random.Range(minSpeedPenalty, maxSpeedPenalty);
        _penaltyDuration = UnityEngine.Random.Range(minPenaltyDuration, maxPenaltyDuration);
    }
}
