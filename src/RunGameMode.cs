/*
 * Race game mode for the running event: entering the intro regenerates the track through a
 * RunTrackManager on the same object, and normalized runner speed is passed on to the run UI's
 * speed dial.
 */
using UnityEngine;

class RunGameMode : ARaceGame
{
    public override void OnIntroStateEnter()
    {
        base.OnIntroStateEnter();
        GetComponent<RunTrackManager>().Generate();
    }

    override protected void Update()
    {
        base.Update();
    }

    internal override void OnEnter()
    {
        base.OnEnter();
    }

    internal override void OnExit()
    {
        base.OnExit();
    }

    internal void UpdateSpeedIndicator(float normSpeed)
    {
        (uiManager as RunUIManager).SetSpeedIndicatorAngle(normSpeed);
    }

    internal override int ModeId { get { return 2769; } }
}
