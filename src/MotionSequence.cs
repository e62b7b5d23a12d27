using UnityEngine;

/// <summary>
/// A sequence of watch accelerations to pass through in order. Reaching the last one raises
/// sequenceDone once; Reset starts it over.
/// </summary>
public class MotionSequence : MonoBehaviour
{
	public Vector3[] steps;
	/// <summary>
	/// How close the watch's acceleration must come to a step for it to count.
	/// </summary>
	public float tolerance = 0.5f;

	public event System.Action sequenceDone;

	private int currentStep = 0;
	private bool running = true;
	private InteropWatch watch = new InteropWatch();

	void Update()
	{
		if (!running || steps == null || steps.Length == 0)
		{
			return;
		}

		if ((watch.GetAcceleration() - steps[currentStep]).magnitude <= tolerance)
		{
			currentStep++;
			if (currentStep == steps.Length)
			{
				running = false;
				if (sequenceDone != null)
				{
					sequenceDone();
				}
			}
		}
	}

	/// <summary>
	/// Starts the sequence over from its first step; it is watched again when run is true.
	/// </summary>
	public void Reset(bool run)
	{
		currentStep = 0;
		running = run;
	}
}
