using System;

public static class NullSafeExtensions
{
	/// <summary>
	/// Runs the action on the object unless it is null.
	/// </summary>
	public static void NullSafe<T>(this T obj, Action<T> action)
	{
		if (obj != null)
		{
			action(obj);
		}
	}
}
