/*
 * Drives an AI racer through three modes: Normal, then Boosting, then Recovering, then back to
 * Normal. Speeds, durations, the boost trigger gap and the boost count are drawn at random once in
 * Start. Every speed change goes out through SendMessage("UpdateSpeed") to components on the same
 * GameObject, such as PoolSwimmerMotor. The component stays disabled until ActivateInput is
 * called, so Update does nothing before the race.
 */
using UnityEngine;

public class PoolAIController : MonoBehaviour, IRaceController
{
	public float	maxSpeed = 2.0f;		// [unit/s]
	public float	minSpeed = 1.3f;
	public float	maxBoostSpeed = 3.0f;	// [unit/s]
	public float	minBoostSpeed = 2.3f;
	public float	maxBoostDuration = 3.0f;// [s]
	public float	minBoostDuration = 1.0f;
	public float	maxRecoveryTime = 3.0f;	// [s]
	public float	minRecoveryTime = 1.0f;
	public float	maxTriggerRange = 3.0f;	// [unit]
	public float	minTriggerRange = -1.0f;
	public int		maxBoostCount = 1;
	public int		minBoostCount = 5;

	private float	m_baseSpeed;
	private float	m_boostSpeed;
	private float	m_boostDuration;
	private float	m_recoveryTime;

	/// <summary>
	/// The gap the player must be ahead by before a boost starts. Its range runs from -1 to 3, so a
	/// negative value lets the AI boost even while slightly ahead.
	/// </summary>
	private float	m_shouldBoostRange;
	private int		m_boostRemainingCount;

	private float	m_currRecoveryTimer;
	private float	m_currBoostTimer;

	private enum	AIState : int
	{
		Normal,
		Boosting,
		Recovering,
	};

	private AIState	m_mode;

	void Awake()
	{
	}


	// Put pre-rendering initialization there (components that are comm to all instanced components)
	void Start()
	{
		RandomizeStats();

		// Disabled right after the stats are drawn, so no boost logic runs until ActivateInput.
		enabled = false;
	}


	// Put regular update here
	void Update()
	{
		// During Recovering the speed is already back at base, so this phase works only as a
		// cooldown in which no new boost can start.
		if (m_mode == AIState.Boosting)
		{
			m_currBoostTimer += Time.deltaTime;

			if (m_currBoostTimer >= m_boostDuration)
			{
				StartRecovering();
			}
		}
		else if (m_mode == AIState.Recovering)
		{
			m_currRecoveryTimer += Time.deltaTime;

			if (m_currRecoveryTimer >= m_recoveryTime)
			{
				StopRecovering();
			}
		}
		else if (ShouldUseBoost() == true)
		{
			StartBoost();
		}
	}

	private bool ShouldUseBoost()
	{
		// Finds the player by its tag on every call while in Normal mode. The gap is measured
		// along z. Example: player at z 10, AI at z 8 and threshold 1.5 give a gap of 2, so a
		// boost starts if any boosts remain.
		float gap = GameObject.FindGameObjectWithTag("Player").transform.position.z - transform.position.z;
		if (gap > m_shouldBoostRange)
		{
			if (m_boostRemainingCount > 0)
				return true;
		}

		return false;

	}

	public void ActivateInput()
	{
		enabled = true;

		// Every race starts with a new randomized boost count.
		m_boostRemainingCount = Random.Range(minBoostCount, maxBoostCount);

		// Puts the AI back into Normal and sends the base speed, so each race starts from base
		// speed even if it ended mid-boost.
		StopRecovering();
	}

	public void DeactivateInput()
	{
		enabled = false;
	}


	// State functions
	private void StartBoost()
	{
		m_mode = AIState.Boosting;

		// Spends one boost when it starts, so ShouldUseBoost returns false once the count reaches
		// zero.
		m_boostRemainingCount--;
		m_currBoostTimer = 0;

		SendMessage("UpdateSpeed", m_boostSpeed);
	}

	private void StartRecovering()
	{
		m_mode = AIState.Recovering;

		m_currRecoveryTimer = 0;

		SendMessage("UpdateSpeed", m_baseSpeed);
	}

	private void StopRecovering()
	{
		m_mode = AIState.Normal;

		SendMessage("UpdateSpeed", m_baseSpeed);
	}


	// Utils
	private void RandomizeStats()
	{
		m_baseSpeed = Random.Range(minSpeed, maxSpeed);
		m_boostSpeed = Random.Range(minBoostSpeed, maxBoostSpeed);
		m_boostDuration = Random.Range(minBoostDuration, maxBoostDuration);
		m_recoveryTime = Random.Range(minRecoveryTime, maxRecoveryTime);
		m_shouldBoostRange = Random.Range(minTriggerRange, maxTriggerRange);
		m_boostRemainingCount = Random.Range(minBoostCount, maxBoostCount);
	}
}
