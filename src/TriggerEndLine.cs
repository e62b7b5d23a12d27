/*
 * Ending-line trigger that passes entries by objects with a TriggerReceiver on to the base report.
 */
using UnityEngine;

public class TriggerEndLine : TriggerItem {
	// Use this for initialization
	void Awake()
	{
		triggerType = TriggerType.ETT_EndingLine;
	}
	
	protected override void OnTriggerEnter(Collider Other)
	{
		if(Other != null && null != Other.gameObject.GetComponent<TriggerReceiver>())
		{
			base.OnTriggerEnter(Other);
		}
	}
}
