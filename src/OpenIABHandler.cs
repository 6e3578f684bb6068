/*
 * Starts a purchase by sku behind a loading mask and turns the plugin's success and failure events
 * into one bool callback. Only one purchase is pending at a time, and a new Purchase replaces the
 * pending sku and callback.
 */
using System;
using OnePF;
using UnityEngine;

/// <summary>
/// The game's side of in-app billing (through the OpenIAB plugin's stand-in, which answers unpaid).
/// </summary>
public class OpenIABHandler : MonoSingleton<OpenIABHandler>
{
    private string pendingSku;
    private Action<bool> pendingDone;

    void Awake()
    {
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
    }

    void OnDestroy()
    {
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
        // Clears the slot so that Instance finds or creates a fresh handler.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public static string GetSku(Mall mall)
    {
        // Example: a mall with hashId 12 gives the sku "mall_12".
        return "mall_" + mall.hashId;
    }

    public void Purchase(string sku, Action<bool> done)
    {
        pendingSku = sku;
        pendingDone = done;
        GameUIControl.Instance.ShowLoadMask(true);
        OpenIAB.purchaseProduct(sku);
    }

    void OnPurchaseSucceeded(Purchase purchase)
    {
        // Successes for another sku are ignored; a matching purchase is consumed before the
        // callback runs.
        if (purchase.Sku != pendingSku)
        {
            return;
        }
        OpenIAB.consumeProduct(purchase);
        Finish(true);
    }

    void OnPurchaseFailed(int code, string error)
    {
        Debug.LogWarning("purchase failed: " + code + " " + error);
        Finish(false);
    }

    void Finish(bool paid)
    {
        // Pending state is cleared before done is called, so done can start another purchase.
        Action<bool> done = pendingDone;
        pendingSku = null;
        pendingDone = null;
        GameUIControl.Instance.ShowLoadMask(false);
        if (done != null)
        {
            done(paid);
        }
    }
}
