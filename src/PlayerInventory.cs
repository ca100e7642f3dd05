using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

/// <summary>
/// The player's skins and stickers, owned cases and the inventory's filter settings. Items are kept
/// in the order they were added and shown through Weapons, which follows the chosen sorting. Cases
/// are counted by id; a negative id is the souvenir version of that case.
/// </summary>
public class PlayerInventory
{
    /// <summary>
    /// The orders Sorting selects by index: price, rarity (then price), newest first.
    /// </summary>
    public enum SortType { Price, Rarity, Date }

    private const int CATEGORY_COUNT = 5;

    /// <summary>
    /// Every item in the order it was added; Weapons holds the same items sorted.
    /// </summary>
    private List<Item> addedItems;
    private List<Item> weapons;
    private Dictionary<int, int> cases;

    /// <summary>
    /// One renameable name per inventory category.
    /// </summary>
    public string[] categoryNames;

    private int sorting;
    /// <summary>
    /// 0 shows everything, 1 StatTrak skins only, 2 souvenir skins only, 3 stickers only.
    /// </summary>
    private int showOnly;
    /// <summary>
    /// Rarities to show; an empty list shows every rarity.
    /// </summary>
    private List<int> rarityFilter;

    public PlayerInventory(JSONNode data)
    {
        addedItems = new List<Item>();
        cases = new Dictionary<int, int>();
        rarityFilter = new List<int>();
        categoryNames = new string[CATEGORY_COUNT];
        for (int i = 0; i < CATEGORY_COUNT; i++)
        {
            categoryNames[i] = "CATEGORY " + (i + 1);
        }
        sorting = 0;
        showOnly = 0;

        if (data != null)
        {
            JSONArray items = data["items"].AsArray;
            for (int i = 0; i < items.Count; i++)
            {
                addedItems.Add(Item.Load(items[i]));
            }
            JSONArray caseList = data["cases"].AsArray;
            for (int i = 0; i < caseList.Count; i++)
            {
                cases.Add(caseList[i]["id"].AsInt, caseList[i]["n"].AsInt);
            }
            JSONArray names = data["cat"].AsArray;
            for (int i = 0; i < names.Count && i < CATEGORY_COUNT; i++)
            {
                categoryNames[i] = names[i];
            }
            sorting = data["sort"].AsInt;
            showOnly = data["show"].AsInt;
            JSONArray rarities = data["rar"].AsArray;
            for (int i = 0; i < rarities.Count; i++)
            {
                rarityFilter.Add(rarities[i].AsInt);
            }
        }

        SortWeapons();
    }

    public JSONNode Save()
    {
        JSONObject json = new JSONObject();
        JSONArray items = new JSONArray();
        for (int i = 0; i < addedItems.Count; i++)
        {
            items.Add(addedItems[i].Save());
        }
        json.Add("items", items);

        JSONArray caseList = new JSONArray();
        foreach (KeyValuePair<int, int> c in cases)
        {
            JSONObject entry = new JSONObject();
            entry.Add("id", c.Key);
            entry.Add("n", c.Value);
            caseList.Add(entry);
        }
        json.Add("cases", caseList);

        JSONArray names = new JSONArray();
        for (int i = 0; i < categoryNames.Length; i++)
        {
            names.Add(categoryNames[i]);
        }
        json.Add("cat", names);
        json.Add("sort", sorting);
        json.Add("show", showOnly);

        JSONArray rarities = new JSONArray();
        for (int i = 0; i < rarityFilter.Count; i++)
        {
            rarities.Add(rarityFilter[i]);
        }
        json.Add("rar", rarities);
        return json;
    }

    /// <summary>
    /// All items, sorted as Sorting says.
    /// </summary>
    public List<Item> Weapons
    {
        get
        {
            return weapons;
        }
    }

    /// <summary>
    /// Index of the SortType used by Weapons; SortWeapons applies a change.
    /// </summary>
    public int Sorting
    {
        get
        {
            return sorting;
        }
        set
        {
            sorting = value;
        }
    }

    public int ShowOnly
    {
        get
        {
            return showOnly;
        }
        set
        {
            showOnly = value;
        }
    }

    public List<int> RarityFilter
    {
        get
        {
            return rarityFilter;
        }
    }

    /// <summary>
    /// Owned cases by id (negative for souvenir cases) with their counts.
    /// </summary>
    public Dictionary<int, int> Cases
    {
        get
        {
            return cases;
        }
    }

    /// <summary>
    /// notification raises the dot on the Inventory menu button.
    /// </summary>
    public void AddWeapon(Item item, bool notification = false)
    {
        addedItems.Add(item);
        SortWeapons();
        if (notification)
        {
            SetNotification();
        }
    }

    public void AddWeapons(IEnumerable<Item> items, bool notification = false)
    {
        foreach (Item item in items)
        {
            addedItems.Add(item);
        }
        SortWeapons();
        if (notification)
        {
            SetNotification();
        }
    }

    /// <summary>
    /// Removals broadcast INV_SKINS so a shown list drops items sold or used up in a dialog.
    /// </summary>
    public void RemoveWeapon(Item item)
    {
        addedItems.Remove(item);
        weapons.Remove(item);
        EventManager.Broadcast(EVENT.INV_SKINS);
    }

    public void RemoveWeapons(IEnumerable<Item> items)
    {
        foreach (Item item in items)
        {
            addedItems.Remove(item);
            weapons.Remove(item);
        }
        EventManager.Broadcast(EVENT.INV_SKINS);
    }

    /// <summary>
    /// Adds count cases of id, or removes them when count is negative; a count that reaches zero
    /// drops the case. Added cases queue the new-case dialog when showDialog is set, and raise the
    /// Inventory dot when notification is set. sell marks cases sold back for money, which the
    /// caller pays; they leave the stock like opened ones.
    /// </summary>
    public void ChangeCaseCount(int id, int count, bool showDialog = true, bool notification = false, bool sell = false)
    {
        int total;
        cases.TryGetValue(id, out total);
        total += count;
        if (total > 0)
        {
            cases[id] = total;
        }
        else
        {
            cases.Remove(id);
        }

        if (count > 0)
        {
            if (showDialog)
            {
                Singleton<SceneManager>.Instance.GetActiveSceneDialogManager().ShowNewCase(id, total, count);
            }
            if (notification)
            {
                SetNotification();
            }
        }
    }

    public List<StickerItem> GetStickers()
    {
        List<StickerItem> stickers = new List<StickerItem>();
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i] is StickerItem)
            {
                stickers.Add((StickerItem)weapons[i]);
            }
        }
        return stickers;
    }

    /// <summary>
    /// Skins worth minPrice to maxPrice with their stickers, StatTrak only or souvenir only when
    /// asked, in the given order.
    /// </summary>
    public List<Item> GetItems(bool statrak, bool souvenir, float minPrice, float maxPrice, SortType sortType)
    {
        List<Item> items = new List<Item>();
        for (int i = 0; i < addedItems.Count; i++)
        {
            WeaponItem weapon = addedItems[i] as WeaponItem;
            if (weapon == null || (statrak && !weapon.statrak) || (souvenir && !weapon.souvenier))
            {
                continue;
            }
            double value = weapon.price + weapon.stickerPrice;
            if (value >= minPrice && value <= maxPrice)
            {
                items.Add(weapon);
            }
        }
        return Sort(items, sortType);
    }

    public List<Item> GetWeaponsByCategory(int category)
    {
        List<Item> items = new List<Item>();
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].category == category)
            {
                items.Add(weapons[i]);
            }
        }
        return items;
    }

    /// <summary>
    /// The items of the list that pass ShowOnly and RarityFilter, in the same order.
    /// </summary>
    public List<Item> ApplyFilter(List<Item> items)
    {
        List<Item> filtered = new List<Item>();
        for (int i = 0; i < items.Count; i++)
        {
            Item item = items[i];
            WeaponItem weapon = item as WeaponItem;
            if (showOnly == 1 && (weapon == null || !weapon.statrak))
            {
                continue;
            }
            if (showOnly == 2 && (weapon == null || !weapon.souvenier))
            {
                continue;
            }
            if (showOnly == 3 && !(item is StickerItem))
            {
                continue;
            }
            if (rarityFilter.Count > 0 && !rarityFilter.Contains(item.rarity))
            {
                continue;
            }
            filtered.Add(item);
        }
        return filtered;
    }

    public void SortWeapons()
    {
        weapons = Sort(addedItems, (SortType)sorting);
    }

    /// <summary>
    /// The first owned item matching a pin slot, or null. A negative wear accepts any wear;
    /// stickers match by id only.
    /// </summary>
    public Item HasWeapon(bool isWeapon, int id, int wear, bool statrak, bool souvenir)
    {
        for (int i = 0; i < addedItems.Count; i++)
        {
            Item item = addedItems[i];
            if (item.id != id)
            {
                continue;
            }
            if (!isWeapon)
            {
                if (item is StickerItem)
                {
                    return item;
                }
                continue;
            }
            WeaponItem weapon = item as WeaponItem;
            if (weapon != null && weapon.statrak == statrak && weapon.souvenier == souvenir
                && (wear < 0 || Util.GetWeaponWearIdx(weapon.floatVal) == wear))
            {
                return weapon;
            }
        }
        return null;
    }

    /// <summary>
    /// Prices count the stickers' value too; the highest come first.
    /// </summary>
    private static List<Item> Sort(List<Item> items, SortType sortType)
    {
        switch (sortType)
        {
            case SortType.Rarity:
                return items.OrderByDescending(item => item.rarity).ThenByDescending(GetValue).ToList();
            case SortType.Date:
                List<Item> newestFirst = new List<Item>(items);
                newestFirst.Reverse();
                return newestFirst;
            default:
                return items.OrderByDescending(GetValue).ToList();
        }
    }

    private static double GetValue(Item item)
    {
        WeaponItem weapon = item as WeaponItem;
        return weapon == null ? item.price : item.price + weapon.stickerPrice;
    }

    /// <summary>
    /// The menu exists only in the Game scene, so elsewhere no dot is raised.
    /// </summary>
    private static void SetNotification()
    {
        if (Singleton<SceneManager>.Instance.ActiveScene == SceneManager.Scene.Game)
        {
            BaseSceneManager<GameSceneManager>.Instance.mainMenu.SetNotification(ScreenManager.ScreenType.Inventory);
        }
    }
}
