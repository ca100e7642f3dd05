using SimpleJSON;

/// <summary>
/// An owned skin. floatVal is its wear (0..1), phaseIdx indexes the template's phases (-1 for
/// none), stickers holds the applied sticker ids (null for none) and stickerPrice their added
/// value.
/// </summary>
public class WeaponItem : Item
{
    public float floatVal;
    public double stickerPrice;
    public int[] stickers;
    public int phaseIdx;
    public bool statrak;
    public bool souvenier;

    public WeaponItem(int id, int rarity, double price, float floatVal, int phaseIdx, bool statrak, bool souvenier)
        : base(id, price, rarity)
    {
        this.floatVal = floatVal;
        this.phaseIdx = phaseIdx;
        this.statrak = statrak;
        this.souvenier = souvenier;
        stickerPrice = 0;
        stickers = null;
    }

    public WeaponItem(JSONNode data) : base(data)
    {
        floatVal = data["f"].AsFloat;
        stickerPrice = data["sp"].AsDouble;
        phaseIdx = data["ph"].AsInt;
        statrak = data["st"].AsBool;
        souvenier = data["sv"].AsBool;
        stickers = null;
        if (data["sti"] != null)
        {
            JSONArray arr = data["sti"].AsArray;
            stickers = new int[arr.Count];
            for (int i = 0; i < arr.Count; i++)
            {
                stickers[i] = arr[i].AsInt;
            }
        }
    }

    public override JSONNode Save()
    {
        JSONNode json = base.Save();
        json.Add("t", 0);
        json.Add("f", floatVal);
        json.Add("sp", stickerPrice);
        json.Add("ph", phaseIdx);
        json.Add("st", statrak);
        json.Add("sv", souvenier);
        // A weapon without stickers leaves the key out, so it loads back with null.
        if (stickers != null)
        {
            JSONArray arr = new JSONArray();
            for (int i = 0; i < stickers.Length; i++)
            {
                arr.Add(stickers[i]);
            }
            json.Add("sti", arr);
        }
        return json;
    }
}
