/*
 * Bonus trigger. When an object with a TriggerReceiver enters, it reports through the base class
 * and plays the good sound. If one is linked, it also destroys the TriggerItem component of a
 * malus area.
 */
using UnityEngine;
using Core;

public class TriggerBonus : TriggerItem {
	/// <summary>
	/// Destroy here removes only that TriggerItem component, so that area stops reporting while its
	/// GameObject stays.
	/// </summary>
	public TriggerItem MalusAreaRemoveable;

	void Awake()
	{
		triggerType = TriggerType.ETT_Bonus;
	}
	
	protected override void OnTriggerEnter(Collider Other)
	{
		if(Other != null)
		{
			if(null != Other.gameObject.GetComponent<TriggerReceiver>())
			{
				base.OnTriggerEnter(Other);
				int idSfxGood = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Good");
			
				////////////////////////////MALUS REMOVEABLE AREA////////////////////
				
				if(MalusAreaRemoveable != null)
				{
					Destroy(MalusAreaRemoveable);
				}
				
			}
		}
	}
	
}
