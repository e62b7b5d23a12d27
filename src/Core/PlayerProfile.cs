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
    }
}
