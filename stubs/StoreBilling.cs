// Stand-in for the app store's billing: every purchase answers unpaid. Only a test's own call can
// make it answer paid (Paid is internal, visible to the tests alone).
using UnityEngine;

public static class StoreBilling
{
    internal static bool Paid;

    /// <summary>
    /// Asks the store to buy a product; true once the store answers paid.
    /// </summary>
    public static bool Purchase(string productId)
    {
        Debug.Log("store: buy " + productId + ": " + (Paid ? "paid" : "unpaid"));
        return Paid;
    }
}
