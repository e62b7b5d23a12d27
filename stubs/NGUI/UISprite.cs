// Stand-in for the NGUI toolkit, not NGUI: a sprite widget that keeps the name of its sprite (no atlas).
public class UISprite : UIWidget
{
	public string spriteName;
}
