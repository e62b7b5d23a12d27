// Stand-in for the Unity engine (UnityEngine), not the engine: Instantiate's copy of a GameObject
// hierarchy, its components and their serialized fields, with references inside the copied
// hierarchy pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal sealed class Cloner
	{
		const int MaxDepth = 10;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		readonly Dictionary<Object, Object> m_map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		readonly List<KeyValuePair<Component, Component>> m_components = new List<KeyValuePair<Component, Component>>();

		internal static Object Instantiate(Object original, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if ((object)source == null && original is Component) source = ((Component)original).gameObject;
			if ((object)source == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Cloner cloner = new Cloner();
			GameObject clone = cloner.CloneTree(source, null);
			foreach (KeyValuePair<Component, Component> pair in cloner.m_components)
				pair.Value.CopyFrom(pair.Key, cloner);

			clone.name = source.name + "(Clone)";
			Transform t = clone.transform;
			t.localPosition = setPose ? position : source.transform.position;
			t.localRotation = setPose ? rotation : source.transform.rotation;

			if (clone.activeInHierarchy) World.ActivateTree(clone);
			return cloner.m_map[original];
		}

		// Builds the copy of the hierarchy with fresh components (field initialisers run), no
		// callbacks yet.
		GameObject CloneTree(GameObject source, Transform parent)
		{
			GameObject go = new GameObject(source.name);
			go.m_activeSelf = source.m_activeSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			m_map[source] = go;
			if (parent != null)
			{
				World.s_roots.Remove(go);
				go.transform.m_parent = parent;
				parent.m_children.Add(go.transform);
			}
			foreach (Component c in source.m_components)
			{
				Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform)) go.Attach(copy);
				m_map[c] = copy;
				m_components.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in source.transform.m_children)
				CloneTree(child.m_gameObject, go.transform);
			return go;
		}

		// Copies the fields Unity serializes: public ones without [NonSerialized] and non-public
		// ones with [SerializeField], declared from type up to (not including) stopAt.
		internal void CopySerializedFields(object source, object target, Type type, Type stopAt)
		{
			CopyFields(source, target, type, stopAt, 0);
		}

		void CopyFields(object source, object target, Type type, Type stopAt, int depth)
		{
			for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(target, Remap(f.GetValue(source), depth));
				}
			}
		}

		object Remap(object value, int depth)
		{
			if (value == null) return null;
			Object unityObject = value as Object;
			if ((object)unityObject != null)
			{
				Object copy;
				return m_map.TryGetValue(unityObject, out copy) ? copy : unityObject;
			}
			Type type = value.GetType();
			Array array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), depth), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(Remap(item, depth));
				return copy;
			}
			if (type.IsClass && depth < MaxDepth && type.IsDefined(typeof(SerializableAttribute), false)
				&& (type.Namespace == null || !type.Namespace.StartsWith("System")))
			{
				object copy = type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, type, typeof(object), depth + 1);
				return copy;
			}
			// Any other value, such as a Dictionary or a class without [Serializable], is shared
			// by reference in this stub; Unity does not serialize such fields, so its copy keeps
			// the field's initial value.
			return value;
		}
	}
}
