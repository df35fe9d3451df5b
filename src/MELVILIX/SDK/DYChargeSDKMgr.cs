/*
 * Connects the game's pay table, FF_PayData, to the CPSSDK payment service. InitSucess asks the
 * store for localized prices of every distinct pay item content and caches them in ProductInfos.
 * It also registers one handler that passes purchase, repair and restore results to SendProps.
 * BuyProduct starts a purchase and records the pay id. A success, either from the store or
 * directly when the SDK is off, reaches BuyProductSucessImp. That method maps the store product id
 * back to a pay id, grants rewards, runs the category's success action and logs the charge.
 */
using com.zw.sdk;
using System.Collections.Generic;

namespace MELVILIX.SDK
{
    public class DYChargeSDKMgr
    {
        /// <summary>
        /// Keyed by store product id, which is a pay item's content. Only ShowProducts fills it,
        /// and the two price getters read it.
        /// </summary>
        Dictionary<string, DYProductInfo> ProductInfos = new Dictionary<string, DYProductInfo>();

        /// <summary>
        /// Preferred answer in GetFFPayId when several pay items share one content; it is -1 until
        /// the first purchase request.
        /// </summary>
        private int m_RecordFFPayId = -1;//之前调用过的
        /// <summary>
        /// Carries the product id from BuyProductSucessDelay or BuyProductSucessImmediately to
        /// BuyProductSucessImp.
        /// </summary>
        private string m_ChargeId = string.Empty;

        /// <summary>
        /// These labels are used only in the SendProps log line.
        /// </summary>
        private string PayType = "Pay";
        private string RepairType = "Repair";
        private string Restore = "Restore";

        public void InitSucess()
        {
            // With the SDK off, no prices are fetched, so the price getters always return tip 1159
            // and 0.
            if (!DYSDKMgr.UseSDK)
            {
                return;
            }
            Global.Log("SDK_  ======DYChargeSDKMgr===InitSucess=111=======");
            #region 初始化商品


            List<string> productList = new List<string>();
            // Several pay items may share a content id, and each id is requested only once. For
            // example, items with contents a, b, a send [a, b].
            foreach (var cfg in Global.gApp.gGameData.FF_PayData.items)
            {
                if (!productList.Contains(cfg.content))
                {
                    productList.Add(cfg.content);
                }
            }
            CPSSDK_Payment.LocalizedProducts(CPSSDK.Instance, productList, (CPSProductsResult sdk_result) =>
            {
                ShowProducts(sdk_result);
            });
            #endregion

            // All three completion kinds grant the product the same way, and only the log label
            // differs. Other handler types are ignored.
            CPSSDK_Payment.AddPaymentHandler(CPSSDK.Instance, (CPSPaymentHandlerType type, CPSPaymentResult sdk_result) =>
            {
                switch (type)
                {
                    case CPSPaymentHandlerType.PurchaseInfoComplate:
                        SendProps(PayType, sdk_result); //小面额支付成功
                        break;
                    case CPSPaymentHandlerType.RepairOrderComplate:
                        SendProps(RepairType, sdk_result); //掉单补发成功
                        break;
                    case CPSPaymentHandlerType.ProductRestoredComplate:
                        SendProps(Restore, sdk_result);
                        break;
                    default:
                        break;
                }
            });

            Global.Log("SDK_  ======DYChargeSDKMgr===InitSucess=222=======");
        }



        private void ShowProducts(CPSProductsResult cPSProductsResult)
        {
            Global.Log("SDK_  ======ShowProducts==========");
            // Each result replaces the whole cache. A null result leaves it empty, so every price
            // then falls back.
            ProductInfos.Clear();
            if (cPSProductsResult != null && cPSProductsResult.Products != null)
            {
                Global.Log("SDK_  ======ShowProducts Count ==========" + cPSProductsResult.Products.Count.ToString());

                foreach (var data in cPSProductsResult.Products)
                {
                    Global.Log("SDK_  ======ProductId ==========" + data.ProductId);

                    // If a product id appears twice, the first entry is kept.
                    if (!ProductInfos.ContainsKey(data.ProductId))
                    {
                        ProductInfos.Add(data.ProductId, new DYProductInfo(data));
                    }

                }
            }
            else
            {
                Global.Log("SDK_  =====prodouct is Null =========");
            }


        }

        private void SendProps(string typestr, CPSPaymentResult cPSPaymentResult)
        {
            Global.Log("SDK_  SendProps " + typestr + " result: code = " + cPSPaymentResult.Code + " message = " + cPSPaymentResult.Message);

            // Code 0 is success. The product comes from the order rather than m_RecordFFPayId, so
            // repaired and restored orders grant what the store reports.
            if (cPSPaymentResult.Code == 0)
            {
                BuyProductSucessDelay(cPSPaymentResult.Order.ProductId);
            }
            else
            {
                // Code 52002 also reports a cancel event, and every non-zero code shows failure
                // tip 1066 0.1 s later.
                if (cPSPaymentResult.Code == 52002)
                {
                    Global.gApp.gSystemMgr.gAFEventMgr.ChargeCancle();
                }

                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, ChargeFailed);
            }
        }

        private void ChargeFailed(float a, bool b)
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1066);
        }



        public void BuyProduct(int payId)
        {
            // Recorded before paying, so GetFFPayId can prefer this id when the store later
            // reports its content.
            m_RecordFFPayId = payId;

            // payId must exist in FF_PayData, because cfg is dereferenced without a null check.
            DYFF_PayItem cfg = Global.gApp.gGameData.FF_PayData.Get(payId);
            Global.Log("SDK_  BuyProduct PayId ->:" + payId.ToString());
            if (DYSDKMgr.UseSDK)
            {
                CPSProduct product = new CPSProduct();
                product.ProductId = cfg.content;
                // Every purchase sends the same fixed payload string.
                product.Payload = "Payload";
                CPSSDK_Payment.Pay(CPSSDK.Instance, product);
            }
            else
            {
                // With the SDK off, the purchase succeeds without the store, through the same 0.1
                // s delayed path as a store success.
                BuyProductSucessDelay(cfg.content);
            }
        }

        /// <summary>
        /// Grants a pay item without the store and without delay, through the same success path as
        /// a purchase.
        /// </summary>
        public void BuyProductByItem(int payId)
        {
            m_RecordFFPayId = payId;

            DYFF_PayItem cfg = Global.gApp.gGameData.FF_PayData.Get(payId);
            Global.Log("SDK_  BuyProductByItem BuyProduct PayId ->:" + payId.ToString());
            BuyProductSucessImmediately(cfg.content);
        }

        public void TesBuyProduct(int productId)
        {
            // Does nothing unless debug is open and the argument is a known FF_PayData id; the
            // argument is used as a pay id.
            if (MainApp.MainUtils.IsDebugOpen())
            {
                DYFF_PayItem cfg = Global.gApp.gGameData.FF_PayData.Get(productId);
                if (cfg != null)
                {
                    // The debug charge buys the pay item through the store, as the pay panels' buttons do.
                    BuyProduct(productId);
                }
            }
        }

        /// <summary>
        /// Maps a store product id to a pay id in three steps: first the last requested pay id if
        /// its content matches, then the first table item with that content, then the first table
        /// item. For example, with items {1:a, 2:b, 3:a}, a maps to 3 when m_RecordFFPayId is 3.
        /// When m_RecordFFPayId is -1, a maps to 1, and an unknown c also maps to 1.
        /// </summary>
        public int GetFFPayId(string chargeId)
        {
            var curItem = Global.gApp.gGameData.FF_PayData.Get(m_RecordFFPayId);
            if (curItem != null && chargeId.Equals(curItem.content))
            {
                return m_RecordFFPayId;
            }

            foreach (var item in Global.gApp.gGameData.FF_PayData.items)
            {
                if (item.content.Equals(chargeId))
                {
                    return item.id;
                }
            }

            // The table must not be empty, or this index throws.
            return Global.gApp.gGameData.FF_PayData.items[0].id;
        }

        private void BuyProductSucessDelay(string chargeId)
        {
            m_ChargeId = chargeId;
            // m_ChargeId is read when the timer fires, so the grant uses whatever value was set
            // last by then.
            Global.gApp.gTimerMgr.AddTimer(0.1f, 1, BuyProductSucessImp);
        }


        private void BuyProductSucessImmediately(string chargeId)
        {
            m_ChargeId = chargeId;
            // BuyProductSucessImp ignores its timer arguments, so any values work here.
            BuyProductSucessImp(1.0f, true);
        }

        private void BuyProductSucessImp(float a, bool b)
        {
            int ffPayId = GetFFPayId(m_ChargeId);
            Global.Log("SDK_  BuyProductSucess ffPayId ->:" + ffPayId.ToString() + " chargeId ->: " + m_ChargeId);
            // The count returned by the product data manager goes into the charge log.
            int ChargeNum = Global.gApp.gSystemMgr.gProductDataMgr.BuyProductSucess(ffPayId);
            DYFF_PayItem payItem = Global.gApp.gGameData.FF_PayData.Get(ffPayId);

            // Order: direct rewards first, then the category action and broadcasts, then the
            // charge log and the AF event.
            TryGetNormalReward(payItem);
            DYProductCfg.OnBuySucessCallBack(payItem);
            DYThinkingLog.UpdateChargeLog(ChargeNum, payItem);
            Global.gApp.gSystemMgr.gAFEventMgr.SendChargeEvent(ffPayId);
        }

        private void TryGetNormalReward(DYFF_PayItem payItem)
        {
            // Only getRewardType 1 grants the reward list here; other types grant nothing in this
            // method.
            if (payItem.getRewardType == 1)
            {
                List<DYItemDTO> itemList = new List<DYItemDTO>();
                if (payItem.reward.Length > 0)
                {
                    // reward holds flat id/count pairs and must have an even length. For example,
                    // [101, 5, 102, 1] adds 5 of item 101 and 1 of item 102.
                    for (int i = 0; i < payItem.reward.Length; i += 2)
                    {
                        var itemid = payItem.reward[i];
                        var itemNum = payItem.reward[i + 1];
                        var itemDTO = DataMgr.DYDropMgr.DropGoldNewItemDTO(itemid, itemNum, payItem.id);
                        Global.gApp.gGameItemFactory.AddItem(itemDTO);
                        itemList.Add(itemDTO);
                    }
                    // One popup shows every item granted by this purchase.
                    var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                    ui.ShowReward(itemList, null, 2006);
                }
            }
        }

        public string GetProductPriceStr(int ffpayId)
        {
            DYFF_PayItem cfg = Global.gApp.gGameData.FF_PayData.Get(ffpayId);
            if (cfg == null)
            {
                // Tip 1159 is returned both for an unknown pay id and for a product the store did
                // not localize.
                return Global.gApp.gGameData.GetTipsInCurLanguage(1159);
            }
            if (ProductInfos.ContainsKey(cfg.content))
            {
                // The price string is returned exactly as the store supplied it.
                return ProductInfos[cfg.content].GetPrice();
            }
            else
            {
                return Global.gApp.gGameData.GetTipsInCurLanguage(1159);
            }
        }

        public float GetProductPrice(int ffpayId)
        {
            DYFF_PayItem cfg = Global.gApp.gGameData.FF_PayData.Get(ffpayId);
            if (cfg == null)
            {
                // 0 is returned both for an unknown pay id and for a product without a cached
                // price.
                return 0;
            }
            if (ProductInfos.ContainsKey(cfg.content))
            {
                return ProductInfos[cfg.content].GetAmount();
            }
            else
            {
                return 0;
            }
        }
    }
}
