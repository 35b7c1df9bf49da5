// Stand-in for the App Store billing (StoreKit in-app purchases) through which the game sells
// T-Bucks. The store is an outside service and is not rebuilt: it records each purchase asked for
// and answers at once, never reporting a purchase as paid. The plain state below lets a host read
// what was asked for; only test code may set PurchasesPaid to try the paid path.
using System;
using System.Collections.Generic;

public static class StoreKit
{
    /// The product identifiers asked to be bought, in order.
    public static readonly List<string> PurchasesRequested = new List<string>();

    /// Whether purchases are answered as paid: false, and set by nothing but test code.
    public static bool PurchasesPaid;

    /// Asks the store to buy the product; onFinished gets the product identifier and whether it
    /// was paid.
    public static void PurchaseProduct(string productIdentifier, Action<string, bool> onFinished)
    {
        PurchasesRequested.Add(productIdentifier);
        if (onFinished != null) onFinished(productIdentifier, PurchasesPaid);
    }
}
