/*
 * Shows the details of one challenge stage and lets the player start its battle. OnInit wires the
 * buttons, fills the energy-cost label and schedules a guide step; OnShow takes a
 * ChallengePassInfo from the event args, keeps it for the start button, and fills the title, the
 * enhancement entry, the hero and monster text lines and the first-win rewards. The three nested
 * container classes pool clones of a template child. A refresh first hides and pools the clones
 * from the last refresh, then takes one clone per data item, so re-showing the window reuses
 * objects instead of creating new ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{

    public class ChallengeDetailUI : DYBaseUI
    {
        #region 生命周期函数

        #region auto generate
        
        [SerializeField] RectTransform_Image_Container m_mask;
        public RectTransform_Image_Container mask => m_mask;
        
        [SerializeField] RectTransform_Text_Container m_TxtTitle;
        public RectTransform_Text_Container TxtTitle => m_TxtTitle;
        
        [SerializeField] RectTransform_Button_Image_Container m_BtnClose;
        public RectTransform_Button_Image_Container BtnClose => m_BtnClose;
        
        [SerializeField] RectTransform_Image_Container m_citiao_BG_up;
        public RectTransform_Image_Container citiao_BG_up => m_citiao_BG_up;
        
        [SerializeField] RectTransform_Image_Container m_ImageCitiaoIcon;
        public RectTransform_Image_Container ImageCitiaoIcon => m_ImageCitiaoIcon;
        
        [SerializeField] RectTransform_Text_Container m_TxtCitiaoName;
        public RectTransform_Text_Container TxtCitiaoName => m_TxtCitiaoName;
        
        [SerializeField] RectTransform_Text_Container m_TxtDesc;
        public RectTransform_Text_Container TxtDesc => m_TxtDesc;
        
        [SerializeField] RectTransform_Container m_HeroListRoot;
        public RectTransform_Container HeroListRoot => m_HeroListRoot;

        [SerializeField] RectTransform_ChallengeDetailUI_HeroContent_Container m_HeroContent;
        public RectTransform_ChallengeDetailUI_HeroContent_Container HeroContent => m_HeroContent;
        
        [SerializeField] RectTransform_ChallengeDetailUI_ChallengeContent_Container m_ChallengeContent;
        public RectTransform_ChallengeDetailUI_ChallengeContent_Container ChallengeContent => m_ChallengeContent;
        
        [SerializeField] RectTransform_Container m_RewardContent;
        public RectTransform_Container RewardContent => m_RewardContent;
        
        [SerializeField] RectTransform_ChallengeDetailUI_RewardItem_Container m_RewardItem;
        public RectTransform_ChallengeDetailUI_RewardItem_Container RewardItem => m_RewardItem;
        
        [SerializeField] RectTransform_Button_Image_Container m_BtnStart;
        public RectTransform_Button_Image_Container BtnStart => m_BtnStart;
        
        [SerializeField] RectTransform_Text_Container m_txt_energyNum;
        public RectTransform_Text_Container txt_energyNum => m_txt_energyNum;
        

        /// <summary>
        /// Pools clones of the ChallengeContent template. mCachedList holds the clones handed out
        /// since the last CacheInstanceList call. mCachedInstances holds hidden clones waiting for
        /// reuse and is created on the first CacheInstance.
        /// </summary>
        [Serializable]
        public class RectTransform_ChallengeDetailUI_ChallengeContent_Container
        {
            [SerializeField] GameObject m_GameObject;
            public UnityEngine.GameObject gameObject => m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform => m_rectTransform;
            [SerializeField] ChallengeDetailUI_ChallengeContent m_ChallengeContent;
            public ChallengeDetailUI_ChallengeContent ChallengeContent => m_ChallengeContent;
            
            List<ChallengeDetailUI_ChallengeContent> mCachedList = new List<ChallengeDetailUI_ChallengeContent>();
            Queue<ChallengeDetailUI_ChallengeContent> mCachedInstances;
            /// <summary>
            /// Reuses a pooled clone when a live one exists, otherwise clones the template and runs
            /// its InternalInit once. In both cases the clone is placed beside the template,
            /// activated and recorded in mCachedList.
            /// </summary>
            public ChallengeDetailUI_ChallengeContent GetInstance(bool ignoreSibling = false)
            {
                ChallengeDetailUI_ChallengeContent ins = null;
                // The loop body is empty and all the work is in the header. Dequeuing happens in
                // the increment while ins is still null or a destroyed Unity object, for which
                // Equals(null) is true. With a queue of [destroyed A, live B], A is dequeued and
                // rejected, then B is dequeued and kept. An empty queue leaves ins null.
                if(mCachedInstances!=null)
                    for (; (ins == null||ins.Equals(null))&&mCachedInstances.Count>0; ins = mCachedInstances.Dequeue()) { }
                // Reached when the pool is missing, empty or held only destroyed clones.
                // InternalInit runs only on fresh clones, never on reused ones.
                if (ins == null || ins.Equals(null))
                {
                    ins = GameObject.Instantiate<ChallengeDetailUI_ChallengeContent>(m_ChallengeContent);
                    ins.InternalInit();
                }
                var rectParent = m_ChallengeContent.transform;
                var rect = ins.transform;
                // Copying the template's local position, rotation and scale under the same parent
                // makes the clone start exactly where the template sits, so a layout group can
                // arrange it like the template.
                rect.SetParent(rectParent.parent);
                rect.localPosition = rectParent.localPosition;
                rect.localRotation = rectParent.localRotation;
                rect.localScale = rectParent.localScale;
                // Without ignoreSibling, each clone goes right after the template. If the template
                // is at index 2, every new clone takes index 3 and pushes earlier clones down, so
                // clones end up in reverse call order. Every caller in this window passes true.
                if(!ignoreSibling)
                    rect.SetSiblingIndex(rectParent.GetSiblingIndex()+1);
                else
                    rect.SetAsLastSibling();
                ins.gameObject.SetActive(true);
                mCachedList.Add(ins);
                return ins;
            }
            /// <summary>
            /// Returns false and does nothing for a null or destroyed instance, or for one already
            /// queued. The Contains check stops the same clone from being queued twice and later
            /// handed out twice.
            /// </summary>
            public bool CacheInstance(ChallengeDetailUI_ChallengeContent instance)
            {
                if (instance == null||instance.Equals(null))
                    return false;
                if (mCachedInstances == null)
                    mCachedInstances = new Queue<ChallengeDetailUI_ChallengeContent>();
                if (mCachedInstances.Contains(instance))
                    return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            /// <summary>
            /// Hides the container's own GameObject, pools every item in the given list, then
            /// empties that list.
            /// </summary>
            public void CacheInstanceList(List<ChallengeDetailUI_ChallengeContent> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                    CacheInstance(item);
                instanceList.Clear();
            }
            /// <summary>
            /// Same as the overload above, applied to the clones this container handed out itself.
            /// Clearing mCachedList afterwards means the next refresh tracks only its own clones.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var item in mCachedList)
                    CacheInstance(item);
                mCachedList.Clear();
            }
            /// <summary>
            /// Destroys the handed-out clones after calling InternalRelease on each. The null check
            /// also skips clones that Unity has already destroyed. Clones sitting in the queue are
            /// not walked here.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var item in mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        GameObject.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
        
        /// <summary>
        /// Same pooling as the ChallengeContent container, for clones of the HeroContent template.
        /// </summary>
        [Serializable]
        public class RectTransform_ChallengeDetailUI_HeroContent_Container
        {
            [SerializeField] GameObject m_GameObject;
            public UnityEngine.GameObject gameObject => m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform => m_rectTransform;
            [SerializeField] ChallengeDetailUI_HeroContent m_HeroContent;
            public ChallengeDetailUI_HeroContent HeroContent => m_HeroContent;
            List<ChallengeDetailUI_HeroContent> mCachedList = new List<ChallengeDetailUI_HeroContent>();
            Queue<ChallengeDetailUI_HeroContent> mCachedInstances;
            public ChallengeDetailUI_HeroContent GetInstance(bool ignoreSibling = false)
            {
                ChallengeDetailUI_HeroContent ins = null;
                if(mCachedInstances!=null)
                    for (; (ins == null||ins.Equals(null))&&mCachedInstances.Count>0; ins = mCachedInstances.Dequeue()) { }
                if (ins == null || ins.Equals(null))
                {
                    ins = GameObject.Instantiate<ChallengeDetailUI_HeroContent>(m_HeroContent);
                    ins.InternalInit();
                }
                var rectParent = m_HeroContent.transform;
                var rect = ins.transform;
                rect.SetParent(rectParent.parent);
                rect.localPosition = rectParent.localPosition;
                rect.localRotation = rectParent.localRotation;
                rect.localScale = rectParent.localScale;
                if(!ignoreSibling)
                    rect.SetSiblingIndex(rectParent.GetSiblingIndex()+1);
                else
                    rect.SetAsLastSibling();
                ins.gameObject.SetActive(true);
                mCachedList.Add(ins);
                return ins;
            }
            public bool CacheInstance(ChallengeDetailUI_HeroContent instance)
            {
                if (instance == null||instance.Equals(null))
                    return false;
                if (mCachedInstances == null)
                    mCachedInstances = new Queue<ChallengeDetailUI_HeroContent>();
                if (mCachedInstances.Contains(instance))
                    return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            public void CacheInstanceList(List<ChallengeDetailUI_HeroContent> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                    CacheInstance(item);
                instanceList.Clear();
            }
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var item in mCachedList)
                    CacheInstance(item);
                mCachedList.Clear();
            }
            public void ReleaseList()
            {
                foreach (var item in mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        GameObject.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
        
        /// <summary>
        /// Same pooling as the ChallengeContent container, for clones of the RewardItem template.
        /// </summary>
        [Serializable]
        public class RectTransform_ChallengeDetailUI_RewardItem_Container
        {
            [SerializeField] GameObject m_GameObject;
            public UnityEngine.GameObject gameObject => m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform => m_rectTransform;
            [SerializeField] ChallengeDetailUI_RewardItem m_RewardItem;
            public ChallengeDetailUI_RewardItem RewardItem => m_RewardItem;
            List<ChallengeDetailUI_RewardItem> mCachedList = new List<ChallengeDetailUI_RewardItem>();
            Queue<ChallengeDetailUI_RewardItem> mCachedInstances;
            public ChallengeDetailUI_RewardItem GetInstance(bool ignoreSibling = false)
            {
                ChallengeDetailUI_RewardItem ins = null;
                if(mCachedInstances!=null)
                    for (; (ins == null||ins.Equals(null))&&mCachedInstances.Count>0; ins = mCachedInstances.Dequeue()) { }
                if (ins == null || ins.Equals(null))
                {
                    ins = GameObject.Instantiate<ChallengeDetailUI_RewardItem>(m_RewardItem);
                    ins.InternalInit();
                }
                var rectParent = m_RewardItem.transform;
                var rect = ins.transform;
                rect.SetParent(rectParent.parent);
                rect.localPosition = rectParent.localPosition;
                rect.localRotation = rectParent.localRotation;
                rect.localScale = rectParent.localScale;
                if(!ignoreSibling)
                    rect.SetSiblingIndex(rectParent.GetSiblingIndex()+1);
                else
                    rect.SetAsLastSibling();
                ins.gameObject.SetActive(true);
                mCachedList.Add(ins);
                return ins;
            }
            public bool CacheInstance(ChallengeDetailUI_RewardItem instance)
            {
                if (instance == null||instance.Equals(null))
                    return false;
                if (mCachedInstances == null)
                    mCachedInstances = new Queue<ChallengeDetailUI_RewardItem>();
                if (mCachedInstances.Contains(instance))
                    return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            public void CacheInstanceList(List<ChallengeDetailUI_RewardItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                    CacheInstance(item);
                instanceList.Clear();
            }
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var item in mCachedList)
                    CacheInstance(item);
                mCachedList.Clear();
            }
            public void ReleaseList()
            {
                foreach (var item in mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        GameObject.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

#endregion

        /// <summary>
        /// 窗体的全部数据
        /// </summary>
        private ChallengePassInfo m_PassVo;

        /// <summary>
        /// Created once in OnInit and handed to the pass info on every refresh to be filled with
        /// the lines to display. They must exist before the first OnShow.
        /// </summary>
        private List<string> m_ChallengeContentHero;
        private List<string> m_ChallengeContentMonster;


        /// <summary>
        /// Button handlers are bound here, once. The energy label is filled right away so it has
        /// text before any EnergyChanged message arrives.
        /// </summary>
        protected override void OnInit()
        {
            m_ChallengeContentHero = new List<string>();
            m_ChallengeContentMonster = new List<string>();

            m_BtnStart.SetOnClick(OnClickStartFight);
            m_BtnClose.SetOnClick(TouchClose);
            UpDateEnergyNum(0,0);
            AddGuid();
        }

        protected override void OnRegEvent(bool isReg)
        {
            // Binds UpDateEnergyNum to the EnergyChanged message. isReg is passed through, so one
            // line covers both registration states.
            RegUIEvent<int, double>(MsgIds.EnergyChanged, UpDateEnergyNum, isReg);
        }

        /// <summary>
        /// The arguments are not read. The label is rebuilt from the current cost for entering a
        /// challenge stage, inserted into a localized format string looked up by id.
        /// </summary>
        void UpDateEnergyNum(int itemId,double curValue)
        {
            string nums = Global.gApp.gGameData.GetTipsInCurLanguage(1067);
            m_txt_energyNum.SetText(string.Format(nums,Global.gApp.gSystemMgr.gPhysicalPowerMgr.EnterChallengePassPhysicalPower));
            // The text turns red when HasReducePhysicalPower reports the cost cannot be paid, and
            // uses the common color otherwise. The early return keeps red from being overwritten.
            if (!Global.gApp.gSystemMgr.gPhysicalPowerMgr.HasReducePhysicalPower(Global.gApp.gSystemMgr.gPhysicalPowerMgr.EnterChallengePassPhysicalPower))
            {
                m_txt_energyNum.SetTextColor(DYColorUtil.RedColor);
                return;
            }
            m_txt_energyNum.SetTextColor(DYColorUtil.Common);
        }

        //chapterinfo引导
        private void AddGuid()
        {
            // Removes Challenge guide step 2 before the delayed check below decides on step 3.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(MELVILIX.DataMgr.DYGuidType.Challenge,2);
            // The callback is given to a DelayCallBack component added to this window's object,
            // with 0.3f and true. When it runs, it points guide step 3 at the start button if that
            // button is active in the hierarchy, and otherwise force-ends the Challenge guide.
            gameObject.AddComponent<DelayCallBack>().SetAction(() =>
            {
                if (BtnStart.gameObject.activeInHierarchy)
                {
                    Global.gApp.gSystemMgr.gGuideMgr.AddGuide(MELVILIX.DataMgr.DYGuidType.Challenge, BtnStart.rectTransform, 3);
                }
                else
                {
                    Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(MELVILIX.DataMgr.DYGuidType.Challenge);
                }
            },0.3f, true);
        }
        
        public override void OnShow(IEventArgs args)
        {
            // If args carries no ChallengePassInfo, nothing is refreshed and the previous pass, if
            // any, stays in m_PassVo.
            if (args.GetValue(out ChallengePassInfo passVo))
            {
                this.m_PassVo = passVo;
                UpdateView(m_PassVo);
                ChangeLanguage();
            }
        }

        /// <summary>
        /// Fills the fixed texts and icon first, then rebuilds the pooled text lines and reward
        /// items.
        /// </summary>
        private void UpdateView(ChallengePassInfo mPassVo)
        {
            m_TxtTitle.text.text = mPassVo.GetChapterName();

            m_ImageCitiaoIcon.image.SetSprite(LoadSprite(mPassVo.GetEnhanceCiTiaoIcon()));
            m_TxtCitiaoName.text.text = mPassVo.GetEnhanceCiTiaoName();
            m_TxtDesc.text.text = mPassVo.GetEnhanceCiTiaoDesc();
            // The highlighted background is shown only when IsUpCiTiao is true for the pass's
            // enhancement id.
            m_citiao_BG_up.gameObject.SetActive(DYDataReplaceUtils.IsUpCiTiao(mPassVo.GetEnhanceCiTiaoId()));

            UpdateCiTiao(mPassVo);
            UpdateReward(mPassVo);
        }

        private void UpdateReward(ChallengePassInfo mPassInfo)
        {
            // Pools last refresh's reward items before creating new ones, so switching passes
            // never leaves stale rewards visible.
            RewardItem.CacheInstanceList();
            var rewardList = mPassInfo.GetFirstWinRewards();
            foreach (var item in rewardList)
            {
                // Each reward receives the same HasReward flag. With ignoreSibling true, the items
                // appear in the order GetFirstWinRewards returns them.
                RewardItem.GetInstance(true).OnShow(item,mPassInfo.HasReward());
            }
        }

        /// <summary>
        /// 刷新关卡信息
        /// </summary>
        private void UpdateCiTiao(ChallengePassInfo mPassVo)
        {
            // The reused list is filled by the pass info first, then the old hero lines are pooled
            // and one line is taken per string.
            mPassVo.GetChallengeContentHero(m_ChallengeContentHero);
            HeroContent.CacheInstanceList();
            foreach (var item in m_ChallengeContentHero)
            {
                HeroContent.GetInstance(true).OnShow(item);
            }
            // The monster list follows the same fill, pool and show order as the hero list above,
            // in its own container.
            mPassVo.GetChallengeContentMonster(m_ChallengeContentMonster);
            ChallengeContent.CacheInstanceList();
            foreach (var item in m_ChallengeContentMonster)
            {
                // Appended in list order, like the hero lines.
                ChallengeContent.GetInstance(true).OnShow(item);
            }
        }

        /// <summary>
        /// 点击开始战斗按钮
        /// </summary>
        private void OnClickStartFight()
        {
            // Guide step 3 is the one AddGuid attached to this button, so it is removed once the
            // button is pressed.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(MELVILIX.DataMgr.DYGuidType.Challenge,3);

            var num = Global.gApp.gSystemMgr.gPhysicalPowerMgr.EnterChallengePassPhysicalPower;
            // Uses the pass stored by OnShow, so OnShow must have received a ChallengePassInfo
            // before this button is pressed. The current entry cost is read again at click time
            // rather than cached.
            Global.gApp.gSystemMgr.gPassMgr.StarBattle(m_PassVo.GetBattlePassId(),num);
        }

        /// <summary>
        /// Destroys the clones each container currently has handed out.
        /// </summary>
        protected override void OnReleaseList()
        {
            ChallengeContent.ReleaseList();
            HeroContent.ReleaseList();
            RewardItem.ReleaseList();
        }

        #endregion
    }

    /// <summary>
    /// One text line inside the challenge list, cloned from the template by the pooling container.
    /// </summary>
    public class ChallengeDetailUI_ChallengeContent : DYBaseResUI
    {
        
        #region auto generate
        [SerializeField] RectTransform_Text_Container m_TxtDesc;
        public RectTransform_Text_Container TxtDesc => m_TxtDesc;
        
        #endregion
        public void OnShow(string content)
        {
            m_TxtDesc.text.text = content;
        }
    }

    /// <summary>
    /// One text line inside the hero list, cloned from the template by the pooling container.
    /// </summary>
    public class ChallengeDetailUI_HeroContent : DYBaseResUI
    {
        #region auto generate
        [SerializeField] RectTransform_Text_Container m_TxtDesc;
        public RectTransform_Text_Container TxtDesc => m_TxtDesc;
        
        #endregion
        public void OnShow(string content)
        {
            m_TxtDesc.text.text = content;
        }
    }

    /// <summary>
    /// One first-win reward slot. It remembers the reward it shows so a click can open that item's
    /// description.
    /// </summary>
    public class ChallengeDetailUI_RewardItem : DYBaseResUI
    {
        private ItemIconNode mIcon;
        private PropInfo m_Reward;

        #region auto generate
        [SerializeField] RectTransform_Button_Image_Container RewardButton;
        [SerializeField] RectTransform_Image_Container Collected;
        
        #endregion

        protected override void OnInit()
        {
            // The icon node is looked up once under this object's transform. OnShow relies on it
            // having been found here.
            mIcon = DYUIResCfg.GetItemIconNode(transform);

            // The click handler is added during init, so each clone gets exactly one handler even
            // when it is reused from the pool.
            RewardButton.button.AddOnClick(OnClickReward);
        }

        public void OnShow(PropInfo reward,bool isHasReward)
        {
            // Stored for OnClickReward, which opens the description of whatever reward was shown
            // last.
            m_Reward = reward;
            ViewHelper.UpdateProp(mIcon, reward);
            Collected.gameObject.SetActive(!isHasReward);//有没有奖励
            // Moving the icon to the first sibling makes UGUI draw it before, and so beneath, the
            // other children of this slot.
            mIcon.transform.SetAsFirstSibling();
        }

        private void OnClickReward()
        {
            // Opens the item description window, passing the stored PropInfo as its argument.
            Global.gApp.gUiMgr.OpenUI<PropInfo>(DYUICfg.ItemDescUI, m_Reward);
        }
    }
}
