using UnityEngine;

/// <summary>
/// Builds one flat four-vertex quad mesh of width by height; subclasses set size and height unit
/// before calling Awake.
/// </summary>
public class BasicQuad : MonoBehaviour
{
	protected enum HeightUnit
	{
		HU_YHeight,		//When there is no yHeight, use the y vertice coordonate (Vector3.up) as the axe for the 'height' of the quad
		HU_ZHeight		//When there is a yHeight, use the z vertice coordonate (Vector3.forward) as the axe for the 'height' of the quad
	};
	
	protected HeightUnit CurrentHeightUnit;
	
	protected float width 	= 4;
	protected float height 	= 4;
	
	protected MeshRenderer MeshRendererPointer;
	
	
	protected virtual void Awake()
	{
		//Rendering setup
		if(GetComponent<MeshFilter>() == null) gameObject.AddComponent<MeshFilter>();
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		
		if(GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
		MeshRendererPointer = GetComponent<MeshRenderer>();
		MeshRendererPointer.castShadows = false;
		MeshRendererPointer.receiveShadows = false;
		
		//New mesh instancing
		Mesh mesh = new Mesh();
		meshFilter.mesh = mesh;
		
		//Quad setup
		Vector3[] vertices = new Vector3[4];

		// With the default 4 by 4 this gives corners at plus or minus 2 on X and Y.
		if(CurrentHeightUnit == HeightUnit.HU_YHeight) //The center is the origin
		{
			vertices[0] = new Vector3(-width/2.0f, -height/2.0f, 0);
			vertices[1] = new Vector3(width/2.0f, -height/2.0f, 0);
			vertices[2] = new Vector3(-width/2.0f, height/2.0f, 0);
			vertices[3] = new Vector3(width/2.0f, height/2.0f, 0);
		}
		else
		{
			// Here the quad lies in the XZ plane, bottom edge on the origin, extending height
			// along Z.
			vertices[0] = new Vector3(-width/2.0f, 0, 0);
			vertices[1] = new Vector3(width/2.0f, 0, 0);
			vertices[2] = new Vector3(-width/2.0f, 0, height);
			vertices[3] = new Vector3(width/2.0f, 0, height);
		}
		
		
		mesh.vertices = vertices;
		
		//Making the two triangles
		int[] triangles = new int[6];
		
		//Triangle 1 clockwise [0-2-1]
		{	
			// Winding order decides which side is the front face; changing it flips the visible
			// side.
			triangles[0] = 0;
			triangles[1] = 2;
			triangles[2] = 1;
		}
		
		//Triangle 2 clockwise [2-3-1]
		{	
			triangles[3] = 2;
			triangles[4] = 3;
			triangles[5] = 1;
		}
		
		mesh.triangles = triangles;
		
		Vector3[] normals = new Vector3[4];
		// The front face looks toward -Z when the quad stands in XY, and up when it lies in XZ.
		Vector3 normal = CurrentHeightUnit == HeightUnit.HU_YHeight ? -Vector3.forward : Vector3.up;
		
		normals[0] = normal;
		normals[1] = normal;
		normals[2] = normal;
		normals[3] = normal;
		
		mesh.normals = normals;
		
		//UV setup
		Vector2[] uv = new Vector2[4];
		
		//Standard cutting, vertical texture
		uv[0] = new Vector2(0, 0);
		uv[1] = new Vector2(1, 0);
		uv[2] = new Vector2(0, 1);
		uv[3] = new Vector2(1, 1);
		
		mesh.uv = uv;
	}
	
	public virtual void SetMaterial(Material NewFlareMaterial)
	{
		// Does nothing if called before Awake has set up the renderer.
		if(MeshRendererPointer != null)
		{
			MeshRendererPointer.sharedMaterial = NewFlareMaterial;
		}
	}
}
