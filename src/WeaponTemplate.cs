/*
 * Weapon skin data asset whose price arrays are indexed by wear level, where a zero or negative
 * price marks a wear that is not sold.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "1", menuName = "Database/WeaponTemplate", order = 1)]
public class WeaponTemplate : ScriptableObject
{
	public int id;
	public int weaponType;
	public string[] skinNames;

	public bool statrak;
	public bool souvenier;
	public bool isTradeup;

	public int rarity;
	public string image;
	public float minWear;
	public float maxWear;

	public double[] prices;
	public double[] pricesStatrak;
	public double[] pricesSouvenier;

	public int[] collections;

	/// <summary>
	/// Read only for weapons whose phaseIdx is 0 or above, which index phaseNames and images.
	/// </summary>
	public WeaponTemplatePhases phases = null;

	[System.Serializable]
	public class WeaponTemplatePhases
	{
		public string[] phaseNames;
		public string[] images;
		public double[] priceMultipliers;
	}

	/// <summary>
	/// Lowest positive price across wears, skipping unsold ones; if no price is positive,
	/// double.MaxValue comes back.
	/// </summary>
	public double GetMinPrice()
	{
		double minPrice = double.MaxValue;
		for (int i = 0; i < prices.Length; i++)
		{
			if(prices[i] > 0 && prices[i] < minPrice)
			{
				minPrice = prices[i];
			}
		}
		return minPrice;
	}
}
