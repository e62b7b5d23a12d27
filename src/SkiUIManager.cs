/*
 * Updates the ski HUD: the score and combo labels, the countdown sprite, the floating score texts,
 * and the result screen with its medal and sound. Start disables the component when a required
 * reference is missing. After that, UpdateScore and DisplayFloatingText do nothing.
 */
using UnityEngine;
using System.Collections;
using Core;

class SkiUIManager : MonoBehaviour
{
    #region Settings

    public UILabel scoreLabel;
    public UILabel resultLabel;
    public UILabel bestResultLabel;
    public UILabel comboLabel;
    public GameObject floatingTextPrefab;
    public GameObject floatingTextParent;
    public UISprite medalSprite;
    public UISprite countdownSprite;
    public UITweener countdownTweener;
    public GameObject newHighScoreSprite;
    public UILabel resultRankingLabel;
    #endregion

    #region Unity Methods


    void Start()
    {
        if (!scoreLabel || !countdownSprite || !resultRankingLabel || !countdownTweener || !newHighScoreSprite || !floatingTextPrefab || !floatingTextParent)
        {
            enabled = false;
            Debug.LogError("UIManager - Unlinked property");
        }
    }

    void Update()
    {
    }

    #endregion

    #region Utility methods

    public void UpdateScore(int _score)
	{
		if (!enabled) { return; }
		scoreLabel.text = _score.ToString ();
	}

	public void UpdateResult(int a_newScore, bool a_isNewHighscore, int a_rank)
	{
        // The rank shows as "#" plus the number, e.g. "#2".
        resultRankingLabel.text = "#" + a_rank.ToString();

        if (a_isNewHighscore)
		{
			newHighScoreSprite.SetActive(true);
		}
		else
		{
			newHighScoreSprite.SetActive(false);
		}
		
		GameProfile profile = Singleton<GameServices>.Instance.profileService.GetGameProfile();
		string sceneName = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();
		
		ScoreRecord prevResults = profile.ModeProfiles[sceneName].Scores;

        resultLabel.text = a_newScore.ToString();
        // Read from the profile after the score was handled, so on a new best this label shows the
        // new score.
        bestResultLabel.text = prevResults.RawScore;
        switch (a_rank)
        {
            case 1:
                medalSprite.spriteName = "MotionSport_hud_trophee_or";
                int sfxFirst = Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_First", false, true);
                break;
            case 2:
                medalSprite.spriteName = "MotionSport_hud_trophee_argent";
                Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_Second_Third", false, true);
                break;
            case 3:
                medalSprite.spriteName = "MotionSport_hud_trophee_bronze";
                Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_Second_Third", false, true);
                break;
            default:
                medalSprite.spriteName = "MotionSport_hud_trophee_chocolat";
                int sfxFourth = Singleton<GameServices>.Instance.musicPlayer.PlayWithFade("SFX_Fourth", false, true);
                break;
        }
        medalSprite.MakePixelPerfect();
    }

    public void UpdateComboLabel(int a_newComboValue)
	{
		comboLabel.text = "x" + a_newComboValue.ToString();
	}
	
	internal void UpdateCountdownSprite(int countdownTimer)
	{
        if (!countdownSprite)
        {
            return;
        }
		if (!countdownSprite.gameObject.activeInHierarchy)
			countdownSprite.gameObject.SetActive(true);
		
		countdownSprite.gameObject.SetActive(true);
        // Values 1 to 9 each map to a numbered sprite. The tween restarts only when the sprite
        // changes, so repeated calls with the same value do not replay it.
        if (countdownTimer > 0 && countdownTimer < 10)
        {
            if (countdownSprite.spriteName != ("MotionSport_chiffre" + countdownTimer))
            {
                countdownSprite.spriteName = ("MotionSport_chiffre" + countdownTimer);
                countdownTweener.Reset();
                countdownTweener.PlayForward();
            }
        }
		else if (countdownTimer == 0)
		{
			// Go restarts the tween on every call, unlike the digits.
			countdownSprite.spriteName = "MotionSport_go";
			countdownTweener.Reset();
			countdownTweener.PlayForward();
		}
		else if (countdownTimer == -1)
		{
			// -1 hides the sprite. Any other value leaves it shown and only resizes it.
			countdownSprite.gameObject.SetActive(false);
		}
		countdownSprite.MakePixelPerfect();
	}
	
    public void DisplayFloatingText(int _scoreModifier, Vector3 position)
	{
		if (enabled) {
			MSFloatingTextMovement floatingText = NGUITools.AddChild (floatingTextParent, floatingTextPrefab).GetComponent<MSFloatingTextMovement> ();
			
			UILabel label = floatingText.GetComponent<UILabel> ();
			
			// Positive values get a "+" sign; zero keeps the prefab's text and color.
			if (_scoreModifier > 0) {
				label.text = "+" + _scoreModifier;
				label.color = floatingText.positiveColor;
			}
			else if (_scoreModifier < 0){
				label.text = "" + _scoreModifier;
				label.color = floatingText.negativeColor;
			}
			
			// The position is in the parent's local UI units, as ShowFloatingScore computes them.
			floatingText.transform.localPosition = position;
			
			// Animate
			foreach(UITweener tween in floatingText.GetComponents<UITweener>())
			{
				tween.PlayForward();
			}
			
			// The coroutine runs on this manager and destroys the text two seconds later.
			StartCoroutine( DelayAndDestroy(floatingText.gameObject) );
		}
	}
	#endregion

	IEnumerator DelayAndDestroy( GameObject _ft)
	{
		yield return new WaitForSeconds(2f);
		NGUITools.Destroy (_ft);
		yield return 0;
	}
}
