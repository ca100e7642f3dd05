/// <summary>
/// Owner of a list of WeaponItemUI cells. The scroll hands each cell to InitItem, the cell reports
/// clicks back, and GetToggleIndex tells the cell what a click means (3 detail, 0-2 select, 4 buy).
/// </summary>
public interface IWeaponContainer
{
    void InitItem(int index, WeaponItemUI weapon);

    void OnItemClicked(bool isSelected, Item item, WeaponItemUI weaponItemUI);

    int GetToggleIndex();
}
