using UnityEngine;

internal class MSFloatingTextMovement : MonoBehaviour
{
    public Color positiveColor = Color.green;
    public Color negativeColor = Color.red;
    public Vector3 movement = new Vector3(0, 100, 0);
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 100 units per second upward by default, framerate independent.
        transform.localPosition += movement * Time.deltaTime;
    }
}
