// Stand-in for the OpenIAB (OnePF) billing plugin: OpenIAB's purchase call and the event manager
// that the plugin's native side messages back. No store is on this machine: every purchase request
// fails (unpaid), one frame later. Only a message sent to the manager's object by a test
// ("OnPurchaseSucceeded" with the sku), as the native side would, marks a purchase paid.
using System;
using OnePF;
using UnityEngine;

namespace OnePF
{
    /// <summary>A purchase the store reports.</summary>
    public class Purchase
    {
        public string Sku;
        public string OrderId;
    }

    /// <summary>The plugin's calls the game makes.</summary>
    public static class OpenIAB
    {
        /// <summary>Asks the store for the sku: the stand-in's store answers unpaid.</summary>
        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            Engine.Post(() => OpenIABEventManager.Raise(m => m.OnPurchaseFailed("unpaid: " + sku)));
        }

        public static void consumeProduct(Purchase purchase)
        {
            Engine.Post(() => OpenIABEventManager.Raise(m => m.OnConsumePurchaseSucceeded(purchase)));
        }
    }
}

/// <summary>
/// Turns the plugin's messages into events (what the real manager does with UnitySendMessage).
/// </summary>
public class OpenIABEventManager : MonoBehaviour
{
    public static event Action<Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<Purchase> consumePurchaseSucceededEvent;

    internal static void Raise(Action<OpenIABEventManager> message)
    {
        OpenIABEventManager m = FindObjectOfType<OpenIABEventManager>();
        if (m != null)
        {
            message(m);
        }
    }

    /// <summary>The native side's message for a paid purchase (here: only from a test).</summary>
    private void OnPurchaseSucceeded(string sku)
    {
        if (purchaseSucceededEvent != null)
        {
            purchaseSucceededEvent(new Purchase { Sku = sku, OrderId = "test-" + sku });
        }
    }

    internal void OnPurchaseFailed(string error)
    {
        if (purchaseFailedEvent != null)
        {
            purchaseFailedEvent(-1005, error);
        }
    }

    internal void OnConsumePurchaseSucceeded(Purchase purchase)
    {
        if (consumePurchaseSucceededEvent != null)
        {
            consumePurchaseSucceededEvent(purchase);
        }
    }
}
