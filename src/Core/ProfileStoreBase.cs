using System.Xml.Serialization;
using UnityEngine;

namespace Core
{
    abstract class ProfileStoreBase
    {
        /// <summary>
        /// Implementations treat index -1 as no current profile.
        /// </summary>
        internal abstract void CreateProfiles(int p0);
        internal abstract void Prepare();
        internal abstract void LoadProfiles();
        internal abstract void SaveCurrentProfile();
        protected abstract void SaveProfile(int p0, bool p1);
        internal abstract string GetCurrentProfileName();
        internal abstract PlayerProfile GetCurrentProfile();
        internal abstract void AddProfile(PlayerProfile p0, int p1);
        internal abstract void DeleteProfile(int p0);
        internal abstract int GetProfileCount();
        internal abstract string GetProfileName(int p0);
    }
}
