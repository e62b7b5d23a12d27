/// <summary>
/// Pause state. On entry it shows the HUD overlay and pause panel and sets timeScale to 0.
/// NextState stays on id 1003 until a button handler fires: the yes button requests the menu mode
/// load and returns -1, and the no button returns 1002. On exit it restores timeScale to 1 and
/// clears the resume flag.
/// </summary>
public class MSPauseState : AGameState
{
    private bool _quitMenu;
    private bool _resumeGame;
    internal override int StateId
    {
        get
        {
            return 1003;
        }
    }
    internal override void OnEnter()
    {
        base.OnEnter();
        IsPausable = true;
        if (HudManager != null)
        {
            HudManager.SetOverlayVisible(true);
            HudManager.ShowPanel(HudManager.PausePanel);
        }
        UnityEngine.Time.timeScale = 0f;
    }
    internal override int NextState()
    {
        if (this._quitMenu)
        {
            this._quitMenu = false;
            Core.Singleton<Core.GameServices>.Instance.SceneService.LoadGameMode("MenuGameMode");
            return -1;
        }
        if (this._resumeGame)
        {
            return 1002;
        }
        return this.StateId;
    }
    internal override void OnExit()
    {
        UnityEngine.Time.timeScale = 1f;
        this._resumeGame = false;
    }

    public void OnPauseYesButtonPressed()
    {
        this._quitMenu = true;
    }

    public void OnPauseNoButtonPressed()
    {
        this._resumeGame = true;
    }
}
