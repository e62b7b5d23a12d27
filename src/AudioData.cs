/*
 * Hands out one clip per GetClip call, chosen at random, in turn, or at a fixed position according
 * to clipType; index carries that position between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioData : MonoBehaviour
{
	public enum EAudioClip
	{
		RandomClip,
		SequentialClip,
		SpecificClip,
	}

	public AudioCategory	clipCategory;
	public EAudioClip		clipType;
	public List<AudioClip>	clips;
	
	/// <summary>
	/// In SpecificClip mode this is the fixed position; in SequentialClip it is the next clip, and
	/// in RandomClip the last one picked.
	/// </summary>
	public int				index	= 0;
	
	/// <summary>
	/// Get count of clips
	/// </summary>
	public int GetClipCount()
	{
		if (clips != null)
		{
			if (clips.Count > 0 && clipType == EAudioClip.SpecificClip)
			{
				return 1;
			}
			return clips.Count;
		}
		
		return 0;
	}

	/// <summary>
	/// Choose an AudioClip
	/// </summary>
	public AudioClip GetClip()
	{
		AudioClip clip = null;

		if (clips != null && clips.Count > 0)
		{
			switch (clipType)
			{
				case EAudioClip.SpecificClip:
					if (index < clips.Count)
					{
						clip = clips[index];
					}
					break;
				
				case EAudioClip.SequentialClip:
					clip  = clips[index];
					// Wraps around: with three clips, index 2 returns clip 2 and resets index to
					// 0.
					index = (index + 1) % clips.Count;
					break;
					
				case EAudioClip.RandomClip:
					int randIndex = Random.Range(0, clips.Count);
					// Stepping past the last pick keeps a random clip from playing twice in a row
					// when there are at least two clips.
					if(randIndex == index)
					{
						index = (randIndex + 1) % clips.Count;
					}
					else
					{
						index = randIndex;
					}
					clip = clips[index];	
					break;
			}
		}
		else 
		{
			Debug.LogError("Empty clip (id: " + GetInstanceID() + ")");
		}
		return clip;
	}
}
