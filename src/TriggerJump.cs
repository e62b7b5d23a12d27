/*
 * Jump trigger. For objects with a TriggerReceiver, it reports entry through the base class and
 * plays the jump sound. Exits are forwarded, and the base class reports them as false for this
 * type.
 */
using UnityEngine;
using Core;

public class TriggerJump : TriggerItem {
	// Use this for initialization
	void Awake()
	{
		triggerType = TriggerType.ETT_Jump;
	}

	protected override void OnTriggerEnter(Collider Other)
	{
		if(Other != null)
		{
			if(null != Other.gameObject.GetComponent<TriggerReceiver>())
			{
				base.OnTriggerEnter(Other);
				int idSfxJump = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Jump");
			}
		}
	}
	
	protected override void OnTriggerExit(Collider Other)
	{
		if(Other != null && null != Other.gameObject.GetComponent<TriggerReceiver>())
		{
			base.OnTriggerExit(Other);
		}
	}
}
