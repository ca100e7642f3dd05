/// <summary>
/// Owner of the PinItemUI cells in a scroll; InitItem fills the cell for index.
/// </summary>
public interface IPinContainer
{
    void InitItem(int index, PinItemUI item);
}
