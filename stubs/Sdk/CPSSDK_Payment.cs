// Stand-in for the company SDK (com.zw.sdk): Payment. There is no store behind it: the products
// asked about are answered without a localized price, and every purchase ends unpaid (a failed
// payment the game handles). Only a test's own call may make purchases succeed
// (CPSSDK_Payment.TestPurchasesSucceed = true; nothing in the game or the start program sets it), and
// only a test's own list gives products an amount (CPSSDK_Payment.TestProductAmounts).
using System;
using System.Collections.Generic;

namespace com.zw.sdk
{
    public enum CPSPaymentHandlerType
    {
        PurchaseInfoComplate,
        RepairOrderComplate,
        ProductRestoredComplate,
    }

    public class CPSProduct
    {
        public string ProductId { get; set; }
        public string Payload { get; set; }
        /// <summary>Localized price text from the store; empty: no store answered one.</summary>
        public string Price { get; set; } = string.Empty;
        public float Amount { get; set; }
    }

    public class CPSProductsResult
    {
        public int Code { get; set; }
        public string Message { get; set; } = string.Empty;
        public List<CPSProduct> Products { get; set; } = new List<CPSProduct>();
    }

    public class CPSOrder
    {
        public string ProductId { get; set; }
        public string Payload { get; set; }
    }

    public class CPSPaymentResult
    {
        public int Code { get; set; }
        public string Message { get; set; } = string.Empty;
        public CPSOrder Order { get; set; }
    }

    public static class CPSSDK_Payment
    {
        /// <summary>Code of a payment that did not go through.</summary>
        private const int CodeUnpaid = 52001;

        /// <summary>Test hook: when a test sets it, Pay succeeds (code 0 with the order).
        /// False by default; nothing in the game sets it.</summary>
        public static bool TestPurchasesSucceed { get; set; }

        /// <summary>Test hook: the amounts a store would answer for product ids (empty by default:
        /// no store, so every product is answered with amount 0). A test fills it before its boot
        /// (the game asks for its products once, at start) and clears it after; Reset leaves it.</summary>
        public static Dictionary<string, float> TestProductAmounts { get; } = new Dictionary<string, float>();

        private static readonly List<Action<CPSPaymentHandlerType, CPSPaymentResult>> s_Handlers =
            new List<Action<CPSPaymentHandlerType, CPSPaymentResult>>();

        public static void AddPaymentHandler(CPSSDK sdk, Action<CPSPaymentHandlerType, CPSPaymentResult> handler)
        {
            if (handler != null)
            {
                s_Handlers.Add(handler);
            }
        }

        public static void LocalizedProducts(CPSSDK sdk, List<string> productIds, Action<CPSProductsResult> onResult)
        {
            var result = new CPSProductsResult { Code = 0, Message = "products" };
            if (productIds != null)
            {
                foreach (string id in productIds)
                {
                    result.Products.Add(new CPSProduct { ProductId = id, Amount = TestProductAmounts.TryGetValue(id, out float amount) ? amount : 0f });
                }
            }
            SdkRuntime.Log("Payment LocalizedProducts " + result.Products.Count);
            SdkRuntime.Post(() => onResult?.Invoke(result));
        }

        public static void Pay(CPSSDK sdk, CPSProduct product)
        {
            var result = new CPSPaymentResult
            {
                Order = new CPSOrder { ProductId = product?.ProductId, Payload = product?.Payload },
            };
            if (TestPurchasesSucceed)
            {
                result.Code = 0;
                result.Message = "paid (test)";
            }
            else
            {
                result.Code = CodeUnpaid;
                result.Message = "not paid: no store";
            }
            SdkRuntime.Log("Payment Pay " + product?.ProductId + " -> " + result.Code);
            SdkRuntime.Post(() =>
            {
                foreach (var handler in s_Handlers.ToArray())
                {
                    handler(CPSPaymentHandlerType.PurchaseInfoComplate, result);
                }
            });
        }

        internal static void Reset()
        {
            s_Handlers.Clear();
            TestPurchasesSucceed = false;
        }
    }
}
