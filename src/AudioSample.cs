/*
 * Plays the inspector-assigned clip on this object's AudioSource at start, after calling
 * ResetCategory on it.
 */
using UnityEngine;

public class AudioSample : MonoBehaviour
{
    public AudioClip clip;

    void Start()
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = clip;
        AudioSourceExtensions.ResetCategory(source);
        source.Play();
    }

    void Update()
    {
    }
}
