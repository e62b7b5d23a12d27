/*
 * Relays each trigger report to the onTriggered delegate, if one is subscribed; Vehicle subscribes
 * in Start.
 */
using UnityEngine;

public class TriggerReceiver : MonoBehaviour
{
	internal delegate void TriggerCallback(TriggerType Type,bool triggering);
	internal TriggerCallback onTriggered;
	
	public virtual void Triggered(TriggerType Type,bool triggering)
	{
		if(onTriggered != null)
		{
			onTriggered(Type,triggering);
		}
	}
}
