/*
 * A gender with two values: Male and Female.
 */
namespace Core
{
    public enum EGender
    {
        Male,
        Female
    }
}
