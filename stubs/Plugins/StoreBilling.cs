// Stand-in of the app store's in-app billing plug-in, as PayManager calls it: Purchase takes a purchase of a
// product and answers the pay object by message, OnPaySuccess("paykey|security") or OnPayFail(product).
// No store can be had here, so every purchase answers unpaid (OnPayFail). Only a test's own call of PayNext
// makes the next purchase answer paid; no setting or command of the host reaches it.
using UnityEngine;

public static class StoreBilling
{
    private static bool _payNext;
    private static int _orders;

    // Test side: the next purchase (only that one) is answered paid.
    public static void PayNext()
    {
        _payNext = true;
    }

    public static void Purchase(GameObject payObject, string productId)
    {
        bool paid = _payNext;
        _payNext = false;
        if (paid)
        {
            _orders++;
            EngineLoop.Send(payObject, "OnPaySuccess", productId + "." + _orders + "|");
        }
        else
        {
            EngineLoop.Send(payObject, "OnPayFail", productId);
        }
    }
}
