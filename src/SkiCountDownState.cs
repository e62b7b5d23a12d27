/*
 * Counts down from countDownDuration and reports each whole-second change to the two sounds and to
 * OnValueChanged listeners. Once the count reaches zero, it asks for state 1002.
 */
using UnityEngine;

internal class SkiCountDownState : AGameState
{
    #region Settings

    public float countDownDuration = 2f;
	
	public AudioSource countdownSound;
	public AudioSource goSound;

    private float countDownTimer;
    /// <summary>
    /// Starts at -1 so that the first frame always registers as a change.
    /// </summary>
    private int countDownValue = -1;

    public delegate void CountdownChangedHandler(int NewValue);
    /// <summary>
    /// Static, so listeners hear changes from every instance.
    /// </summary>
    public static CountdownChangedHandler OnValueChanged = null;

    #endregion

    #region Properties

    internal override int StateId
    {
        get { return 1001; }
    }

    #endregion

    internal override void OnEnter()
    {
        base.OnEnter();
        IsPausable = true;
        if (HudManager != null)
            HudManager.SetOverlayVisible(true);
        ResetCountDown();
    }

    internal override int NextState()
    {
        countDownTimer -= Time.deltaTime;
        // Adding 1 before truncating shifts the shown value. With 2 s, a timer of 1.98 shows 2,
        // 0.5 shows 1, and -0.2 shows 0, which ends the state.
        int newCountDownValue = (int)(countDownTimer + 1);

        if (newCountDownValue != countDownValue)
        {
            countDownValue = newCountDownValue;
			if (countdownSound != null && countDownValue > 0)
				countdownSound.Play();
			else if (goSound != null && countDownValue == 0)
				goSound.Play();

            if (OnValueChanged != null)
            {
                OnValueChanged(countDownValue);
            }
        }

        if (countDownValue <= 0)
        {
            return 1002;
        }

        return base.NextState();
    }

    internal override void OnExit()
    {
    }

    #region Methods

    void ResetCountDown()
    {
        countDownTimer = countDownDuration;
        countDownValue = -1;
    }

	#endregion
}
