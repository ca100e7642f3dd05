/*
 * Case asset that extends CaseTemplate with probabilities and a minimum and maximum price.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "1", menuName = "Database/ValueCaseTemplate", order = 1)]
public class ValueCaseTemplate : CaseTemplate
{
	public float[] probabilities;
	public float minPrice;
	public float maxPrice;
}
