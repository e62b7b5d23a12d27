namespace Core
{
    /// <summary>
    /// Marks a race game mode whose race states report their entries and exits to it.
    /// </summary>
    interface IRaceStateManager
    {
    }
}
