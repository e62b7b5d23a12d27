/*
 * Drives hurdle animations by turning a hurdle event into an animator trigger; None, Null and any
 * other event set no trigger, and ResetHurdle fires the Reset trigger.
 */
using UnityEngine;



/// <summary>

/// Utility class to handle hurdle AI and animations.

/// </summary>

public class RunAIHurdleMotor : MonoBehaviour

{

    private Animator animator;



    public enum HurdleEvent { None, Touched, Falling, Kicked, Null };



    void Awake () {

        animator = GetComponent<Animator>();

        // Without an Animator the component disables itself and logs, but ResetHurdle and
        // PlayHurdleEvent still dereference the animator when called.
        if (animator == null) {

            enabled = false;

            Debug.LogError("No Animator component found on this Hurdle.");

        }

    }



    void Update () {

    }



    internal void ResetHurdle () {

        animator.SetTrigger("Reset");

    }



    internal void PlayHurdleEvent (HurdleEvent hurdleEvent) {

        switch (hurdleEvent) {

            case HurdleEvent.Falling:

            animator.SetTrigger ("Fall");

            break;

            case HurdleEvent.Kicked:

            animator.SetTrigger ("Kicked");

            break;

            case HurdleEvent.Touched:

            animator.SetTrigger ("Touched");

            break;

        }

    }

}
