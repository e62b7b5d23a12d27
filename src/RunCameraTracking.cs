using UnityEngine;

/// <summary>
/// Eases the camera toward a fixed offset from the tracked runner and pitches it to look just above
/// the runner's head.
/// </summary>
class RunCameraTracking : MonoBehaviour
{
    public Transform trackedPlayerObject;

    public float cameraSpeed = 5.0f;
    public float rotationSpeed = 5.0f;

    public Vector3 CAMERA_OFFSET = new Vector3(0f, 1.5f, 1.5f);
    public Vector3 TARGET_OFFSET = new Vector3(0f, 1f, 0f);

    private Vector3 _defaultPos;
    private Quaternion _defaultRot;

    void Awake()
    {
        _defaultPos = transform.localPosition;
        _defaultRot = transform.localRotation;
    }

    void Start()
    {
        if (trackedPlayerObject == null)
        {
            enabled = false;
            Debug.LogError("No tracked object for this camera script");
        }
    }

    void Update()
    {
		//Cette partie fait suivre la caméra qui avance :
        Vector3 targetPos = new Vector3(trackedPlayerObject.position.x + CAMERA_OFFSET.x, trackedPlayerObject.position.y + CAMERA_OFFSET.y, trackedPlayerObject.position.z + CAMERA_OFFSET.z);
        // Lerp clamps its factor to 1, so a long frame snaps to the target. At speed 5 and 60 fps
        // each frame closes about 8% of the gap.
        transform.position = Vector3.Lerp(transform.position, targetPos, cameraSpeed * Time.deltaTime);
		
		//Puis la rotation de la cam s'effectue de manière à regarder au dessus de la tête du player
        Vector3 trackDir = trackedPlayerObject.position + TARGET_OFFSET - transform.position;
        // With x zeroed the camera only pitches and never yaws toward the runner's lane.
        trackDir.x = 0;

        // LookRotation needs a non-zero direction, which happens when the camera sits exactly at
        // the look point.
        if (trackDir != Vector3.zero)
        {
			//Le "movDir" permet d'avoir une rotation finale de la cam qui correspondrait à la direction de la cible
            Quaternion movDir = Quaternion.LookRotation(trackDir);
            transform.rotation = Quaternion.Lerp(transform.rotation, movDir, rotationSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Puts back the local pose captured in Awake.
    /// </summary>
    internal void RestoreInitialTransform()
    {
        transform.localPosition = _defaultPos;
        transform.localRotation = _defaultRot;
    }
}
