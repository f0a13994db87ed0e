// Stand-in for the in-app billing service: every purchase is answered unpaid (PurchaseFailed).
// Only a test's own call may switch it to answer paid (answersPaid, visible to the tests alone);
// Host.Reset switches it back. GSSVer3.GSSInAppPurchases is the same service under its other name.
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string id);
    void PurchaseFailed(string id);
}

public static class PELDERIXInAppPurchases
{
    internal static bool answersPaid;

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        Debug.Log("[billing] " + id + (answersPaid ? ": paid" : ": not paid"));
        if (answersPaid) listener.PurchaseSuccessful(id);
        else listener.PurchaseFailed(id);
    }
}

namespace GSSVer3
{
    public static class GSSInAppPurchases
    {
        public static void PurchaseItem(string id, IGSSInAppPurchases listener) => PELDERIXInAppPurchases.PurchaseItem(id, listener);
    }
}
