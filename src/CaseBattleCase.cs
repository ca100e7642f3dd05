/// <summary>
/// Plain data for one case battle: which case to open, how many rounds (count), its price and
/// rarity.
/// </summary>
public class CaseBattleCase
{
    public int caseId;
    public int count;
    public float price;
    public WeaponRarity rarity;

    public CaseBattleCase(int caseId, int count, float price, WeaponRarity rarity)
    {
        this.caseId = caseId;
        this.count = count;
        this.price = price;
        this.rarity = rarity;
    }
}
