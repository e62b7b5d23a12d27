/*
 * Relays swimmer events. ArmSplashing calls any subscribers, such as PoolSwimmerMotor's handler,
 * and OnDivingSplash plays the dive sound and the dive particle effect.
 */
using UnityEngine;
using Core;

public class PoolSwimmerAnimationEvent : MonoBehaviour
{
	public delegate void onArmSplashing();

	public PoolSwimmerFXManager			fxManager;
	public onArmSplashing				OnArmSplashing;

	private void ArmSplashing()
	{
		if (OnArmSplashing != null)
			OnArmSplashing();
	}

	private void OnDivingSplash()
	{
		Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Dive");
		fxManager.PlayDiveSplash();
	}
}
