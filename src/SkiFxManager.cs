/*
 * Switches the skiing particles and the looping skiing sound on and off. The sound instance id
 * returned by PlaySound is kept so that later stop calls target that sound.
 */
using UnityEngine;
using Core;

public class SkiFxManager : MonoBehaviour
{
	private ParticleSystem[] particles;
	private int skiingSoundInstanceId;
	
	void Awake()
	{
		particles = GetComponentsInChildren<ParticleSystem> ();
		// The component starts disabled, and every method returns early until something enables
		// it.
		enabled=false;
	}

	public void StopFX()
	{
		if (!enabled) {
			return;
		}
		foreach (ParticleSystem p in particles)
		{
			p.enableEmission=false;
		}
		Singleton<GameServices>.Instance.musicPlayer.StopSound(skiingSoundInstanceId);
	}

	public void StartFX()
	{
		if (!enabled) {
			return;
		}
		foreach (ParticleSystem p in particles)
		{
			p.enableEmission=true;
		}
		skiingSoundInstanceId = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Skiing", true);
	}

	public void StartSound ()
	{
		if (!enabled) {
			return;
		}
		skiingSoundInstanceId = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Skiing", true);
	}

	public void StopSound()
	{
		if (!enabled) {
			return;
		}
		bool soundFound = Singleton<GameServices>.Instance.musicPlayer.StopSound(skiingSoundInstanceId);
	}
}
