/*
 * Shows the race results and handles the play-again button. Entry and exit drive the camera
 * animation and let the game mode show or hide the podium. A press of play again is kept as a flag
 * that the next NextState call consumes, sending the machine to state 1001 instead of the base
 * choice.
 */
using UnityEngine;

using Core;



/// <summary>

/// The RaceResultState handle the race result.

/// </summary>

public class RaceResultState: ResultState

{

    public GameObject cameraMover;

    public Camera cameraToActivate;

    public Camera cameraToDeactivate;

    public Animator resultPanelAnimator;



    bool isRestart;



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

        raceGameMode = GetComponent<ARaceGame> ();

        raceGameMode.OnResultStateEnter ();

    }



    //UPDATE

    internal override int NextState ()

    {

        if (isRestart) {

            // Cleared before returning, so a single press causes a single jump to 1001.
            isRestart = false;

            return 1001;

        }



        return base.NextState ();

    }



    //ON EXIT

    internal override void OnExit ()

    {

        base.OnExit ();



        if (cameraMover != null) {

            if (cameraToDeactivate != null) {

                Animator animator = cameraMover.GetComponent<Animator> ();

                // Sets the animator's Reset trigger before rewinding and disabling it, in addition
                // to the rewind done by the other states.
                animator.SetTrigger ("Reset");

                animator.Play(animator.GetCurrentAnimatorStateInfo(0).nameHash , 0 , 0f);

                animator.enabled = false;

                cameraToDeactivate.gameObject.SetActive (false);

            }

        }

        raceGameMode.OnResultStateExit ();

    }



    public void OnPlayAgainButtonPressed()

    {

        isRestart = true;
        // Stops the current track and stores the id of the newly started main music on the game
        // mode, so later stops target the new track.
        Singleton<GameServices>.Instance.musicPlayer.StopSound (raceGameMode.musicTrackId);


        raceGameMode.musicTrackId = raceGameMode.PlayMainMusic(true);

    }



    internal override void DisplayResultPanel ()

    {

        if (resultPanelAnimator) {

            resultPanelAnimator.SetTrigger("Display");

        }

    }

}
