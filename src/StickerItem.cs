using SimpleJSON;

/// <summary>
/// An owned sticker; it can be applied to a weapon or sold like any item.
/// </summary>
public class StickerItem : Item
{
    public StickerItem(int id, double price, int rarity) : base(id, price, rarity)
    {
    }

    public StickerItem(JSONNode data) : base(data)
    {
    }

    public override JSONNode Save()
    {
        JSONNode json = base.Save();
        json.Add("t", 1);
        return json;
    }
}
