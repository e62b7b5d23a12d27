// Stand-in for the NGUI toolkit, not NGUI: sets the label on its object from a localization key.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	void Start () { Localize(); }

	/// <summary>Shows the text of key in the current language.</summary>
	public void Localize ()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = Localization.instance.Get(key);
	}
}
