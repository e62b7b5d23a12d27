using UnityEngine;

/// <summary>
/// A credits line that moves up at Speed and reports once when it passes EndOffset.
/// </summary>
public class CreditsScrollingLabel : MonoBehaviour
{
	public delegate void ScrollingLabelEndHandler(CreditsScrollingLabel Label);
	public event ScrollingLabelEndHandler OnLabelEnd;

	public float Speed;
	public float EndOffset;

	protected UILabel Label;

	private bool ended = false;

	public virtual void SetItem(string Text, CreditsItemDesc Desc)
	{
		Label = GetComponent<UILabel>();
		Label.text = Text;
	}

	private void Update()
	{
		if (ended)
		{
			return;
		}
		transform.localPosition += Vector3.up * Speed * Time.deltaTime;
		if (transform.localPosition.y > EndOffset)
		{
			ended = true;
			if (OnLabelEnd != null)
			{
				OnLabelEnd(this);
			}
		}
	}
}
