/*
 * Lists, grouped by the part of the game that raises them, the event values a publisher passes to
 * ISubscriber.Notify, so a subscriber can tell events apart and know which EventArgs to read.
 */
namespace com.jalnevo.framework
{
    /// <summary>
    /// Every event that passes between publishers and subscribers.
    /// </summary>
    enum GameEvents
    {
        // Launcher
        PlayButtonClicked,
        RewardedVideoButtonClicked,
        RewardedVideoButtonClickedInGame,
        NicknameInputFieldValueChanged,
        RoomNameInputFieldValueChanged,

        // Ads
        AdMobRewardedLoaded,
        AdMobRewardedAdClicked,
        AdMobRewardedAdWatched,

        // Input
        InputChanged,
        InputStoped,
        DirectionChanged,
        DirectionStoped,
        RotationChanged,
        RotationStoped,
        GunFiredStarted,
        GunFiredStoped,
        LightningButtonClick,
        LightningGamepadButtonClick,

        // Player
        CameraFirstSetPosition,
        PlayerBufferedPositionChanged,
        PlayerUnbufferedPositionChanged,
        PlayerDead,
        /// <summary>
        /// Zombie.DieRPC raises this on every client, with a Vector3EventArg holding the death
        /// position, to the subscribers that Zombie.AddSubscriber collected.
        /// </summary>
        PlayerDeadForSplash,
        LocalPlayerDead,
        RankChanged,
        SpendedSkillPoint,

        // Items
        BatteryGathered,
        SkillItemGathered,

        // Skills
        SkillChanged_PlayerSpeed,
        SkillChanged_LigthningRange,
        SkillChanged_LigthningDamage,
        SkillChanged_BulletSpeed,
        SkillChanged_BulletReload,
        SkillChanged_BulletDamage,
        SkillChanged_HealthRegen,
        SkillChanged_HealthMax
    }
}
