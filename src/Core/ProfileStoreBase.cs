/*
 * Abstract contract for profile stores: create and load a set of slots, select and save the
 * current one, add and delete by index, and report names and counts. SaveProfile is protected, so
 * outside callers save through SaveCurrentProfile.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace Core
{
    abstract class ProfileStoreBase
    {
        internal abstract void CreateProfiles(int count);
        internal abstract void Prepare();
        internal abstract void LoadProfiles();
        internal abstract void SaveCurrentProfile();
        protected abstract void SaveProfile(int index, bool flush);
        internal abstract string GetCurrentProfileName();
        internal abstract PlayerProfile GetCurrentProfile();
        internal abstract void AddProfile(PlayerProfile profile, int index);
        internal abstract void DeleteProfile(int index);
        internal abstract int GetProfileCount();
        internal abstract string GetProfileName(int index);
    }
}
