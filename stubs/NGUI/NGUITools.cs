// Stand-in for the NGUI toolkit, not NGUI: helpers to add and destroy child objects.
using UnityEngine;

static public class NGUITools
{
	/// <summary>A copy of prefab under parent, at local zero, unrotated, at scale one, on parent's layer.</summary>
	static public GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>Destroys obj at the end of the frame; a GameObject leaves its parent at once.</summary>
	static public void Destroy (Object obj)
	{
		if (!obj) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
