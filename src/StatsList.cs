/// <summary>
/// Ids of the player statistics kept by PlayerStats and shown as the "Stat.&lt;id&gt;" terms.
/// Callers pass them cast to int, and the stats are saved by these values, so they are fixed. The
/// hundreds group them: 1xx money and the money games, 2xx cases and items, 3xx chips and the casino.
/// </summary>
public enum StatsList
{
    // Money (shown as money) and the money games.
    EVER_HAD_BIGGEST_AMOUNT_OF_MONEY = 100,
    GERERAL_EARNED_TOTAL_MONEY = 101,
    CLICKS_EARNED_TOTAL_MONEY = 102,
    /// <summary>Cases won with the clicker's case bar (ClickerScreen).</summary>
    ClickerCases = 103,
    DEFUSE_EARNED_TOTAL_MONEY = 104,
    DefuseBombs = 105,
    DefuseMaxLevel = 106,
    FLAPPY_EARNED_TOTAL_MONEY = 107,
    FlappyGameCount = 108,
    FlappyBestScore = 109,
    BOT_ACTIVE_TOTAL_EARNED_MONEY = 110,
    BOT_INACTIVE_TOTAL_EARNED_MONEY = 111,
    ConsecutiveQuests = 112,
    /// <summary>Lucky wheel spins, free ones included.</summary>
    VideoLucky = 113,
    VideoSkinQuest = 114,
    /// <summary>Every rewarded video watched to the end.</summary>
    VideoAll = 115,

    // Cases opened and items dropped (CaseOpenDialog).
    /// <summary>Cases with an id below 1000.</summary>
    CasesOpened = 201,
    /// <summary>Other containers (ids from 1000 on).</summary>
    SpecialCasesOpened = 202,
    SouvenirCasesOpened = 203,
    StickerCapsulesOpened = 204,
    KnivesDropped = 205,
    GlovesDropped = 206,
    /// <summary>207-212 are 212 minus the rarity of the drop.</summary>
    CovertDropped = 207,
    ClassifiedDropped = 208,
    RestrictedDropped = 209,
    MilSpecDropped = 210,
    IndustrialDropped = 211,
    ConsumerDropped = 212,
    Tradeups = 213,

    // Chips (shown as chips) and the casino.
    EVER_HAD_BIGGEST_AMOUNT_OF_COINS = 300,
    GENERAL_TOTAL_EARNED_COINS = 301,
    /// <summary>Chips paid for skins bought with chips (BuyWeaponDialogItem).</summary>
    MoneySpentScrap = 302,
    RouletteSpins = 303,
    RouletteWon = 304,
    RouletteLost = 305,
    JackpotPlayed = 306,
    JackpotWon = 307,
    JackpotLost = 308,
    CrashPlayed = 309,
    CrashWon = 310,
    CrashLost = 311,
    /// <summary>Skins jackpot values are the money value of the skins.</summary>
    SkinsJackpotPlayed = 312,
    SkinsJackpotWon = 313,
    SkinsJackpotLost = 314,
    /// <summary>Case battles started (CaseBattleSelect).</summary>
    BattlesPlayed = 318,
    BattleCountWin = 319,
    BattleCountLost = 320,
    /// <summary>Money value of the items won in battles, less what was lost.</summary>
    ItemEarnedInBattle = 321
}
