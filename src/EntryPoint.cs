/*
 * Persistent boot object. It loads each scene in BootSceneSequence one at a time, then hands over
 * to the scene service to load GameModeToStart. Its Update ticks GameServices every frame.
 */
using System.Collections.Generic;

using UnityEngine;
using Core;

public class EntryPoint : MonoBehaviour
{
    #region Public Variables
    public string GameModeToStart = "MenuGameMode";
    public List<string> BootSceneSequence;
    #endregion

    #region Private Variables
    bool onSceneNotified;
    int bootSceneSequenceIndex = 0;
    #endregion

    #region Monobehaviors
    void Awake()
    {
        // The object must survive the boot scene loads, or the sequence and the per-frame services
        // update would stop.
        DontDestroyOnLoad( this );

        // Initialize the base singletons
        DebugMgr.Instance.NullSafe( m => { } );
        // The Instance call creates the services singleton at startup.
        Singleton<GameServices>.Instance.NullSafe( m => { } );

    }

    // Use this for initialization
    void Start( ) {
        onSceneNotified = true;
        OnNotifyNextBootScene( );
    }
    #endregion

    #region Public Callbacks
    public void OnNotifyNextBootScene()
    {
        // Each call advances one step. With two boot scenes, the first call loads scene 0, the
        // second loads scene 1, and the third loads the starting mode.
        if( bootSceneSequenceIndex >= BootSceneSequence.Count )
        {
            Singleton<GameServices>.Instance.SceneService.LoadGameMode( GameModeToStart );
            return;
        }
        
        bootSceneSequenceIndex++;
        // The index is incremented before loading, so the next call moves on to the following
        // scene.
        Application.LoadLevel( BootSceneSequence[bootSceneSequenceIndex - 1] );
        
    }
    #endregion

    #region Update Functions
    void Update()
    {
        Singleton<GameServices>.Instance.Update( );
    }
    #endregion
}
