/*
 * Lists the achievements; None is its only value.
 */
namespace Core
{
    public enum Achievement
    {
        None
    }
}
