/*
 * Binds a toggle to the music player's sound setting: the toggle starts from SoundActive, and each
 * change passes its value to ToggleSound.
 */
using UnityEngine;
using Core;

internal class ToggleMuteButton : MonoBehaviour {
	
	private UIToggle mToggle;
	
	private void Awake()
	{
		mToggle				= GetComponent<UIToggle>();

		if( mToggle != null )
		{
			mToggle.startsActive = Singleton<GameServices>.Instance.musicPlayer.SoundActive;
			EventDelegate.Add( mToggle.onChange, OnToggleChange );
		}
	}

	private void OnToggleChange()
	{
		Singleton<GameServices>.Instance.musicPlayer.ToggleSound( mToggle.value );
	}
}
