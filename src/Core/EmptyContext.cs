/*
 * Declares an empty class with no members or behavior.
 */
namespace Core
{
    class EmptyContext
    {
    }
}
