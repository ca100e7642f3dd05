using UnityEngine;

public static class ItemTypeString
{
    /// <summary>
    /// Named ToString, so a plain call on an enum value picks the built-in Enum.ToString instead;
    /// callers invoke it statically as ItemTypeString.ToString(value) to get these display names.
    /// </summary>
    public static string ToString(this ItemType me)
    {
        switch (me)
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
	private static Color COLOR_CLASIFFIED = new Color32(211, 46, 230, 255);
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
				return COLOR_CLASIFFIED;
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
