using UnityEngine;

namespace Core
{
	/// <summary>
	/// One source of the audio pool and the sound instance it plays.
	/// </summary>
	internal class BaseOptionData
	{
		internal AudioSource source;
		internal int instanceId = -1;
		internal GameObject follow;
		/// <summary>
		/// Volume change per second: above zero fades in, below zero fades out and then stops.
		/// </summary>
		internal float fadeSpeed;
	}
}
