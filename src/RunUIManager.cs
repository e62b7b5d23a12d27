/*
 * Race HUD for the running event, built from UI labels and sprites. It shows the timer split over
 * two labels, the live ranking digit, the countdown, the result panel with rank, times and medal,
 * a speed dial and an activity warning. Start checks the linked widgets and disables the component
 * if any is missing, after which the timer and ranking updates do nothing. Start also caches the
 * tweeners that animate digit changes.
 */
using System;
using UnityEngine;
using Core;

public class RunUIManager : MonoBehaviour, IRaceUIManager
{
	public UILabel playSecTimerLabel = null;
	public UILabel playMilliTimerLabel = null;
	public UILabel resultTimerLabel = null;
	public UILabel bestTimerLabel = null;
	public UISprite medalSprite = null;

	public UISprite countdownSprite = null;
	private UITweener _countdownSpriteTween = null;

	public UISprite rankingSprite = null;
	private UITweener _rankingSpriteTween = null;

	public GameObject newHighScoreSprite = null;
	public UILabel resultRankingLabel = null;
	
	public GameObject activityWarningGO = null;
	

	public GameObject speedIndicatorParent = null;
	
	void Start()
	{
		if (playSecTimerLabel && playMilliTimerLabel && resultTimerLabel && bestTimerLabel && resultRankingLabel 
			&& medalSprite && rankingSprite && countdownSprite && newHighScoreSprite
			&& speedIndicatorParent && activityWarningGO)
		{
		}
		else
		{
			enabled = false;
			Debug.LogError("RunUIManager - Unlinked property");
		}
				
		// The warning starts hidden; OnDisable hides it again.
		activityWarningGO.SetActive(false);
		_countdownSpriteTween = countdownSprite.GetComponent<UITweener>();
		_rankingSpriteTween = rankingSprite.GetComponent<UITweener>();
	}
	
	void Update()
	{
	}

    public void UpdateTimer(float newTimer)
    {
        if (enabled)
        {
            // The text from FormatTime must contain a space. The seconds go in the first part
            // and the rest goes in the second label.
            playSecTimerLabel.text = ScoreRecord.FormatTime(newTimer).Split(' ')[0];
            playMilliTimerLabel.text = ScoreRecord.FormatTime(newTimer).Split(' ')[1];
        }
    }

	public void UpdateRanking(int newPosition)
	{
		if (enabled)
		{
			// Only a changed position swaps the sprite and replays the tween, so repeated calls
			// with the same position don't restart the animation.
			if ("MotionSport_chiffre" + newPosition != rankingSprite.spriteName)
			{
				rankingSprite.spriteName = "MotionSport_chiffre" + newPosition;

				_rankingSpriteTween.Reset();
				_rankingSpriteTween.PlayForward();
			}
		}
	}

	public void UpdateCountdown(int value)
	{
		if (countdownSprite)
		{
			if (!countdownSprite.gameObject.activeInHierarchy)
			{
				countdownSprite.gameObject.SetActive(true);
			}

			countdownSprite.gameObject.SetActive(true);
			
			// Values 1 to 9 show a digit sprite and animate it only when the digit changes; 0
			// shows the go sprite and always replays the tween; -1 hides the countdown; any other
			// value leaves the sprite unchanged but keeps it shown.
			if (value > 0 && value < 10)
			{
				if (countdownSprite.spriteName != "MotionSport_chiffre" + value)
				{
					countdownSprite.spriteName = "MotionSport_chiffre" + value;
					_countdownSpriteTween.Reset();
					_countdownSpriteTween.PlayForward();
				}
			}
			else if (value == 0)
			{
                countdownSprite.spriteName = "MotionSport_go";
                _countdownSpriteTween.Reset();
                _countdownSpriteTween.PlayForward();
			}
			else if (value == -1)
			{
				countdownSprite.gameObject.SetActive(false);
			}
			// Resizes the sprite to the native size of its current image.
			countdownSprite.MakePixelPerfect();
		}
	}

	public void UpdateResult()
	{
	}
	
	public void UpdateResult(float a_newTime, int a_rank, bool a_isNewHighscore)
	{

		// The rank label reads like #2.
		resultRankingLabel.text = '#' + a_rank.ToString();
		
		if (a_isNewHighscore)
		{
			newHighScoreSprite.SetActive(true);
		}
		else
		{
			newHighScoreSprite.SetActive(false);
		}
		
		GameProfile scoreTable = Singleton<GameServices>.Instance.profileService.GetGameProfile();
		string selectedSport = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();
		
		// The best time comes from the profile entry keyed by the current mode's name.
		ScoreRecord bestSequenceSportResult = scoreTable.ModeProfiles[selectedSport].Scores;

        resultTimerLabel.text = ScoreRecord.FormatTime(a_newTime);
		bestTimerLabel.text = bestSequenceSportResult.GetCompletionTime();
		
		// Ranks 1 to 3 get the gold, silver and bronze trophies; every other rank, including 0 or
		// negative values, gets the fourth trophy sprite.
		switch (a_rank)
		{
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
		
		medalSprite.MakePixelPerfect();
	}
	
	internal void SetSpeedIndicatorAngle(float normSpeed)
	{
		// Maps normalized speed to a dial angle about z: 0 gives -45 degrees, 0.5 gives -1 and 1
		// gives 43. Values outside 0..1 aren't clamped, so they rotate the dial past those ends.
		speedIndicatorParent.transform.localRotation = Quaternion.AngleAxis(-45 + normSpeed * 88, Vector3.forward);
	}
	
	public void EnableActivityWarning(bool a_state)
	{
		if (a_state)
		{
			activityWarningGO.SetActive(true);
		}
		else
		{
			activityWarningGO.SetActive(false);
		}
	}
	
	
	// Reset functions
	void OnDisable()
	{
		activityWarningGO.SetActive(false);
	}
}
