using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Core
{
    class ScoredProfile : PlayerProfile
    {
        internal Dictionary<string, ScoreData> scores;

        /// <summary>
        /// Base fields are read first, then the score data, matching the Save order.
        /// </summary>
        public override void Load(TinyXmlReader reader)
        {
            base.Load(reader);
            aff(reader);
        }
        public override void Save(TinyXmlWriter writer)
        {
            base.Save(writer);
            aff(writer);
        }

        public ScoredProfile()
        {
            // Starts with no scores; keys are strings.
            scores = new Dictionary<string, ScoreData>();
        }
    }
}
