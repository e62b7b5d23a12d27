/*
 * Play state, id 1002; entering shows the HUD panel, and the inherited NextState keeps it running.
 */
namespace Core
{
    class GamePlayState : AGameState
    {
        internal override int StateId
        {
            get
            {
                return 1002;
            }
        }

        internal override void OnEnter()
        {
            base.OnEnter();
            // Skipped when no HUDManager exists.
            if (HudManager)
            {
                HudManager.ShowPanel(HudManager.HUDPanel);
            }
        }
    }
}
