using SimpleJSON;

/// <summary>
/// One owned inventory entry: the template id, its rarity, the money price and the inventory
/// category (0 to 4) it is kept in. Weapons and stickers extend it.
/// </summary>
public class Item
{
    public int id;
    public int rarity;
    public double price;
    public int category;

    protected Item(int id, double price, int rarity)
    {
        this.id = id;
        this.price = price;
        this.rarity = rarity;
        category = 0;
    }

    /// <summary>
    /// Reads the fields every item has from a saved entry.
    /// </summary>
    protected Item(JSONNode data)
    {
        id = data["id"].AsInt;
        rarity = data["r"].AsInt;
        price = data["p"].AsDouble;
        category = data["c"].AsInt;
    }

    public virtual JSONNode Save()
    {
        JSONObject json = new JSONObject();
        json.Add("id", id);
        json.Add("r", rarity);
        json.Add("p", price);
        json.Add("c", category);
        return json;
    }

    /// <summary>
    /// Builds the saved entry back as the kind it was saved from: "t" is 1 for a sticker and 0 for
    /// a weapon.
    /// </summary>
    public static Item Load(JSONNode data)
    {
        if (data["t"].AsInt == 1)
        {
            return new StickerItem(data);
        }
        return new WeaponItem(data);
    }
}
