/*
 * Shows one required item of a pin set and lets the player spend a matching inventory item to fill
 * it. Init draws either a weapon or a sticker from the database. It marks the button Done when the
 * slot is already filled, or else looks up a matching owned item. OnButtonPressed removes that
 * item from the inventory, records it against the pin and broadcasts PINUSE. Init must run before
 * any press, because the press reads the stored pin id, slot and matched item.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class PinWeaponUI : MonoBehaviour
{
    [SerializeField]
    private Text textButton;

    [SerializeField]
    private GameObject goStatrak;

    [SerializeField]
    private Text textWear;

    [SerializeField]
    private Text textDesc;

    [SerializeField]
    private GameObject goCheck;

    [SerializeField]
    private Image imgImage;

    [SerializeField]
    private Image imgBg;

    [SerializeField]
    private Image imgButton;

    private Item ownedItem;

    private PinItem pinItem;

    private int pinId;

    public void Init(int pinId, PinItem item)
    {
        this.pinId = pinId;
        this.pinItem = item;

        if(item.isWeapon)
        {
            WeaponTemplate wtemplate = DatabaseManager.Instance.GetWeapon(item.id);
            imgBg.sprite = ResourcesManager.Instance.GetRaritySprite(wtemplate.rarity);
            imgButton.sprite = ResourcesManager.Instance.GetRaritySpriteBottom(wtemplate.rarity);

            goStatrak.SetActive(item.statrak);
            textWear.enabled = true;
            // A negative wear means any wear fits and is shown as a translated label rather than a
            // wear name.
            if(item.wear < 0)
            {
                textWear.text = LocalizationManager.GetTranslation("Common.AnyWear");
            }
            else
            {
                textWear.text = Util.GetWeaponWearByIdx(item.wear);
            }

            imgImage.sprite = DatabaseManager.Instance.GetWeaponSprite(wtemplate.image);
            // SetNativeSize sizes the image to the sprite's own pixel dimensions.
            imgImage.SetNativeSize();

            // StatTrak takes precedence if both flags are set, so a StatTrak slot reads "StatTrak
            // | " followed by the weapon type, a line break and the skin name.
            if(item.statrak)
            {
                textDesc.text = "StatTrak | " + ItemTypeString.ToString((ItemType)wtemplate.weaponType) + "\n" + 
                    wtemplate.skinNames[Util.currLangIdx];
            }
            else if(item.souvenir)
            {
                textDesc.text = "Souvenir | " + ItemTypeString.ToString((ItemType)wtemplate.weaponType) + "\n" + 
                    wtemplate.skinNames[Util.currLangIdx];
            }
            else
            {
                textDesc.text = ItemTypeString.ToString((ItemType)wtemplate.weaponType) + "\n" + 
                    wtemplate.skinNames[Util.currLangIdx];
            }

            // A finished slot skips the inventory lookup, leaving ownedItem unset so the button cannot
            // spend another item.
            if(PlayerData.Instance.Pins.HasPinItem(pinId, item.pinItemID))
            {
                goCheck.SetActive(true);
                textButton.text = LocalizationManager.GetTranslation("Common.Done");
            }
            else
            {
                goCheck.SetActive(false);
                // The lookup passes the slot's id, wear and flags, and a null result means no
                // owned item fits, so the button reads Not Owned.
                ownedItem = PlayerData.Instance.Inventory.HasWeapon(item.isWeapon, item.id, item.wear, item.statrak, item.souvenir);
                if(ownedItem != null)
                {
                    textButton.text = LocalizationManager.GetTranslation("Button.UseItem");
                }
                else
                {
                    textButton.text = LocalizationManager.GetTranslation("Common.NotOwned");
                }
            }
        }
        else
        {
            StickerTemplate stemplate = DatabaseManager.Instance.GetSticker(item.id);
            imgBg.sprite = ResourcesManager.Instance.GetRaritySprite(stemplate.rarity);
            imgButton.sprite = ResourcesManager.Instance.GetRaritySpriteBottom(stemplate.rarity);

            goStatrak.SetActive(false);
            // Stickers have no wear or StatTrak, so both markers are hidden.
            textWear.enabled = false;

            imgImage.sprite = DatabaseManager.Instance.GetStickerSprite(stemplate.image);
            imgImage.SetNativeSize();

            textDesc.text = "Sticker" + "\n" + stemplate.names[Util.currLangIdx];

            if(PlayerData.Instance.Pins.HasPinItem(pinId, item.pinItemID))
            {
                goCheck.SetActive(true);
                textButton.text = LocalizationManager.GetTranslation("Common.Done");
            }
            else
            {
                goCheck.SetActive(false);
                // Stickers use the same inventory lookup, with isWeapon false.
                ownedItem = PlayerData.Instance.Inventory.HasWeapon(item.isWeapon, item.id, item.wear, item.statrak, item.souvenir);
                if(ownedItem != null)
                {
                    textButton.text = LocalizationManager.GetTranslation("Button.UseItem");
                }
                else
                {
                    textButton.text = LocalizationManager.GetTranslation("Common.NotOwned");
                }
            }
        }
    }

    public void OnButtonPressed()
    {
        // The pin check is repeated because ownedItem is not cleared after use, so a second press must
        // not consume another item.
        if(ownedItem != null && !PlayerData.Instance.Pins.HasPinItem(pinId, pinItem.pinItemID))
        {
            // The item leaves the inventory and the pin is recorded before the broadcast, so
            // listeners see both changes.
            PlayerData.Instance.Inventory.RemoveWeapon(ownedItem);
            PlayerData.Instance.Pins.AddItemToPin(pinId, pinItem.pinItemID);
            goCheck.SetActive(true);
            textButton.text = LocalizationManager.GetTranslation("Common.Done");
            // Every enabled PinItemUI re-runs its Init on this event and updates its collected
            // count.
            EventManager.Broadcast(EVENT.PINUSE);
        }
    }
}
