/// <summary>
/// Receives the clicks of an InventoryButtonGroup; idx is the button's index, 0 to 2.
/// </summary>
public interface IButtonGroupHandler
{
    void OnGroupButtonClicked(int idx);
}
