using UnityEngine;

/// <summary>
/// Credits label that adds a drop shadow after the base item setup.
/// </summary>
public class MSCreditShadowedLabel : CreditsScrollingLabel {
	// When the item is set to the object
	public override void SetItem( string Text, CreditsItemDesc Desc ) {
		// Call default first
		base.SetItem(Text, Desc);

        Label.effectStyle = UILabel.Effect.Shadow;
	}
}
