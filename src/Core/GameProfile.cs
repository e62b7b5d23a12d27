using System;
using System.Collections.Generic;

using UnityEngine;

namespace Core
{
    internal partial class GameProfile : PlayerProfile
    {
        #region Public Variables
        /// <summary>
        /// Keyed by game mode name. Only non-menu modes other than OtherGameMode get an entry, so
        /// indexing with a menu mode name throws.
        /// </summary>
        internal Dictionary<string, ModeProfile> ModeProfiles;
        #endregion

        public GameProfile()
        {
            ModeProfiles = new Dictionary<string, ModeProfile>();

            foreach (string modeName in GameModes.ModeNames)
            {
                // Menus and the placeholder mode hold no player data
                if (!modeName.Contains("Menu") && !modeName.Contains("menu") && !modeName.Equals("OtherGameMode"))
                {
                    ModeProfiles.Add(modeName, new ModeProfile());
                }
            }
        }

        #region Serialization
        public override void Load(TinyXmlReader reader)
        {
            base.Load(reader);

            string requestedGameMode;

            // Load walks the same keys in the same order as Save. The XML must therefore list the
            // modes in dictionary enumeration order.
            foreach( var pair in ModeProfiles.Keys )
            {
                requestedGameMode = pair;

                bool playerHistoryStart = reader.TestStartElement(requestedGameMode);

                SerializeFaceRecords(reader, requestedGameMode);
                SerializeScoreRecord(reader, requestedGameMode);

                bool playerHistoryEnd = reader.TestEndElement(requestedGameMode);        
            }
        }

        public override void Save(TinyXmlWriter writer)
        {
            base.Save(writer);

            string requestedGameMode;

            foreach( var pair in ModeProfiles.Keys )
            {
                requestedGameMode = pair;

                writer.StartElement(requestedGameMode);

                SerializeFaceRecords(writer, requestedGameMode);
                SerializeScoreRecord(writer, requestedGameMode);

                writer.EndElement(requestedGameMode);
            }
        }
        #endregion
    }
}
