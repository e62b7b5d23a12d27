/*
 * Keeps a fixed array of player profiles, each saved as ProfileN.sav under the application's
 * persistent data path, and tracks which slot is current. CreateProfiles must run first: it sizes
 * the array, fills it with default profiles, then loads any existing save files over them. A
 * deleted slot holds null. The name and current-profile getters return null for out-of-range or
 * empty slots, while AddProfile, DeleteProfile and SaveProfile index the array directly. A current
 * index of -1 means no profile is selected.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Core
{
    
    partial class ProfileStore<TProfile> : ProfileStoreBase where TProfile : PlayerProfile, new()
    {
        /// <summary>
        /// Slot count. It stays 1 until CreateProfiles sets it, and it bounds the load loop and the
        /// index checks.
        /// </summary>
        int profileCount=1;
        PlayerProfile[] profiles;
        internal event ProfileChangedHandler ProfileChanged;
        int currentProfileIdx;
        internal int CurrentProfileIdx
        {
            get
            {
                return currentProfileIdx;
            }
            set
            {
                currentProfileIdx = value;
            }
        }
        public ProfileStore()
        {
            // -1 means no selection: AddProfile takes the first slot filled while it is -1, and
            // SaveCurrentProfile does nothing.
            CurrentProfileIdx = -1;
        }
        internal override void CreateProfiles(int count)
        {
            // A zero or negative count leaves the array unallocated and profileCount unchanged.
            if (count <= 0)
            {
                return;
            }
            profileCount = count;
            profiles = new TProfile[count];
            for (int i = 0; i < count; i++)
            {
                profiles[i] = new TProfile();
            }
            LoadProfiles();
            // A single slot is selected at once; with more slots the current index stays as it was
            // until AddProfile or a caller sets it.
            if (count == 1)
            {
                CurrentProfileIdx = 0;
            }
        }
        internal override void Prepare()
        {
        }
        internal override void LoadProfiles()
        {
            for (int i = 0; i < profileCount; i++)
            {
                string fileName = "Profile" + i;
                string path = Application.persistentDataPath + "/" + fileName + ".sav";
                // A missing file leaves the default profile that CreateProfiles put in that slot.
                if (!File.Exists(path))
                {
                    continue;
                }
                // A fresh profile is stored in the slot before loading, and any exception is
                // swallowed, so a failed read leaves that partly loaded profile in place.
                try
                {
                    profiles[i] = new TProfile();
                    profiles[i].Load(new TinyXmlReader(path, false));
                }
                catch (Exception)
                {
                }
            }
        }
        internal override void SaveCurrentProfile()
        {
            if (CurrentProfileIdx >= 0)
            {
                SaveProfile(CurrentProfileIdx, true);
            }
        }
        protected override void SaveProfile(int index, bool flush)
        {
            // An empty slot writes nothing, so no file is created for it.
            if (profiles[index] == null)
            {
                return;
            }
            string fileName = "Profile" + index;
            string path = Application.persistentDataPath + "/" + fileName + ".sav";
            TinyXmlWriter writer = new TinyXmlWriter(path, false);
            profiles[index].Save(writer);
            writer.Close(false);
        }
        internal override string GetCurrentProfileName()
        {
            return GetProfileName(CurrentProfileIdx);
        }
        internal override string GetProfileName(int index)
        {
            // An out-of-range or emptied slot gives null rather than throwing.
            if (index < 0 || index >= profileCount || profiles[index] == null)
            {
                return null;
            }
            return profiles[index].Name;
        }
        internal override PlayerProfile GetCurrentProfile()
        {
            if (CurrentProfileIdx < 0 || CurrentProfileIdx >= profileCount)
            {
                return null;
            }
            return profiles[CurrentProfileIdx];
        }
        internal override void AddProfile(PlayerProfile profile, int index)
        {
            // An occupied slot is never replaced; the call is ignored.
            if (profiles[index] != null)
            {
                return;
            }
            profiles[index] = profile;
            if (CurrentProfileIdx == -1)
            {
                CurrentProfileIdx = index;
            }
        }
        internal override void DeleteProfile(int index)
        {
            if (profiles[index] == null)
            {
                return;
            }
            profiles[index] = null;
            // The save file is removed with the slot, so a later LoadProfiles will not bring it
            // back.
            string path = Application.persistentDataPath + "/Profile" + index + ".sav";
            File.Delete(path);
            if (CurrentProfileIdx != index)
            {
                return;
            }
            // The loop does not stop at a match, so the current index ends on the last occupied
            // slot, e.g. slots 0 and 2 filled gives 2; if none remain, it keeps the deleted index.
            for (int i = 0; i < profileCount; i++)
            {
                if (profiles[i] != null)
                {
                    CurrentProfileIdx = i;
                }
            }
        }
        internal override int GetProfileCount()
        {
            int count = 0;
            // Counts occupied slots, not the allocated size: three slots with one deleted gives 2.
            foreach (PlayerProfile profile in profiles)
            {
                if (profile != null)
                {
                    count++;
                }
            }
            return count;
        }
        internal delegate void ProfileChangedHandler();
    }
}
