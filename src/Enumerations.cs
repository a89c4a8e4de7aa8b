/// <summary>
/// Declares enumerations with no explicit values, so each member's value is its position counting
/// from zero; for example, ButtonType.Home is 2 and GameState.Playing is 3.
/// </summary>
public enum ButtonType
{
    General,
    MunerisButton,
    Home,
    Play,
    SpriteAnimation,
    Setting,
    Leaderboard,
    VideoAd,
    CollectionList,
    Achievement,
    LuckyDraw,
    SlidePanel,
    BonusEvent,
}

public enum CoinLoc
{
    /// <summary>
    /// Any is 0, so a CoinLoc that is never assigned reads as Any.
    /// </summary>
    Any,
    Front,
    Back
}

public enum CoinState
{
    Idle,
    Displaying,
    OnDisable
}

public enum CollectionType
{
    /// <summary>
    /// Character is the only member, so default(CollectionType) is Character.
    /// </summary>
    Character,
}

public enum GameState
{
    Home,
    Setting,
    CountDown,
    Playing,
    Pause,
    OnGameEnd,
    GameEnded,
    Collection,
    RaffleCat,
    RaffleGreetings,
    BonusEvent,
    PrivacyPolicy,
    MoreApps,
    CustomerSupport,
    RateUs,
}

public enum LeaderboardItem
{
    TotalCoins,
    WavesPerGame
}

public enum PlayMode
{
    ScoreChallenge,
    TimeChallenge,
}
