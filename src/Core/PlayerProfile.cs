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
                // Only the calendar day is kept; the time of day is dropped, so two values on the
                // same day compare equal.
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
        string extraText = string.Empty;
        /// <summary>
        /// Parameterless constructor satisfies the new() constraint in ProfileStore; it leaves
        /// achievements null.
        /// </summary>
        public PlayerProfile()
        {
            name = "Noname";
        }
        /// <summary>
        /// firstValue and secondValue are accepted but not stored.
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
        /// Same as the overload above; date, firstValue and secondValue are not stored.
        /// </summary>
        internal PlayerProfile(string profileName, EGender profileGender, DateTime profileBirthDate, float firstValue, float secondValue, DateTime date, bool newPlayer)
        {
            Name = profileName;
            Gender = profileGender;
            BirthDate = profileBirthDate;
            IsNewPlayer = newPlayer;
            achievements = new AchievementManager();
        }
        /// <summary>
        /// Virtual so that derived profiles can read their own fields after the base ones.
        /// </summary>
        public virtual void Load(TinyXmlReader reader)
        {
            aew(reader);
        }
        public virtual void Save(TinyXmlWriter writer)
        {
            aew(writer);
        }
        /// <summary>
        /// The player is known by the language chosen at the first start; empty until then.
        /// </summary>
        internal string GetPlayerId()
        {
            return extraText;
        }
        internal void StoreLocaleSystemLanguage(string language)
        {
            extraText = language;
        }
        void aew(TinyXmlReader reader)
        {
            int genderValue;
            string birthText;
            reader.wl("Name", out name);
            if (reader.wl("Gender", out genderValue))
            {
                gender = (EGender)genderValue;
            }
            if (reader.wl("BirthDate", out birthText))
            {
                birthDate = DateTime.Parse(birthText, System.Globalization.CultureInfo.InvariantCulture);
            }
            reader.wl("ShowTutorial", out showTutorial);
            reader.wl("IsNewPlayer", out isNewPlayer);
            reader.wl("MusicEnabled", out musicEnabled);
            reader.wl("EffectsEnabled", out effectsEnabled);
            reader.wl("Language", out extraText);
            if (achievements != null)
            {
                achievements.Load(reader);
            }
        }
        void aew(TinyXmlWriter writer)
        {
            writer.wq("Name", name);
            writer.wq("Gender", (int)gender);
            writer.wq("BirthDate", birthDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            writer.wq("ShowTutorial", showTutorial);
            writer.wq("IsNewPlayer", isNewPlayer);
            writer.wq("MusicEnabled", musicEnabled);
            writer.wq("EffectsEnabled", effectsEnabled);
            writer.wq("Language", extraText);
            if (achievements != null)
            {
                achievements.Save(writer);
            }
        }
    }
}
