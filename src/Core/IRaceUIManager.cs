/*
 * Updates a race's screen: timer, result with rank and high score, countdown, ranking, activity
 * warning.
 */
namespace Core
{
    interface IRaceUIManager
    {
        void UpdateTimer(float time);
        void UpdateResult(float newTime, int rank, bool isNewHighScore);
        void UpdateCountdown(int value);
        void UpdateRanking(int ranking);
        void EnableActivityWarning(bool state);
    }
}
