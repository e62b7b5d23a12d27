namespace Core
{
    /// <summary>
    /// Reports when the tracked motion leaves its bounds.
    /// </summary>
    static class MotionTracker
    {
        internal enum EOutOfBoundType
        {
            Idle
        }

        internal delegate void OutOfBoundsHandler(EOutOfBoundType type);

        internal static event OutOfBoundsHandler OnOutOfBoundsHandler;
    }
}
