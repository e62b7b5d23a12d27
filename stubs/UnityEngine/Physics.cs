// Stand-in for the Unity engine (UnityEngine), not the engine: physics components that hold
// state only; nothing is simulated. Collisions reach scripts only as the host sends them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5,
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;

		// Read-back: every force added, in order.
		public readonly List<Vector3> Forces = new List<Vector3>();

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		// An impulse or a velocity change changes the velocity at once; other modes are recorded.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			Forces.Add(force);
			if (mode == ForceMode.Impulse) velocity += force / (mass > 0f ? mass : 1f);
			else if (mode == ForceMode.VelocityChange) velocity += force;
		}

		public void AddTorque(Vector3 torque) { }

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			Rigidbody r = (Rigidbody)source;
			velocity = r.velocity;
			mass = r.mass;
			useGravity = r.useGravity;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			Collider c = (Collider)source;
			enabled = c.enabled;
			isTrigger = c.isTrigger;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			center = ((BoxCollider)source).center;
			size = ((BoxCollider)source).size;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			center = ((SphereCollider)source).center;
		}
	}

	// What OnCollisionEnter receives; the host or a test builds it for the other object.
	public class Collision
	{
		readonly GameObject m_gameObject;

		public Collision(GameObject other) { m_gameObject = other; }
		public Collision(Collider other) { m_gameObject = other == null ? null : other.gameObject; }

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return (object)m_gameObject == null ? null : m_gameObject.transform; } }
		public Collider collider { get { return (object)m_gameObject == null ? null : m_gameObject.GetComponent<Collider>(); } }
	}
}
