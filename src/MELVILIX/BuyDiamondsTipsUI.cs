/*
 * A popup that hosts a DiamondSaleNode instantiated into m_Node. When a BuyDimond message arrives,
 * it forwards the pay id to the node and runs a one-shot callback set through SetAction.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class BuyDiamondsTipsUI : DYBaseUI
    {
        private string m_UIPath = "PrefabsN/UI/Shop/";
        
        [SerializeField]
        private RectTransform_Container m_Node;
        private DiamondSaleNode m_DiamondSaleNode;
        private Action m_Action;
        
        public override void Init(string name, WndUICfg info)
        {
            // The node is created before base.Init because InitOnceInfo uses m_DiamondSaleNode
            // without a null check.
            m_DiamondSaleNode = Global.gApp.gResMgr
                .InstantiateObj($"{m_UIPath}DiamondSaleNode", m_Node.rectTransform)
                .GetComponent<DiamondSaleNode>();
            m_DiamondSaleNode.InitUI();
            base.Init(name, info);
            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_DiamondSaleNode.InitOnce();
        }

        public void SetAction(Action action)
        {
            m_Action = action;
        }

        private void OnBuyDiamondSucceed(int payId)
        {
            m_DiamondSaleNode?.OnPurchasedSucceed(payId);
            m_Action?.Invoke();
            // The callback is cleared after it runs, so it fires for only one purchase unless
            // SetAction is called again.
            m_Action = null;
        }
        
        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            // addListener decides whether the BuyDimond handler is subscribed or removed, together
            // with the base class events.
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyDimond, OnBuyDiamondSucceed, addListener);
        }

        public RectTransform_Container Node => m_Node;
        
        /// <summary>
        /// Inside this class the name resolves to this nested type, so m_Node uses it rather than
        /// any same-named type elsewhere. Both references are set in the inspector.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            [SerializeField]
            private RectTransform m_rectTransform;

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }
        }
    }
}
