using UnityEngine;

namespace Core
{
    class GameServices : Singleton<GameServices>
    {
        public OptionDataList musicPlayer;
        public GameProfileHolder profileService;
        public GameServices()
        {
            ahg();
        }
        internal void Update()
        {
            // Skips the update when no music player is assigned.
            if (musicPlayer == null)
            {
                return;
            }
            musicPlayer.Update();
        }
    }
}
