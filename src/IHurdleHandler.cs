/// <summary>
/// Decides what a runner does when it meets a hurdle.
/// </summary>
public interface IHurdleHandler
{
	RunAIHurdleMotor.HurdleEvent OnHurdleCollision();
}
