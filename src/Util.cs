using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class ItemTypeString
{
    /// <summary>
    /// Named ToString, so a plain call on an enum value picks the built-in Enum.ToString instead;
    /// callers invoke it statically as ItemTypeString.ToString(value) to get these display names.
    /// </summary>
    public static string ToString(this ItemType itemType)
    {
        switch (itemType)
        {
			case ItemType.P250:  return "P250";
			case ItemType.MP9:  return "MP9";
			case ItemType.SawedOff: return "Sawed-Off";
			case ItemType.MAG7: return "MAG-7";
			case ItemType.Negev: return "Negev";
			case ItemType.Tec9: return "Tec-9";
			case ItemType.M249: return "M249";
			case ItemType.SSG08: return "SSG 08";
			case ItemType.Glock18: return "Glock-18";
			case ItemType.USPS:  return "USP-S";
			case ItemType.AWP: return "AWP";
			case ItemType.G3SG1: return "G3SG1";
			case ItemType.GalilAR: return "Galil AR";
			case ItemType.SG553: return "SG 553";
			case ItemType.AK47: return "AK-47";
			case ItemType.UMP45: return "UMP-45";
			case ItemType.MAC10: return "MAC-10";
			case ItemType.P2000: return "P2000";
			case ItemType.DualBerettas: return "Dual Berettas";
			case ItemType.M4A4: return "M4A4";
			case ItemType.DesertEagle: return "Desert Eagle";
			case ItemType.P90: return "P90";
			case ItemType.Nova: return "Nova";
			case ItemType.M4A1S: return "M4A1-S";
			case ItemType.FiveSeveN: return "Five-SeveN";
			case ItemType.FAMAS: return "FAMAS";
			case ItemType.SCAR20: return "SCAR-20";
			case ItemType.PPBizon: return "PP-Bizon";
			case ItemType.XM1014: return "XM1014";
			case ItemType.AUG: return "AUG";
			case ItemType.MP7: return "MP7";
            // The display name is "CZ75" even though the enum member is CZ75Auto.
            case ItemType.CZ75Auto: return "CZ75"; 
			case ItemType.GutKnife: return "Gut Knife";
			case ItemType.FlipKnife: return "Flip Knife";
			case ItemType.Bayonet: return "Bayonet";
			case ItemType.M9Bayonet: return "M9 Bayonet";
			case ItemType.Karambit: return "Karambit";
			case ItemType.HuntsmanKnife: return "Huntsman";
			case ItemType.ButterflyKnife: return "Butterfly";
			case ItemType.FalchionKnife: return "Falchion";
			case ItemType.ShadowDaggers: return "Shadow";
			case ItemType.R8Revolver: return "R8 Revolver";
			case ItemType.BowieKnife: return "Bowie";
			
            case ItemType.BloodhoundGloves:  return "Bloodhound Gloves";
            case ItemType.DriverGloves:  return "Driver Gloves";
            case ItemType.HandWraps:  return "Hand Wraps";
            case ItemType.MotoGloves:  return "Moto Gloves";
            case ItemType.SpecialistGloves:  return "Specialist Gloves";
            case ItemType.SportGloves:  return "Sport Gloves";
            case ItemType.HydraGloves:  return "Hydra Gloves";

			case ItemType.StilettoKnife: return "Stiletto";
            case ItemType.UrsusKnife: return "Ursus";
            case ItemType.NavajaKnife: return "Navaja";
            case ItemType.TalonKnife: return "Talon";
            case ItemType.MP5SD: return "MP5-SD";
        }

        // Any ItemType without a case here yields an empty name, so a new weapon type needs its
        // own entry.
        return string.Empty;
    }
}

public static class RarityTypeColor
{
	private static Color COLOR_CONSUMER = new Color32(131, 131, 132, 255);
	private static Color COLOR_INDUSTRIAL = new Color32(94, 152, 217, 255);
	private static Color COLOR_MILSPEC = new Color32(75, 105, 255, 255);
	private static Color COLOR_RESTRICTED = new Color32(136, 71, 255, 255);
	private static Color COLOR_CLASSIFIED = new Color32(211, 46, 230, 255);
	private static Color COLOR_COVERT = new Color32(235, 75, 75, 255);
	private static Color COLOR_EXTRAORDINARY = new Color32(210, 177, 5, 255);
	private static Color COLOR_CONTRABAND = new Color32(136, 108, 8, 255);

	/// <summary>
	/// Takes the rarity as an int because templates store it that way; each case casts a
	/// WeaponRarity member for comparison.
	/// </summary>
	public static Color GetColor(int rarity)
	{
		switch (rarity)
		{
			case (int)WeaponRarity.Consumer:
				return COLOR_CONSUMER;
			case (int)WeaponRarity.Industrial:
				return COLOR_INDUSTRIAL;
			case (int)WeaponRarity.MilSpec:
				return COLOR_MILSPEC;
			case (int)WeaponRarity.Restricted:
				return COLOR_RESTRICTED;
			case (int)WeaponRarity.Classified:
				return COLOR_CLASSIFIED;
			case (int)WeaponRarity.Covert:
				return COLOR_COVERT;
			case (int)WeaponRarity.Extraordinary:
				return COLOR_EXTRAORDINARY;
			case (int)WeaponRarity.Contraband:
				return COLOR_CONTRABAND;
		}

		// Values outside the known rarities fall back to white instead of throwing.
		return Color.white;
	}
}

/// <summary>
/// Shared helpers: colours, number formats, wear names, language and the weapon labels that several
/// views draw the same way.
/// </summary>
public static class Util
{
	public static Color COLOR_BUTTON_GREEN = new Color32(117, 186, 36, 255);
	public static Color COLOR_BUTTON_RED = new Color32(221, 59, 59, 255);
	public static Color COLOR_BUTTON_BLUE = new Color32(47, 138, 222, 255);
	public static Color COLOR_TEXT_GREY = new Color32(150, 150, 150, 255);
	public static Color COLOR_TEXT_YELLOW = new Color32(255, 210, 0, 255);
	public static Color COLOR_ORANGE = new Color32(255, 140, 0, 255);

	/// <summary>
	/// Index into the names[] and skinNames[] arrays of the templates; 0 is English.
	/// </summary>
	public static int currLangIdx = 0;

	/// <summary>
	/// Groups thousands with a space, e.g. 1 589 000.
	/// </summary>
	public static NumberFormatInfo NUMERIC_RU = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalSeparator = "." };

	/// <summary>
	/// Upper float bound of each wear: Factory New, Minimal Wear, Field-Tested, Well-Worn,
	/// Battle-Scarred.
	/// </summary>
	private static float[] WEAR_BORDERS = { 0.07f, 0.15f, 0.38f, 0.45f, 1f };
	private static string[] WEAR_SHORT = { "FN", "MW", "FT", "WW", "BS" };
	private static string[] WEAR_FULL = { "Factory New", "Minimal Wear", "Field-Tested", "Well-Worn", "Battle-Scarred" };

	private const string RATE_URL = "market://details?id=YOUR_APP_ID";

	/// <summary>
	/// Money with a dollar sign, two decimals unless another number format is given (the clicker
	/// uses "N4").
	/// </summary>
	public static string GetFormattedMoney(double value, string format = "N2")
	{
		return "$" + value.ToString(format, NUMERIC_RU);
	}

	public static string GetFormattedCoins(int value)
	{
		return value.ToString("N0", NUMERIC_RU);
	}

	/// <summary>
	/// Colours the label and gives the button the base sprite of the same colour (green, red or
	/// blue); any other colour keeps the current sprite.
	/// </summary>
	public static void SetButtonColor(Color color, Text text, Image img)
	{
		text.color = color;
		if (color == COLOR_BUTTON_GREEN)
		{
			img.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonGreen();
		}
		else if (color == COLOR_BUTTON_RED)
		{
			img.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonRed();
		}
		else if (color == COLOR_BUTTON_BLUE)
		{
			img.sprite = Singleton<ResourcesManager>.Instance.GetBaseButtonBlue();
		}
	}

	public static void SetButtonAlpha(float alpha, Text text, Image img)
	{
		text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
		img.color = SetAlpha(img, alpha);
	}

	/// <summary>
	/// Returns the image's colour with the new alpha; the caller assigns it.
	/// </summary>
	public static Color SetAlpha(this Image img, float alpha)
	{
		return new Color(img.color.r, img.color.g, img.color.b, alpha);
	}

	/// <summary>
	/// The default for PlayerData.Language: the device language's name, e.g. "English".
	/// </summary>
	public static string GetSystemLanguage()
	{
		return Application.systemLanguage.ToString();
	}

	/// <summary>
	/// Logs only in development builds.
	/// </summary>
	[System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
	public static void LogDev(string message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Opens the game's store page so the player can rate it.
	/// </summary>
	public static void OpenRateURL()
	{
		Application.OpenURL(RATE_URL);
	}

	/// <summary>
	/// Wear index 0..4 of a float value; each band runs up to its border, exclusive.
	/// </summary>
	public static int GetWeaponWearIdx(float floatVal)
	{
		for (int i = 0; i < WEAR_BORDERS.Length - 1; i++)
		{
			if (floatVal < WEAR_BORDERS[i])
			{
				return i;
			}
		}
		return WEAR_BORDERS.Length - 1;
	}

	public static float GetWeaponWearBorders(int idx)
	{
		return WEAR_BORDERS[idx];
	}

	public static string GetWeaponWearShort(float floatVal)
	{
		return GetWeaponWearByIdx(GetWeaponWearIdx(floatVal));
	}

	public static string GetWeaponWearFull(float floatVal)
	{
		return GetWeaponWearByIdxFull(GetWeaponWearIdx(floatVal));
	}

	public static string GetWeaponWearByIdx(int idx)
	{
		return WEAR_SHORT[idx];
	}

	public static string GetWeaponWearByIdxFull(int idx)
	{
		return WEAR_FULL[idx];
	}

	/// <summary>
	/// The phase image when the weapon has one, otherwise the template's image. The weapon may be
	/// null (a template shown without an owned item).
	/// </summary>
	public static void SetWeaponImage(WeaponItem item, WeaponTemplate wt, Image img)
	{
		if (item != null && item.phaseIdx >= 0)
		{
			img.sprite = Singleton<DatabaseManager>.Instance.GetWeaponSprite(wt.phases.images[item.phaseIdx]);
		}
		else
		{
			img.sprite = Singleton<DatabaseManager>.Instance.GetWeaponSprite(wt.image);
		}
		img.SetNativeSize();
	}

	/// <summary>
	/// Writes the label as RollItemUI does: "StatTrak | " or "Souvenir | ", the weapon kind, then
	/// the skin name and the phase on the second line. The optional icon shows the StatTrak mark.
	/// </summary>
	public static void SetWeaponNameAndIcon(WeaponItem item, WeaponTemplate wt, Text text, Image icon = null)
	{
		string prefix = string.Empty;
		string phase = string.Empty;
		bool statrak = false;
		if (item != null)
		{
			statrak = item.statrak;
			if (item.statrak)
			{
				prefix = "StatTrak | ";
			}
			else if (item.souvenier)
			{
				prefix = "Souvenir | ";
			}
			if (item.phaseIdx >= 0)
			{
				phase = " | " + wt.phases.phaseNames[item.phaseIdx];
			}
		}
		text.text = prefix + ItemTypeString.ToString((ItemType)wt.weaponType) + "\n" + wt.skinNames[currLangIdx] + phase;
		if (icon != null)
		{
			icon.enabled = statrak;
		}
	}

	/// <summary>
	/// Sets the content height of a scroll list and moves the list back to its top.
	/// </summary>
	public static void SetUIContentInScroll(ScrollRect scroll, RectTransform content, float height)
	{
		content.sizeDelta = new Vector2(content.sizeDelta.x, height);
		scroll.verticalNormalizedPosition = 1f;
	}
}
