/*
 * Shop screen with a side menu of categories. The selected index is cast to ShopItem.Category, and
 * that category's items fill a reusable pool of ShopItemUI rows. Purchases go through the scene's
 * IAP with this screen passed as the IShopInterface. Its success callbacks refresh the premium
 * panel or disable the no-ads buy button.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;

public class ShopDialog : BaseScreen,  IShopInterface
{
    [SerializeField] private ShopPremiumItemUI itemPremium;
    [SerializeField] private SideMenuText sideMenu;

    [SerializeField] private RectTransform contentParent;
    [SerializeField] private ShopItemUI itemprefab;
    
    [SerializeField] private GameObject goRestoreButton;

    private List<ShopItemUI> items = new List<ShopItemUI>();
      
    /// <summary>
    /// Selected category, kept between Init calls so that Init reopens the last category viewed.
    /// </summary>
    private int currIdx;

    public override bool OnBackPressed()
    {
        return false;
    }

    protected override void Init()
    {
        goRestoreButton.gameObject.SetActive(false);

        sideMenu.Init(currIdx, -40f, -20, -1);

        InitData(currIdx);

        bool clubMember = Singleton<PlayerData>.Instance.PremiumMember.Value;

        itemPremium.Init(this, clubMember);
    }

    public void OnSideMenuBtnClicked(int index)
    {
        if (index == sideMenu.ActiveIdx)
            return;

        sideMenu.OnButtonClick(index);

        currIdx = index;

        InitData(currIdx);
    }

    public void OnRestoreClicked()
    {
        Singleton<SceneManager>.Instance.IAP.RestorePurchasesOnlyIOS();
    }

    /// <summary>
    /// Grows the pool to the list size, initialises and shows the first list.Count rows and hides
    /// the rest. The index == 0 flag tells each row whether it belongs to the first category.
    /// </summary>
    private void InitData(int index)
    {
        List<ShopItem> list = GamesConfig.GetShopItems((ShopItem.Category)index);

        if(items.Count<list.Count)
        {
            for(int i = items.Count; i<list.Count; i++)
            {
                items.Add(Instantiate(itemprefab, contentParent, false));
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            items[i].gameObject.SetActive(true);
            items[i].Init(list[i], index == 0, this);
        }

        for (int i = list.Count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
    }

    public void OnBuyItemPressed(ShopItem data)
    {
        Singleton<SceneManager>.Instance.IAP.BuyProduct(data.purchaseKey, this);
    }

    public void OnBuyBoxPressed()
    {
        Singleton<SceneManager>.Instance.IAP.BuyProduct(IAPurchaser.PRODUCT_ID_BOX, this);
    }

    public void OnBuyPremiumPressed()
    {
        Singleton<SceneManager>.Instance.IAP.BuyProduct(IAPurchaser.PRODUCT_ID_PREMIUM2, this);
    }

    /// <summary>
    /// Category 0 rows are rebuilt after a premium purchase, but only while that category is
    /// showing.
    /// </summary>
    public void OnPremiumSuccess()
    {
        itemPremium.Init(this, Singleton<PlayerData>.Instance.PremiumMember.Value);

        if (currIdx == 0)
            InitData(currIdx);
    }

    /// <summary>
    /// Only the no-ads product changes rows: visible rows with its purchase key lose their buy
    /// button, and other products leave the list unchanged.
    /// </summary>
    public void OnItemSuccess(string itemID)
    {
        if (itemID == IAPurchaser.PRODUCT_ID_NOADS)
        {
            for (int a = 0; a < items.Count; a++)
            {
                if (items[a].PurchaseKey == itemID && items[a].gameObject.activeSelf )
                {
                    items[a].DisableBuyButton();
                }
            }
        }
    }
}
