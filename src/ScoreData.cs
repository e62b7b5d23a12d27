/*
 * A score record of owner, game id and score, each kept as a string that defaults to "0" and is
 * read and written under the Owner, GameID and Score keys.
 */
using System.Xml.Serialization;

public class ScoreData : Core.OptionDataBase
{
    internal string owner;
    internal string gameId;
    internal string score;
    public void Load(TinyXmlReader reader)
    {
        ReadFields(reader);
    }
    public void Save(TinyXmlWriter writer)
    {
        WriteFields(writer);
    }
    internal void ReadFields(TinyXmlReader reader)
    {
        reader.Read("Owner", out owner);
        reader.Read("GameID", out gameId);
        // Score stays a string; no numeric parse happens on load.
        reader.Read("Score", out score);
    }
    public ScoreData()
    {
        owner = "0";
        gameId = "0";
        score = "0";
    }
    internal void WriteFields(TinyXmlWriter writer)
    {
        writer.Write("Owner", owner);
        writer.Write("GameID", gameId);
        writer.Write("Score", score);
    }
}
