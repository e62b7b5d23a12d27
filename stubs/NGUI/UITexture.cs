// Stand-in for the NGUI toolkit, not NGUI: a widget that shows a texture; keeps the texture and its UV rectangle.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
