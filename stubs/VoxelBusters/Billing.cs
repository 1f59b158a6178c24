// Stand-in for the native plugins' billing: no store is reached. It answers half a second later,
// as a store would, and unpaid: a purchase comes back failed, nothing is purchased and a restore
// finds nothing, unless a test's own call marks a product paid. The products the game sells are
// listed in NPSettings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class NPSettings
{
    public static BillingSettings Billing { get; } = new BillingSettings();
}

namespace VoxelBusters.NativePlugins
{
    public class BillingSettings
    {
        /// <summary>The no-ads product, then the coin packs the shop sells.</summary>
        public BillingProduct[] Products { get; } =
        {
            new BillingProduct("PIRATE_CRACKER_NO_ADS", "$1.99"),
            new BillingProduct("COINS_10000", "$0.99"),
            new BillingProduct("COINS_30000", "$2.99"),
            new BillingProduct("COINS_100000", "$7.99"),
        };
    }

    public class BillingProduct
    {
        public string ProductIdentifier { get; }
        public string LocalizedPrice { get; }

        public BillingProduct(string productIdentifier, string localizedPrice)
        {
            ProductIdentifier = productIdentifier;
            LocalizedPrice = localizedPrice;
        }
    }

    public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED, REFUNDED }

    public enum eBillingTransactionVerificationState { NOT_CHECKED, SUCCESS, FAILED }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; set; }
        public eBillingTransactionState TransactionState { get; set; }
        public eBillingTransactionVerificationState VerificationState { get; set; }
        public DateTime TransactionDateUTC { get; set; }
        public DateTime TransactionDateLocal { get; set; }
        public string TransactionIdentifier { get; set; }
        public string TransactionReceipt { get; set; }
        public string Error { get; set; }
    }

    public class Billing
    {
        public delegate void ProductsRequestCompletion(BillingProduct[] _products, string _error);
        public delegate void PurchaseCompletion(BillingTransaction _transaction);
        public delegate void RestoreCompletion(BillingTransaction[] _transactions, string _error);

        public static event ProductsRequestCompletion DidFinishRequestForBillingProductsEvent;
        public static event PurchaseCompletion DidFinishProductPurchaseEvent;
        public static event RestoreCompletion DidFinishRestoringPurchasesEvent;

        readonly HashSet<string> paid = new HashSet<string>();

        /// <summary>For a test's own call only: the product counts as paid from now on.</summary>
        public void MarkPaid(string productIdentifier) { paid.Add(productIdentifier); }

        public void RequestForBillingProducts(BillingProduct[] _products)
        {
            // This returns the products it was asked about, with no error, so the prices shown are
            // the fixed strings in BillingSettings. The plugin gets product details from the
            // platform's store instead.
            Answer(() => DidFinishRequestForBillingProductsEvent?.Invoke(_products, null));
        }

        public void BuyProduct(BillingProduct _product)
        {
            bool bought = paid.Contains(_product.ProductIdentifier);
            BillingTransaction transaction = Transaction(_product.ProductIdentifier, bought ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED);
            if (!bought) transaction.Error = "Not paid";
            Answer(() => DidFinishProductPurchaseEvent?.Invoke(transaction));
        }

        public void RestorePurchases()
        {
            BillingTransaction[] restored = paid.Select(id => Transaction(id, eBillingTransactionState.RESTORED)).ToArray();
            Answer(() => DidFinishRestoringPurchasesEvent?.Invoke(restored, null));
        }

        public bool IsProductPurchased(BillingProduct _product) { return paid.Contains(_product.ProductIdentifier); }

        sealed class Waiter : MonoBehaviour { }

        /// <summary>A hidden object, kept across scenes, waits for the answer.</summary>
        static void Answer(Action answer)
        {
            GameObject waiter = new GameObject("BillingAnswer");
            UnityEngine.Object.DontDestroyOnLoad(waiter);
            waiter.AddComponent<Waiter>().StartCoroutine(WaitThen(waiter, answer));
        }

        static IEnumerator WaitThen(GameObject waiter, Action answer)
        {
            yield return new WaitForSeconds(0.5f);
            UnityEngine.Object.Destroy(waiter);
            answer();
        }

        static BillingTransaction Transaction(string productIdentifier, eBillingTransactionState state)
        {
            DateTime now = DateTime.UtcNow;
            return new BillingTransaction
            {
                ProductIdentifier = productIdentifier,
                TransactionState = state,
                VerificationState = eBillingTransactionVerificationState.SUCCESS,
                TransactionDateUTC = now,
                TransactionDateLocal = now.ToLocalTime(),
                TransactionIdentifier = Guid.NewGuid().ToString("N"),
                TransactionReceipt = string.Empty,
            };
        }
    }
}
