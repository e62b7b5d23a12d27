using UnityEngine;
using System.Collections.Generic;


namespace Core
{
	internal class AudioLibrary
	{
		/// <summary>
		/// Holds audio sets keyed by string id; starts empty.
		/// </summary>
		private Dictionary<string, AudioData>	audioDataById;
		
		public AudioLibrary()
			: base()
		{
			audioDataById = new Dictionary<string, AudioData>();		
		}

		/// <summary>
		/// A set is the AudioData on the object named after its id. The loaded scenes are searched
		/// again when the id is not known yet or its set went with its scene.
		/// </summary>
		internal AudioData GetAudioData(string id)
		{
			AudioData data;
			if (!audioDataById.TryGetValue(id, out data) || !data)
			{
				audioDataById.Clear();
				foreach (AudioData found in Object.FindObjectsOfType(typeof(AudioData)))
				{
					audioDataById[found.gameObject.name] = found;
				}
				audioDataById.TryGetValue(id, out data);
			}
			return data;
		}
	}
}
