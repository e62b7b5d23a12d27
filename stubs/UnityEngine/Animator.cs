// Stand-in for the Unity engine (UnityEngine), not the engine: an Animator that plays nothing and
// records what scripts ask of it, so that scripts and tests can read it back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

		public float speed { get; set; } = 1f;

		// Read-back: every SetTrigger in order, the last value of each parameter and layer weight,
		// and the last Play.
		public readonly List<string> Triggers = new List<string>();
		public readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
		public readonly Dictionary<string, int> Integers = new Dictionary<string, int>();
		public readonly Dictionary<int, float> LayerWeights = new Dictionary<int, float>();
		public string PlayedState;          // name of the last state played (null if played by an unknown hash)
		public int PlayedStateHash;
		public float PlayedNormalizedTime;
		public string PlayedStateTag;       // a tag the test gives the current state, for IsTag

		// CRC-32 of the name, as Unity computes it.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (char ch in name ?? "")
			{
				crc ^= (byte)ch;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			int hash = unchecked((int)~crc);
			s_names[hash] = name;
			return hash;
		}

		public void SetTrigger(string name) { Triggers.Add(name); }

		public void SetFloat(string name, float value) { Floats[name] = value; }
		public void SetInteger(string name, int value) { Integers[name] = value; }

		public void SetLayerWeight(int layerIndex, float weight) { LayerWeights[layerIndex] = weight; }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			string name;
			PlayedState = s_names.TryGetValue(stateNameHash, out name) ? name : null;
			PlayedStateHash = stateNameHash;
			PlayedNormalizedTime = normalizedTime;
		}

		// The last played state, whatever the layer.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(PlayedStateHash, PlayedNormalizedTime, PlayedStateTag);
		}

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			speed = ((Animator)source).speed;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly int m_nameHash;
		readonly float m_normalizedTime;
		readonly string m_tag;

		internal AnimatorStateInfo(int nameHash, float normalizedTime, string tag)
		{
			m_nameHash = nameHash;
			m_normalizedTime = normalizedTime;
			m_tag = tag;
		}

		public int nameHash { get { return m_nameHash; } }
		public float normalizedTime { get { return m_normalizedTime; } }

		public bool IsName(string name) { return Animator.StringToHash(name) == m_nameHash; }
		public bool IsTag(string tag) { return m_tag != null && m_tag == tag; }
	}
}
