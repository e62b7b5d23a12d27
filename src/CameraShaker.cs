using UnityEngine;

/// <summary>
/// The camera shaker.
/// It affects a camera only when it is enabled and reacts to time.timeScale changes.
/// </summary>
public class CameraShaker : MonoBehaviour
{
    void Start()
    {
        isShaking = false;
    }

    void Update()
    {
        // Frozen while paused so the shake resumes where it left off.
        if (Time.timeScale == 0)
        {
            return;
        }
        if (shakeMagnitude > 0)
        {
            transform.localPosition = initialPosition + Random.insideUnitSphere * shakeMagnitude;
            // Adds noise of up to 0.2 times the magnitude to each quaternion component, the result
            // not renormalised.
            transform.localRotation = new Quaternion(
                initialRotation.x + Random.Range(-shakeMagnitude, shakeMagnitude) * .2f,
                initialRotation.y + Random.Range(-shakeMagnitude, shakeMagnitude) * .2f,
                initialRotation.z + Random.Range(-shakeMagnitude, shakeMagnitude) * .2f,
                initialRotation.w + Random.Range(-shakeMagnitude, shakeMagnitude) * .2f);

            // Example: magnitude 0.5 with decay 1 stops shaking after about half a second of
            // unpaused time.
            shakeMagnitude -= decreaseFactor * Time.deltaTime;
        }
        else if (isShaking)
        {
            isShaking = false;
            transform.localPosition = initialPosition;
            transform.localRotation = initialRotation;
        }
    }

    /// <summary>
    /// Set the camera parameters to shake. Take some memory of the current position.
    /// </summary>
    /// <param name="shakeIntensity">The shake effect's intensity.</param>
    /// <param name="shakeDecay">The shake effect's decaying.</param>
    public void DoShake(float shakeIntensity, float shakeDecay)
    {
        // The pose at call time becomes the rest pose, so calling during a shake keeps an offset
        // pose.
        initialPosition = transform.localPosition;
        initialRotation = transform.localRotation;
        shakeMagnitude = shakeIntensity;
        decreaseFactor = shakeDecay;
        isShaking = true;
    }

    bool isShaking;
    float decreaseFactor;
    float shakeMagnitude;
    Vector3 initialPosition;
    Quaternion initialRotation;
}
