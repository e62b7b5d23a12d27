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
	}
}
