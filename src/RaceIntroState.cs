/*
 * Plays the pre-race cinematic and countdown on a single timer. For cameraAnimDelay seconds only
 * the camera animates; then the countdown runs for countdownDelay seconds, the racers are started
 * when that ends, and the state hands over to 1002 startAnimDelay seconds later. With the defaults
 * 3, 5 and 1, the countdown begins after 3 s, the race starts after 8 s and the intro ends after 9
 * s.
 */
using UnityEngine;



/// <summary>

/// The RaceIntroState handle the lauchning cinematic on start.

/// </summary>

internal class RaceIntroState: IntroState

{

    public GameObject cameraMover;

    public Camera cameraToDeactivate;

    public Camera cameraToActivate;



    public float cameraAnimDelay = 3;

    public float startAnimDelay = 1f;

    public int countdownDelay = 5;



    int lastCountdown;

    float startTimer;

    bool hasRaceStarted;



    ARaceGame raceGameMode;



    //ON ENTER

    internal override void OnEnter ()

    {

        base.OnEnter ();

        IsPausable = true;



        if(!cameraMover || !cameraToActivate || !cameraToDeactivate)

        {

            enabled = false;

            Debug.LogError("Unlinked properties");

        }



        cameraToActivate.gameObject.SetActive (true);

        cameraMover.GetComponent<Animator> ().enabled = true;



        // hasRaceStarted is only true on a re-entry, which rewinds the timer; on first entry the
        // timer is already 0 and the game mode still has to be fetched.
        if (hasRaceStarted) {

            ResetVariables ();

        }



        else {

            raceGameMode = GetComponent<ARaceGame> ();

        }



        raceGameMode.OnIntroStateEnter ();

    }



    //UPDATE

    internal override int NextState ()

    {

        startTimer += Time.deltaTime;



        if (IsIntroFinished()) {

            return 1002;

        }



        else {

            if (!hasRaceStarted) {

                if (IsRaceStartDue ()) {

                    raceGameMode.OnRaceStart ();

                    hasRaceStarted = true;

                }

            }

            // The value shown is countdownDelay − (startTimer − cameraAnimDelay) + 1, truncated:
            // with the defaults, 3.1 s gives 5, 7.5 s gives 1 and 8.2 s gives 0 ("go"). It is
            // passed on only when it changes, so each number fires its sound and tween once.
            if (IsCountdownVisible () && lastCountdown != (int)(countdownDelay - (startTimer - cameraAnimDelay) + 1)) {

                lastCountdown = (int)(countdownDelay - (startTimer - cameraAnimDelay) + 1);

                raceGameMode.ShowCountdown (lastCountdown);

            }



            return StateId;

        }

    }



    //ON EXIT

    internal override void OnExit ()

    {

        base.OnExit ();



        if (cameraMover != null) {

            if (cameraToDeactivate != null) {

                Animator animator = cameraMover.GetComponent<Animator> ();

                // Jumps the camera animation back to the start of its current state before
                // disabling the animator, so the next entry replays the cinematic from the
                // beginning.
                animator.Play(animator.GetCurrentAnimatorStateInfo(0).nameHash , 0 , 0f);

                animator.enabled = false;

                cameraToDeactivate.gameObject.SetActive (false);

            }

        }



        // −1 hides the countdown sprite once the intro is left.
        raceGameMode.ShowCountdown (-1);

        raceGameMode.OnIntroStateExit ();

    }



    internal bool IsIntroFinished ()

    {

        return startTimer > cameraAnimDelay + countdownDelay + startAnimDelay;

    } 



    internal bool IsRaceStartDue ()

    {

        return startTimer > cameraAnimDelay + countdownDelay;

    }

    

    internal bool IsCountdownVisible()

    {

        return startTimer > cameraAnimDelay;

    }



    void ResetVariables()

    {

        startTimer = 0;

        hasRaceStarted = false;

    }

}
