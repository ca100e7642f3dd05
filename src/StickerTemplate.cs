/*
 * Sticker data asset; when counted into a weapon's value, its price is halved.
 */
using UnityEngine;

public class StickerTemplate : ScriptableObject
{
	public int id;
	public string[] names;
	public string image;
	public int rarity;
	public double price;
	public int[] collections;
}
