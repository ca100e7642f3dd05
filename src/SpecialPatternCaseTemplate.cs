/*
 * Case asset that extends CaseTemplate with probabilities, plus phase names and their own phase
 * probabilities.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "1", menuName = "Database/SpecialPatternCaseTemplate", order = 1)]
public class SpecialPatternCaseTemplate : CaseTemplate
{
	public bool statrakOnly;
	public float[] probabilities;
	public string[] phaseNames;
	public float[] phaseProbabilities;
}
