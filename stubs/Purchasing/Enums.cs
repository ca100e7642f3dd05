// Stand-in for Unity IAP's enums (UnityEngine.Purchasing): ProductType, InitializationFailureReason,
// PurchaseFailureReason, PurchaseProcessingResult.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }
}
