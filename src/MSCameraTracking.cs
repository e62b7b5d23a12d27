/*
 * Follows a tracked transform each frame. The camera eases toward a fixed world offset from the
 * target, and its rotation eases toward looking at the target with the x part of the look
 * direction zeroed. Awake records the local pose after first aiming at the target, and
 * ResetPosition restores that pose. Start disables the script when no target is set.
 */
using UnityEngine;

internal class MSCameraTracking : MonoBehaviour
{
    public Transform trackedObject;
    public float cameraSpeed = 0.2f;
    public float rotationSpeed = 1;
    public Vector3 OFFSET = new Vector3(0, 5, -1.75f);

    Vector3 initialPosition;

    Quaternion initialRotation;

    // Use this for initialization
    void Awake()
    {
        initialPosition = this.transform.localPosition;
        transform.LookAt(trackedObject);
        initialRotation = this.transform.localRotation;
    }

    void Start()
    {
        if (trackedObject == null)
        {
            this.enabled = false;
            Debug.LogError("No tracked object for this camera script");
        }
    }

    void Update()
    {
        Vector3 desiredPosition = new Vector3(trackedObject.position.x + OFFSET.x,
                            trackedObject.position.y + OFFSET.y,
                            trackedObject.position.z + OFFSET.z);
        // Lerp moves a share of the remaining gap each frame: at cameraSpeed 0.2 and 60 fps that
        // is about 0.33% per frame, and the factor is clamped at 1.
        transform.position = Vector3.Lerp(this.transform.position, desiredPosition, cameraSpeed * Time.deltaTime);
        Vector3 lookDir = trackedObject.position - this.transform.position;
        // With x zeroed, the look direction lies in the y–z plane, so the camera only pitches
        // toward the target and does not turn sideways.
        lookDir.x = 0;
        Quaternion lookAtRotation = Quaternion.LookRotation(lookDir);
        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, lookAtRotation, rotationSpeed * Time.deltaTime);
    }

    internal void ResetPosition()
    {
        this.transform.localPosition = initialPosition;
        this.transform.localRotation = initialRotation;
    }
}
