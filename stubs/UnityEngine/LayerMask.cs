// Stand-in for the Unity engine (UnityEngine), not the engine: layer names. Unity's built-in
// layers keep their numbers; other names get 8..31 in the order they are first asked for.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
		};
		static int s_nextLayer = 8;

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int layer;
			if (s_layers.TryGetValue(layerName, out layer)) return layer;
			if (s_nextLayer > 31) return -1;
			s_layers[layerName] = s_nextLayer;
			return s_nextLayer++;
		}
	}
}
