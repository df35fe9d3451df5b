/*
 * Shows either an ad icon or an ad-free tag on this node, based on whether the month-card manager
 * reports ad-free status at Awake. Only the ad-showing branch subscribes to the ad-state and
 * free-ad messages. A later free-ad update can swap the icon for the tag, and a reward-ad state
 * change shakes the node and recolors the icon. Both listeners are removed on destroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX

{
    public class ADNode : DYBaseResUI
    {
        private Transform m_img_AD;
        private Transform m_img_adFreeTag;

        private void Awake()
        {
            m_img_AD = transform.Find("img_AD");
            m_img_adFreeTag = transform.Find("img_adFreeTag");
            // The listeners are added only in this branch. OnDestroy removes them in both cases.
            if (!Global.gApp.gSystemMgr.gMonthCardMgr.IsExistAdFree())
            {
                m_img_AD.gameObject.SetActive(true);
                m_img_adFreeTag.gameObject.SetActive(false);
                Global.gApp.gMsgDispatcher.AddListener<bool>(MsgIds.AdStateChange, RefreshState);
                Global.gApp.gMsgDispatcher.AddListener(MsgIds.FreeAdStateUpdate, RefreshFreeAdState);
            }
            else
            {
                m_img_adFreeTag.gameObject.SetActive(true);
                m_img_AD.gameObject.SetActive(false);
            }
        }

        private void RefreshFreeAdState()
        {
            // This only switches toward the ad-free display. A false result leaves the current
            // images as they are.
            if (Global.gApp.gSystemMgr.gMonthCardMgr.IsExistAdFree())
            {
                m_img_adFreeTag.gameObject.SetActive(true);
                m_img_AD.gameObject.SetActive(false);
            }
        }

        private void RefreshState(bool isRewardAd)
        {
            if (isRewardAd)
            {
                // Rotates up to 30 degrees around z for 0.3 seconds, with vibrato 10 and
                // randomness 90, after a 0.5 second delay.
                transform.DOShakeRotation(0.3f, new Vector3(0, 0, 30), 10, 90).SetEase(Ease.OutQuad).SetDelay(0.5f);
                m_img_AD.GetComponent<Image>().color = DYColorUtil.OnLucency;
            }
        }

        protected override void OnDestroy()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<bool>(MsgIds.AdStateChange, RefreshState);
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.FreeAdStateUpdate, RefreshFreeAdState);
        }
    }
}
