/*
 * Updates the mode's NGUI widgets: score, timer, combo and countdown during play, floating score
 * popups, and the result screen with rank, medal sprite, best score and new high score marker.
 * Start checks that the required references are linked and otherwise disables the component. When
 * disabled, UpdateScore, UpdateTimer and DisplayFloatingText do nothing, while the other methods
 * do not check.
 */
using UnityEngine;
using System.Collections;
using Core;


class FootUIManager : MonoBehaviour
{
    public UILabel scoreLabel;
    public UILabel timerLabel;

    public UILabel resultLabel;
    public UILabel bestResultLabel;

    public UILabel comboLabel;
    public GameObject floatingTextPrefab;
    public GameObject floatingTextParent;

    //Medal
    public UISprite medalSprite;

    //Countdown
    public UISprite countdownSprite;

    public GameObject newHighScoreSprite;
    public UILabel resultRankingLabel;
    public UITweener countdownTweener;
    
    void Start()
    {
        if (scoreLabel && timerLabel && resultLabel && bestResultLabel && resultRankingLabel && countdownSprite && countdownTweener && floatingTextPrefab && floatingTextParent && newHighScoreSprite)
        {
            {
                return;
            }
        }
        enabled = false;
        Debug.LogError("UIManager - Unlinked property");
    }

    void Update()
    {
    }

    public void UpdateScore(int _score)
    {
        if (enabled)
            scoreLabel.text = _score.ToString();
    }

    public void UpdateTimer(double _timeRemaining)
    {

        if (enabled)
        {
            // The cast truncates, so 7.99 shows 7 seconds.
            string currentSeconds = ((int)_timeRemaining).ToString();
            string subSeconds;

            // Get sub seconds if we are at 0
            if (_timeRemaining != 0)
            {
                // Hundredths of the second, always two digits: 29.5 shows 29:50.
                subSeconds = ((int)(_timeRemaining * 100) % 100).ToString("00");
            }
            else
            {
                subSeconds = "00";
            }
            

            // Example: 7.25 becomes 7:25, and exactly 0 becomes 0:00.
            this.timerLabel.text = currentSeconds + ":" + subSeconds;

        }

    }

    public void UpdateResult(int a_newScore, bool a_isNewHighscore, int a_rank)
    {
        //Sprites Medals UpDate 
        this.resultRankingLabel.text = "#" + a_rank.ToString();

        //laurel
        if (a_isNewHighscore)
        {
           {
                this.newHighScoreSprite.SetActive(true);
            }
        }
        else
        { 
           {
                this.newHighScoreSprite.SetActive(false);
            }
        }

        GameProfile profile = Singleton<GameServices>.Instance.profileService.GetGameProfile();
        string modeName = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();
        ScoreRecord record = profile.ModeProfiles[modeName].Scores;

        this.resultLabel.text = a_newScore.ToString();
        // The best score is read back from the saved profile, so a record saved by
        // FootGameMode.SetScore shows here.
        this.bestResultLabel.text = record.RawScore;

        // Ranks 1 to 3 get their own medal sprite; any other rank gets the fallback sprite.
        switch (a_rank)
        {
            case 1:
                this.medalSprite.spriteName= "MotionSport_hud_trophee_or";
                break;
            case 2:
                this.medalSprite.spriteName = "MotionSport_hud_trophee_argent";
                break;
            case 3:
                this.medalSprite.spriteName = "MotionSport_hud_trophee_bronze";
                break;
            default:
                this.medalSprite.spriteName = "MotionSport_hud_trophee_chocolat";
                break;
        }
        // Resizes the sprite to its new image's native size.
        this.medalSprite.MakePixelPerfect();
    }

    public void UpdateComboLabel(int a_newComboValue)
    {
        // Example: 3 shows x3.
        this.comboLabel.text = "x" + a_newComboValue.ToString();

    }

    internal void ShowCountdown(int a_index)
    {
        if (countdownSprite)
        {
            //Show sprite if hidden
            if (!countdownSprite.gameObject.activeInHierarchy)
            {
                countdownSprite.gameObject.SetActive(true);
            }
            countdownSprite.gameObject.SetActive(true);

            // Digits 1 to 9 restart the tween only when the digit changes, so repeated calls with
            // the same number don't replay it. 0 shows the go sprite and always restarts the
            // tween, -1 hides the sprite, and any other value leaves it as is.
            if (a_index > 0 && a_index < 10){
                if(countdownSprite.spriteName != "MotionSport_chiffre"+a_index)
                {
                    countdownSprite.spriteName = "MotionSport_chiffre"+a_index;
                    countdownTweener.Reset();
                    countdownTweener.PlayForward();
                 }
            }
            else if (a_index == 0){
                countdownSprite.spriteName = "MotionSport_go";
                countdownTweener.Reset();
                countdownTweener.PlayForward();
            }else if (a_index == -1){
                countdownSprite.gameObject.SetActive(false);
            }
        
            countdownSprite.MakePixelPerfect();

        }

    }

    public void DisplayFloatingText(int _scoreModifier, Vector3 position)
    {
        if (enabled)
        {
            MSFloatingTextMovement ft = NGUITools.AddChild(floatingTextParent, floatingTextPrefab).GetComponent<MSFloatingTextMovement>();
            UILabel ftLabel = ft.GetComponent<UILabel>();

            //Set the label
            if (_scoreModifier > 0)
            {
                // Positive values get a plus sign and the positive colour, and negative ones
                // already carry a minus from ToString. Zero keeps the prefab's text and colour.
                ftLabel.text = "+" + _scoreModifier.ToString();
                ftLabel.color = ft.positiveColor;
            }
            else if (_scoreModifier < 0)
            {
                ftLabel.text = _scoreModifier.ToString();
                ftLabel.color = ft.negativeColor;
            }

            // position is local to floatingTextParent, under which AddChild created the popup.
            ft.transform.localPosition = position;

            foreach (UITweener tween in ft.GetComponents<UITweener>())
            {
                tween.PlayForward();
            }

            // Each popup is destroyed two seconds after it appears, whether or not its tweens have
            // finished.
            Coroutine waitDestroy = StartCoroutine(DelayAndDestroy(ft.gameObject));
        }
    }

    /// <summary>
    /// Destroys Floating Text after 2s
    /// </summary>
    /// <param name="_ft"></param>
    /// <returns></returns>
    IEnumerator DelayAndDestroy(GameObject _ft)
    {
        yield return new WaitForSeconds(2f);
        NGUITools.Destroy(_ft);
        yield return 0;
    }
}
