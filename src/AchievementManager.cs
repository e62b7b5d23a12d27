using Core;


using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the player's achievement counters and the queue of unlocked achievements waiting to be
/// shown.
/// </summary>
public class AchievementManager : OptionDataBase
{
    private const int MAX_NB_WORLD = 1;

    // Star
    int bronzeStars;
    int silverStars;
    int goldStars;

    // World traveler
    bool[] worldTraveler = new bool[MAX_NB_WORLD];

    // Mellatro technique
    List<int> mellatroTechnique = new List<int>();

    // Score
    float hfiCalories;

    // Dance ability
    int totalDancer;

    // Class
    int bronzeClass;
    int silverClass;
    int goldClass;

    // CHALLENGES
    int nbWeekDays;
    int nbMonthHours;

    // Local unlocked achievement waiting to be proposed to the player.
    List<Achievement> pendingAchievements = new List<Achievement>();

    public AchievementManager()
    {
    }
    
    /// <summary>
    /// Keys must match those written by Save exactly; the read results are not checked, so a
    /// missing key leaves whatever the reader sets.
    /// </summary>
    public void Load(TinyXmlReader reader)
    {
        bool starBronze = reader.Read("iBSD", out bronzeStars);
        bool starSilver = reader.Read("iSSD", out silverStars);
        bool starGold = reader.Read("iGSD", out goldStars);

        int elementsCount = 0;
        bool worldTravel = reader.Read("bWTD", out elementsCount);
        // A count of zero keeps the current array, so a default-sized array survives a load with
        // no world data.
        if(elementsCount!=0)
        {
            WorldTravelerData = new bool[elementsCount];
            for (int i = 0; i < elementsCount; i++)
            { 
                // Each element is stored under the count key plus its index, e.g. "bWTD0",
                // "bWTD1".
                reader.Read("bWTD" + i, out WorldTravelerData[i]);
            }
        }

        elementsCount = 0;
        bool mellatro = reader.Read("LiZT", out elementsCount);
        // Cleared before reading so a second Load does not append to the earlier list.
        MellatroTechnique.Clear();
        if (elementsCount != 0)
        {
            for (int i = 0; i < elementsCount; i++)
            {
                int aux=0;
                bool mellatroElement = reader.Read("LiZT" + i, out aux);
                MellatroTechnique.Add(aux);
            }
        }

        bool calories = reader.Read("iHFICD", out hfiCalories);

        bool danceAbility = reader.Read("iTDD", out totalDancer);

        bool classBronze = reader.Read("iBCD", out bronzeClass);
        bool classSilver = reader.Read("iSCD", out silverClass);
        bool classGold = reader.Read("iGCD", out goldClass);

        bool weekDays = reader.Read("iNWDD", out nbWeekDays);
        bool monthHours = reader.Read("iNMHD", out nbMonthHours);
    }

    /// <summary>
    /// Each array or list is written as a count followed by one indexed entry per element,
    /// mirroring Load.
    /// </summary>
    public void Save(TinyXmlWriter writer)
    {
        writer.Write("iBSD", bronzeStars);
        writer.Write("iSSD", silverStars);
        writer.Write("iGSD", goldStars);

        // A null array is written as count zero, which Load reads back as "keep the default".
        if (WorldTravelerData == null)
        {
            writer.Write("bWTD", 0);
        }
        else
        {
            writer.Write("bWTD", WorldTravelerData.Length);
            for (int i = 0; i < WorldTravelerData.Length; i++)
            {
                writer.Write("bWTD" + i, WorldTravelerData[i]);
            }
        }

        if (MellatroTechnique == null)
        {
            writer.Write("LiZT", 0);
        }
        else
        {
            writer.Write("LiZT", MellatroTechnique.Count);
            for (int i = 0; i < MellatroTechnique.Count; i++)
            {
                writer.Write("LiZT" + i, MellatroTechnique[i]);
            }
        }

        writer.Write("iHFICD", hfiCalories);

        writer.Write("iTDD", totalDancer);

        writer.Write("iBCD", bronzeClass);
        writer.Write("iSCD", silverClass);
        writer.Write("iGCD", goldClass);

        writer.Write("iNWDD", nbWeekDays);
        writer.Write("iNMHD", nbMonthHours);
    }


    /// <summary>
    /// Get or set the number of stars you've got until now.
    /// It is used to count the number of bronze starter.
    /// </summary>
    public int BronzeStarData
    {
        get
        {
            return bronzeStars;
        }
        set
        {
            bronzeStars = value;
        }
    }

    /// <summary>
    /// Get or set the number of star you've got until now.
    /// It is used to count the number of silver stars.
    /// </summary>
    public int SilverStarData
    {
        get
        {
            return silverStars;
        }
        set
        {
            silverStars = value;
        }
    }

    /// <summary>
    /// Get or set the number of stars you've got until now.
    /// It is used to count the number of gold stars.
    /// </summary>
    public int GoldStarData
    {
        get
        {
            return goldStars;
        }
        set
        {
            goldStars = value;
        }
    }

    /// <summary>
    /// The world data.
    /// Every world is indexed.
    /// If the cell is true, it means that the world has been completed at least once.
    /// </summary>
    public bool[] WorldTravelerData
    {
        get
        {
            return worldTraveler;
        }
        set
        {
            worldTraveler = value;
        }
    }

    /// <summary>
    /// Number of KeyMoves acquired by the player.
    /// When you get one, it is add to the list. No removal.
    /// </summary>
    public List<int> MellatroTechnique
    {
        get
        {
            return mellatroTechnique;
        }
        set
        {
            mellatroTechnique = value;
        }
    }

    /// <summary>
    /// The calories value of the player.
    /// </summary>
    public float HFICaloriesData
    {
        get
        {
            return hfiCalories;
        }
        set
        {
            hfiCalories = value;
        }
    }

    /// <summary>
    /// The value of the dance ability's result.
    /// When the result is evolving, it is adjusted with this one.
    /// </summary>
    public int TotalDancerData
    {
        get
        {
            return totalDancer;
        }
        set
        {
            totalDancer = value;
        }
    }

    /// <summary>
    /// Class bronze player data.
    /// </summary>
    public int BronzeClassData
    {
        get
        {
            return bronzeClass;
        }
        set
        {
            bronzeClass = value;
        }
    }

    /// <summary>
    /// Class silver player data.
    /// </summary>
    public int SilverClassData
    {
        get
        {
            return silverClass;
        }
        set
        {
            silverClass = value;
        }
    }

    /// <summary>
    /// Class gold player data.
    /// </summary>
    public int GoldClassData
    {
        get
        {
            return goldClass;
        }
        set
        {
            goldClass = value;
        }
    }

    /// <summary>
    /// Player data, Number of different week day at which the player as danced.
    /// </summary>
    public int NbWeekDaysData
    {
        get
        {
            return nbWeekDays;
        }
        set
        {
            nbWeekDays = value;
        }
    }

    /// <summary>
    /// Player data, Number of different month day at which the player as danced.
    /// </summary>
    public int NbMonthHoursData
    {
        get
        {
            return nbMonthHours;
        }
        set
        {
            nbMonthHours = value;
        }
    }

    /// <summary>
    /// Check if some achievements are unlock and display a small message if needed.
    /// </summary>
    public void CheckAchievements()
    {
    }

    /// <summary>
    /// Unlocked once progression reaches 1; GetProgression returns 0 for every achievement, so this
    /// returns false.
    /// </summary>
    public bool IsAchieved(Achievement achievement)
    {
        return (GetProgression(achievement) >= 1f);
    }

    /// <summary>
    /// Check the value for the achievement.
    /// </summary>
    /// <param name="achievement">The specified achievement.</param>
    /// <returns>The progression on the achievement should be between 0 and 1. If that number is equal or superior to 1, it is considered unlock.</returns>
    public float GetProgression(Achievement achievement)
    {
        switch (achievement)
        {
            default:
                break;
        }
        return 0;
    }


    // Use to compare evolving achievement.
    public bool ProgressiveAchievement(Achievement achievement, ref int CurrentlyAchieved, ref int Goal)
    {
        // Every achievement falls through to default and reports locked.
        bool unlocked = true;
        switch (achievement)
        {
            default:
                unlocked = false;
                break;
        }

        // The progress is clamped to the goal.
        if (CurrentlyAchieved > Goal)
        {
            // Example: 7 achieved with a goal of 5 is returned as 5 through the ref parameter.
            CurrentlyAchieved = Mathf.Min(CurrentlyAchieved, Goal);
        }

        return unlocked;
    }

    private void QueueUnlockedAchievement(Achievement achievement)
    {
        pendingAchievements.Add(achievement);
    }

    /// <summary>
    /// Get The next unlocked achievement to be displayed.
    /// </summary>
    /// <returns>The next unlocked achievement or Achievement.None if there is no achievement left to be displayed.</returns>
    public Achievement GetNextUnlockedAchievement()
    {
        if (pendingAchievements.Count == 0)
        {
            return Achievement.None;
        }

        // First in, first out: achievements are shown in the order they were queued.
        Achievement achievement = pendingAchievements[0];
        pendingAchievements.Remove(achievement);
        return achievement;
    }

    /// <summary>
    /// Check if an achievement unlock screen should be displayed.
    /// </summary>
    /// <returns>True if an achievement is waiting to be displayed.</returns>
    public bool PendingAchievementsToDisplay()
    {
        return (pendingAchievements.Count != 0);
    }
}
