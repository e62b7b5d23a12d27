namespace Core
{
    /// <summary>
    /// Marks a game mode whose states report their entries and exits to it.
    /// </summary>
    interface IStateManager
    {
    }
}
