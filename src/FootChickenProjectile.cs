/*
 * Keeps a flying chicken pointed along its path. Start turns it upside down about its forward
 * axis. While it is not hit, each move of more than one unit since the last sample re-aims its up
 * axis along the travel direction. Once it is hit, its child particles are stopped.
 */
using UnityEngine;

public class FootChickenProjectile : FootProjectile
{
    private Vector3 lastPosition;

    protected override void Start() {
        base.Start();
        transform.rotation = Quaternion.LookRotation(transform.forward, -transform.up);
        this.lastPosition = transform.position;
    }

    private void Update()
    {
        if (!IsHit())
        {
            if (Vector3.Distance(transform.position, this.lastPosition) > 1f)
            {
                Vector3 travelDirection = Vector3.Normalize(transform.position - this.lastPosition);
                Vector3 newForward = Vector3.Normalize(Vector3.Cross(transform.right, travelDirection));
                transform.rotation = Quaternion.LookRotation(newForward, travelDirection);
                this.lastPosition = transform.position;
            }
        }
        else if (IsHit())
        {
            GetComponentInChildren<ParticleSystem>().Stop();
        }
    }
}
