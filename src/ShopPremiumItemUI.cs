/*
 * Premium offer entry: Init hides the buy button and switches the title term once the player is
 * premium. Buying is passed to the parent ShopDialog, and drop info opens one dialog that lists
 * three case templates together.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class ShopPremiumItemUI : MonoBehaviour
{
	[SerializeField] Button buttonBuy = null;
    [SerializeField] Localize textTitle = null;

	ShopDialog parent;

	public void Init(ShopDialog parent, bool isPremium)
	{
		this.parent = parent;
		buttonBuy.gameObject.SetActive(!isPremium);
		if (!isPremium)
        {
            textTitle.SetTerm("Shop.Premium.Title");
        }
        else
        {
            textTitle.SetTerm("Shop.Premium.TitleDone");
        }
	}

	public void OnBuyPressed()
	{
		parent.OnBuyPremiumPressed();
	}

	public void OnDropInfoPressed()
	{
        SceneManager.Instance.GetActiveSceneDialogManager().ShowCaseDetailMultiple(new CaseTemplate[] { DatabaseManager.Instance.GetCase(5005), DatabaseManager.Instance.GetCase(5001), DatabaseManager.Instance.GetCase(7003)}, false, false);
	}
}
