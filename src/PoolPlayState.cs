using System.Collections.Generic;

using UnityEngine;

using Core;



/// <summary>

/// The PoolPlayState handle the race in Play State.

/// </summary>

internal class PoolPlayState: GamePlayState, IFinishLineCallBack

{

    public Camera cameraToActivate;

    public Camera cameraToDeactivate;



    /// <summary>

    /// Position of the camera when the race start

    /// </summary>

    Vector3 camStartPos = Vector3.zero;



    /// <summary>

    /// Time since the start of the race.

    /// </summary>

    float raceTimer;



    /// <summary>

    /// Ranking of the local racer.

    /// </summary>

    int localRacerRanking;



    /// <summary>

    /// List with all racer for comparison

    /// </summary>

    List<ARacerMotor> allRacers;



    /// <summary>

    /// This is a complex test. In fact, we have to ensure the player race.

    /// Is effectived finished _OR_ if is not yet finished.

    /// </summary>

    bool isPlayerFinished;



    ARaceGame raceGameMode;



    /// <summary>

    /// Sorts the racers from the most advanced to the last one.

    /// </summary>

    IComparer<ARacerMotor> comparer = new ForwardPositionComparer ();



    //ON ENTER

    internal override void OnEnter ()

    {

        base.OnEnter ();



        IsPausable = true;



        if(!cameraToActivate || !cameraToDeactivate)

        {

            enabled = false;

            Debug.LogError("Unlinked properties");

        }



        // If we don't save the original position, he won't be the same

        if (camStartPos == Vector3.zero) {

            // A zero vector means "not yet captured". A camera placed at the world origin would be
            // recaptured on every entry.
            camStartPos = cameraToActivate.transform.position;

        }



        ResetVariables ();



        // The saved start position is written after ResetPosition, so it overrides whatever
        // ResetPosition left.
        cameraToActivate.GetComponent<MSCameraTracking>().ResetPosition();

        cameraToActivate.transform.position = camStartPos;

        cameraToActivate.gameObject.SetActive (true);



        raceGameMode = GetComponent<ARaceGame> ();

        // The list is a copy so that sorting it never reorders raceGameMode.Racers.
        // ResetRacersPositions pairs that list with startPositions by index.
        allRacers = new List<ARacerMotor> (raceGameMode.Racers);

        raceGameMode.OnPlayStateEnter ();

    }



    //UPDATE

    internal override int NextState ()

    {

        raceTimer += Time.deltaTime;

        raceGameMode.ShowTimer (raceTimer);



        // Once the player has finished, this returns a different state id. Otherwise it returns
        // its own id, 1002, the id the intro hands over to, and the ranking keeps updating.
        if(isPlayerFinished)

        {

            return 1004;

        }



        UpdatePlayerPosition();

        raceGameMode.ShowRanking (localRacerRanking);



        return StateId;

    }



    //ON EXIT

    internal override void OnExit ()

    {

        base.OnExit ();



        if (cameraToDeactivate != null) {

            cameraToDeactivate.gameObject.SetActive (false);

        }



        raceGameMode.OnPlayStateExit ();

    }



    /// <summary>

    /// Notify the player finished the race.

    /// </summary>

    public int NotifyFinishLineTriggered (GameObject other)

    {

        // Only the Player tag ends the race here. ARaceGame has already counted this crossing, so
        // finishCount includes the player when OnRaceFinished reads it.
        if(other.tag.Equals("Player")) {

            isPlayerFinished = true;



            raceGameMode.OnRaceFinished (raceTimer);

        }



        return 0;

    }



    /// <summary>

    /// Handle the local racer ranking

    /// </summary>

    internal void UpdatePlayerPosition()

    {

        // Racers are sorted by how far they are along their forward direction, the most advanced first.
        allRacers.Sort (comparer);



        for(int i = 0; i < allRacers.Count; i++)

        {

            if(allRacers[i].tag.Equals("Player"))

            {

                // Racers already past the line may be overtaken in z. If the player's sorted place
                // is within FinishCount, the player is ranked just behind the finishers:
                // FinishCount 2 with the player sorted first gives 3.
                if(i+1 <= raceGameMode.FinishCount)

                {

                    localRacerRanking = raceGameMode.FinishCount + 1;

                }

                else

                {

                    localRacerRanking = i + 1;

                }

            }

        }

    }



    void ResetVariables()

    {

        raceTimer = 0;

        localRacerRanking = 0;

        isPlayerFinished = false;

    }



    public void OnReplayButtonPressed()

    {

        Singleton<GameServices>.Instance.SceneService.LoadGameMode("PoolGameMode");

    }



    /// <summary>
    /// Equal progress returns 0, and List.Sort is unstable, so tied racers may swap order between frames.
    /// </summary>
    class ForwardPositionComparer : IComparer<ARacerMotor>

    {

        public int Compare(ARacerMotor x, ARacerMotor y)

        {

            if(Vector3.Dot(x.transform.position - y.transform.position, x.transform.forward) > 0)

            {

                return -1;

            }

            else if(Vector3.Dot(x.transform.position - y.transform.position, x.transform.forward) < 0)

            {

                return 1;

            }

            else

            {

                return 0;

            }

        }

    }

}
