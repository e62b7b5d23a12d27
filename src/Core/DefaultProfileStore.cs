/*
 * Profile store with one slot, loaded from disk and selected at once.
 */
namespace Core
{
    class DefaultProfileStore : ProfileStore<PlayerProfile>
    {
        public DefaultProfileStore()
        {
            CreateProfiles(1);
        }
    }
}
