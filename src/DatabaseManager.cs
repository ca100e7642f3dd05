/*
 * Singleton cache for game data loaded on demand from Resources and for sprites loaded from three
 * AssetBundles. Most getters check their dictionary first. On a miss they load by a path built
 * from the id or name, store the result (null included) and return it. Case templates are
 * bulk-loaded once by LoadCases, which also builds a list sorted by unlLevel that the random-case
 * and level queries filter. OnAwake must create the dictionaries before any getter runs, and each
 * bundle field must be assigned before a sprite is requested from it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/** Загрузка из ресурсов и больших контейнеров */
public class DatabaseManager : Singleton<DatabaseManager> 
{
    protected override bool IsDontDestroyOnLoad
    {
        get
        {
            return true;
        }
    }
    [HideInInspector]
    public AssetBundle caseAssets;
    [HideInInspector]
    public AssetBundle weaponAsset;
    [HideInInspector]
    public AssetBundle stickerAsset;
    /// <summary>
    /// Keyed by each CaseTemplate's id field after the bulk load, plus any ids fetched one by one
    /// through GetCase that the bulk load did not supply.
    /// </summary>
    private Dictionary<int, CaseTemplate> caseTemplates;
    private Dictionary<int, WeaponTemplate> weaponTemplates;
    private Dictionary<int, StickerTemplate> stickerTemplates;
    /// <summary>
    /// Built once by LoadCases; ids that GetCase adds later are not inserted here.
    /// </summary>
    private List<CaseTemplate> casesSortedByUnlLevel;
    /// <summary>
    /// Sprite caches are keyed by the asset name passed to the getter, and they keep null results
    /// as well as found sprites.
    /// </summary>
    private Dictionary<string, Sprite> spritesWeapon;
    private Dictionary<string, Sprite> spritesCases;
    private Dictionary<string, Sprite> spritesStickers;
    private Dictionary<int, WeaponList> weaponLists;
    /// <summary>
    /// Stays empty until the first GetPinTemplates call fills it.
    /// </summary>
    private List<PinTemplate> pinTemplates;
    /// <summary>
    /// Stays null until the first GetWeaponRareSprite call loads it.
    /// </summary>
    private Sprite sprRareItem;

    /// <summary>
    /// Every getter dereferences these collections, so no getter may be called before OnAwake has
    /// run.
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
        caseTemplates = new Dictionary<int, CaseTemplate>();
        weaponTemplates = new Dictionary<int, WeaponTemplate>();
        stickerTemplates = new Dictionary<int, StickerTemplate>();
        weaponLists = new Dictionary<int, WeaponList>();
        pinTemplates = new List<PinTemplate>();
        spritesWeapon = new Dictionary<string, Sprite>();
        spritesCases = new Dictionary<string, Sprite>();
        spritesStickers = new Dictionary<string , Sprite>();
        sprRareItem = null;
    }
    /// <summary>
    /// On first request for an id, loads the Resources path Lists/&lt;id&gt; and caches it; a
    /// failed load is cached as null, so the same id is not loaded again.
    /// </summary>
    public WeaponList GetWeaponList(int id)
    {
        WeaponList file = null;
        if (!weaponLists.TryGetValue(id, out file))
        {
            weaponLists.Add(id, Resources.Load<WeaponList>("Lists/" + id));
            return weaponLists[id];
        }
        return file;
    }
    public List<PinTemplate> GetPinTemplates(int rarity)
    {
        // The 22 assets Pins/1 through Pins/22 are loaded on the first call only, because the list
        // is filled only while it is empty.
        if (pinTemplates.Count == 0)
        {
            for (int i = 1; i <= 22; i++)
            {
                pinTemplates.Add(Resources.Load<PinTemplate>("Pins/" + i));
            }
        }
        // Each call builds a new list of the pins whose rarity equals the argument, in load order,
        // or returns an empty list if none match.
        List<PinTemplate> pins = new List<PinTemplate>();
        for (int i = 0; i < pinTemplates.Count; i++)
        {
            if (pinTemplates[i].rarity == rarity)
            {
                pins.Add(pinTemplates[i]);
            }
        }
        return pins;
    }
    public Sprite GetWeaponSprite(string name)
    {
        Sprite sprite = null;
        if (!spritesWeapon.TryGetValue(name, out sprite))
        {
            Sprite sprWeapon = weaponAsset.LoadAsset<Sprite>("Assets/ImageDatabase/Weapons/" + name + ".png");
            // A missing sprite is reported through LogException instead of being thrown. The null
            // is still cached, so the log appears once per name.
            if (sprWeapon == null)
                Debug.LogException(new System.Exception("GetWeaponSprite is null Assets/ImageDatabase/Weapons/" + name + ".png"));
            spritesWeapon.Add(name, sprWeapon);
            return sprWeapon;
        }
        return sprite;
    }
    public Sprite GetWeaponRareSprite()
    {
        // Unity's null test leaves the field null after a failed load, so each later call tries
        // the load again.
        if (sprRareItem == null)
        {
            sprRareItem = weaponAsset.LoadAsset<Sprite>("Assets/ImageDatabase/Weapons/rare_item.png");
        }
        return sprRareItem;
    }
    public Sprite GetCaseSprite(string name)
    {
        Sprite sprite = null;
        if (!spritesCases.TryGetValue(name, out sprite))
        {            
            Sprite sprCase = caseAssets.LoadAsset<Sprite>("Assets/ImageDatabase/Cases/" + name + ".png");
            if (sprCase == null)
                Debug.LogException(new System.Exception("GetCaseSprite is null Assets/ImageDatabase/Cases/" + name + ".png"));
            spritesCases.Add(name, sprCase);
            return sprCase;
        }
        return sprite;
    }
    public Sprite GetStickerSprite(string name)
    {
        Sprite sprite = null;
        if (!spritesStickers.TryGetValue(name, out sprite))
        {
            Sprite sprSticker = stickerAsset.LoadAsset<Sprite>("Assets/ImageDatabase/Stickers/" + name + ".png");
            spritesStickers.Add(name, sprSticker);
            return sprSticker;
        }
        return sprite;
    }
    public CaseTemplate GetCase(int id)
    {
        // The first GetCase call bulk-loads every case, so the sorted list exists before
        // caseTemplates gets any entry.
        if (caseTemplates.Count == 0)
        {
            LoadCases();
        }
        CaseTemplate file = null;
        if (!caseTemplates.TryGetValue(id, out file))
        {
            // An id the bulk load did not supply is loaded by path and cached, but it is not added
            // to casesSortedByUnlLevel.
            CaseTemplate template = Resources.Load<CaseTemplate>("Cases/" + id);
            caseTemplates.Add(id, template);
            return template;
        }
        return file;        
    }
    /// <summary>
    /// Weapons and stickers are not bulk-loaded: each id is loaded from its folder on first use,
    /// and the result, null included, is kept.
    /// </summary>
    public WeaponTemplate GetWeapon(int id)
    {
        WeaponTemplate file = null;
        if (!weaponTemplates.TryGetValue(id, out file))
        {
            WeaponTemplate template = Resources.Load<WeaponTemplate>("Weapons/" + id);
            weaponTemplates.Add(id, template);
            return template;
        }
        return file;
    }
    public StickerTemplate GetSticker(int id)
    {
        StickerTemplate file = null;
        if (!stickerTemplates.TryGetValue(id, out file))
        {
            StickerTemplate template = Resources.Load<StickerTemplate>("Stickers/" + id);
            stickerTemplates.Add(id, template);
            return template;
        }
        return file;
    }
    private void LoadCases()
    {        
        if (caseTemplates.Count == 0)
        {
            // Keys come from each asset's id field, not its file name; two assets with the same id
            // make Add throw.
            CaseTemplate[] cases = Resources.LoadAll<CaseTemplate>("Cases");
            for (int i = 0; i < cases.Length; i++)
            {
                caseTemplates.Add(cases[i].id, cases[i]);
            }

            // Every path that fills caseTemplates runs LoadCases first, so this list is set before
            // GetRandomCase, GetCasesAtUnlockLevel or GetCasesSortedByUnlLevel read it.
            casesSortedByUnlLevel = caseTemplates.Values.ToList();
            // Sorts by ascending unlLevel. List.Sort is not stable, so cases with equal unlLevel
            // have no guaranteed order.
            casesSortedByUnlLevel.Sort(delegate (CaseTemplate p1, CaseTemplate p2) { return p1.unlLevel.CompareTo(p2.unlLevel); });         
        }
    }
    public CaseTemplate GetRandomCase(float minPrice, float maxPrice)
    {
        if (caseTemplates.Count == 0)
        {
            LoadCases();
        }
        List<CaseTemplate> cases = new List<CaseTemplate>();
        for (int i = 0; i < casesSortedByUnlLevel.Count; i++)
        {
            // Only the first price entry is compared, with both bounds inclusive, and PatternCase
            // and ValueCase are never chosen. For example, with min 1 and max 5 a case whose price
            // starts at 2.5 matches and one starting at 0.9 does not.
            if (casesSortedByUnlLevel[i].price[0] >= minPrice && casesSortedByUnlLevel[i].price[0] <= maxPrice 
                && casesSortedByUnlLevel[i].caseType != CaseType.PatternCase
                && casesSortedByUnlLevel[i].caseType != CaseType.ValueCase)
            {
                cases.Add(casesSortedByUnlLevel[i]);
            }
        }        
        // If nothing matches, cases is empty and indexing it throws. Random.Range with ints excludes
        // the maximum, so this returns 0..Count-1.
        return cases[Random.Range(0, cases.Count)];
    }
    public List<CaseTemplate> GetCasesAtUnlockLevel(int level)
    {
        if (caseTemplates.Count == 0)
        {
            LoadCases();
        }
        List<CaseTemplate> cases = new List<CaseTemplate>();
        for (int i = 0; i < casesSortedByUnlLevel.Count; i++)
        {
            // Requires an exact unlLevel match and applies the same type exclusions. Each call
            // returns a new list, which is empty when nothing matches.
            if (casesSortedByUnlLevel[i].unlLevel == level     
                && casesSortedByUnlLevel[i].caseType != CaseType.PatternCase
                && casesSortedByUnlLevel[i].caseType != CaseType.ValueCase)
            {
                cases.Add(casesSortedByUnlLevel[i]);
            }
        }
        return cases;
    }
    /// <summary>
    /// Samples ids 7..896 until a template has any price in [minPrice, maxPrice]. If no template
    /// matches, null is returned once every id has been drawn.
    /// </summary>
    public WeaponTemplate GetRandomWeaponTemplate(float minPrice, float maxPrice)
    {
        bool found = false;
        HashSet<int> drawn = new HashSet<int>();
        // Ids are drawn with replacement, so a repeated id runs the check again without raising
        // drawn.Count. The number of iterations is therefore random and usually well above 890.
        while (!found && drawn.Count < 890)
        {
            int id = Random.Range(7, 897);
            drawn.Add(id);
            if (!weaponTemplates.ContainsKey(id))
            {
                // Templates that fail to load are not cached, so a missing id that is drawn again
                // is loaded again; continue skips the price check for it.
                WeaponTemplate template = Resources.Load<WeaponTemplate>("Weapons/" + id);
                if (template != null)
                {
                    weaponTemplates.Add(id, template);
                }
                else
                {
                    continue;
                }
            }
            for (int i = 0; i < weaponTemplates[id].prices.Length; i++)
            {
                // Any one price entry in the inclusive range qualifies; for example, range 10..20
                // matches prices {5, 12, 40} through the 12.
                if (weaponTemplates[id].prices[i] >= minPrice && weaponTemplates[id].prices[i] <= maxPrice)
                {
                    found = true;
                    return weaponTemplates[id];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// The statrak flag is checked first, then souvenir. A template that lacks the requested
    /// variant is skipped and another id is drawn. If both flags are set, either variant can match.
    /// If no template matches, null is returned once every id has been drawn.
    /// </summary>
    public WeaponTemplate GetRandomWeaponTemplate(bool statrak, bool souvenir,  float minPrice, float maxPrice)
    {
        bool found = false;
        HashSet<int> drawn = new HashSet<int>();
        while (!found && drawn.Count < 890)
        {
            int id = Random.Range(7, 897);
            drawn.Add(id);
            if (!weaponTemplates.ContainsKey(id))
            {
                WeaponTemplate template = Resources.Load<WeaponTemplate>("Weapons/" + id);
                if (template != null)
                {
                    weaponTemplates.Add(id, template);
                }
                else
                {
                    continue;
                }
            }
            // When statrak is requested and the template's statrak flag is set, only pricesStatrak
            // is checked. If none of those prices is in range, the souvenir branch is not tried
            // even when souvenir is also requested, and a new id is drawn.
            if (statrak && weaponTemplates[id].statrak)
            {
                for (int i = 0; i < weaponTemplates[id].pricesStatrak.Length; i++)
                {
                    if (weaponTemplates[id].pricesStatrak[i] >= minPrice && weaponTemplates[id].pricesStatrak[i] <= maxPrice)
                    {
                        found = true;
                        return weaponTemplates[id];
                    }
                }
            }
            else if (souvenir && weaponTemplates[id].souvenier)
            {
                for (int i = 0; i < weaponTemplates[id].pricesSouvenier.Length; i++)
                {
                    if (weaponTemplates[id].pricesSouvenier[i] >= minPrice && weaponTemplates[id].pricesSouvenier[i] <= maxPrice)
                    {
                        found = true;
                        return weaponTemplates[id];
                    }
                }
            }
            else if(!statrak && !souvenir)
            {
                for (int i = 0; i < weaponTemplates[id].prices.Length; i++)
                {
                    if (weaponTemplates[id].prices[i] >= minPrice && weaponTemplates[id].prices[i] <= maxPrice)
                    {
                        found = true;
                        return weaponTemplates[id];
                    }
                }
            }
        }
        return null;
    }
    public List<CaseTemplate> GetCasesSortedByUnlLevel()
    {
        if (caseTemplates.Count == 0)
        {
            LoadCases();
        }

        // Returns the cached list itself, so sorting or editing it changes what the random and
        // level queries see.
        return casesSortedByUnlLevel;
    }
}
