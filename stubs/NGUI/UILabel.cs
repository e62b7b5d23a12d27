// Stand-in for the NGUI toolkit, not NGUI: a label that keeps its text and settings, renders nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Effect effectStyle = Effect.None;
	public Overflow overflowMethod = Overflow.ShrinkContent;
}
