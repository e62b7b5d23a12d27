/*
 * Flags a ball or junk piece as handled: OnHit and OnGoal both set a flag that IsHit reports and
 * nothing clears. Start plays all its particle systems.
 */
using UnityEngine;

public class FootProjectile : MonoBehaviour
{
    private bool                            goalReached_;

    protected virtual void Start()
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.Play();
        }
      particles = GetComponents<ParticleSystem>();
      foreach (var particle in particles)
      {
        particle.Play();
      }
    }


    internal bool IsHit()
    {
        return goalReached_;
    }

    public void OnHit()
    {
        goalReached_ = true;
    }

    public void OnGoal()
    {
        goalReached_ = true;
    }

    void EndGame() {
        Destroy(gameObject);
     }


}
