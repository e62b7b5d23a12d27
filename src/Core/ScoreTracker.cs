/*
 * Holds score, best score, score data, game id and profile fields; the constructor sets none.
 */
using System;

namespace Core
{
    class ScoreTracker
    {
        float score;
        float bestScore;
        ScoreData scoreData;
        string gameId;
        internal static event Action<float> ScoreChanged;
        ScoredProfile profile;
        public ScoreTracker(string id)
        {
        }
    }
}
