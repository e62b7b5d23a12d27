/*
 * Combo trigger that reports entries through the base class only for objects with a
 * TriggerReceiver.
 */
using UnityEngine;

public class TriggerCombo : TriggerItem {
	// Use this for initialization
	void Awake()
	{
		triggerType = TriggerType.ETT_Combo;
	}
	
	protected override void OnTriggerEnter(Collider Other)
	{
		if(Other != null && null != Other.gameObject.GetComponent<TriggerReceiver>())
		{
			base.OnTriggerEnter(Other);
		}
	}
}
