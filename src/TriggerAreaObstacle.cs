/*
 * Obstacle area trigger. It reacts only to objects that carry a TriggerReceiver. On entry it
 * reports through the base class, plays the impact sound at the entering object and then disables
 * its own collider, so it fires only once. Exits are reported through the base class, which sends
 * a false report for this type.
 */
using UnityEngine;
using Core;

public class TriggerAreaObstacle : TriggerItem {
	// Use this for initialization
	void Awake()
	{
		triggerType = TriggerType.ETT_AreaObstacle;
	}
	
	protected override void OnTriggerEnter(Collider Other)
	{
		if(Other != null && null != Other.gameObject.GetComponent<TriggerReceiver>())
		{
			base.OnTriggerEnter(Other);
			int idSfxImpact = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Impact", Other.gameObject);
			//After the event
			collider.enabled=false;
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
