/*
 * Relays the FootStep and JumpLanding callbacks, which animation events can call by name, to any
 * subscribed handlers, and skips the call when none are subscribed.
 */
using UnityEngine;

public class RunnerAnimationEvent : MonoBehaviour
{
    public delegate void onFootStep();
    public delegate void onJumpLanding();

    public onFootStep OnFootStep;
    public onJumpLanding OnJumpLanding;

    private void FootStep()
    {
		if (OnFootStep != null)
		{
			OnFootStep();
		}
    }

    private void JumpLanding()
    {
		if (OnJumpLanding != null)
		{
			OnJumpLanding();
		}
    }
}
