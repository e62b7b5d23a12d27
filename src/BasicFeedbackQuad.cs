/*
 * Builds a 1x1 quad through BasicQuad, then scales and places it so that it fills the view of cam
 * at DistanceFromCamera. cam must be assigned before Awake runs, because Awake uses it right away.
 */
using UnityEngine;

[RequireComponent(typeof(FeedbackTexture))]
class BasicFeedbackQuad : BasicQuad
{
	public Camera cam;
	public float  DistanceFromCamera = 15.0f;
	
	protected override void Awake ()
	{
		// These values must be set before base.Awake builds the mesh, so that localScale alone
		// gives the quad its final size.
		width = 1f;
		height = 1f;
		CurrentHeightUnit = HeightUnit.HU_YHeight;
		
		base.Awake();
		
		ComputeScaleAndPosition();
	}
	
	void ComputeScaleAndPosition()
	{
		transform.LookAt(Vector3.back);
		
		Vector3 otherPos = cam.ViewportToWorldPoint(new Vector3(0f, 0f, DistanceFromCamera));
		Vector3 otherPos2 = cam.ViewportToWorldPoint(new Vector3(1f, 1f, DistanceFromCamera));
		Vector3 line = otherPos2 - otherPos;
		
		Vector3 midPoint = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, DistanceFromCamera));
		
		// Projecting the corner-to-corner vector onto the camera's right and up axes gives the
		// visible width and height at that depth.
		float x = Vector3.Dot(cam.transform.right, line);
		float y = Vector3.Dot(cam.transform.up, line);
		
		transform.localScale = new Vector3(x, y, 1f);
		transform.position = midPoint;
		
	}
};
