// Stand-in for the Unity engine (UnityEngine), not the engine: the base of every engine object,
// with Unity's null semantics for destroyed objects, Instantiate, Destroy and the scene searches.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;

		int m_id = ++s_nextId;
		string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value ?? ""; }

		public int GetInstanceID() { return m_id; }

		internal static bool IsAlive(Object o) { return (object)o != null && !o.m_destroyed; }

		public static implicit operator bool(Object o) { return IsAlive(o); }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null, bNull = (object)b == null;
			if (aNull && bNull) return true;
			if (aNull) return b.m_destroyed;
			if (bNull) return a.m_destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null) return m_destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() { return m_id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Copy of a non-scene object (Material, Texture2D, ...) for Instantiate.
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_id = ++s_nextId;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		// Destroys at the end of the current frame (or of the next Host.Frame outside a frame).
		public static void Destroy(Object obj) { World.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { World.Destroy(obj, t); }
		public static void DestroyObject(Object obj) { World.Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { World.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if (!IsAlive(go)) return;
			go.transform.root.gameObject.m_keepOnLoad = true;
		}

		public static Object FindObjectOfType(System.Type type)
		{
			foreach (Object o in World.FindObjects(type)) return o;
			return null;
		}

		public static Object[] FindObjectsOfType(System.Type type)
		{
			return new List<Object>(World.FindObjects(type)).ToArray();
		}
	}
}
