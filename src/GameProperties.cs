/*
 * Holds the game's shared settings: version, PlayerPrefs key, Photon limits, scene names, screen
 * width and starting values for player, zombies and skills.
 */
using ExitGames.Client.Photon;
using UnityEngine;

namespace com.jalnevo.zombieiomadness
{
    static class GameProperties
    {
        #region init
        public const string GameVersion = "0.0.22";
        #endregion init

        #region Launcher
        public static string PlayerNicknamePrefKey = "PlayerNickname";
        #endregion Launcher

        #region Photon
        public const PhotonLogLevel LogLevel = PhotonLogLevel.ErrorsOnly;
        public const byte MaxPlayersPerRoom = 10;
        #endregion Photon

        #region Scene
        public static float InitializeSceneDuration = 0.5f;
        public static string InitializeSceneName = "0_Initialize_Scene";
        public static string LauncherSceneName = "1_Launcher_Scene";
        public static string GameSceneName = "2_Game_Scene";
        public static string SavoirSceneName = "3_Savoir_Scene";
        #endregion Scene

        #region Screen
        /// <summary>
        /// SetResolution fixes this width and derives the height.
        /// </summary>
        public static int ScreenWidth = 1280;
        #endregion Screen

        #region Spawnable Object
        public static float PlayerStartSpeed = 4f;
        /// <summary>
        /// This gives (32, 0, 18).
        /// </summary>
        public static Vector3 Area = new Vector3(16,0,9)*2f;
        public static int BulletPoolSize = 15;
        #endregion Spawnable Object

        #region Skills
        public static float LightningDamageRangeStartValue = 3f;
        public static float HealthZombieStartValue = 50;
        public static float HealthPlayerStartValue = 100;
        public static int ZombieCount = 20;
        public static int LightningPowerStartValue = 100;
        /// <summary>
        /// The game view divides points spent by this to get the player's rank.
        /// </summary>
        public static int SkillTypeCount = 6;
        /// <summary>
        /// This caps upgrades per skill button in the game view.
        /// </summary>
        public static int SkillPointSizePerSkill = 6;
        #endregion Skills
    }
}
