/*
 * Asset describing a pin set: its required items, rarity and money reward.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "1", menuName = "Database/Pins", order = 1)]
public class PinTemplate : ScriptableObject
{
    public int id;
    public string name;
    public int rarity;
    public PinItem[] pins;
    public float reward;
}
