/*
 * Holds a mode's best result: the raw score text, its rank, the player and mode it belongs to, and
 * when it was made. It also formats the result for display. The two-value constructor fills in the
 * owner and mode from the running services and stamps the current local time.
 */
using System;

namespace Core
{
    internal class ScoreRecord
    {
        internal string OwnerName;
        internal string ModeKey;
        /// <summary>
        /// Holds either a completion time in seconds, which GetCompletionTime parses as a float, or
        /// a score that the menu shows as it is.
        /// </summary>
        internal string RawScore;
        internal string Timestamp;
        internal int Rank;

        internal ScoreRecord()
        {
            OwnerName = string.Empty;
            ModeKey = string.Empty;
            RawScore = string.Empty;
            Timestamp = string.Empty;
            Rank = 0;
        }

        internal ScoreRecord(string rawScore, int rank)
        {
            // Concatenating with an empty string turns a null argument into "" instead of leaving
            // RawScore null.
            RawScore = string.Empty + rawScore;
            Rank = rank;
            OwnerName = Singleton<GameServices>.Instance.profileService.GetGameProfile().Name;
            ModeKey = Singleton<GameServices>.Instance.SceneService.GetCurrentModeName();
            // The timestamp runs from year down to ten-thousandths of a second with fixed-width
            // digits, so it is 18 characters long.
            Timestamp = DateTime.Now.ToString("yyyyMMddHHmmssffff");
        }

        /// <summary>
        /// Seconds and hundredths separated by one space, e.g. 42.57 gives "42 57".
        /// </summary>
        internal static string FormatTime(float time)
        {
            // Rounding to whole hundredths happens first. For example, 5.678 gives 568 hundredths,
            // which is "5 68"; 7.999 gives 800, which is "8 00".
            int hundredths = (int)Math.Round(time * 100f);
            return (hundredths / 100) + " " + (hundredths % 100).ToString("00");
        }

        /// <summary>
        /// The stored time, formatted as FormatTime does.
        /// </summary>
        internal string GetCompletionTime()
        {
            // RawScore must be parseable as a float. The menu only calls this for the time-based
            // modes.
            return FormatTime(float.Parse(RawScore));
        }

        /// <summary>
        /// The medal sprite of Rank: 1 gold, 2 silver, 3 bronze, else chocolate.
        /// </summary>
        internal string GetMedalType()
        {
            switch (Rank)
            {
                case 1:
                    return "MotionSport_hud_trophee_or";
                case 2:
                    return "MotionSport_hud_trophee_argent";
                case 3:
                    return "MotionSport_hud_trophee_bronze";
                default:
                    return "MotionSport_hud_trophee_chocolat";
            }
        }
    }
}
