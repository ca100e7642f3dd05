using UnityEngine;

/// <summary>
/// Owner of ItemUISimple cards. data is the card's WeaponTemplate or StickerTemplate; patternIdx is
/// -1 when the card has no phase.
/// </summary>
public interface ITemplateContainer
{
    void OnItemClicked(ScriptableObject data, int patternIdx);
}
