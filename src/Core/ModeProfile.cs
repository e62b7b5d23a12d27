/*
 * Per-mode player data: the selected gender, which defaults to male, a face record for each
 * gender, and the best score record.
 */
namespace Core
{
    internal class ModeProfile
    {
        internal EGender Gender;
        internal FaceRecord MaleFace;
        internal FaceRecord FemaleFace;
        internal ScoreRecord Scores;

        internal ModeProfile()
        {
            Gender = EGender.Male;
            MaleFace = new FaceRecord();
            FemaleFace = new FaceRecord();
            Scores = new ScoreRecord();
        }
    }
}
