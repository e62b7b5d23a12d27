// Stand-in for the Unity engine (UnityEngine), not the engine: Transform, the position, rotation
// and scale of a GameObject and its place in the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Rotate, the Space.World overloads and the local-to-world matrices of Unity's Transform are
	/// absent here.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		// worldPositionStays keeps the world position, rotation and scale, as the parent setter does.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == m_parent) return;
			for (Transform t = parent; (object)t != null; t = t.m_parent)
			{
				if ((object)t == this)
				{
					Debug.LogError("Cannot make a Transform a child of itself or of its own children.");
					return;
				}
			}
			GameObject go = m_gameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 worldPosition = position, worldScale = lossyScale;
			Quaternion worldRotation = rotation;

			if ((object)m_parent != null) m_parent.m_children.Remove(this);
			else World.s_roots.Remove(go);
			m_parent = parent;
			if ((object)parent != null) parent.m_children.Add(this);
			else World.AddRoot(go);

			if (worldPositionStays)
			{
				rotation = worldRotation;
				position = worldPosition;
				m_localScale = (object)parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
			}

			bool isActive = go.activeInHierarchy;
			if (!wasActive && isActive) World.ActivateTree(go);
			else if (wasActive && !isActive) World.DeactivateTree(go);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_parent != null) t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException, whereas Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		// World scale, ignoring the skew that rotated, non-uniformly scaled parents would give.
		public Vector3 lossyScale
		{
			get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			// Built from position, rotation and lossyScale, so under rotated, non-uniformly scaled
			// parents the points differ from those of Unity's full matrix.
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		// Moves in local space (Space.Self).
		public void Translate(Vector3 translation)
		{
			position = position + TransformDirection(translation);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction, Vector3.up);
		}

		static Vector3 Divide(Vector3 v, Vector3 by)
		{
			return new Vector3(by.x == 0f ? 0f : v.x / by.x, by.y == 0f ? 0f : v.y / by.y, by.z == 0f ? 0f : v.z / by.z);
		}

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			Transform t = (Transform)source;
			m_localPosition = t.m_localPosition;
			m_localRotation = t.m_localRotation;
			m_localScale = t.m_localScale;
		}
	}
}
