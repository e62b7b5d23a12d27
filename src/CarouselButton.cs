using UnityEngine;

/// <summary>
/// A button of a carousel. A click on the centre button sends MessageToSend with VariableToSend
/// up to the carousel's panel; a click on another button turns the carousel to it.
/// </summary>
public class CarouselButton : MonoBehaviour
{
	public UILabel FirstLabel;
	public UISprite FirstSprite;

	internal string MessageToSend = string.Empty;
	internal string VariableToSend = string.Empty;

	protected virtual void Awake()
	{
	}

	protected virtual void CenterButtonClicked()
	{
	}

	public void SetSprite(string SpriteName)
	{
		if (FirstSprite)
		{
			FirstSprite.spriteName = SpriteName;
			FirstSprite.MakePixelPerfect();
		}
	}

	private void OnClick()
	{
		SendMessageUpwards("CarouselButtonClicked", this);
	}

	internal void ActivateCenter()
	{
		CenterButtonClicked();
		if (!string.IsNullOrEmpty(MessageToSend))
		{
			SendMessageUpwards(MessageToSend, VariableToSend);
		}
	}
}
