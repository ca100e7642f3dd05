/// <summary>
/// Item rarities, valued as WeaponTemplate.rarity and StickerTemplate.rarity. Extraordinary (6)
/// holds the knives and gloves that cases show as a hidden rare item.
/// </summary>
public enum WeaponRarity
{
    Consumer,
    Industrial,
    MilSpec,
    Restricted,
    Classified,
    Covert,
    Extraordinary,
    Contraband
}
