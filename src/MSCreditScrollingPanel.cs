using UnityEngine;

/// <summary>
/// Motion Sport implementation of the panel used to display the credits
/// </summary>
public class MSCreditScrollingPanel : CreditsScrollingPanel {
	/// <summary>
	/// Creates the label of a credits item
	/// </summary>
	/// <param name="i">Item index</param>
	/// <returns>GameObject containing the credits item</returns>
	override protected GameObject InstantiateCreditLabel( int i ) {
		// Each label is placed 45 units below the previous one from StartingOffset. For example,
		// index 3 sits at StartingOffset - 135.
		GameObject newCreditLabel = null;
		
		// Create a game object for the credit label
		newCreditLabel = new GameObject();
		UILabel creditUILabel = newCreditLabel.AddComponent<UILabel>();
	
		// Set the name and location
		newCreditLabel.GetComponent<UILabel>().text = "Bob";
		newCreditLabel.layer = gameObject.layer;
		newCreditLabel.transform.parent = transform;
		newCreditLabel.transform.localPosition = new Vector3( 0.0f, StartingOffset - ( i * 45.0f ), -1.0f );

		// Add our custom behaviour for behaviour changes
		MSCreditShadowedLabel msCSL = newCreditLabel.AddComponent<MSCreditShadowedLabel>();
		
		// Set the scrolling speed of the credit
		newCreditLabel.GetComponent<CreditsScrollingLabel>().Speed = ScrollingSpeed;
        newCreditLabel.GetComponent<CreditsScrollingLabel>().EndOffset = EndOffset;

		// Set the end of label callback
		newCreditLabel.GetComponent<CreditsScrollingLabel>().OnLabelEnd += new CreditsScrollingLabel.ScrollingLabelEndHandler(ScrollingLabelEndHandler);

		// No cut off
		newCreditLabel.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ResizeFreely;

		// Return the created label
		return newCreditLabel;
	}
}
