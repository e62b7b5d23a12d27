using UnityEngine;

[RequireComponent(typeof(Collider))]
public class FootProjectileInterceptor : MonoBehaviour
{
    public string functionName;
    
    private void OnCollisionEnter(Collision other)
    {
        // Each callback acts only for its own collider type, so an interceptor reports through a
        // collision or a trigger, never both.
        if (!GetComponent<Collider>().isTrigger)
        {
            if (other.gameObject.GetComponent<FootProjectile>())
            {
                WarnParent(other.gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (GetComponent<Collider>().isTrigger)
        {
            if (other.GetComponent<FootProjectile>())
            {
                WarnParent(other.gameObject);
            }
        }

    }

    private void WarnParent(GameObject other)
    {
        if (!other.GetComponent<FootProjectile>().IsHit())
        {
            // The projectile is marked first, so a second contact in the same frame is dropped by
            // the IsHit check.
            other.SendMessage("OnHit");
            // functionName is sent up to this object and its parents, carrying the projectile, for
            // example OnHit on the keeper.
            SendMessageUpwards(functionName, other);
        }


    }

}
