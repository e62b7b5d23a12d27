/*
 * Base for racer characters. The race game mode drives each racer through the abstract phase
 * callbacks and links itself through RaceGame, and ApplySpeed sets the racer's speed and mirrors
 * it onto its animator.
 */
using UnityEngine;



/// <summary>

/// Racer character motor (player and IA characters)

/// </summary>

internal abstract class ARacerMotor : MonoBehaviour

{

    protected Animator motorAnimator;

    protected float currentSpeed;

    protected bool speedLocked;

    protected IRaceController raceController;

    protected ARaceGame raceGame;





    public abstract void OnFinishLineTrigger ();

    internal abstract void OnRaceSetup ();

    internal abstract void OnGameEnter ();

    internal abstract void OnRaceStarted ();

    internal abstract void OnIntroEntered ();

    internal abstract void OnPlayEntered ();

    internal abstract void OnOutroEntered ();

    internal abstract void OnResultEntered ();

    internal abstract void OnPauseEntered ();

    internal abstract void OnIntroExited ();

    internal abstract void OnPlayExited ();

    internal abstract void OnOutroExited ();

    internal abstract void OnResultExited ();

    internal abstract void OnPauseExited ();



    public Animator animator { get { return motorAnimator; } }

    internal ARaceGame RaceGame {set{raceGame = value;} get {return raceGame;}}

    internal float Speed{ get { return currentSpeed; } }



    internal virtual void ApplySpeed (float speed)

    {

        // While speedLocked is set, calls are ignored and the previous speed stays. Otherwise the
        // same value becomes Animator.speed, so 1 plays animations at normal rate and 0 freezes
        // them.
        if (!speedLocked) {

            currentSpeed = speed;

            motorAnimator.speed = currentSpeed;

        }

    }

}
