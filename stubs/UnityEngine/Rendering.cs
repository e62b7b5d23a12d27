// Stand-in for the Unity engine (UnityEngine), not the engine: renderers, materials and meshes
// that hold state only; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		readonly HashSet<Material> m_instances = new HashSet<Material>(ReferenceEqualityComparer.Instance);

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		// As in Unity, reading materials gives this renderer its own copies, named "X (Instance)".
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_materials.Length; i++)
				{
					Material m = m_materials[i];
					if ((object)m == null || m_instances.Contains(m)) continue;
					Material copy = new Material(m);
					copy.name = m.name + " (Instance)";
					m_instances.Add(copy);
					m_materials[i] = copy;
				}
				return (Material[])m_materials.Clone();
			}
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material material
		{
			get
			{
				Material[] all = materials;
				return all.Length > 0 ? all[0] : null;
			}
			set { sharedMaterial = value; }
		}

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if (m_materials.Length == 0) m_materials = new Material[1];
				m_materials[0] = value;
			}
		}

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			Renderer r = (Renderer)source;
			m_materials = (Material[])r.m_materials.Clone();
			enabled = r.enabled;
			castShadows = r.castShadows;
			receiveShadows = r.receiveShadows;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	// Named float and texture properties. HasProperty answers true for the names given to the
	// constructor and for every property set since.
	public class Material : Object
	{
		readonly HashSet<string> m_properties = new HashSet<string>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		public Material(params string[] propertyNames)
		{
			if (propertyNames != null) m_properties.UnionWith(propertyNames);
		}

		public Material(Material source)
		{
			name = source.name;
			m_properties.UnionWith(source.m_properties);
			foreach (var p in source.m_floats) m_floats[p.Key] = p.Value;
			foreach (var p in source.m_textures) m_textures[p.Key] = p.Value;
		}

		internal override Object CloneAsset() { return new Material(this); }

		public bool HasProperty(string propertyName) { return m_properties.Contains(propertyName); }

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public float GetFloat(string propertyName) { float v; return m_floats.TryGetValue(propertyName, out v) ? v : 0f; }

		public void SetFloat(string propertyName, float value)
		{
			m_properties.Add(propertyName);
			m_floats[propertyName] = value;
		}

		public Texture GetTexture(string propertyName) { Texture t; return m_textures.TryGetValue(propertyName, out t) ? t : null; }

		public void SetTexture(string propertyName, Texture texture)
		{
			m_properties.Add(propertyName);
			m_textures[propertyName] = texture;
		}

		/// <summary>
		/// Only the name is recorded and the value is dropped, whereas Unity stores it for
		/// GetTextureOffset and GetTextureScale.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_properties.Add(propertyName); }

		public void SetTextureScale(string propertyName, Vector2 scale) { m_properties.Add(propertyName); }
	}

	/// <summary>
	/// Arrays are kept as given, whereas Unity copies them on get and set and rejects triangles
	/// indexing past the vertices.
	/// </summary>
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		// As in Unity, reading mesh when there is none gives a new empty one.
		public Mesh mesh
		{
			// An existing shared mesh comes back itself, whereas Unity gives the filter its own
			// copy on first read, so edits here reach every filter sharing that mesh.
			get
			{
				if ((object)sharedMesh == null) sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}

		internal override void CopyFrom(Component source, Cloner cloner) { sharedMesh = ((MeshFilter)source).sharedMesh; }
	}
}
