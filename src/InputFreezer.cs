using UnityEngine;

/// <summary>
/// Keeps the buttons of a panel from taking clicks for a moment after it shows, so that the
/// click that opened it can't also press one of them. Counted in real time, as the game may be
/// paused meanwhile.
/// </summary>
public class InputFreezer : MonoBehaviour
{
	public float FreezeDuration = 0.3f;

	private float unfreezeTime = -1.0f;

	protected virtual void Awake()
	{
	}

	protected virtual void OnEnable()
	{
		unfreezeTime = Time.realtimeSinceStartup + FreezeDuration;
		SetButtonsEnabled(false);
	}

	private void Update()
	{
		if (unfreezeTime >= 0.0f && Time.realtimeSinceStartup >= unfreezeTime)
		{
			unfreezeTime = -1.0f;
			SetButtonsEnabled(true);
		}
	}

	private void SetButtonsEnabled(bool enable)
	{
		foreach (Collider button in GetComponentsInChildren<Collider>())
		{
			button.enabled = enable;
		}
	}
}
