/*
 * Drives one reward box on the main screen. The caller stores the box's pass id, index, time and
 * reward id with UpdateRewardsState. UpdateBoxInfo then fetches the reward config and per-pass
 * state from the pass rewards manager and redraws the box: it animates with its effect showing,
 * stays still and closed, or appears opened. HasReward reports the state-1 case. InitOnce must run
 * before UpdateBoxInfo, because it creates the icon list and attaches the click callback that
 * receives the stored index. A nested container pools clones of a reward item template, reusing
 * hidden instances before instantiating new ones.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    //通行证 领奖盒子
    public class NMainUi_btn_rewardsBox : DYBaseResUI
    {
        /// <summary>
        /// Handed-out clones of the serialized rewards template are tracked in mCachedList, and
        /// returned clones wait inactive in mCachedInstances until GetInstance reuses them.
        /// </summary>
        [Serializable]
        public class RectTransform_NMainUi_btn_rewardsBox_rewards_Container
        {
            /// <summary>
            /// Every instance returned by GetInstance is added here; the parameterless
            /// CacheInstanceList and ReleaseList empty it.
            /// </summary>
            [NonSerialized]
            public List<NMainUi_btn_rewardsBox_rewards> mCachedList = new List<NMainUi_btn_rewardsBox_rewards>();
            [SerializeField]
            private GameObject m_GameObject;

            [SerializeField]
            private RectTransform m_rectTransform;

            [SerializeField]
            private NMainUi_btn_rewardsBox_rewards m_rewards;

            /// <summary>
            /// Created lazily by the first CacheInstance call, so GetInstance has to cope with it
            /// still being null.
            /// </summary>
            private Queue<NMainUi_btn_rewardsBox_rewards> mCachedInstances;

            public GameObject gameObject => m_GameObject;

            public RectTransform rectTransform => m_rectTransform;

            public NMainUi_btn_rewardsBox_rewards rewards => m_rewards;

            /// <summary>
            /// Dequeues until it finds a live instance, dropping entries destroyed while queued. If
            /// the queue runs dry it clones the template and calls InternalInit on the copy. The
            /// result is then placed under the template's parent with the template's local
            /// position, rotation and scale.
            /// </summary>
            public NMainUi_btn_rewardsBox_rewards GetInstance(bool ignoreSibling = false)
            {
                NMainUi_btn_rewardsBox_rewards result = null;
                if (mCachedInstances != null)
                {
                    // Both checks treat a destroyed Unity object as null, so stale queued entries
                    // are discarded instead of reused.
                    while ((UnityEngine.Object)result == (UnityEngine.Object)null || result.Equals(null))
                    {
                        if (mCachedInstances.Count <= 0)
                        {
                            break;
                        }
                        result = mCachedInstances.Dequeue();
                    }
                }
                if ((UnityEngine.Object)result == (UnityEngine.Object)null || result.Equals(null))
                {
                    result = UnityEngine.Object.Instantiate(m_rewards);
                    result.InternalInit();
                }
                Transform transform = m_rewards.transform;
                Transform transform2 = result.transform;
                transform2.SetParent(transform.parent);
                transform2.localPosition = transform.localPosition;
                transform2.localRotation = transform.localRotation;
                transform2.localScale = transform.localScale;
                // By default each clone goes directly after the template, so newer clones end up
                // before older ones: with the template at index 2, the first clone takes 3, and
                // the second clone also takes 3, pushing the first to 4. ignoreSibling appends at
                // the end instead.
                if (ignoreSibling)
                {
                    transform2.SetAsLastSibling();
                }
                else
                {
                    transform2.SetSiblingIndex(transform.GetSiblingIndex() + 1);
                }
                // Reactivation is needed because CacheInstance hides pooled instances.
                result.gameObject.SetActive(true);
                mCachedList.Add(result);
                return result;
            }

            /// <summary>
            /// Returns false for a null or destroyed instance, or for one already queued, so an
            /// instance is never pooled twice; otherwise hides it and queues it.
            /// </summary>
            public bool CacheInstance(NMainUi_btn_rewardsBox_rewards instance)
            {
                if ((UnityEngine.Object)instance == (UnityEngine.Object)null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<NMainUi_btn_rewardsBox_rewards>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the container's own object, pools each instance in the given list and empties
            /// that list; mCachedList itself is not changed.
            /// </summary>
            public void CacheInstanceList(List<NMainUi_btn_rewardsBox_rewards> instanceList)
            {
                gameObject.SetActive(false);
                foreach (NMainUi_btn_rewardsBox_rewards instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Returns every instance handed out by GetInstance to the pool and hides the container
            /// object.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (NMainUi_btn_rewardsBox_rewards mCached in mCachedList)
                {
                    CacheInstance(mCached);
                }
                mCachedList.Clear();
            }

            /// <summary>
            /// Calls InternalRelease on every tracked instance and then destroys it, skipping
            /// entries already destroyed. Instances waiting in mCachedInstances are left as they
            /// are.
            /// </summary>
            public void ReleaseList()
            {
                foreach (NMainUi_btn_rewardsBox_rewards mCached in mCachedList)
                {
                    if ((UnityEngine.Object)mCached != (UnityEngine.Object)null)
                    {
                        mCached.InternalRelease();
                        UnityEngine.Object.Destroy(mCached.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        [SerializeField]
        private RectTransform_Container m_RootNode;

        [SerializeField]
        private RectTransform_Button_Image_Container m_rewardsBoxbg;

        [SerializeField]
        private RectTransform_Image_Container m_img_box;

        [SerializeField]
        private RectTransform_Image_Container m_img_boxOpen;

        [SerializeField]
        private RectTransform_Text_Container m_txt_timeRewards;

        [SerializeField]
        private RectTransform_Container m_yuanNode;

        [SerializeField]
        private RectTransform_Image_Container m_rewardBG;

        [SerializeField]
        private RectTransform_NMainUi_btn_rewardsBox_rewards_Container m_rewards;

        [SerializeField]
        private RectTransform_Container m_texiao_kelingqu;

        /// <summary>
        /// Guards InitOnce so the click listener is added only once.
        /// </summary>
        private bool inited;

        /// <summary>
        /// Copied from the DTO in UpdateBoxInfo. A value of 1 animates the box and makes HasReward
        /// true, and 2 shows the opened image; any other value shows a still, closed box.
        /// </summary>
        private int RewardState;
        private int rewardItemId;
        private int time;

        /// <summary>
        /// Passed to the click callback to identify this box.
        /// </summary>
        private int m_Index;

        private int curPassId;
        /// <summary>
        /// Local scale applied to every reward icon created in UpdateBoxInfo.
        /// </summary>
        private Vector3 m_ItemScale = Vector3.one * 0.75f;

        public RectTransform_Container RootNode => m_RootNode;

        public RectTransform_Button_Image_Container rewardsBoxbg => m_rewardsBoxbg;

        public RectTransform_Image_Container img_box => m_img_box;

        public RectTransform_Image_Container img_boxOpen => m_img_boxOpen;

        public RectTransform_Text_Container txt_timeRewards => m_txt_timeRewards;

        public RectTransform_Container yuanNode => m_yuanNode;

        public RectTransform_Image_Container rewardBG => m_rewardBG;
        public RectTransform_NMainUi_btn_rewardsBox_rewards_Container rewards => m_rewards;

        public RectTransform_Container texiao_kelingqu => m_texiao_kelingqu;

        /// <summary>
        /// Created in InitOnce; UpdateBoxInfo destroys and rebuilds its nodes, so it throws if
        /// InitOnce has not run.
        /// </summary>
        private List<ItemIconNode> m_RewardItemIconNodeList;
        private Action<int> m_OnItemClick;

        /// <summary>
        /// Only the first call has any effect; later calls with another listener are ignored. A
        /// null listener leaves the button without a handler.
        /// </summary>
        public void InitOnce(NMainUi mainUi, Action<int> itemBoxClickListener)
        {
            if (!inited)
            {
                inited = true;
                this.m_OnItemClick = itemBoxClickListener;
                if (itemBoxClickListener != null)
                {
                    this.m_rewardsBoxbg.button.onClick.AddListener(OnClickItem);
                }
                m_RewardItemIconNodeList = new List<ItemIconNode>();
            }
        }


        /// <summary>
        /// Reports the index set by the latest UpdateRewardsState call.
        /// </summary>
        private void OnClickItem()
        {
            m_OnItemClick?.Invoke(m_Index);
        }

        /// <summary>
        /// Resets the box to a closed, idle look and clears RewardState, so HasReward is false
        /// until UpdateBoxInfo runs again.
        /// </summary>
        public void BeforeCache()
        {
            m_img_boxOpen.gameObject.SetActive(false);
            DOTween.Pause(m_img_box.gameObject);
            // Pausing keeps whatever rotation the tween had reached, so the angles are reset
            // explicitly.
            m_img_box.rectTransform.eulerAngles = Vector3.zero;
            m_rewardBG.gameObject.SetActive(false);
            RewardState = 0;
        }

        public void CloseRewardBG()
        {
            m_rewardBG.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only stores the values; nothing is redrawn until UpdateBoxInfo is called.
        /// </summary>
        public void UpdateRewardsState(int passId, int index, int playTime, int time, int rewardItemId)
        {
            this.time = time;
            this.rewardItemId = rewardItemId;
            this.curPassId = passId;
            this.m_Index = index;
        }

        /// <summary>
        /// Looks up the config by rewardItemId and the per-pass state by curPassId and
        /// rewardItemId, so UpdateRewardsState must be called first.
        /// </summary>
        public void UpdateBoxInfo(bool needClear = true)
        {
            DYPassRewardsItem itemCfg = Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItem(rewardItemId);
            DYPassRewardsItemDTO itemDto = Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItemDTO(curPassId, rewardItemId);
            RewardState = itemDto.state;
            // Integer division drops the remainder: a time of 150 is shown as 2.
            m_txt_timeRewards.text.SetTips(1076, time / 60);

            // content is a flat array of id and count pairs. A length of 6 gives num = 3, and an
            // odd trailing element is ignored.
            int num = itemCfg.content.Length / 2;

            // Icons from the previous update are destroyed first, so repeated updates don't stack
            // nodes.
            foreach (ItemIconNode node in m_RewardItemIconNodeList)
            {
                GameObject.Destroy(node.gameObject);
            }
            m_RewardItemIconNodeList.Clear();
            // Walks the pairs from last to first. With num = 3 it reads indices 4 and 5, then 2
            // and 3, then 0 and 1, so the last configured reward is created first.
            for (int i = num - 1; i >= 0; i--)
            {
                int id = itemCfg.content[i * 2];
                int num2 = itemCfg.content[i * 2 + 1];
                ItemIconNode itemIconNode = Global.gApp.gSystemMgr.gPassRewardsMgr.InitRewardsItemNode(id, curPassId, num2, m_img_box.rectTransform);
                itemIconNode.transform.localScale = m_ItemScale;
                m_RewardItemIconNodeList.Add(itemIconNode);
            }

            // Restarts the box tweens. Turning the effect off and then on makes its enable logic
            // run again, even if it was already active.
            if (RewardState == 1)
            {
                DOTween.Restart(m_img_box.gameObject, true);
                m_texiao_kelingqu.gameObject.SetActive(false);
                m_texiao_kelingqu.gameObject.SetActive(true);
            }
            else
            {
                m_texiao_kelingqu.gameObject.SetActive(false);
                DOTween.Pause(m_img_box.gameObject);
                m_img_box.rectTransform.eulerAngles = Vector3.zero;
            }
            // State 2 shows the opened box; every other state hides it.
            m_img_boxOpen.gameObject.SetActive(RewardState == 2);
        }
        /// <summary>
        /// True only while the last UpdateBoxInfo read state 1 and BeforeCache has not run since.
        /// </summary>
        public bool HasReward()
        {
            return RewardState == 1;
        }
    }
}
