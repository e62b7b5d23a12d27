// Stand-in for the Unity engine (UnityEngine), not the engine: a Camera that renders nothing but
// converts between world, viewport and screen points from its transform and projection.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_aspect;
		bool m_aspectSet;

		public float fieldOfView { get; set; } = 60f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }

		// The first enabled camera, active in hierarchy, tagged "MainCamera"; else the first
		// enabled active camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in World.FindObjects(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.gameObject.tag == "MainCamera") return c;
					if ((object)first == null) first = c;
				}
				return first;
			}
		}

		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }

		// Width over height of the viewport unless set.
		public float aspect
		{
			get { return m_aspectSet ? m_aspect : (pixelHeight > 0f ? pixelWidth / pixelHeight : 1f); }
			set
			{
				m_aspect = value;
				m_aspectSet = true;
			}
		}

		// Half the height of the view at that distance in front of the camera.
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// x and y in [0, 1] across the view; z is the distance along the camera's forward.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float halfHeight = HalfHeight(local.z);
			if (halfHeight == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(0.5f + local.x / (2f * halfHeight * aspect), 0.5f + local.y / (2f * halfHeight), local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float halfHeight = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
			return t.position + t.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = rect;
			return new Vector3(r.x * Screen.width + position.x * pixelWidth, r.y * Screen.height + position.y * pixelHeight, position.z);
		}

		// Pixels from the bottom left of the screen; z is the distance along forward.
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			Camera c = (Camera)source;
			m_aspect = c.m_aspect;
			m_aspectSet = c.m_aspectSet;
			fieldOfView = c.fieldOfView;
			rect = c.rect;
			orthographic = c.orthographic;
			orthographicSize = c.orthographicSize;
			cullingMask = c.cullingMask;
			nearClipPlane = c.nearClipPlane;
			farClipPlane = c.farClipPlane;
			depth = c.depth;
		}
	}
}
