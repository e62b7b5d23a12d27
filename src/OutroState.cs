class OutroState : AGameState
{
	internal override int StateId
	{
		get
		{
			return 1004;
		}
	}

	internal override void OnEnter()
	{
		base.OnEnter();
		if (HudManager)
		{
			HudManager.ShowPanel(HudManager.OutroPanel);
		}
	}

	/// <summary>
	/// The outro leads to the result.
	/// </summary>
	internal override int NextState()
	{
		return 1005;
	}
}
