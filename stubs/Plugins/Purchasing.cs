// Stand-in for Unity IAP (UnityEngine.Purchasing): product metadata and a store that answers on a later frame and takes payment only for a product a test set paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>A product's localized price data.</summary>
    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString, string isoCurrencyCode, decimal localizedPrice)
        {
            this.localizedPriceString = localizedPriceString;
            this.isoCurrencyCode = isoCurrencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; }
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
    }

    /// <summary>The billing stand-in: knows only products a test registered; a purchase answers on the next frame, unpaid unless a test set the product paid.</summary>
    public static class StoreStandIn
    {
        static readonly Dictionary<string, ProductMetadata> products = new Dictionary<string, ProductMetadata>();
        static readonly HashSet<string> paid = new HashSet<string>();

        public static ProductMetadata GetMetadata(string productId)
        {
            return products.TryGetValue(productId, out ProductMetadata meta) ? meta : null;
        }

        public static void RegisterProduct(string productId, ProductMetadata meta)
        {
            products[productId] = meta;
        }

        public static void SetPaid(string productId)
        {
            paid.Add(productId);
        }

        public static void Purchase(string productId, Action<bool> done)
        {
            EngineLoop.nextFrame.Add(() => done(paid.Contains(productId)));
        }

        internal static void Reset()
        {
            products.Clear();
            paid.Clear();
        }
    }
}
