// Stand-in for the company SDK (com.zw.sdk): Payment. The store behind it is a catalogue file
// (store-products.json beside this assembly: product id -> price in dollars); the products asked
// about are answered from it (ids it lacks are not sold), and every purchase ends unpaid (a failed
// payment the game handles). Only a test's own call may make purchases succeed
// (CPSSDK_Payment.TestPurchasesSucceed = true; nothing in the game or the start program sets it).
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

        static Dictionary<string, float> s_Catalogue;

        static Dictionary<string, float> Catalogue => s_Catalogue ??= System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, float>>(
            System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "store-products.json")));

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
                    if (Catalogue.TryGetValue(id, out float amount))
                        result.Products.Add(new CPSProduct { ProductId = id, Amount = amount, Price = "$" + amount.ToString(System.Globalization.CultureInfo.InvariantCulture) });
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
