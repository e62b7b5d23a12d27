/*
 * Switches groups of swimmer particle systems by state. Main and quiet systems have their emission
 * turned on or off, and speed-linked systems have their emission rate set directly from the
 * swimmer's speed. Start applies the state set in the inspector.
 */
using UnityEngine;

public class PoolSwimmerFXManager : MonoBehaviour
{
	public enum State : int
	{
		Disabled= 0,
		Enable	= 1,
		Quiet	= 2,
	};

	public State							mState;			// 0 : disabled   1 : enable   2 : quiet

	public ParticleSystem[]					speedModifiedSystems;
	public ParticleSystem[]					mainSystems;
	public ParticleSystem[]					quietSystems;
	public ParticleSystem					diveSFX;

	public bool								isAdditive;		// Main systems on top of Quiet systems

	private Vector3							m_stateEnablePos	= new Vector3(0, 0, 0);
	private Vector3							m_stateQuietPos		= new Vector3(0, 0, 0);

	void Start()
	{
		SetState (mState);
	}

	void Update()
	{
	}

	public void SetSpeed(float newSpeed)
	{
		foreach (ParticleSystem ps in speedModifiedSystems)
		{
			// The rate is used as given, so a swimmer speed of 2 gives an emission rate of 2.
			ps.emissionRate = newSpeed;
		}
	}

	public void SetState(State newState)
	{
		mState = newState;

		switch (mState)
		{
		case State.Enable :
			// When additive, the quiet systems stay on under the main ones. Otherwise they are
			// turned off, so only the main systems emit.
			if (isAdditive)
			{
				EnableMainSystems();
				EnableQuietSystems();
			}
			else
			{
				DisableQuietSystems();
				EnableMainSystems();
			}
			gameObject.transform.localPosition = m_stateEnablePos;

			break;

		case State.Quiet :
			DisableMainSystems();
			EnableQuietSystems();
			gameObject.transform.localPosition = m_stateQuietPos;

			break;
		
		// Only the main systems are turned off here; the quiet systems keep whatever emission
		// state they had.
		case State.Disabled :
			DisableMainSystems();

			break;

		default :
			break;
		}
	}

	private void DisableQuietSystems()
	{
		foreach (ParticleSystem ps in quietSystems)
		{
			ps.enableEmission = false;
		}
	}

	private void EnableQuietSystems()
	{
		foreach (ParticleSystem ps in quietSystems)
		{
			ps.enableEmission = true;
		}
	}

	private void DisableMainSystems()
	{
		foreach (ParticleSystem ps in mainSystems)
		{
			ps.enableEmission = false;
		}
	}

	private void EnableMainSystems()
	{
		foreach (ParticleSystem ps in mainSystems)
		{
			ps.enableEmission = true;
		}
	}

	internal void PlayDiveSplash()
	{
		diveSFX.Play();
	}
}
