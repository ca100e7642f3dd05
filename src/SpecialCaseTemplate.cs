/*
 * Case asset that extends CaseTemplate with a probabilities array and two flags, created from the
 * Database asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "1", menuName = "Database/SpecialCaseTemplate", order = 1)]
public class SpecialCaseTemplate : CaseTemplate
{
	public float[] probabilities;
	public bool statrakOnly;
	public bool likeNormalCase;
}
