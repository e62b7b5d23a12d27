using UnityEngine;

/// <summary>
/// Behaviour that the loading screen waits for: it is ready once every instance has started.
/// </summary>
public class BKMonoBehaviour : MonoBehaviour
{
	private static int notStartedCount = 0;

	public static bool IsReady
	{
		get
		{
			return notStartedCount == 0;
		}
	}

	protected virtual void Awake()
	{
		notStartedCount++;
	}

	protected virtual void Start()
	{
		notStartedCount--;
	}
}
