/*
 * Shows a boss-reward choice built from BossBook entries, lets the player highlight one, and marks
 * it used when the get button is pressed. Init pauses the battle scene and hides the root node,
 * and Update reveals it after a one-second delay. GeneratBossItems takes item views from the
 * pooled template container, and each view calls back into SetSelectItems when clicked, which
 * moves the highlight and refreshes the tips text. CloseUI resumes the battle that Init paused.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DYProto;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class BattleBuff_bossUI : DYBaseUI
    {
        /// <summary>
        /// Views currently shown, in creation order. GeneratBossItems returns them all to the pool
        /// before it builds a new set.
        /// </summary>
        private List<BattleBuff_bossUI_BuffItem> m_BuffItems = new List<BattleBuff_bossUI_BuffItem>();
        /// <summary>
        /// Null until the first selection. SetSelectItems compares against it to skip a repeat
        /// selection and to clear the old highlight.
        /// </summary>
        private BattleBuff_bossUI_BuffItem m_CurSelectItem;

        /// <summary>
        /// Seconds left before Update reveals the root node. Once that happens it is set very high,
        /// so the reveal runs only once.
        /// </summary>
        private float m_DelayTime = 1f;
        
		[SerializeField]
        private RectTransform_Container m_RootNode;
		
		[SerializeField]
        private RectTransform_Image_Container m_detail;
		
		[SerializeField]
        private RectTransform_Container m_Buffs;
		
		/// <summary>
		/// Template and pool for the item views that GeneratBossItems creates and recycles.
		/// </summary>
		[SerializeField]
        private RectTransform_BattleBuff_bossUI_BuffItem_Container m_BuffItem;
		
		[SerializeField]
        private RectTransform_Image_Container m_BuffTips;
		
		[SerializeField]
        private RectTransform_Text_Container m_BuffTipsTitle;
		
		[SerializeField]
        private RectTransform_Text_Container m_BuffTipsDec;
		
		[SerializeField]
        private RectTransform_Button_Image_Container m_Get;
		
		[SerializeField]
        private RectTransform_Button_Image_Container m_Refresh;
		
		[SerializeField]
        private RectTransform_Button_Image_Container m_btn_detail;
		
		[SerializeField]
        private RectTransform_Button_Image_Container m_btn_tidy;
		
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            Global.gApp.CurBattleScene.Pause();
            m_Get.button.onClick.AddListener(OnGetCiTiao);
            m_Refresh.button.onClick.AddListener(RefreshBuffItems);
            CalcFreshBtnState();
            // Stays hidden until Update's countdown in m_DelayTime reaches zero.
            m_RootNode.gameObject.SetActive(false);

            var hero = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            var effect = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(1003, hero.transform.position);
            effect.ZMWave_SetTimeScale(1);
            hero.SetRenderTimeScale(1);
        }

        private void CalcFreshBtnState()
        {
            if (Global.gApp.CurBattleScene.PassInfo.ResetBuffTimes > 0)
            {
                m_Refresh.gameObject.SetActive(true);
            }
            else
            {
                m_Refresh.gameObject.SetActive(false);
            }
            m_Refresh.gameObject.SetActive(false);
        }

        private void RefreshBuffItems()
        {
        }

        /// <summary>
        /// Pools the old views, asks CiTiaoMgr for 3 random BossBook entries, makes one view per
        /// returned entry, and selects the first. If three entries A, B and C come back,
        /// m_BuffItems becomes [A, B, C] in sibling order with A highlighted. If none come back,
        /// the window closes.
        /// </summary>
        public void GeneratBossItems()
        {
            // Cleared before pooling. Otherwise SetSelectItems below could return early when a
            // reused view equals the old selection, or call SetSelect on a view that is already
            // back in the pool.
            m_CurSelectItem = null;
            foreach (var buffItem in m_BuffItems)
            {
                BuffItem.CacheInstance(buffItem);
            }

            m_BuffItems.Clear();
            var ciTiaoItemDatas = Global.gApp.CurBattleScene.CiTiaoMgr.GetRandomValidCiTiao(DYCiTiaoType.BossBook, 3);
            if (ciTiaoItemDatas.Count > 0)
            {
                foreach (var ciTiaoItemData in ciTiaoItemDatas)
                {
                    var buffItem = BuffItem.GetInstance();
                    // GetInstance places each view right after the template. Moving it to the end
                    // makes sibling order match list order.
                    buffItem.transform.SetAsLastSibling();
                    buffItem.gameObject.SetActive(true);
                    m_BuffItems.Add(buffItem);
                    // Init hides the view's selection marker, so a reused view starts unselected.
                    buffItem.Init(this, ciTiaoItemData);
                }

                SetSelectItems(m_BuffItems[0]);
                ChangeLanguage();
            }
            else
            {
                // Nothing can be offered, so the window closes instead of showing an empty choice.
                TouchClose();
            }
        }

        /// <summary>
        /// Called by each view's click handler and by GeneratBossItems. Only one view stays
        /// highlighted, because the previous one is unset before the new one is set.
        /// </summary>
        public void SetSelectItems(BattleBuff_bossUI_BuffItem buffItem)
        {
            if (m_CurSelectItem == buffItem)
            {
                return;
            }

            if (m_CurSelectItem != null)
            {
                m_CurSelectItem.SetSelect(false);
            }

            m_CurSelectItem = buffItem;
            m_CurSelectItem.SetSelect(true);
            FreshTips(buffItem.CiTiaoItemData);
        }

        private void FreshTips(DYCiTiaoItemData ciTiaoItemData)
        {
            m_BuffTipsTitle.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(ciTiaoItemData.CitiaoItem.citiaoTips);
            m_BuffTipsDec.text.text = DYDataReplaceUtils.GetReplaceTips(ciTiaoItemData.CitiaoItem.citiaoDesc);
        }

        /// <summary>
        /// With no selection the window still closes, but no entry is marked used.
        /// </summary>
        private void OnGetCiTiao()
        {
            if (m_CurSelectItem != null)
            {
                m_CurSelectItem.CiTiaoItemData.SetItemUsed();
            }

            TouchClose();
        }

        /// <summary>
        /// Counts down m_DelayTime each frame. At zero it shows the root node and restarts every
        /// DOTweenAnimation under this object, so the entrance tweens play from their start.
        /// </summary>
        private void Update()
        {
            m_DelayTime -= Time.deltaTime;
            if (m_DelayTime <= 0)
            {
                m_RootNode.gameObject.SetActive(true);
                // About 100 million seconds, so the branch does not run again in practice.
                m_DelayTime = 100000000;
                // Queried only after the root is activated, because GetComponentsInChildren
                // without arguments skips inactive objects.
                var animations = gameObject.GetComponentsInChildren<DOTweenAnimation>();
                for (int i = 0; i < animations.Length; i++)
                {
                    animations[i].DORestart();
                    animations[i].DOPlay();
                }
            }
        }

        /// <summary>
        /// Pairs with the Pause in Init. The battle is resumed before PassInfo.TryOpenBuffUI runs.
        /// </summary>
        protected override void CloseUI()
        {
            base.CloseUI();
            Global.gApp.CurBattleScene.Resume();
            Global.gApp.CurBattleScene.PassInfo.TryOpenBuffUI();
        }
        /// <summary>
        /// The hero gets a beat-back bullet on every exit through TouchClose, including the get
        /// button and the empty-roll case.
        /// </summary>
        public override void TouchClose()
        {
            Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.AddBeatBackBullet();
            base.TouchClose();
        }

        #region Collect By SingleUIInnerPrefabHelper

        #region Collect Value
        public RectTransform_Container RootNode { get { return m_RootNode; } }
        public RectTransform_Image_Container detail { get { return m_detail; } }
        public RectTransform_Container Buffs { get { return m_Buffs; } }
        public BattleBuff_bossUI.RectTransform_BattleBuff_bossUI_BuffItem_Container BuffItem { get { return m_BuffItem; } }
        public RectTransform_Image_Container BuffTips { get { return m_BuffTips; } }
        public RectTransform_Text_Container BuffTipsTitle { get { return m_BuffTipsTitle; } }
        public RectTransform_Text_Container BuffTipsDec { get { return m_BuffTipsDec; } }
        public RectTransform_Button_Image_Container Get { get { return m_Get; } }
        public RectTransform_Button_Image_Container Refresh { get { return m_Refresh; } }
        public RectTransform_Button_Image_Container btn_detail { get { return m_btn_detail; } }
        public RectTransform_Button_Image_Container btn_tidy { get { return m_btn_tidy; } }
        
        /// <summary>
        /// Pool built on one template. GetInstance reuses a hidden instance or clones the template,
        /// CacheInstance hides an instance and queues it, and ReleaseList destroys the instances
        /// that were handed out.
        /// </summary>
        [System.Serializable]
        public class RectTransform_BattleBuff_bossUI_BuffItem_Container
        {
            /// <summary>
            /// GetInstance appends every instance it returns. CacheInstance does not remove
            /// entries, so CacheInstanceList and ReleaseList work from this record.
            /// </summary>
            public List<BattleBuff_bossUI_BuffItem> mCachedList = new List<BattleBuff_bossUI_BuffItem>();
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private BattleBuff_bossUI_BuffItem m_BuffItem;
            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public BattleBuff_bossUI_BuffItem BuffItem { get { return m_BuffItem; } }
            /// <summary>
            /// Hidden instances waiting for reuse. The first CacheInstance call creates the queue.
            /// </summary>
            private Queue<BattleBuff_bossUI_BuffItem> mCachedInstances;

            public BattleBuff_bossUI_BuffItem GetInstance(bool ignoreSibling = false)
            {
                var instance = null as BattleBuff_bossUI_BuffItem;
                if (mCachedInstances != null)
                {
                    // Skips queued entries that were destroyed. Equals(null) catches Unity objects
                    // that are destroyed but still referenced.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_BuffItem);
                    // InternalInit runs only on fresh clones, not on reused instances.
                    instance.InternalInit();
                }

                var trans = m_BuffItem.transform;
                var rectTrans = instance.transform;
                rectTrans.SetParent(trans.parent);
                rectTrans.localPosition = trans.localPosition;
                rectTrans.localRotation = trans.localRotation;
                rectTrans.localScale = trans.localScale;
                // By default the instance goes right after the template. With the template at
                // index 2, the first instance lands at 3, and a second one takes 3 and pushes the
                // first to 4. With ignoreSibling the instance goes last instead.
                if (!ignoreSibling)
                {
                    rectTrans.SetSiblingIndex(trans.GetSiblingIndex() + 1);
                }
                else
                {
                    rectTrans.SetAsLastSibling();
                }

                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false for a null or destroyed instance and for one already queued, so one
            /// view cannot sit in the queue twice. Otherwise it hides the instance and queues it.
            /// </summary>
            public bool CacheInstance(BattleBuff_bossUI_BuffItem instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<BattleBuff_bossUI_BuffItem>();
                }

                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<BattleBuff_bossUI_BuffItem> instanceList)
            {
                // Also hides the template's own GameObject, then pools each instance and empties
                // the caller's list.
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }

                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }

                mCachedList.Clear();
            }

            /// <summary>
            /// Each handed-out instance gets InternalRelease before it is destroyed. Entries Unity
            /// has already destroyed fail the null check and are skipped.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        Object.Destroy(instance.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }
        #endregion

        #endregion


        /// <summary>
        /// Destroys the handed-out item views when the base UI releases its lists.
        /// </summary>
        protected override void OnReleaseList()
        {
            BuffItem.ReleaseList();
        }
    }
}
