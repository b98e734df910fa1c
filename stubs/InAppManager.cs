// Stand-in for the store's billing: no purchase is paid, so every one fails; only a test may set
// a purchase to go through (Pays is visible to the tests alone).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

public enum InAppPurchaseState { Purchased, Restored, Failed, Refunded }

public class InAppProduct
{
    public string ProductId;
}

public class InAppPurchaseArgs
{
    public InAppProduct product;
    public InAppPurchaseState purchaseState;
}

public static class InAppManager
{
    public static event Action<object, InAppPurchaseArgs> PurchaseStateChanged;
    internal static bool Pays;
    static readonly HashSet<string> bought = new HashSet<string>();

    public static void PurchaseProduct(string id)
    {
        if (Pays)
        {
            bought.Add(id);
        }
        Raise(id, Pays ? InAppPurchaseState.Purchased : InAppPurchaseState.Failed);
    }

    public static bool IsProductAvailable(string id)
    {
        return bought.Contains(id);
    }

    public static void RestoreAllProducts()
    {
        foreach (string id in bought)
        {
            Raise(id, InAppPurchaseState.Restored);
        }
    }

    static void Raise(string id, InAppPurchaseState state)
    {
        PurchaseStateChanged?.Invoke(null, new InAppPurchaseArgs { product = new InAppProduct { ProductId = id }, purchaseState = state });
    }

    internal static void Reset()
    {
        Pays = false;
        bought.Clear();
        PurchaseStateChanged = null;
    }
}
