using I2.Loc;

/// <summary>
/// A part of the game that opens at a rank. notificationType is the menu screen that gets a dot
/// when the rank is reached; the title is shown in the rank dialog's unlock list.
/// </summary>
public class GameFeature
{
    public enum Type
    {
        Category1,
        Category2,
        Category3,
        Category4,
        Category5,
        QuestSlot2,
        QuestSlot3,
        BotActive,
        BotInactive,
        TradeUp,
        Roulette,
        Jackpot,
        Crash,
        SkinJackpot,
        CaseBattle,
    }

    public Type type;
    public int unlockLevel;
    public ScreenManager.ScreenType notificationType;
    private string titleKey;

    public GameFeature(Type type, int unlockLevel, ScreenManager.ScreenType notificationType, string titleKey)
    {
        this.type = type;
        this.unlockLevel = unlockLevel;
        this.notificationType = notificationType;
        this.titleKey = titleKey;
    }

    /// <summary>
    /// The unlock is inclusive: a rank equal to unlockLevel opens the feature.
    /// </summary>
    public bool IsUnlocked()
    {
        return PlayerData.Instance.Rank.Value >= unlockLevel;
    }

    public string GetTitle()
    {
        return LocalizationManager.GetTranslation(titleKey);
    }
}
