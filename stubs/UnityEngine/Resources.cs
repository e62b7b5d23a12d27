// Stand-in for the Unity engine (UnityEngine), not the engine: Resources.UnloadUnusedAssets and
// TextAsset.
namespace UnityEngine
{
	public static class Resources
	{
		// There is nothing to unload: the operation is done at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}

	public class TextAsset : Object
	{
		readonly string m_text;

		public TextAsset(string name, string text)
		{
			this.name = name;
			m_text = text ?? "";
		}

		public string text { get { return m_text; } }

		public override string ToString() { return m_text; }
	}
}
