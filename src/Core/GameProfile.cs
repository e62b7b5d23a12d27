/*
 * Extends the player profile with one ModeProfile per playable mode and reads and writes them
 * through the XML reader and writer. Save and Load go over the same dictionary keys. For each mode
 * they handle one element holding the selected gender, the male face fields, the female face
 * fields and then the score fields. Face photos are not stored in the XML. Only a flag is written
 * there, and the image is a PNG file whose path is built from the gender and the profile name. The
 * customization page deletes that same file.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

namespace Core
{
    internal partial class GameProfile : PlayerProfile
    {
        #region Public Variables
        /// <summary>
        /// Keyed by scene name from GameModes.ModeNames. Every mode the constructor keeps gets its
        /// own default ModeProfile, so lookups by a sport's name find an entry.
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
        /// <summary>
        /// The base profile fields are read first, matching the order Save writes them in.
        /// </summary>
        public override void Load(TinyXmlReader reader)
        {
            base.Load(reader);

            foreach( string modeName in ModeProfiles.Keys )
            {
                bool playerHistoryStart = reader.TestStartElement(modeName);

                // Faces come before scores inside each mode element, the same order
                // SerializeFaceRecords and SerializeScoreRecord write them.
                SerializeFaceRecords(reader, modeName);
                SerializeScoreRecord(reader, modeName);

                bool playerHistoryEnd = reader.TestEndElement(modeName);        
            }
        }

        public override void Save(TinyXmlWriter writer)
        {
            base.Save(writer);

            foreach( string modeName in ModeProfiles.Keys )
            {
                writer.StartElement(modeName);

                SerializeFaceRecords(writer, modeName);
                SerializeScoreRecord(writer, modeName);

                writer.EndElement(modeName);
            }
        }

        private void SerializeFaceRecords(TinyXmlReader reader, string modeName)
        {
            int genderValue;
            ModeProfile mode = ModeProfiles[modeName];
            // When the gender entry can't be read, the mode keeps its default gender, Male, from
            // the ModeProfile constructor.
            if (reader.Read("SelectedGender", out genderValue))
            {
                mode.Gender = (EGender)genderValue;
            }
            SerializeFaceRecord(reader, mode.MaleFace, EGender.Male);
            SerializeFaceRecord(reader, mode.FemaleFace, EGender.Female);
        }

        private void SerializeFaceRecords(TinyXmlWriter writer, string modeName)
        {
            ModeProfile mode = ModeProfiles[modeName];
            writer.Write("SelectedGender", (int)mode.Gender);
            SerializeFaceRecord(writer, mode.MaleFace, EGender.Male);
            SerializeFaceRecord(writer, mode.FemaleFace, EGender.Female);
        }

        /// <summary>
        /// A photo is kept as a PNG file beside the profile, at the path the customization screen
        /// deletes; without its file the face has no photo.
        /// </summary>
        private void SerializeFaceRecord(TinyXmlReader reader, FaceRecord face, EGender gender)
        {
            bool hasPhoto;
            string key = gender.ToString();
            // The values are read straight into the existing FaceRecord fields.
            reader.Read(key + "Skin", out face.SkinValue);
            reader.Read(key + "Cloth", out face.ClothValue);
            reader.Read(key + "Customized", out face.IsCustomized);
            reader.Read(key + "Photo", out hasPhoto);
            // Both the saved flag and the file are needed. If the file is gone, HasPhoto stays as
            // the record already had it and no texture is loaded.
            if (hasPhoto && File.Exists(GetFacePhotoPath(gender)))
            {
                // The 2x2 size is only a starting size: Texture2D.LoadImage resizes the texture to
                // the PNG's own dimensions.
                Texture2D photo = new Texture2D(2, 2);
                photo.LoadImage(File.ReadAllBytes(GetFacePhotoPath(gender)));
                face.SetFaceImage(photo);
            }
        }

        private void SerializeFaceRecord(TinyXmlWriter writer, FaceRecord face, EGender gender)
        {
            string key = gender.ToString();
            writer.Write(key + "Skin", face.SkinValue);
            writer.Write(key + "Cloth", face.ClothValue);
            writer.Write(key + "Customized", face.IsCustomized);
            writer.Write(key + "Photo", face.HasPhoto);
            if (face.HasPhoto)
            {
                // The PNG is rewritten on every save while the face has a photo, replacing the
                // previous file at the same path.
                File.WriteAllBytes(GetFacePhotoPath(gender), face.PhotoTexture.EncodeToPNG());
            }
        }

        private string GetFacePhotoPath(EGender gender)
        {
            // No separator is inserted, so the path is the data path followed directly by "Male"
            // or "Female" and then the profile name.
            return Application.persistentDataPath + gender.ToString() + Name;
        }

        /// <summary>
        /// Built field by field: the two-value ScoreRecord constructor needs the running services.
        /// </summary>
        private void SerializeScoreRecord(TinyXmlReader reader, string modeName)
        {
            ScoreRecord record = new ScoreRecord();
            // If there is no score entry, the mode keeps its empty default ScoreRecord. The mode
            // selection menu treats an empty RawScore as having no highscore.
            if (!reader.Read("ScoreRaw", out record.RawScore))
            {
                return;
            }
            reader.Read("ScoreRank", out record.Rank);
            reader.Read("ScoreOwner", out record.OwnerName);
            reader.Read("ScoreMode", out record.ModeKey);
            reader.Read("ScoreTime", out record.Timestamp);
            // The freshly read record replaces the mode's previous one.
            ModeProfiles[modeName].Scores = record;
        }

        private void SerializeScoreRecord(TinyXmlWriter writer, string modeName)
        {
            ScoreRecord record = ModeProfiles[modeName].Scores;
            // A mode that was never scored writes empty strings and rank 0, so on load its
            // RawScore is read back as empty.
            writer.Write("ScoreRaw", record.RawScore);
            writer.Write("ScoreRank", record.Rank);
            writer.Write("ScoreOwner", record.OwnerName);
            writer.Write("ScoreMode", record.ModeKey);
            writer.Write("ScoreTime", record.Timestamp);
        }
        #endregion
    }
}
