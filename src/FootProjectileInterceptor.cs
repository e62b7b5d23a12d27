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
            // functionName is sent up to this object and its parents, carrying the projectile, for
            // example OnHit on the keeper, while the projectile is not yet marked.
            SendMessageUpwards(functionName, other);
            // The projectile is marked then, so a second contact is dropped by the IsHit check.
            other.SendMessage("OnHit");
        }


    }

}
