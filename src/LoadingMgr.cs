/*
 * Swaps to a loading-screen scene and from there loads a requested level asynchronously. LoadLevel
 * stores the target in static fields; Start then begins the async load and resets the shared Ready
 * and LoadingInProgress flags. Update marks loading finished once the level is loaded,
 * BKMonoBehaviour reports ready and a minimum time has passed, then destroys this object shortly
 * after.
 */
using System.Collections;
using UnityEngine;

public class LoadingMgr : MonoBehaviour
{
    protected const float LoadingMinimumDuration = 0.1f;
    protected static string context;
    protected static bool Ready = false;                            // The loading is ready
    protected static bool LoadingInProgress = false;                // The loading is in progress
    protected static string LevelToLoad = null;

    public static bool IsReady { get { return Ready; } private set {} }
    public static bool IsLoadingInProgress { get { return LoadingInProgress; } private set {} }

    protected float ElapsedTime;
    protected float EndTime;
    protected bool ShortcutLoadingScreen;
    protected AsyncOperation LevelLoadOperation;

    protected virtual void Awake()
    {
        // Keeps this object alive when the target level replaces the loading screen, so Update can
        // still finish.
        DontDestroyOnLoad(this);

        ShortcutLoadingScreen = false;
        DebugMgr.Instance.NullSafe((DebugMgr d) =>
        {
            ShortcutLoadingScreen = d.IsLoadingScreenShortcut();
        });
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }

    protected virtual void Start()
    {
        LoadingInProgress = true;
        Ready = false;
        ElapsedTime = 0.0f;
        // A very low start keeps the destroy check in Update false until loading completes and
        // EndTime is set.
        EndTime = float.MinValue;
        LevelLoadOperation = null;

        StartCoroutine(StartLoading());
    }

    IEnumerator StartLoading()
    {
        LevelLoadOperation = Application.LoadLevelAsync(LevelToLoad);
        yield return LevelLoadOperation;
    }

    protected virtual void Update()
    {
        if (LoadingInProgress)
        {
            ElapsedTime += Time.deltaTime;

            if (LevelLoadOperation != null)
            {
                if (Application.isLoadingLevel == false && BKMonoBehaviour.IsReady)
                {
                    // A debug shortcut skips the 0.1 second minimum display time.
                    if (ShortcutLoadingScreen || (ElapsedTime >= LoadingMinimumDuration))
                    {
                        EndTime = ElapsedTime;
                        LoadingInProgress = false;
                        Ready = true;
                    }
                }
            }
        }
        else
        {
            EndTime += Time.deltaTime;
        }

        // Example: finishing at 0.15 seconds sets EndTime to 0.15, so the object is destroyed once
        // EndTime passes 0.35.
        if (EndTime > (ElapsedTime + 0.2))
        {
            DestroyObject(this.gameObject);
        }
    }

    static public void LoadLevel(string _LevelToLoad, string a_context)
    {
        LevelToLoad = _LevelToLoad;

        // With no context given, the level name serves as context.
        if (string.IsNullOrEmpty(a_context))
        {
            context = _LevelToLoad;
        }
        else
        {
            context = a_context;
        }
        Application.LoadLevel("LoadingScreen");
    }
}
