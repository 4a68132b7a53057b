// Stand-in for the store's in-app billing: answers unpaid unless a test itself marks a product bought.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Services.Billing
{
    public static class StoreBilling
    {
        static readonly object gate = new object();
        static readonly List<string> bought = new List<string>();
        static readonly List<string> purchaseRequests = new List<string>();

        /// <summary>Product ids the app asked to buy, in order.</summary>
        public static IReadOnlyList<string> PurchaseRequests { get { lock (gate) return purchaseRequests.ToArray(); } }

        /// <summary>The user buys a product: true only if that product has been bought (test only).</summary>
        public static Task<bool> PurchaseAsync(string productId)
        {
            lock (gate)
            {
                purchaseRequests.Add(productId);
                return Task.FromResult(productId != null && bought.Contains(productId));
            }
        }

        /// <summary>Restore: the product ids bought so far (empty unless a test set one).</summary>
        public static Task<IReadOnlyList<string>> GetPurchasesAsync()
        {
            lock (gate) return Task.FromResult<IReadOnlyList<string>>(bought.ToArray());
        }

        /// <summary>Test only: the store now answers that this product is bought.</summary>
        public static void SetBoughtForTest(string productId)
        {
            lock (gate) if (productId != null && !bought.Contains(productId)) bought.Add(productId);
        }

        /// <summary>Test only: back to unpaid and no recorded requests.</summary>
        public static void ResetForTest()
        {
            lock (gate) { bought.Clear(); purchaseRequests.Clear(); }
        }
    }
}
