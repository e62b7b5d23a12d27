namespace Core
{
    /// <summary>
    /// Shows the result panel and stays until a button of the panel asks for another state.
    /// </summary>
    public class ResultState : AGameState
    {
        internal override int StateId
        {
            get
            {
                return 1005;
            }
        }

        internal override void OnEnter()
        {
            base.OnEnter();
            if (HudManager)
            {
                HudManager.ShowPanel(HudManager.ResultPanel);
            }
            DisplayResultPanel();
        }

        internal virtual void DisplayResultPanel()
        {
        }
    }
}
