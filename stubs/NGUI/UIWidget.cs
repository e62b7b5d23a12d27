// Stand-in for the NGUI toolkit, not NGUI: base of the drawn widgets; keeps colour and size, draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }

	/// <summary>The alpha part of color.</summary>
	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }

	/// <summary>NGUI sizes the widget to its source art here; there is no art, so nothing happens.</summary>
	public virtual void MakePixelPerfect () { }
}
