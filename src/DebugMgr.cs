/// <summary>
/// Debug switches of the application, all off in a release build.
/// </summary>
public class DebugMgr
{
	private static DebugMgr instance;

	public bool FullscreenPreview = false;
	public bool LoadingScreenShortcut = false;

	public static DebugMgr Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DebugMgr();
			}
			return instance;
		}
	}

	public bool IsFullscreenPreviewDisplayed()
	{
		return FullscreenPreview;
	}

	public bool IsLoadingScreenShortcut()
	{
		return LoadingScreenShortcut;
	}
}
