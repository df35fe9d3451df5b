/*
 * Drives the first-charge gift popup. Init only refreshes the language, so ShowUi must run
 * afterward to fill the name, model, rewards and price from the current gift entry. The pay button
 * buys that entry's pay id, and the popup closes when the purchase-success message arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;
using MELVILIX.SDK;

namespace MELVILIX
{
    public partial class FirstChargeGiftUI : DYBaseUI
    {
        private DYFirstChargeGiftMgr m_GiftMgr;
        private DYFF_FirstChargeItem m_FirstChargeItem;
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
        }
        protected override void InitOnceInfo()
        {
            m_payBtn.button.onClick.AddListener(OnPayBtn);
            // Registered once here and removed in Release, so the handler stops with the window.
            RegisterListeners();
            base.InitOnceInfo();
        }

        public override void Release()
        {
            UnRegisterListeners();
            base.Release();
        }
        private void RegisterListeners()
        {
            Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.BuyFirstChargeGiftProductSucess, OnPurchasedSucceed);
        }
        private void UnRegisterListeners()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.BuyFirstChargeGiftProductSucess, OnPurchasedSucceed);
        }

        public void ShowUi()
        {
            m_GiftMgr =Global.gApp.gSystemMgr.gFirstChargeGiftMgr;
            m_FirstChargeItem = Global.gApp.gGameData.FirstCharge.Get(m_GiftMgr.GetCurGiftId());
            m_nameTxt.text.text= Global.gApp.gGameData.GetTipsInCurLanguage(m_FirstChargeItem.mainName);
            GameObject go = Global.gApp.gResMgr.InstantiateObj(m_FirstChargeItem.displayModel, m_showModel.rectTransform);
            Extension.SetLayer(go, 5);
            reward.gameObject.SetActive(false);
            // The reward array holds id and amount pairs, so i + 1 must exist. With [g, 100, x,
            // 2], two clones are made, each amount passing through DropGoldCount first.
            for (int i = 0; i < m_FirstChargeItem.reward.Length; i += 2)
            {
                reward.GetInstance().InitUi(m_FirstChargeItem.reward[i],
                    DYDropMgr.DropGoldCount(m_FirstChargeItem.reward[i], m_FirstChargeItem.reward[i + 1]),
                    m_FirstChargeItem.showeffect);
            }
            m_payText.text.text= Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(m_FirstChargeItem.payId);
        }

        private void OnPayBtn()
        {
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(m_FirstChargeItem.payId);
        }
        /// <summary>
        /// The id sent with the message is ignored; any success message closes the popup.
        /// </summary>
        private void OnPurchasedSucceed(int id)
        {
            TouchClose();
        }

        
    }
}
