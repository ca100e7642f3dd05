/*
 * Editor-created asset for one case; DatabaseManager keys it by id, sorts by unlLevel and filters
 * on caseType and price[0].
 */
using UnityEngine;

[CreateAssetMenu(fileName = "1", menuName = "Database/CaseTemplate", order = 1)]
public class CaseTemplate : ScriptableObject 
{
    public int id;
    public CaseType caseType;
    public string image;
    public bool isSouv;
    public int unlLevel;
    public string[] names;
    public int[] items;
    public float[] price;
}
