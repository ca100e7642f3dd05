/*
 * Asset holding a list of weapon ids, created from the Database asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "weaponList", menuName = "Database/WeaponIdList", order = 1)]
public class WeaponList : ScriptableObject
{
	public int[] ids;
}
