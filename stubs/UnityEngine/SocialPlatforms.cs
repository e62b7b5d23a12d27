// Stand-in for the Unity engine (UnityEngine), not the engine: the achievement interface of
// Unity's social API, without any platform behind it.
namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}
}
