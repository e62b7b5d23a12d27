/*
 * Follows the object tagged Player with an offset camera. The camera eases sideways, keeps height
 * and depth locked, pitches to look at the player and rolls toward the player's sideways offset.
 * Awake stores the start pose so that ResetPosition can return to it.
 */
using UnityEngine;

class SkiCameraTracking : MonoBehaviour
{
    public float cameraSpeed = 5f;
    public float rotationSpeed = 5f;
    public float rotationStrength = 80f;
    public float maxRotation = 30f;

    public Vector3 CAMERA_OFFSET = new Vector3(0, 1.5f, 1.5f);
    public Vector3 TARGET_OFFSET = new Vector3(0, 1f, 0);

    private Transform playerTransform;

    private Vector3 initLocalPos;

    private Quaternion initLocalRot;

    void Awake()
    {
        initLocalPos = transform.localPosition;
        initLocalRot = transform.localRotation;
    }

    void Start()
    {
        // FindGameObjectWithTag returns null when nothing is tagged.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerTransform = player ? player.transform : null;

        if (!playerTransform)
        {
            Debug.LogError("No transform tagged player found.");
            // Disabling stops Update, so without a player the camera stays where it is.
            enabled = false;
        }
    }

    void Update()
    {
        if (playerTransform)
        {
            Vector3 playerPos = playerTransform.position + CAMERA_OFFSET;

            // Only x is smoothed; y and z snap to the offset every frame.
            this.transform.position = new Vector3(Mathf.Lerp(this.transform.position.x, playerPos.x, cameraSpeed * Time.deltaTime), playerPos.y, playerPos.z);
            Vector3 cameraForward = (playerTransform.position + TARGET_OFFSET) - this.transform.position;
            // Zeroing x keeps the look direction in the vertical plane, so the camera never yaws.
            // The zero check skips LookRotation when nothing is left of the vector.
            cameraForward.x = 0;
            if (cameraForward != Vector3.zero)
            {
                Quaternion targetRotation = Quaternion.LookRotation(cameraForward);
                // Roll is in degrees: a player 0.2 units to the right with strength 80 gives -16,
                // and 0.5 units gives -40, which is clamped to -30.
                float playerDirectionInCameraRef = (playerTransform.position.x - transform.position.x) * -rotationStrength;

                if (playerDirectionInCameraRef > maxRotation)
                {
                    playerDirectionInCameraRef = maxRotation;
                }
                else if (playerDirectionInCameraRef < -maxRotation)
                {
                    playerDirectionInCameraRef = -maxRotation;
                }

                targetRotation *= Quaternion.Euler(new Vector3(0, 0, playerDirectionInCameraRef));

                // The blend fraction is rotationSpeed times deltaTime, about 0.08 at 60 fps with
                // speed 5, so the rotation eases in over several frames.
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
            }
        }
    }

    internal void ResetPosition()
    {
        this.transform.localPosition = initLocalPos;
        this.transform.localRotation = initLocalRot;
    }
}
