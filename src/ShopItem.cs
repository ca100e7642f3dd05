/*
 * Plain data for one shop entry: the purchase key ties it to a store product, textIndex selects
 * its localized title and description terms, and imageIdx selects its icon.
 */
using UnityEngine;

public class ShopItem
{
    public Category category;
	public string purchaseKey;
	public bool isPopular;
	public int textIndex;
	public int imageIdx;

	public enum Category { None, MysteryBox, Cases, Money,}

	public ShopItem(string purchaseKey, Category category, bool isPopular, int textIndex, int imageIndex)
	{
		this.purchaseKey = purchaseKey;
		this.category = category;
		this.isPopular = isPopular;
		this.textIndex = textIndex;
		this.imageIdx = imageIndex;
	}
}
