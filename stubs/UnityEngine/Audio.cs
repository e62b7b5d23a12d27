// Stand-in for the Unity engine (UnityEngine), not the engine: audio that holds state only;
// nothing is heard and a playing source plays until it is stopped.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) : this(name, 0f) { }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public bool isPlaying { get; private set; }

		// Plays when there is a clip, as Unity does.
		public void Play()
		{
			time = 0f;
			isPlaying = (object)clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		public void Pause() { isPlaying = false; }

		internal override void OnObjectActivated()
		{
			if (playOnAwake && enabled) Play();
		}

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			AudioSource s = (AudioSource)source;
			clip = s.clip;
			loop = s.loop;
			volume = s.volume;
			pitch = s.pitch;
			mute = s.mute;
			playOnAwake = s.playOnAwake;
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}
}
