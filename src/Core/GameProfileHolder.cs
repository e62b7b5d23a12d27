/*
 * Profile store that creates a single profile and returns its current profile as a GameProfile.
 */
namespace Core
{
    internal class GameProfileHolder : ProfileStore<GameProfile>
    {
        internal GameProfileHolder()
        {
            CreateProfiles(1);
        }

        internal GameProfile GetGameProfile()
        {
            return (GameProfile)GetCurrentProfile();
        }
    }
}
