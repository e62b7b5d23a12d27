/*
 * Singleton that builds its three shared services, a music player, a profile holder and a scene
 * holder, when its instance is constructed. Update forwards to the music player's Update and does
 * nothing while that field is null.
 */
using UnityEngine;

namespace Core
{
    class GameServices : Singleton<GameServices>
    {
        public OptionDataList musicPlayer;
        public GameProfileHolder profileService;
        public AppContextHolder SceneService;
        public GameServices()
        {
            CreateServices();
        }
        private void CreateServices()
        {
            musicPlayer = new OptionDataList();
            profileService = new GameProfileHolder();
            SceneService = new AppContextHolder();
        }
        internal void Update()
        {
            if (musicPlayer == null)
            {
                return;
            }
            musicPlayer.Update();
        }
    }
}
