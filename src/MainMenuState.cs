/// <summary>
/// Main menu state, id 1000; the inherited NextState keeps it running.
/// </summary>
class MainMenuState : AGameState
{
	internal override int StateId
	{
		get
		{
			return 1000;
		}
	}
}
