/*
 * Extends a player profile with a dictionary of score records keyed by string, saved after the
 * base profile fields. Save writes a ScoreCount, then for each entry a numbered ScoreData element
 * holding its key followed by the record's own fields. Load replays the same layout to rebuild the
 * dictionary.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Core
{
    class ScoredProfile : PlayerProfile
    {
        internal Dictionary<string, ScoreData> scores;

        public override void Load(TinyXmlReader reader)
        {
            base.Load(reader);
            ReadScores(reader);
        }
        public override void Save(TinyXmlWriter writer)
        {
            base.Save(writer);
            WriteScores(writer);
        }

        void ReadScores(TinyXmlReader reader)
        {
            int count;
            reader.Read("ScoreCount", out count);
            // Existing entries are cleared first, so the loaded data replaces rather than merges;
            // a repeated key keeps the last record read.
            scores.Clear();
            for (int i = 0; i < count; i++)
            {
                string key;
                ScoreData data = new ScoreData();
                reader.TestStartElement("ScoreData" + i);
                reader.Read("Key", out key);
                data.Load(reader);
                reader.TestEndElement("ScoreData" + i);
                scores[key] = data;
            }
        }
        void WriteScores(TinyXmlWriter writer)
        {
            int i = 0;
            writer.Write("ScoreCount", scores.Count);
            foreach (KeyValuePair<string, ScoreData> pair in scores)
            {
                writer.StartElement("ScoreData" + i);
                writer.Write("Key", pair.Key);
                pair.Value.Save(writer);
                writer.EndElement("ScoreData" + i);
                i++;
            }
        }

        public ScoredProfile()
        {
            scores = new Dictionary<string, ScoreData>();
        }
    }
}
