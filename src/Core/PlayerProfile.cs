/*
 * Holds one player's identity and settings (name, gender, birth date, tutorial, new-player, music
 * and effects flags, a language string and an optional achievement set) and serializes them
 * through the tiny XML reader and writer. Load and Save are virtual so a subclass can append its
 * own data after these fields. Each field is read back under the same key it is written with. The
 * achievement block is read and written only when an AchievementManager is attached, which both
 * parameterized constructors do and the parameterless one does not.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine;

namespace Core
{
    class PlayerProfile : OptionDataBase
    {
        string name;
        EGender gender;
        DateTime birthDate;
        internal string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        internal EGender Gender
        {
            get
            {
                return gender;
            }
            set
            {
                gender = value;
            }
        }
        internal DateTime BirthDate
        {
            get
            {
                return birthDate;
            }
            set
            {
                // Only the date part is kept, with the time of day dropped, so the yyyy-MM-dd text
                // written in WriteFields loses nothing.
                birthDate = value.Date;
            }
        }
        AchievementManager achievements;
        internal AchievementManager Achievements
        {
            get
            {
                return achievements;
            }
            set
            {
                achievements = value;
            }
        }
        bool showTutorial = true;
        internal bool ShowTutorial
        {
            get
            {
                return showTutorial;
            }
            set
            {
                showTutorial = value;
            }
        }
        bool isNewPlayer;
        internal bool IsNewPlayer
        {
            get
            {
                return isNewPlayer;
            }
            set
            {
                isNewPlayer = value;
            }
        }
        bool musicEnabled = true;
        internal bool MusicEnabled
        {
            get
            {
                return musicEnabled;
            }
            set
            {
                musicEnabled = value;
            }
        }
        bool effectsEnabled = true;
        internal bool EffectsEnabled
        {
            get
            {
                return effectsEnabled;
            }
            set
            {
                effectsEnabled = value;
            }
        }
        internal static string EmptyText = string.Empty;
        /// <summary>
        /// GetPlayerId returns this value: empty until StoreLocaleSystemLanguage sets it or a saved
        /// Language key is read.
        /// </summary>
        string language = string.Empty;
        /// <summary>
        /// Profiles made by ProfileStore through new() use this constructor, so they carry no
        /// AchievementManager and their Load and Save skip the achievement keys.
        /// </summary>
        public PlayerProfile()
        {
            name = "Noname";
        }
        /// <summary>
        /// Assigns through the property setters, so the birth date is cut to its date, and attaches
        /// a fresh AchievementManager.
        /// </summary>
        internal PlayerProfile(string profileName, EGender profileGender, DateTime profileBirthDate, float firstValue, float secondValue, bool newPlayer)
        {
            Name = profileName;
            Gender = profileGender;
            BirthDate = profileBirthDate;
            IsNewPlayer = newPlayer;
            achievements = new AchievementManager();
        }
        /// <summary>
        /// Builds the same state as the overload above, including a new AchievementManager.
        /// </summary>
        internal PlayerProfile(string profileName, EGender profileGender, DateTime profileBirthDate, float firstValue, float secondValue, DateTime date, bool newPlayer)
        {
            Name = profileName;
            Gender = profileGender;
            BirthDate = profileBirthDate;
            IsNewPlayer = newPlayer;
            achievements = new AchievementManager();
        }
        public virtual void Load(TinyXmlReader reader)
        {
            ReadFields(reader);
        }
        public virtual void Save(TinyXmlWriter writer)
        {
            WriteFields(writer);
        }
        /// <summary>
        /// The player is known by the language chosen at the first start; empty until then.
        /// </summary>
        internal string GetPlayerId()
        {
            return language;
        }
        /// <summary>
        /// Overwrites the value GetPlayerId returns; WriteFields saves it under the Language key.
        /// </summary>
        internal void StoreLocaleSystemLanguage(string language)
        {
            this.language = language;
        }
        void ReadFields(TinyXmlReader reader)
        {
            int genderValue;
            string birthText;
            reader.Read("Name", out name);
            // Gender is overwritten only when Read reports success; otherwise the current value
            // stays.
            if (reader.Read("Gender", out genderValue))
            {
                gender = (EGender)genderValue;
            }
            // Parsed with the invariant culture to match the invariant yyyy-MM-dd text that
            // WriteFields produces.
            if (reader.Read("BirthDate", out birthText))
            {
                birthDate = DateTime.Parse(birthText, System.Globalization.CultureInfo.InvariantCulture);
            }
            // An out argument must always be assigned by Read, so these fields take whatever value
            // Read yields even when a key is absent, unlike Gender and BirthDate above.
            reader.Read("ShowTutorial", out showTutorial);
            reader.Read("IsNewPlayer", out isNewPlayer);
            reader.Read("MusicEnabled", out musicEnabled);
            reader.Read("EffectsEnabled", out effectsEnabled);
            reader.Read("Language", out language);
            // Achievement keys are read from the same reader after the profile fields; they are
            // skipped when no manager is attached.
            if (achievements != null)
            {
                achievements.Load(reader);
            }
        }
        void WriteFields(TinyXmlWriter writer)
        {
            writer.Write("Name", name);
            writer.Write("Gender", (int)gender);
            // Only the date is written, in invariant yyyy-MM-dd form, so ReadFields can parse it
            // back.
            writer.Write("BirthDate", birthDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            writer.Write("ShowTutorial", showTutorial);
            writer.Write("IsNewPlayer", isNewPlayer);
            writer.Write("MusicEnabled", musicEnabled);
            writer.Write("EffectsEnabled", effectsEnabled);
            writer.Write("Language", language);
            if (achievements != null)
            {
                achievements.Save(writer);
            }
        }
    }
}
