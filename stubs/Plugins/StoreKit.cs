// Stand-in for the App Store billing (StoreKit in-app purchases) through which the game sells
// T-Bucks. The store is an outside service and is not rebuilt: it answers each purchase at once,
// never reporting it as paid; only test code may set PurchasesPaid to try the paid path.
using System;

public static class StoreKit
{
    /// Whether purchases are answered as paid: false, and set by nothing but test code.
    public static bool PurchasesPaid;

    /// Asks the store to buy the product; onFinished gets the product identifier and whether it
    /// was paid.
    public static void PurchaseProduct(string productIdentifier, Action<string, bool> onFinished)
    {
        if (onFinished != null) onFinished(productIdentifier, PurchasesPaid);
    }
}
