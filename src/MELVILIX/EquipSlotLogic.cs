/*
 * Drives one equipment slot icon placed under a given parent. The constructor creates and scales
 * an item icon node and wires its click. OnShow binds an EquipInfo, or hides the icon when given
 * null, and attaches the item's own show effect. OnOffChangeHandler lazily creates and plays a
 * second effect under the root, OnHide deactivates it, and DestroyUi destroys everything the slot
 * created. The constructor must run before OnShow, and OnShow must not be called after DestroyUi,
 * because it uses the icon node without a null check.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipSlotLogic
    {
        /// <summary>
        /// Created in the constructor and destroyed by DestroyUi; OnShow and OnClickIcon both rely
        /// on it.
        /// </summary>
        private ItemIconNode m_IconNode;
        /// <summary>
        /// The EquipInfo from the last OnShow call; when it is null, clicks on the icon are
        /// ignored.
        /// </summary>
        private EquipInfo m_Data;
        readonly RectTransform m_Root;
        /// <summary>
        /// Created on the first OnOffChangeHandler call and reused afterwards; OnHide only
        /// deactivates it, and DestroyUi destroys it.
        /// </summary>
        private GameObject m_Effect;

        /// <summary>
        /// The parent becomes both the icon's parent and m_Root, so the equip effect is created as
        /// a sibling of the icon node.
        /// </summary>
        public EquipSlotLogic(int equipPos,RectTransform parent)
        {
            if (m_EquipEffect != null)
            {
                GameObject.Destroy(m_EquipEffect);
                m_EquipEffect = null;
            }

            if (m_IconNode != null)
            {
                GameObject.Destroy(m_IconNode.gameObject);
                m_IconNode = null;
            }

            if (m_Effect != null)
            {
                GameObject.Destroy(m_Effect);
                m_Effect = null;
            }
            m_EquipPos = equipPos;
            m_Root = parent;
            m_IconNode = DYUIResCfg.GetItemIconNode(parent);
            m_IconNode.SetOnClick(OnClickIcon);
            // Positions 1 and 5 get a 1.1 icon scale; every other position gets 1.05.
            if (m_EquipPos == 1 || m_EquipPos == 5)
            {
                m_IconNode.transform.localScale = Vector3.one * 1.1f;
            }
            else
            {
                m_IconNode.transform.localScale = Vector3.one * 1.05f;
            }
        }

        /// <summary>
        /// Each object is null-checked and then nulled, so a second call does nothing.
        /// </summary>
        public void DestroyUi()
        {
            if (m_EquipEffect != null)
            {
                GameObject.Destroy(m_EquipEffect);
                m_EquipEffect = null;
            }

            if (m_IconNode != null)
            {
                GameObject.Destroy(m_IconNode.gameObject);
                m_IconNode = null;
            }

            if (m_Effect != null)
            {
                GameObject.Destroy(m_Effect);
                m_Effect = null;
            }
        }

        /// <summary>
        /// The effect defined by the shown item, parented to the icon node; each OnShow destroys it
        /// and may replace it.
        /// </summary>
        private GameObject m_EquipEffect;
        private int m_EquipPos;

        public void OnShow(EquipInfo equipInfo)
        {
            // Removing the old effect first keeps effects from piling up when the slot switches to
            // another item.
            if (m_EquipEffect != null)
            {
                GameObject.Destroy(m_EquipEffect);
                m_EquipEffect = null;
            }
            m_Data = equipInfo;
            if(equipInfo!=null){
                m_IconNode.gameObject.SetActive(true);
                ViewHelper.UpdateEquipIcon(m_IconNode, equipInfo);
                // Only items whose ShowEffect path is not empty get an effect.
                if (!equipInfo.GetEquipItem().ShowEffect.Equals(string.Empty))
                {
                    m_EquipEffect = UiTools.GetEffect(equipInfo.GetEquipItem().ShowEffect, m_IconNode.transform);
                    // The first sibling is drawn first in UGUI, so the effect renders behind the
                    // icon's other children.
                    m_EquipEffect.transform.SetAsFirstSibling();
                    UiTools.AdaptParticlesLayer(m_EquipEffect, 36, false);
                }
            }
            else
            {
                m_IconNode.gameObject.SetActive(false);
            }
        }
        public void OnHide()
        {
            if (m_Effect)
            {
                m_Effect.SetActive(false);
            }
        }

        
        /// <summary>
        /// Reuses the effect if it already exists, resets its scale, then plays it.
        /// </summary>
        public void OnOffChangeHandler()
        {
            if (m_Effect == null)
            {
                m_Effect = UiTools.GetEffect("PrefabsN/Effect/UI/texiao_equip_chuandai",m_Root);
                // As the first child of the root, the effect is drawn behind the icon node.
                m_Effect.transform.SetAsFirstSibling();
            }
            if (m_Effect != null)
            {
                if (m_EquipPos == 1 || m_EquipPos == 5)
                {
                    m_Effect.transform.localScale = Vector3.one * 0.72f;
                }
                else
                {
                    m_Effect.transform.localScale = Vector3.one * 0.72f;
                }

            }
            UiTools.PlayEffect(m_Effect);
        }

        private void OnClickIcon()
        {
            if (m_Data != null)
            {
               Global.gApp.gUiMgr.OpenUI<EquipInfo>(DYUICfg.EquipmentDetailUI,m_Data);
            }
        }
    }
}
