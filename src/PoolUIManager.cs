/*
 * Implements the race UI for the pool mode: running timer, live ranking digit, countdown sprite,
 * result panel with medal and best time, speed needle and activity warning. ARaceGame calls it
 * through IRaceUIManager and the speed needle is set directly, while Start checks every inspector
 * link. Sprite changes are played through tweeners found on the countdown and ranking sprites, and
 * only when the sprite actually changes.
 */
using UnityEngine;

using Core;



/// <summary>

/// MSAPoolGameMode UI configuration class. 

/// Handle UI initialization and point to all usefull elements.

/// </summary>

public class PoolUIManager : MonoBehaviour, IRaceUIManager{

    public UILabel playSecTimerLabel;

    public UILabel playMilliTimerLabel;



    public UILabel resultRankingLabel;

    public UILabel resultTimerLabel;

    public UILabel bestTimerLabel;



    public UISprite medalSprite;

    public UISprite countdownSprite;

    UITweener countdownTweener;



    public UISprite rankingSprite;

    UITweener rankingTweener;



    public GameObject newHighScoreSprite;



    public GameObject activityWarningGO;



    public GameObject speedIndicatorParent;



    void Start () {

        if (!playSecTimerLabel || !playMilliTimerLabel

            || !resultTimerLabel || !bestTimerLabel || !resultRankingLabel

            || !medalSprite || !rankingSprite || !countdownSprite

            || !newHighScoreSprite || !activityWarningGO || !speedIndicatorParent) {

            // Disabling makes UpdateTimer and UpdateRanking no-ops, but the lines below still run
            // and the other methods do not check enabled.
            enabled = false;

            Debug.LogError(typeof(PoolUIManager).ToString()+" - Unlinked property");

        }



        activityWarningGO.SetActive (false);



        countdownTweener = countdownSprite.GetComponent<UITweener> ();

        rankingTweener = rankingSprite.GetComponent<UITweener> ();

    }

	

    void Update () {

    }



    public void UpdateTimer(float newTimer) {

        if(enabled)

        {

            // Expects FormatTime to yield two space-separated parts: the first goes to the seconds
            // label and the second to the fraction label.
            playSecTimerLabel.text = ScoreRecord.FormatTime (newTimer).Split(' ')[0];

            playMilliTimerLabel.text = ScoreRecord.FormatTime (newTimer).Split(' ')[1];

        }

    }



    public void UpdateRanking(int newPosition) {

        if (enabled) {

            // Called every frame during play, so the tween is restarted only when the place
            // changes; e.g. moving from 3rd to 2nd switches to "MotionSport_chiffre2" once.
            if("MotionSport_chiffre"+newPosition != rankingSprite.spriteName)

            {

                rankingSprite.spriteName = "MotionSport_chiffre"+newPosition;

                rankingTweener.Reset();

                rankingTweener.PlayForward();

            }

        }

    }



    public void UpdateCountdown(int value) {

        if(countdownSprite)

        {

            if(!countdownSprite.gameObject.activeInHierarchy)

                countdownSprite.gameObject.SetActive(true);



            countdownSprite.gameObject.SetActive(true);

            // 1–9 show a digit sprite and animate once per new digit, 0 always replays the go
            // sprite, −1 hides the sprite, and any other value leaves the current sprite as it is.
            if(value > 0 && value < 10)

            {

                if(countdownSprite.spriteName != "MotionSport_chiffre"+value)

                {

                    countdownSprite.spriteName = "MotionSport_chiffre"+value;

                    countdownTweener.Reset();

                    countdownTweener.PlayForward();

                }

            }

            else if(value == 0)

            {

                countdownSprite.spriteName = "MotionSport_go";

                countdownTweener.Reset();

                countdownTweener.PlayForward();

            }

            else if(value == -1)

            {

                countdownSprite.gameObject.SetActive(false);

            }



            // Resizes the widget to the chosen sprite's native size, since the digit and go
            // sprites differ.
            countdownSprite.MakePixelPerfect();

        }

    }



    public void UpdateResult() {

    }



    public void UpdateResult(float a_newTime, int a_rank, bool a_isNewHighscore) {

        resultRankingLabel.text = "#"+a_rank;

        if (a_isNewHighscore) {

            newHighScoreSprite.SetActive (true);

        }

        else {

            newHighScoreSprite.SetActive (false);

        }



        // The best time is read back from the profile after HandleNewScore may already have
        // replaced it, so on a new record it matches the time just shown.
        GameProfile _profile = Singleton<GameServices>.Instance.profileService.GetGameProfile();

        string _modeKey = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();

        ModeProfile _modeProfile = _profile.ModeProfiles [_modeKey];

        ScoreRecord _bestScore = _modeProfile.Scores;



        resultTimerLabel.text = ScoreRecord.FormatTime (a_newTime);

        bestTimerLabel.text = _bestScore.GetCompletionTime();



        // Ranks 1–3 get gold, silver and bronze; every other rank, including 0, falls to the
        // default medal.
        switch (a_rank) {

            case 1:

            medalSprite.spriteName = "MotionSport_hud_trophee_or";

            break;

            case 2:

            medalSprite.spriteName = "MotionSport_hud_trophee_argent";

            break;

            case 3:

            medalSprite.spriteName = "MotionSport_hud_trophee_bronze";

            break;

            default:

            medalSprite.spriteName = "MotionSport_hud_trophee_chocolat";

            break;

        }



        medalSprite.MakePixelPerfect ();

    }



    internal void SetSpeedIndicator (float speed)

    {

        // Maps speed to a needle angle around the z axis: 0 gives −45°, 0.5 gives −1°, and 1 gives
        // 43°.
        speedIndicatorParent.transform.localRotation = Quaternion.AngleAxis (-45f + (speed * 88), Vector3.forward);

    }



    public void EnableActivityWarning (bool a_state)

    {

        activityWarningGO.SetActive (a_state);

    }

}
