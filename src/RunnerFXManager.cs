/*
 * Holds the runner's particle effects: a speed trail switched by activating its object, a landing
 * burst and a fail burst. Start hides or stops all three, or disables itself if any is unbound.
 */
using UnityEngine;

public class RunnerFXManager : MonoBehaviour
{
    public ParticleSystem _speedFX;
    public ParticleSystem _landFX;
	public ParticleSystem _failFX;
	
	private GameObject _fxTransformHolder;


    // Use this for initialization
    void Start()
    {
        if (!_speedFX || !_landFX || !_failFX)
        {
            enabled = false;
            Debug.LogError("Unbound property on this script.");
        }
		else
		{
			_speedFX.gameObject.SetActive(false);
			_landFX.Stop();
			_failFX.Stop();
		}
    }

    // Update is called once per frame
    void Update() { }

    internal void ShowSpeedEffect()
    {
        _speedFX.gameObject.SetActive(true);
        if (!_speedFX.isPlaying)
        {
            _speedFX.Play();
        }
    }

    internal void HideSpeedEffect()
    {
        _speedFX.gameObject.SetActive(false);
    }

    internal void PlayLandingEffect()
    {
		if (_fxTransformHolder == null)
		{
			// On first use the landing effect is reparented under a new holder that isn't a child
			// of this object, so it stays where the landing happened; later calls only move the
			// holder.
			_fxTransformHolder = new GameObject("LandingFXTranform");
			_landFX.transform.parent = _fxTransformHolder.transform;
		}
		
        _fxTransformHolder.transform.position = gameObject.transform.position;
        _landFX.transform.localPosition = Vector3.zero;

        _landFX.Play();
    }

    internal void PlayFailEffect()
    {
        _failFX.Play();
    }
}
