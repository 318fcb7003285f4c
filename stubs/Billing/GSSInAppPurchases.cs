// Stand-in for the store's in-app purchases: there is no store, so every purchase fails (unpaid).
// Only a test's own call may switch it to paid, for that test (the switch is internal to Game and
// the tests).
public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string id);
    void PurchaseFailed(string id);
}

public static class GSSInAppPurchases
{
    internal static bool paid;

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        if (paid) listener.PurchaseSuccessful(id);
        else listener.PurchaseFailed(id);
    }
}
