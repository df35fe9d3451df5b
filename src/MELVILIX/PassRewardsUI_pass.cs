/*
 * A row in a virtualized pass list that shows one pass and its timed rewards. UpdateElement or
 * OnShow stores the pass tab, and UpdateView fills the name, play time and background. UpdateView
 * then rebuilds one reward button per pair in timeRewards and shows the lock overlay when the pass
 * id is beyond the next usable one. The reward buttons come from the nested container, which
 * clones a template button. It places each clone beside the template, tracks handed-out clones in
 * a list, and parks returned ones in a queue for reuse. Returning clones through CacheInstanceList
 * before requesting new ones keeps repeated refreshes from piling up extra buttons.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX
{
    public class PassRewardsUI_pass:DYBaseResUI, IVirtualElementView
    {
        /// <summary>
        /// This is the pass shown by this row, replaced on every OnShow.
        /// </summary>
        private DYPassItem mTab;

        /// <summary>
        /// Pools clones of the serialized template button m_btn_passReward under the template's own
        /// parent.
        /// </summary>
        [Serializable]
        public class RectTransform_PassRewardsUI_pass_btn_passReward_Container 
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;
            public UnityEngine.GameObject gameObject { get { return m_GameObject; } }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform { get { return m_rectTransform; } }

            [UnityEngine.SerializeField]
            private PassRewardsUI_pass_btn_passReward m_btn_passReward;

            /// <summary>
            /// 实例缓存队列,请不要直接调用, 使用CacheInstance来管理
            /// </summary>
            private Queue<PassRewardsUI_pass_btn_passReward> mCachedInstances;
            public PassRewardsUI_pass_btn_passReward btn_passReward
            { get { return m_btn_passReward; } }

            public PassRewardsUI_pass_btn_passReward GetInstance(bool ignoreSibling = false)
            {
                PassRewardsUI_pass_btn_passReward result = null;

                // 尝试从缓存中获取实例
                if (mCachedInstances != null)
                {
                    // The loop throws away null entries in the queue until it finds a real one or
                    // the queue runs out.
                    while (result == null && mCachedInstances.Count > 0)
                    {
                        result = mCachedInstances.Dequeue();
                    }
                }
                    
                // Unity objects override Equals, so a pooled button whose GameObject was destroyed
                // compares equal to null and is replaced by a new clone.
                if (result == null || result.Equals(null))   // 缓存中未找到, 则创建实例
                {
                    result = UnityEngine.GameObject.Instantiate(m_btn_passReward);
                    // InternalInit runs only on fresh clones. Reused instances keep the state they
                    // were given when first created.
                    result.InternalInit();
                }

                // Copying the template's parent and local transform makes each clone appear where
                // the template sits in the layout.
                UnityEngine.Transform src = m_btn_passReward.transform;
                UnityEngine.Transform tsf = result.transform;
                tsf.SetParent(src.parent);
                tsf.localPosition = src.localPosition;
                tsf.localRotation = src.localRotation;
                tsf.localScale    = src.localScale;

                // By default the clone goes directly after the template. With ignoreSibling it
                // goes last, so successive calls keep their call order.
                if (!ignoreSibling)
                {
                    tsf.SetSiblingIndex(src.GetSiblingIndex() + 1);
                }
                else
                {
                    tsf.SetAsLastSibling();
                }

                result.gameObject.SetActive(true);

                // Every handed-out instance is recorded here so that the parameterless
                // CacheInstanceList and ReleaseList can find it later.
                mCachedList.Add(result);
                return result;
            }

            /// <summary>
            /// Returns false for a null or destroyed instance, and for one already in the queue.
            /// Otherwise it hides the instance and queues it for GetInstance. The queue is created
            /// on first use.
            /// </summary>
            public bool CacheInstance(PassRewardsUI_pass_btn_passReward instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<PassRewardsUI_pass_btn_passReward>(); // 创建缓存队列

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<PassRewardsUI_pass_btn_passReward> instanceList)
            {
                // This hides the container's own gameObject, not the instances.
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                    CacheInstance(instance);
                instanceList.Clear();
            }

            /// <summary>
            /// Holds instances handed out since the last CacheInstanceList or ReleaseList call.
            /// Instances sitting in the queue are not in this list.
            /// </summary>
            List<PassRewardsUI_pass_btn_passReward> mCachedList = new List<PassRewardsUI_pass_btn_passReward>();
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                    CacheInstance(instance);
                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys only the handed-out instances tracked in mCachedList. Instances already
            /// returned to the queue are left alone.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.GameObject.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_passbg;
        public RectTransform_Image_Container passbg
        { get { return m_passbg; } }

        [UnityEngine.SerializeField]
        private RectTransform_Text_Container m_passname;
        public RectTransform_Text_Container passname
        { get { return m_passname; } }

        [UnityEngine.SerializeField]
        private RectTransform_Text_Container m_passtime;
        public RectTransform_Text_Container passtime
        { get { return m_passtime; } }
        [UnityEngine.SerializeField]
        private RectTransform_PassRewardsUI_pass_btn_passReward_Container m_btn_passReward;
        public RectTransform_PassRewardsUI_pass_btn_passReward_Container btn_passReward
        { get { return m_btn_passReward; } }
        [UnityEngine.SerializeField]
        private RectTransform_Container m_lock_state;
        public RectTransform_Container lock_state
        { get { return m_lock_state; } }

        public void OnShow(MainPassInfo passInfo)
        {
            mTab = passInfo.mTabPass;
            UpdateView();
        }
        private void UpdateView()
        {
            m_passname.SetText(ViewHelper.GetPassName(mTab));
           
            m_passtime.SetText(Global.gApp.gSystemMgr.gPassMgr.GetPassPlayTimeFormat(mTab.id));

            m_passbg.SetSprite(LoadSprite(mTab.chapterIcon),false);
            // Returns the previous buttons to the pool before building new ones, so refreshing a
            // reused row doesn't stack old buttons with the new ones.
            btn_passReward.CacheInstanceList();
            mList.Clear();
            
            // timeRewards is flattened pairs of a time value and a reward id. For example, a
            // length of 6 gives 3 buttons, and integer division ignores an odd trailing element.
            int count = mTab.timeRewards.Length / 2;
            for(int i = 0; i < count; ++i)
            {
                // Passing true appends each button last, so the on-screen order follows index i.
                var _curItem = btn_passReward.GetInstance(true);
                _curItem.OnShow(mTab,i);
                mList.Add(_curItem);
            }
            // Passes with an id greater than the next usable pass id show the lock overlay, and
            // the next usable pass itself stays unlocked.
            m_lock_state.SetActive(mTab.id > Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId());
        }
        /// <summary>
        /// The list must supply MainPassInfo data, since the `as` cast gives null for any other
        /// type.
        /// </summary>
        public void UpdateElement(IVirtualElementData data)
        {
            OnShow(data as MainPassInfo);
        }
        public void SetElementActive(bool active)
        {
            gameObject.SetActive(active);
        }
        public UnityEngine.Transform GetElementTsf()
        {
            return transform;
        }
        /// <summary>
        /// Holds the buttons shown by this row for the current pass.
        /// </summary>
        private List<PassRewardsUI_pass_btn_passReward> mList = new List<PassRewardsUI_pass_btn_passReward>();
    }
}
