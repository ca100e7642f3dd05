/*
 * Lets the player enter a promo code and rejects empty input, offline use and codes already
 * redeemed on this device; any other code goes to FirebaseController for checking. A redeemed code
 * grants either money or a generated weapon, and is then added to a comma-separated, lowercased
 * list kept in ObscuredPrefs. InitSavedCodes rebuilds the in-memory array and the past-codes label
 * from that list, so it runs at Init and again after each redemption. The isChecking flag and the
 * disabled input and button stop a second check from starting while one is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class PromoCodeUI : MonoBehaviour
{
	[SerializeField] InputField input = null;
	[SerializeField] Text textDesc = null;
    [SerializeField] Text textPast = null;
    [SerializeField] Button button = null;

	bool isChecking;

    public const string KEY_PROMO = "prm_cde2";
    /// <summary>
    /// usedCodes is the split form of usedCodesRaw; the two must stay in step, and InitSavedCodes
    /// keeps them that way.
    /// </summary>
    string[] usedCodes;
    string usedCodesRaw;

	public void Init()
	{
		textDesc.text = string.Empty;
        InitSavedCodes();
	}

    void InitSavedCodes()
    {
        usedCodesRaw = ObscuredPrefs.GetString(KEY_PROMO, string.Empty);
        if (usedCodesRaw != string.Empty)
        {
            // For example, a stored value of "abc,xyz" gives two entries, and the label becomes
            // the translated prefix followed by "abc, xyz"; no comma follows the last code.
            usedCodes = usedCodesRaw.Split(',');
            textPast.text = LocalizationManager.GetTranslation("Promo.PastCodes");
            for(int i = 0; i < usedCodes.Length; i++)
            {
                if (i < usedCodes.Length - 1)
                {
                    textPast.text += usedCodes[i] + ", ";
                }
                else
                {
                    textPast.text += usedCodes[i];
                }
            }
        }
        else
        {
            // With nothing stored the array is empty, so the used-code loop in OnOkClicked finds
            // no match; the past-codes label is left unchanged.
            usedCodes = new string[0];
        }
    }

	public void OnOkClicked()
	{
		if (isChecking)
			return;

		if (input.text == string.Empty)
		{
			isChecking = false;
			textDesc.text = LocalizationManager.GetTranslation("Promo.InputEmpty");
			// After the shake the scale is reset to one, so the label does not keep a distorted
			// size when the tween ends.
			textDesc.rectTransform.DOShakeScale(.3f, .5f, 30, 0, true).OnComplete(() =>
			{
				textDesc.rectTransform.localScale = Vector3.one;
			});
			AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
			return;
		}

		if (InternetReachabilityWrapper.Instance.GetState() != InternetReachabilityWrapper.State.Online)
		{
			isChecking = false;
            AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuNegative);
            textDesc.text = LocalizationManager.GetTranslation("Promo.Internet");
			textDesc.rectTransform.DOShakeScale(.3f, .5f, 30, 0, true).OnComplete(() =>
			{
				textDesc.rectTransform.localScale = Vector3.one;
			});
			return;
		}
        
        for (int i = 0; i < usedCodes.Length; i++)
        {
            // Stored codes are lowercase, so the input is lowercased before comparing; a code
            // already in the list stops here without a server call.
            if (input.text.ToLower() == usedCodes[i])
            {
                textDesc.text = LocalizationManager.GetTranslation("Promo.AlreadyUsed");
                textDesc.rectTransform.DOShakeScale(.3f, .5f, 30, 0, true).OnComplete(() =>
                {
                    textDesc.rectTransform.localScale = Vector3.one;
                });
                return;
            }
        }

        AudioManager.Instance.PlaySound(AudioManager.Instance.soundMenuPositive);

        isChecking = true;

		textDesc.text = LocalizationManager.GetTranslation("Promo.Wait");
		// Locking the field keeps input.text unchanged until the callback, which reads it to log
		// and store the code and clears it only at the end.
		input.interactable = false ;
		button.interactable = false ;
		// The raw text, not its lowercased form, is sent for checking.
		FirebaseController.Instance.CheckPromoCode(input.text, (result, value, extras) => {
			switch(result)
			{ 
				case FirebaseController.promoCodeResultState.SuccessMoney:

					textDesc.text = string.Format(LocalizationManager.GetTranslation("Promo.Succ"), Util.GetFormattedMoney(value));
                    SceneManager.Instance.GetActiveSceneDialogManager().ShowInfo(LocalizationManager.GetTranslation("Promo.Claimed"), string.Format(LocalizationManager.GetTranslation("Promo.Message"), Util.GetFormattedMoney(value)), TextAnchor.MiddleCenter);
                    PlayerData.Instance.ChangeMoney((float)value, PlayerData.MoneyTypeEarn.Other);
					Analytics.LogPromoCodeUsed(input.text.ToLower());

                    // The first code is stored without a leading comma and later ones are joined
                    // with one, which matches the Split in InitSavedCodes.
                    if (usedCodesRaw == string.Empty)
                    {
                        usedCodesRaw += input.text.ToLower(); 
                    }
                    else
                    {
                        usedCodesRaw += "," + input.text.ToLower();
                    }
                    ObscuredPrefs.SetString(KEY_PROMO, usedCodesRaw);
                    InitSavedCodes();

                    break;
				case FirebaseController.promoCodeResultState.SuccessWeapon:

					// For a weapon result, value carries the weapon template id, and extras goes
					// to GetRandomFloatByIndex to pick the generated weapon's random value.
					int weaponId = (int)value;
					WeaponTemplate template = DatabaseManager.Instance.GetWeapon(weaponId);
					WeaponItem weapon = WeaponGenerator.Generate(template, false, false, WeaponGenerator.GetRandomFloatByIndex(extras));
					
					PlayerData.Instance.Inventory.AddWeapon(weapon);
					textDesc.text = string.Format(LocalizationManager.GetTranslation("Promo.Succ"), ItemTypeString.ToString((ItemType)template.weaponType) + " |\n" + template.skinNames[Util.currLangIdx]);
					Analytics.LogPromoCodeUsed(input.text.ToLower());

                    if (usedCodesRaw == string.Empty)
                    {
                        usedCodesRaw += input.text.ToLower();
                    }
                    else
                    {
                        usedCodesRaw += "," + input.text.ToLower();
                    }
                    ObscuredPrefs.SetString(KEY_PROMO, usedCodesRaw);
                    InitSavedCodes();
                    break;
				case FirebaseController.promoCodeResultState.Full:
					textDesc.text = LocalizationManager.GetTranslation("Promo.Expired");
					textDesc.rectTransform.DOShakeScale(.3f, .5f, 30, 0, true).OnComplete(() =>
					{
						textDesc.rectTransform.localScale = Vector3.one;
					});
					break;

				case FirebaseController.promoCodeResultState.DoesntExist:
				case FirebaseController.promoCodeResultState.Error:
					textDesc.text = LocalizationManager.GetTranslation("Promo.Invalid");
					textDesc.rectTransform.DOShakeScale(.3f, .5f, 30, 0, true).OnComplete(() =>
					{
						textDesc.rectTransform.localScale = Vector3.one;
					});
					break;
			}

			// Every result, success or failure, ends by releasing the lock and clearing the field,
			// ready for the next code.
			isChecking = false;
			input.interactable = true;
			button.interactable = true;
			input.text = string.Empty;
		});
	}
}
