using UnityEngine;

/// <summary>
/// Attaching this script to a camera will automatically make it a viewport camera letting you display a part of some other camera's scene as a viewport.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right point gives the rect's y. For example, on
			// an 800x600 screen, tl (100,500) and br (300,200) give (0.125, 0.333, 0.25, 0.5).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			float wh = fullSize * rect.height;

			// Assign only when the value changes.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != wh) mCam.orthographicSize = wh;
		}
	}
}
