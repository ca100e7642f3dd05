// Stand-in for Unity IAP's interfaces (UnityEngine.Purchasing): IStoreListener (the game's side),
// IStoreController, IExtensionProvider, IStoreExtension, IAppleExtensions, IPurchasingModule.
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>What the game implements to hear from the store.</summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    /// <summary>The initialised store.</summary>
    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    /// <summary>Gives store-specific extensions.</summary>
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension { }

    /// <summary>The App Store's extension: restoring earlier purchases.</summary>
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }
}
