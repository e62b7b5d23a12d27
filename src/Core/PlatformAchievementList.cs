/*
 * Singleton holding an array of social platform achievement entries.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Core
{
    class PlatformAchievementList : Singleton<PlatformAchievementList>
    {
        IAchievement[] achievements;
    }
}
