/*
 * Shows one ShopItem in the shop list: icon, localized title and description, popular badge, buy
 * button and, for cases and mystery boxes, a drop-info button. Init must be called before the
 * button handlers, because they read the stored item and the owning ShopDialog. Buying is passed
 * back to that dialog, while the info button opens a case detail dialog chosen by purchase key.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;

public class ShopItemUI : MonoBehaviour
{
	[SerializeField] Localize textTitle = null;
	[SerializeField] Localize textDesc = null;
	[SerializeField] Image imgIcon = null;
	[SerializeField] GameObject mostPopularBadge = null;
	[SerializeField] Button buttonBuy = null;
	[SerializeField] GameObject goButtonDrop= null;

	ShopDialog parent;
    ShopItem data;

	/// <summary>
	/// Buy button sizes: the wider one when the button is alone, the narrower one when the
	/// drop-info button shares the row.
	/// </summary>
	static Vector2 buttonBuyBig = new Vector2(234f,51f);
	static Vector2 buttonBuySmall = new Vector2(162f, 51f);

	public string PurchaseKey { get { return data.purchaseKey; } }

	public void Init(ShopItem data, bool isPopularCat, ShopDialog parent)
	{
		this.data = data;
		this.parent = parent;

		imgIcon.sprite = ResourcesManager.Instance.GetShopItemImg(data.imageIdx);

        // Both branches set the scale explicitly, so a reused item never keeps the 0.8 scale of a
        // case; SetNativeSize changes the size, not this scale.
        if (this.data.category == ShopItem.Category.Cases)
        {
			imgIcon.rectTransform.localScale = Vector3.one * 0.8f;
        }
        else
        {
			imgIcon.rectTransform.localScale = Vector3.one;
        }
		imgIcon.SetNativeSize();


		textTitle.SetTerm("ShopItemTitle." + data.textIndex);
		textDesc.SetTerm("ShopItemDesc." + data.textIndex);

        // The badge appears only for a popular item in a list that is not the popular category,
        // for example isPopular true and isPopularCat false.
        mostPopularBadge.gameObject.SetActive(data.isPopular && !isPopularCat);

		// The no-ads product hides its buy button once the player already has no-ads; every other
		// item shows it.
		if (data.purchaseKey == IAPurchaser.PRODUCT_ID_NOADS && PlayerData.Instance.NoAds.Value)
			DisableBuyButton();
		else
			buttonBuy.gameObject.SetActive(true);
		SetInfoText(data.category);
	}

	void SetInfoText(ShopItem.Category category)
	{
		if(category == ShopItem.Category.Cases || category == ShopItem.Category.MysteryBox)
		{
			goButtonDrop.SetActive(true);
			buttonBuy.GetComponent<RectTransform>().sizeDelta = buttonBuySmall;
		}
		else
		{
			goButtonDrop.SetActive(false);
			buttonBuy.GetComponent<RectTransform>().sizeDelta = buttonBuyBig;
		}
	}

	public void DisableBuyButton()
	{
		buttonBuy.gameObject.SetActive(false);
	}

	public void OnBuyPressed()
	{
        parent.OnBuyItemPressed(data);
	}

    public void OnInfoPressed()
    {
        // Purchase keys map to fixed case template ids, and several keys share one template; a key
        // with no match, or an item in the Money category, opens nothing.
        if (data.category == ShopItem.Category.Cases)
        {
            if (data.purchaseKey == IAPurchaser.PRODUCT_ID_CASE_RUBY)
            {
                SceneManager.Instance.GetActiveSceneDialogManager().ShowCaseDetail(DatabaseManager.Instance.GetCase(5001), false, false);
            }
            else if (data.purchaseKey == IAPurchaser.PRODUCT_ID_CASE_SAPHIRE)
            {
                SceneManager.Instance.GetActiveSceneDialogManager().ShowCaseDetail(DatabaseManager.Instance.GetCase(5002), false, false);
            }
            else if (data.purchaseKey == IAPurchaser.PRODUCT_ID_CASE_BLACKPEARL)
            {
                SceneManager.Instance.GetActiveSceneDialogManager().ShowCaseDetail(DatabaseManager.Instance.GetCase(5003), false, false);
            }
            else if (data.purchaseKey == IAPurchaser.PRODUCT_ID_CASE_EMERALD)
            {
                SceneManager.Instance.GetActiveSceneDialogManager().ShowCaseDetail(DatabaseManager.Instance.GetCase(5004), false, false);
            }
            else if (data.purchaseKey == IAPurchaser.PRODUCT_ID_PATTERNCASE1 || data.purchaseKey == IAPurchaser.PRODUCT_ID_PATTERNCASE2 || data.purchaseKey == IAPurchaser.PRODUCT_ID_PATTERNCASE3)
            {
                SceneManager.Instance.GetActiveSceneDialogManager().ShowCaseDetail(DatabaseManager.Instance.GetCase(5005), false, false);
            }
        }
        else if (data.category == ShopItem.Category.MysteryBox)
        {
            if (data.purchaseKey == IAPurchaser.PRODUCT_ID_BOX1 || data.purchaseKey == IAPurchaser.PRODUCT_ID_BOX2)
            {
                SceneManager.Instance.GetActiveSceneDialogManager().ShowCaseDetail(DatabaseManager.Instance.GetCase(7001), false, false);
            }
            else if (data.purchaseKey == IAPurchaser.PRODUCT_ID_BOX3)
            {
                SceneManager.Instance.GetActiveSceneDialogManager().ShowCaseDetail(DatabaseManager.Instance.GetCase(7002), false, false);
            }
            else if (data.purchaseKey == IAPurchaser.PRODUCT_ID_BOX4)
            {
                SceneManager.Instance.GetActiveSceneDialogManager().ShowCaseDetail(DatabaseManager.Instance.GetCase(7003), false, false);
            }
        }
    }
}
