/// <summary>
/// Told by IAPurchaser after a paid purchase has been granted and saved. Failed purchases send
/// nothing.
/// </summary>
public interface IShopInterface
{
    void OnPremiumSuccess();

    void OnItemSuccess(string itemID);
}
