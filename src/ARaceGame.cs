/*
 * Runs a four-racer race as a game mode. The race states call the OnXStateEnter and OnXStateExit
 * hooks, and each hook relays its phase to every racer and then resets, records or places them. On
 * entry the mode gathers the four inspector-assigned racers, gives each a reference back to
 * itself, and saves their start spots and four podium spots. During play, finish-line hits are
 * counted here and forwarded to the current state, which calls OnRaceFinished for the player. That
 * call sets the rank, time and high-score flag that the result phase later shows through the UI
 * manager and sounds.
 */
using System.Collections.Generic;

using UnityEngine;

using Core;


/// <summary>

/// The racer GameMode provide essentials methods to implement a racer type GameMode.



/// </summary>

internal abstract class ARaceGame: MSAGameMode, IFinishLineCallBack, IRaceStateManager

{

    /// <summary>
    /// Shown only between result entry and result exit; its transform also defines the four podium
    /// spots computed in SaveRacerPodiumPosition.
    /// </summary>
    public GameObject podium;



    public ARacerMotor racerOne;

    public ARacerMotor racerTwo;

    public ARacerMotor racerThree;

    public ARacerMotor racerFour;



    /// <summary>
    /// Set from finishCount in OnRaceFinished; it selects the stinger in ShowResultPanel and the
    /// medal in the UI, and stays 0 if the player never finished.
    /// </summary>
    protected int rank;

    protected float finishTime;

    protected bool isNewHighScore;



    /// <summary>
    /// Number of finish-line crossings since the last intro entry; RaceOutroState waits for it to
    /// reach exactly 4 before the results.
    /// </summary>
    protected int finishCount;
    internal int FinishCount { get { return finishCount; } }



    protected List<ARacerMotor> racers;

    internal List<ARacerMotor> Racers { get { return racers; } }

    /// <summary>
    /// Racers in arrival order, rebuilt empty on every play-state entry; index i is the racer that
    /// finished (i+1)th, which SetRacersPositionsOnPodium relies on.
    /// </summary>
    protected List<ARacerMotor> finishedRacers;



    /// <summary>
    /// Appended on every OnEnter, so it can grow past four entries; ResetRacersPositions only reads
    /// the first racers.Count of them, i.e. the spots from the first entry.
    /// </summary>
    protected List<Vector3> startPositions = new List<Vector3>();

    protected List<Vector3> podiumPositions = new List<Vector3>();



    protected IRaceUIManager uiManager;



    protected Quaternion startRotation;

    protected Quaternion podiumRotation;



    /*************************************************/



    internal override void OnEnter (){
        base.OnEnter ();

        // The racer list must exist before the following calls, since each of them iterates it.
        SeekRacers ();

        NotifyRacersGameMode ();



        SaveRacerStartPosition();

        SaveRacerPodiumPosition ();



        // Looks the UI manager up by interface on the same GameObject; without one the mode
        // disables itself and logs, but the remaining calls still run.
        uiManager = (IRaceUIManager) GetComponent (typeof(IRaceUIManager));



        if(uiManager == null)

        {

            enabled = false;



            Debug.LogError("NO UIMANAGER FOUND IN THIS GAME OBJECT");

        }
    }



    private float activityWarningTimer;

    /// <summary>
    /// Counts the activity warning down. ShowActivityWarning(true) sets it to 3 seconds, and the
    /// frame on which it drops below zero hides the warning, so repeated calls keep pushing the
    /// hide time back.
    /// </summary>
    protected override void Update ()

    {

        if (activityWarningTimer > 0)

        {

            activityWarningTimer -= Time.deltaTime;

            if (activityWarningTimer < 0)

                uiManager.EnableActivityWarning (false);

        }

        base.Update ();
    }



    internal override void OnExit () {

        base.OnExit ();

    }

    

    public virtual void OnRaceStart () {

        foreach (var racer in racers) {

            racer.OnRaceStarted();

        }

    }

    

    public virtual void OnIntroStateEnter () {

        foreach (var racer in racers) {

            racer.OnIntroEntered();

        }



        activityWarningTimer = 0;



        // Puts racers back on their saved start spots and rotation, so a replayed race starts
        // where the first one did.
        ResetRacersPositions ();



        finishCount = 0;

        isNewHighScore = false;
    }

    

    public virtual void OnPlayStateEnter () {

        foreach (var racer in racers) {

            racer.OnPlayEntered();

        }



        // A fresh list per play phase, so earlier finishers do not carry into a replay;
        // NotifyFinishLineTriggered needs this to have run first.
        finishedRacers = new List<ARacerMotor> ();
    }

    public virtual void OnOutroStateEnter ()

    {

        int sound = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_End");



        foreach (var racer in racers) {

            racer.OnOutroEntered();

        }

    }

    

    public virtual void OnResultStateEnter ()

    {

        foreach (var racer in racers) {

            racer.OnResultEntered();

        }



        // The podium is shown and the result UI filled before the finishers are moved onto their
        // podium spots.
        podium.SetActive (true);

        ShowResultPanel ();

        SetRacersPositionsOnPodium ();
    }



    public virtual void OnPauseStateEnter () {

        foreach (var racer in racers) {

            racer.OnPauseEntered();

        }

    }

    

    public virtual void OnIntroStateExit () {

        foreach (var racer in racers) {

            racer.OnIntroExited();

        }

    }

    

    public virtual void OnPlayStateExit () {

        foreach (var racer in racers) {

            racer.OnPlayExited();

        }

    }

    

    public virtual void OnOutroStateExit () {

        foreach (var racer in racers) {

            racer.OnOutroExited();

        }

    }

    

    public virtual void OnResultStateExit () {

        foreach (var racer in racers) {

            racer.OnResultExited();

        }



        if(podium)

            podium.SetActive (false);
    }

    

    public virtual void OnPauseStateExit () {

        foreach (var racer in racers) {

            racer.OnPauseExited();

        }

    }



    /// <summary>
    /// Voices 3, 2 and 1, and plays the go sound and voice at 0; other values, such as 5, 4 or -1,
    /// reach the UI silently, and PoolUIManager hides the countdown at -1.
    /// </summary>
    internal void ShowCountdown(int value){

        switch (value) {

            case 0:

            int sound = Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Go");

            int vo = Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_Go");

            break;

            case 1:

            int vo_first = Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_One");

            break;

            case 2:

            int vo_2 = Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_Two");

            break;

            case 3:

            int vo_3 = Singleton<GameServices>.Instance.musicPlayer.PlaySound("VO_Three");

            break;

        }



        uiManager.UpdateCountdown (value);

    }

    

    internal void ShowResultDetails(float newTime, int rank, bool isNewHighScore){

    }

    

    internal void ShowResultPanel() {

        // Stops the current music track, then plays a stinger chosen by rank: 2 and 3 share one
        // sound, and any rank outside 1–4 plays nothing.
        Singleton<GameServices>.Instance.musicPlayer.StopSound(musicTrackId, true);
        switch (rank) {

            case 1:

            int sfx_first = Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_First", false, true);

            // Invoke finds the voice method by its name string after 2 seconds, so renaming
            // PlayFirstVO and its siblings silently stops these calls.
            Invoke("PlayFirstVO", 2.0f);

            break;

            case 2:

            int sfx_second = Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_Second_Third", false, true);

            Invoke("PlaySecondVO", 2.0f);

            break;

            case 3:

            int sfx_third = Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_Second_Third", false, true);

            Invoke("PlayThirdVO", 2.0f);

            break;

            case 4:

            int sfx_fourth = Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_Fourth", false, true);

            Invoke("PlayFourthVO", 2.0f);

            break;

        }



        uiManager.UpdateResult (finishTime, rank, isNewHighScore);

        // Started by name, so the string must match a coroutine method on this component.
        Coroutine c = StartCoroutine ("DelayAndAmbient");

    }

    

    internal void ShowTimer(float timer) {

        uiManager.UpdateTimer (timer);

    }



    internal void ShowRanking(int ranking) {

        uiManager.UpdateRanking (ranking);

    }



    /// <summary>
    /// Only true has an effect; hiding is left to the timer in Update rather than to a false call.
    /// </summary>
    internal void ShowActivityWarning(bool state)

    {

        if (state) {

                activityWarningTimer = 3;

                uiManager.EnableActivityWarning (state);

        }

    }



    protected void PlayFirstVO()

    {

    }



    protected void PlaySecondVO()

    {

    }



    protected void PlayThirdVO()

    {

    }



    protected void PlayFourthVO()

    {

    }



    /// <summary>
    /// Called from the play state when the player crosses the line. finishCount has already been
    /// incremented for that crossing, so it equals the player's place, and HandleNewScore then
    /// compares this time against the stored best.
    /// </summary>
    internal virtual void OnRaceFinished(float newTime)

    {

        finishTime = newTime;

        rank = finishCount;



        HandleNewScore();

    }



    /// <summary>

    /// On race start, reset all racers positions

    /// </summary>

    protected virtual void ResetRacersPositions()

    {

        for(int i = 0; i < racers.Count; i++)

        {

            // Racer i goes back to startPositions[i], so the racers list order must stay the same
            // as when the positions were saved.
            racers[i].transform.position = startPositions[i];

            racers[i].transform.rotation = startRotation;

        }

    }



    /// <summary>

    /// On race end, all racers are moved on their final posititon.

    /// </summary>

    protected virtual void SetRacersPositionsOnPodium()

    {

        // The nth finisher takes podium spot n: first on the centre spot (0.7 up), second at +1
        // right, third at −1 right, and fourth beside the podium at base height.
        for(int i = 0; i < racers.Count; i++)

        {

            finishedRacers[i].transform.rotation = podiumRotation;

            finishedRacers[i].transform.position = podiumPositions[i];

        }

    }



    protected virtual void SeekRacers ()

    {

        // Builds the list only once, so later OnEnter calls reuse the same list and order, and
        // inspector changes made afterwards are not picked up.
        if (racers == null) {

            racers = new List<ARacerMotor>();



            racers.Add(racerOne);

            racers.Add(racerTwo);

            racers.Add(racerThree);

            racers.Add(racerFour);

        }

    }

    

    /// <summary>

    /// Saves the start position of the racers.

    /// </summary>

    protected virtual void SaveRacerStartPosition()

    {

        foreach(var racer in racers)

        {

            startPositions.Add(racer.transform.position);

        }



        // Only the first call's rotation is kept, as ResetRacersPositions reads the first positions.
        if (startPositions.Count == racers.Count)

        {

            startRotation = racers [0].transform.rotation;

        }

    }



    /// <summary>

    /// Saves the podium position of the racers.

    /// </summary>

    protected virtual void SaveRacerPodiumPosition()

    {

        podiumRotation = podium.transform.rotation;



        // All offsets are along the podium's own up and right axes, so they follow its rotation;
        // the heights 0.7, 0.6 and 0.35 rank the first three spots.
        Vector3 pos = podium.transform.position + (podium.transform.up * 0.7f); //center

        podiumPositions.Add(pos);



        pos = podium.transform.position + (podium.transform.up * 0.6f) + (podium.transform.right * 1f); //left

        podiumPositions.Add(pos);



        pos = podium.transform.position + (podium.transform.up * 0.35f) + (podium.transform.right * -1f); //right

        podiumPositions.Add(pos);



        pos = podium.transform.position + (podium.transform.right * 2.25f);

        podiumPositions.Add(pos);

    }



    /// <summary>

    /// Handles if the current score is a new highscore

    /// </summary>

    protected virtual void HandleNewScore()

    {

        GameProfile profile = Singleton<GameServices>.Instance.profileService.GetGameProfile ();

        string modeKey = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();

        ModeProfile modeProfile = profile.ModeProfiles [modeKey];



        ScoreRecord result = modeProfile.Scores;



        // An empty stored score counts as no record; otherwise a lower time wins. A stored "42.5"
        // against 40.1 gives 42.5 > 40.1, so the record is replaced with this time and rank and
        // the profile is saved; an equal or slower time leaves the record as it is.
        if (result.RawScore.Equals(string.Empty) || float.Parse(result.RawScore) > finishTime)

        {

            isNewHighScore = true;



            modeProfile.Scores = new ScoreRecord(finishTime.ToString (),rank);



            Singleton<GameServices>.Instance.profileService.SaveCurrentProfile();
        }

        else {

            isNewHighScore = false;
        }
    }



    /// <summary>
    /// The racer tagged "Player", or null when there is none.
    /// </summary>
    internal ARacerMotor GetPlayer()
    {
        foreach (var racer in racers)
        {
            if (racer.tag.Equals("Player"))
            {
                return racer;
            }
        }
        return null;
    }



    /// <summary>

    /// Notifies the racers current race mode.

    /// </summary>

    void NotifyRacersGameMode ()

    {

        foreach (var racer in racers) {

            racer.RaceGame = this;

        }

    }



    public int NotifyFinishLineTriggered (GameObject other)

    {

        // The count and list are updated before forwarding, so when the player is the racer
        // crossing, OnRaceFinished already sees this crossing counted; the returned count is that
        // racer's 1-based arrival order.
        finishCount++;

        finishedRacers.Add(other.GetComponent<ARacerMotor>());



        try {

            // Only states implementing IFinishLineCallBack, such as PoolPlayState, receive the
            // crossing; for any other state the cast throws and is caught, so the finish is only
            // counted here.
            int result = ((IFinishLineCallBack) GetCurrentState()).NotifyFinishLineTriggered(other);

        } catch (System.InvalidCastException) {

        }



        return finishCount;

    }

}
