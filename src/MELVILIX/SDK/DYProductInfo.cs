/*
 * Wraps one store product returned by the CPSSDK and exposes its id, price string and numeric
 * amount; DYChargeSDKMgr caches one instance per product id.
 */
using UnityEngine;
using com.zw.sdk;

namespace MELVILIX.SDK
{
    public class DYProductInfo
    {
        CPSProduct m_CPSProduct;
        public DYProductInfo(CPSProduct product)
        {
            m_CPSProduct = product;
        }
        public string GetProduceId()
        {
            return m_CPSProduct.ProductId;
        }

        public string GetPrice()
        {
            return m_CPSProduct.Price;
        }

        public float GetAmount()
        {
            return m_CPSProduct.Amount;
        }


    }
}
