/*
 * Race game mode for the pool game. It adds a dive sound when play begins and forwards activity
 * values to the pool UI's speed indicator, which requires uiManager to be a PoolUIManager.
 */
using UnityEngine;
using Core;

class PoolGameMode : ARaceGame
{
	internal override int ModeId { 	get { return 2768; }	}

	internal override void OnEnter()
	{
		base.OnEnter();
	}

	override protected void Update()
	{
		base.Update();
	}

	internal override void OnExit()
	{
		base.OnExit();
	}

	public override void OnPlayStateEnter ()
	{
		base.OnPlayStateEnter ();
		Singleton<GameServices>.Instance.musicPlayer.PlaySound("SFX_Dive");
	}


	// Signals
	internal void UpdateActivityMeter(float activity)
	{
		((PoolUIManager)uiManager).SetSpeedIndicator(activity);
	}
}
