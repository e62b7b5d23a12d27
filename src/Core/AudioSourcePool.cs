using UnityEngine;

namespace Core
{
	/// <summary>
	/// Plays the sound sets of the loaded scenes on a fixed number of audio sources. Each play
	/// answers an instance id, or -1 when the sound id is unknown; when every source is busy the
	/// oldest sound gives its source up.
	/// </summary>
	internal class AudioSourcePool<T> where T : BaseOptionData, new()
	{
		private T[] entries;
		private GameObject poolObject;
		private AudioLibrary library = new AudioLibrary();
		private int lastInstanceId = 0;
		private bool soundActive = true;

		public AudioSourcePool(int size)
		{
			entries = new T[size];
			for (int i = 0; i < size; i++)
			{
				entries[i] = new T();
			}
		}

		public bool SoundActive
		{
			get
			{
				return soundActive;
			}
		}

		/// <summary>
		/// Mutes or unmutes every audio source, and the sounds played from now on.
		/// </summary>
		public void ToggleSound(bool active)
		{
			soundActive = active;
			foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
			{
				source.mute = !active;
			}
		}

		public int PlaySound(string soundId)
		{
			return Play(soundId, false, false, null, Vector3.zero);
		}

		public int PlaySound(string soundId, GameObject follow)
		{
			return Play(soundId, false, false, follow, Vector3.zero);
		}

		public int PlaySound(string soundId, bool loop)
		{
			return Play(soundId, loop, false, null, Vector3.zero);
		}

		public int PlaySound(string soundId, bool loop, Vector3 position)
		{
			return Play(soundId, loop, false, null, position);
		}

		public int PlayWithFade(string soundId, bool loop, bool fade)
		{
			return Play(soundId, loop, fade, null, Vector3.zero);
		}

		/// <summary>
		/// Answers false when no playing sound has that id.
		/// </summary>
		public bool StopSound(int instanceId, bool fade = false)
		{
			foreach (T entry in entries)
			{
				if (entry.instanceId == instanceId && entry.source && entry.source.isPlaying)
				{
					if (fade)
					{
						entry.fadeSpeed = -1f / Singleton<GameSettings>.Instance.FadeDuration;
					}
					else
					{
						Release(entry);
					}
					return true;
				}
			}
			return false;
		}

		public void StopAll()
		{
			foreach (T entry in entries)
			{
				if (entry.source)
				{
					Release(entry);
				}
			}
		}

		/// <summary>
		/// Moves the sounds that follow an object and runs the fades.
		/// </summary>
		public void Update()
		{
			foreach (T entry in entries)
			{
				if (entry.instanceId < 0 || !entry.source)
				{
					continue;
				}
				if (entry.follow)
				{
					entry.source.transform.position = entry.follow.transform.position;
				}
				if (entry.fadeSpeed != 0f)
				{
					entry.source.volume = Mathf.Clamp01(entry.source.volume + entry.fadeSpeed * Time.deltaTime);
					if (entry.source.volume <= 0f)
					{
						Release(entry);
					}
					else if (entry.source.volume >= 1f)
					{
						entry.fadeSpeed = 0f;
					}
				}
			}
		}

		private int Play(string soundId, bool loop, bool fade, GameObject follow, Vector3 position)
		{
			AudioData data = library.GetAudioData(soundId);
			AudioClip clip = data != null ? data.GetClip() : null;
			if (clip == null)
			{
				return -1;
			}

			T entry = GetFreeEntry();
			entry.instanceId = ++lastInstanceId;
			entry.follow = follow;
			entry.fadeSpeed = fade ? 1f / Singleton<GameSettings>.Instance.FadeDuration : 0f;
			entry.source.transform.position = follow ? follow.transform.position : position;
			entry.source.clip = clip;
			entry.source.loop = loop;
			entry.source.volume = fade ? 0f : 1f;
			entry.source.mute = !soundActive;
			entry.source.Play();
			return entry.instanceId;
		}

		private T GetFreeEntry()
		{
			if (!poolObject)
			{
				CreateSources();
			}

			T oldest = entries[0];
			foreach (T entry in entries)
			{
				if (!entry.source.isPlaying)
				{
					return entry;
				}
				if (entry.instanceId < oldest.instanceId)
				{
					oldest = entry;
				}
			}
			Release(oldest);
			return oldest;
		}

		/// <summary>
		/// The sources live on an object kept across scene loads.
		/// </summary>
		private void CreateSources()
		{
			poolObject = new GameObject("AudioSourcePool");
			Object.DontDestroyOnLoad(poolObject);
			for (int i = 0; i < entries.Length; i++)
			{
				GameObject sourceObject = new GameObject("AudioSource" + i);
				sourceObject.transform.parent = poolObject.transform;
				entries[i].source = sourceObject.AddComponent<AudioSource>();
				entries[i].instanceId = -1;
			}
		}

		private void Release(T entry)
		{
			entry.source.Stop();
			entry.instanceId = -1;
			entry.follow = null;
			entry.fadeSpeed = 0f;
		}
	}
}
