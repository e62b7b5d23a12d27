// Stand-in for the Unity engine (UnityEngine), not the engine: GameObject keeps its components,
// its active state, tag and layer, and finds objects in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		readonly Transform m_transform;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			World.AddRoot(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// Any tag string is stored here and null becomes "Untagged", while Unity throws for a tag
		/// that is not defined in its tag manager.
		/// </summary>
		public string tag
		{
			get { return m_tag; }
			set { m_tag = value ?? "Untagged"; }
		}

		/// <summary>
		/// Any int is stored here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; (object)t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive) World.ActivateTree(this);
			else if (wasActive && !isActive) World.DeactivateTree(this);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Adds the components named by [RequireComponent] first, then this one; Awake and OnEnable
		// run at once when the object is active in hierarchy.
		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
				throw new ArgumentException("AddComponent: " + componentType + " is not a component type that can be added.");
			if (componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: a GameObject already has a Transform.");
				return null;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);

			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (activeInHierarchy) World.ComponentActivated(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in m_components)
				if (c is T) found.Add((T)(object)c);
			return found.ToArray();
		}

		// Depth first, this object included; inactive objects are skipped.
		public Component GetComponentInChildren(Type type)
		{
			if (activeInHierarchy)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform child in m_transform.m_children)
			{
				Component c = child.m_gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				foreach (Component c in m_components)
					if (c is T) found.Add((T)(object)c);
			}
			foreach (Transform child in m_transform.m_children)
				child.m_gameObject.CollectInChildren(found, includeInactive);
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true); }
		public void SendMessageUpwards(string methodName) { Messages.SendUpwards(this, methodName, null, false); }
		public void SendMessageUpwards(string methodName, object value) { Messages.SendUpwards(this, methodName, value, true); }
		public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, null, false); }
		public void BroadcastMessage(string methodName, object value) { Messages.Broadcast(this, methodName, value, true); }

		// First object active in hierarchy with that name.
		public static GameObject Find(string name)
		{
			// Names are compared whole, so a path such as "Parent/Child", which Unity resolves
			// through the hierarchy, finds nothing here unless one object has that exact name.
			foreach (GameObject go in World.AllObjects(false))
				if (go.name == name) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in World.AllObjects(false))
				if (go.m_tag == tag) return go;
			return null;
		}
	}
}
