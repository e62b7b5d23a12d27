using System;

namespace Core
{
    internal class ScoreRecord
    {
        internal string SavePath;
        internal string ModeKey;
        internal string RawScore;
        internal string Timestamp;
        internal int Score;

        internal ScoreRecord()
        {
            SavePath = string.Empty;
            ModeKey = string.Empty;
            RawScore = string.Empty;
            Timestamp = string.Empty;
            Score = 0;
        }

        /// <summary>
        /// Captures the owning profile name, the current mode name and a timestamp at creation, so
        /// it must be built while that mode is active.
        /// </summary>
        internal ScoreRecord(string rawScore, int score)
        {
            RawScore = string.Empty + rawScore;
            Score = score;
            SavePath = Singleton<GameServices>.Instance.profileService.GetGameProfile().Name;
            ModeKey = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();
            Timestamp = DateTime.Now.ToString("yyyyMMddHHmmssffff");
        }
    }
}
