/// <summary>
/// Intro state, id 1001; entering shows HUDManager's intro panel when one exists.
/// </summary>
class IntroState : AGameState
{
	internal override int StateId
	{
		get
		{
			return 1001;
		}
	}

	internal override void OnEnter()
	{
		base.OnEnter();
		if (HudManager)
		{
			HudManager.ShowPanel(HudManager.IntroPanel);
		}
	}
}
