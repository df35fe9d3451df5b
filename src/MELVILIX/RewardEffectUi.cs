using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Resident layer (opened at start, kept) that plays the reward pickup effect. On
    /// ShowRewardGetEffect(itemId, count, pos, scale) it scatters count icons of the item around
    /// pos and flies them to the item's counter in CommonUI. The counter was locked by
    /// DYUiMgr.LockRewardEffect; it is unlocked, refreshed and bounced when the last icon lands.
    /// </summary>
    public class RewardEffectUi : DYBaseUI
    {
        private const float ScatterRange = 60f;    // how far icons spread from pos, in canvas units
        private const float ScatterTime = 0.25f;
        private const float FlyTime = 0.6f;
        private const float FlyStagger = 0.04f;    // each following icon leaves this much later

        [SerializeField]
        private RectTransform_Container m_rootNode;
        [SerializeField]
        private RectTransform_Image_Container m_flyItem;

        /// <summary>
        /// Icons of finished flights, reused by later ones.
        /// </summary>
        private readonly Queue<RectTransform> m_FreeIcons = new Queue<RectTransform>();

        protected override void InitOnceInfo()
        {
            // The template stays hidden; the flying icons are its clones.
            m_flyItem.gameObject.SetActive(false);
            base.InitOnceInfo();
        }

        protected override void OnRegEvent(bool isReg)
        {
            base.OnRegEvent(isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int, int, Vector3, Vector3>(MsgIds.ShowRewardGetEffect, OnShowRewardGetEffect, isReg);
            // The layer outlives scene changes, so its listener must outlive their Cleanup.
            Global.gApp.gMsgDispatcher.MarkAsAlwayKeep(MsgIds.ShowRewardGetEffect);
        }

        private void OnShowRewardGetEffect(int itemId, int count, Vector3 pos, Vector3 scale)
        {
            CommonUI commonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (commonUI == null)
            {
                return;
            }
            if (count <= 0)
            {
                commonUI.LockValById(itemId, false);
                return;
            }

            Sprite sprite = null;
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if (itemItem != null)
            {
                sprite = LoadSprite(DYUIResCfg.GetWeaponIcon(itemItem));
            }

            Vector3 target = commonUI.GetIconById(itemId).position;
            int left = count;
            for (int i = 0; i < count; i++)
            {
                RectTransform icon = GetIcon();
                icon.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
                icon.position = pos;
                icon.localScale = scale;
                icon.gameObject.SetActive(true);

                // The scatter is in the layer's own units, so it looks the same on any screen.
                Vector3 scatter = icon.localPosition + new Vector3(UnityEngine.Random.Range(-ScatterRange, ScatterRange), UnityEngine.Random.Range(-ScatterRange, ScatterRange), 0f);
                float delay = i * FlyStagger;
                Sequence seq = DOTween.Sequence();
                seq.Append(icon.DOLocalMove(scatter, ScatterTime).SetEase(Ease.OutQuad));
                seq.AppendInterval(delay);
                seq.Append(icon.DOMove(target, FlyTime).SetEase(Ease.InBack));
                seq.OnComplete(() =>
                {
                    icon.gameObject.SetActive(false);
                    m_FreeIcons.Enqueue(icon);
                    left--;
                    if (left == 0)
                    {
                        // The currency may have left the screen meanwhile.
                        CommonUI ui = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
                        if (ui != null)
                        {
                            ui.LockValById(itemId, false);
                        }
                    }
                });
            }
        }

        private RectTransform GetIcon()
        {
            while (m_FreeIcons.Count > 0)
            {
                RectTransform free = m_FreeIcons.Dequeue();
                if (free != null)
                {
                    return free;
                }
            }
            GameObject go = GameObject.Instantiate(m_flyItem.gameObject);
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.SetParent(m_rootNode.rectTransform, false);
            return rt;
        }
    }
}
