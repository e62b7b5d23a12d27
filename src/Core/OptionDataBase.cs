namespace Core
{
    /// <summary>
    /// Base of the data saved in the profile file.
    /// </summary>
    public class OptionDataBase
    {
        public OptionDataBase()
        {
        }
    }
}
