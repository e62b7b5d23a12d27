/// <summary>
/// A racer's input: the player's watch or the computer.
/// </summary>
public interface IRaceController
{
	void ActivateInput();
	void DeactivateInput();
}
