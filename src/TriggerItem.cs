/*
 * Base for the track triggers. Each subclass sets triggerType in Awake. On entry, the
 * TriggerReceiver on the other object gets that type with true. On exit, false is sent only for
 * the jump and area-obstacle types, so other types report only entries.
 */
using UnityEngine;

public class TriggerItem : MonoBehaviour {
	internal TriggerType triggerType;

	protected virtual void OnTriggerEnter(Collider Other)
	{
		if(Other != null && null != Other.gameObject.GetComponent<TriggerReceiver>())
		{
			Other.gameObject.GetComponent<TriggerReceiver>().Triggered(triggerType,true);
		}
	}

	protected virtual void OnTriggerExit(Collider Other)
	{
		if(Other != null)
		{
			// Only these two types report a false exit; Vehicle uses the obstacle exit to reset
			// the combo a second time.
			if(triggerType == TriggerType.ETT_Jump || triggerType == TriggerType.ETT_AreaObstacle){
				if(null != Other.gameObject.GetComponent<TriggerReceiver>())
				{
					Other.gameObject.GetComponent<TriggerReceiver>().Triggered(triggerType,false);
				}
			}
		}
	}
}
