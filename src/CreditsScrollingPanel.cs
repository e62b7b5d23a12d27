using UnityEngine;

/// <summary>
/// Builds a label for each credits item when shown and lets them scroll up; a label that has
/// passed the end goes away.
/// </summary>
public abstract class CreditsScrollingPanel : MonoBehaviour
{
	public CreditsItemDesc[] Items;
	public float ScrollingSpeed = 50.0f;
	public float StartingOffset = 0.0f;
	public float EndOffset = 500.0f;

	protected virtual void OnEnable()
	{
		foreach (CreditsScrollingLabel label in GetComponentsInChildren<CreditsScrollingLabel>())
		{
			Destroy(label.gameObject);
		}
		for (int i = 0; i < Items.Length; i++)
		{
			InstantiateCreditLabel(i).GetComponent<CreditsScrollingLabel>().SetItem(Items[i].Text, Items[i]);
		}
	}

	/// <summary>
	/// Makes the object of item i, holding a UILabel and a CreditsScrollingLabel.
	/// </summary>
	protected abstract GameObject InstantiateCreditLabel(int i);

	protected void ScrollingLabelEndHandler(CreditsScrollingLabel Label)
	{
		Destroy(Label.gameObject);
	}
}
