// Stand-in for the app store's billing behind Purchaser: it answers unpaid for every purchase. Only a test's
// own call sets Pays.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        public static bool Pays;

        public static void Purchase(string productId, Action<bool> answer)
        {
            Debug.Log("store " + productId + (Pays ? " paid" : " refused"));
            answer(Pays);
        }
    }
}
