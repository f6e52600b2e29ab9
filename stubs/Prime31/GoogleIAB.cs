// Stand-in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public enum GooglePurchaseState
    {
        Purchased
    }

    public string productId;
    public string orderId;
    public string purchaseToken;
    public long purchaseTime;
    public string developerPayload;
    public GooglePurchaseState purchaseState;
    public string originalJson;
    public string signature;
}

public static class GoogleIAB
{
    /// <summary>Products bought and not consumed.</summary>
    internal static readonly HashSet<string> Owned = new HashSet<string>();

    /// <summary>
    /// Success raises no event here, unlike Prime31's consumePurchaseSucceededEvent; consumables
    /// never enter Owned, so consuming one fails here.
    /// </summary>
    public static void consumeProduct(string productId)
    {
        if (!Owned.Remove(productId))
        {
            GoogleIABManager.Post(() => GoogleIABManager.RaiseConsumeFailed("cannot consume " + productId + ": it is not owned"));
        }
    }

    public static void consumeProducts(string[] productIds)
    {
        foreach (var productId in productIds)
        {
            consumeProduct(productId);
        }
    }
}

/// <summary>The billing plugin's events; the store's answers are raised on the frame loop, after the call has returned.</summary>
public static class GoogleIABManager
{
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void Post(Action answer)
    {
        Engine.Post(answer);
    }

    internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
    {
        purchaseSucceededEvent?.Invoke(purchase);
    }

    internal static void RaisePurchaseFailed(string error, int response)
    {
        purchaseFailedEvent?.Invoke(error, response);
    }

    internal static void RaiseConsumeFailed(string error)
    {
        consumePurchaseFailedEvent?.Invoke(error);
    }
}
