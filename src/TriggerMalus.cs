/*
 * Malus trigger. For receivers it reports entry and plays the fail sound at this trigger's own
 * object, not at the entering one.
 */
using UnityEngine;
using Core;

public class TriggerMalus : TriggerItem {
	// Use this for initialization
	void Awake()
	{
		triggerType = TriggerType.ETT_Malus;
	}
	
	protected override void OnTriggerEnter(Collider Other)
	{
		if(Other != null && null != Other.gameObject.GetComponent<TriggerReceiver>())
		{
			base.OnTriggerEnter(Other);
			int idSfxFail = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Fail", gameObject);
		}
	}
}
