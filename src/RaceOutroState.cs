/*
 * Runs the finish cinematic while the remaining racers complete the race. It stays in this state
 * until all four racers have crossed the line, then waits waitBeforResultTimer more seconds before
 * letting the base state choose the next state. The camera animation is rewound and stopped on
 * exit.
 */
using UnityEngine;



/// <summary>

/// The RaceOutroState handle the race finish cinematic.

/// </summary>

internal class RaceOutroState: OutroState

{

    public GameObject cameraMover;

    public Camera cameraToActivate;

    public Camera cameraToDeactivate;

    public float waitBeforResultTimer = 1;



    float outroTimer;

    ARaceGame raceGameMode;



    //ON ENTER

    internal override void OnEnter ()

    {

        base.OnEnter ();

        Reset ();



        IsPausable = true;



        if(!cameraMover || !cameraToActivate || !cameraToDeactivate)

        {

            enabled = false;

            Debug.LogError("Unlinked properties");

        }



        cameraToActivate.gameObject.SetActive (true);

        cameraMover.GetComponent<Animator> ().enabled = true;



        if(HudManager != null)

        {

            HudManager.SetOverlayVisible(true);

            HudManager.ShowPanel(HudManager.OutroPanel);

        }

        

        raceGameMode = GetComponent<ARaceGame> ();

        raceGameMode.OnOutroStateEnter ();

    }



    //UPDATE

    internal override int NextState ()

    {

        // Only an exact count of 4 releases the state, so the outro lasts as long as the slowest
        // racer takes; with the default of 1, results follow about a second after the fourth
        // finish.
        if(raceGameMode.FinishCount == 4)

        {

            if (outroTimer < waitBeforResultTimer) {

                outroTimer += Time.deltaTime;

                return StateId;

            }



            return base.NextState();

        }



        return StateId;

    }



    //ON EXIT

    internal override void OnExit ()

    {

        base.OnExit ();



        if (cameraMover != null) {

            if (cameraToDeactivate != null) {

                Animator animator = cameraMover.GetComponent<Animator> ();

                // Rewinds the camera animation to its start and then disables the animator, so the
                // next outro starts fresh.
                animator.Play(animator.GetCurrentAnimatorStateInfo(0).nameHash , 0 , 0f);

                animator.enabled = false;

                cameraToDeactivate.gameObject.SetActive (false);

            }

        }



        raceGameMode.OnOutroStateExit ();

    }



    void Reset()

    {

        outroTimer = 0;

    }

}
