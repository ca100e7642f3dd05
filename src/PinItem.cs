/*
 * Serializable entry for one weapon or sticker slot a pin set requires.
 */
using UnityEngine;

[System.Serializable]
public class PinItem
{
    public bool isWeapon;
    public int pinItemID;
    public int id;

    public bool statrak;
    public bool souvenir;

    public int wear;
}
