/*
 * Runs tutorial guides one step at a time. InitDataImp groups the config rows by guide type.
 * StartGuide checks that a type is unfinished, that no guide is running and that its first row
 * passes the top-UI, unlock and condition checks. AddGuide then takes the row at m_CurStep, checks
 * the target transform and opens NewGuidUI. RemoveGuide advances the step: after the last row, or
 * after a row with completeStep 1, the type is saved as finished. Any failed check calls
 * ForceEndGuid, which also marks the type finished. Progress lives in m_CurGuidType, m_CurStep and
 * m_CurGuideItem, and finished types persist in FinishGuids.
 */
namespace MELVILIX.DataMgr
{
    using System.Collections.Generic;
    using UnityEngine;

    public class DYGuideMgr : DYBaseDataMgr<DYGuideDTO>
    {
        /// <summary>
        /// Master switch read only by StartGuide; while false, no guide can start, though AddGuide
        /// and RemoveGuide still act on a guide already running.
        /// </summary>
        private bool m_IsOpen = true;
        private DYGuidType TestGuidID;
        /// <summary>
        /// Config row of the step now on screen. It is null between steps, and AddGuide only loads
        /// the next row while it is null.
        /// </summary>
        private DYGuideItem m_CurGuideItem;
        private DYGuidType m_CurGuidType;
        /// <summary>
        /// Index into the current type's row list; TryClearDate advances it and ClearGuid resets it
        /// to 0.
        /// </summary>
        private int m_CurStep = 0;
        /// <summary>
        /// Maps the guidtype number to its rows in config order, and that order is the step order.
        /// </summary>
        private Dictionary<int, List<DYGuideItem>> m_TypeToGuidItems;
        /// <summary>
        /// Records whether this manager added the global touch mask, so that add and remove calls
        /// stay paired.
        /// </summary>
        private bool m_HasTouchMask;

        public override void LoadLocalData()
        {
            LoadFileImp("guided");
        }


        public override void InitDataImp()
        {
            // Clearing first means a re-init drops any guide in progress, along with its UI and
            // touch mask, before the table is rebuilt.
            ClearGuid();
            m_TypeToGuidItems = new Dictionary<int, List<DYGuideItem>>();
            foreach (var dTO in Global.gApp.gGameData.GuideData.items)
            {
                if (!m_TypeToGuidItems.ContainsKey(dTO.guidtype))
                {
                    m_TypeToGuidItems.Add(dTO.guidtype, new List<DYGuideItem>() { dTO });
                }
                else
                {
                    m_TypeToGuidItems[dTO.guidtype].Add(dTO);
                }
            }
        }
        /// <summary>
        /// 开启引导
        /// </summary>
        public bool StartGuide(DYGuidType guideType, Transform guideTransform)
        {
            if (!m_IsOpen)
                return false;
            if (CanStartGuid(guideType))
            {
                m_CurGuidType = guideType;
                // The type must be stored before calling AddGuide, because AddGuide only proceeds
                // when the type equals m_CurGuidType.
                return AddGuide(guideType, guideTransform);
            }
            return false;
        }
        /// <summary>
        /// 添加引导
        /// </summary>
        public bool AddGuide(DYGuidType guideType, Transform guideTransform, int step = 0)
        {
            // A missing target ends the guide and marks it finished instead of leaving it waiting.
            if (guideTransform == null)
            {
                ForceEndGuid(guideType);
                return false;
            }
            // Acts only when this type is current and no step is shown. A repeat call for a step
            // already shown returns false with no side effects.
            if (m_CurGuidType == guideType && m_CurGuideItem == null)
            {
                m_CurGuideItem = m_TypeToGuidItems[(int)guideType][m_CurStep];
                // An empty GuideBtn accepts any transform. Otherwise the names must be equal: a
                // GuideBtn of "BtnStart" against a transform named "BtnStart(Clone)" force-ends
                // the guide.
                if (!string.IsNullOrEmpty(m_CurGuideItem.GuideBtn) && m_CurGuideItem.GuideBtn != guideTransform.name)
                {
                    ForceEndGuid(guideType);
                    return false;
                }
                if (!MatchCondition(m_CurGuideItem))
                {
                    ForceEndGuid(guideType);
                    return false;
                }
                if (!MatchTopUI(m_CurGuideItem))
                {
                    ForceEndGuid(guideType);
                    return false;
                }
                //清除界面
                if (m_CurGuideItem.closePanel == 1)
                {
                    // A closePanel value of 1 closes every open UI before the guide panel is
                    // shown.
                    Global.gApp.gUiMgr.ClossAllUI();
                }
                AddGuidImp(guideTransform);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 移除引导
        /// </summary>
        public void RemoveGuide(DYGuidType guideType, int step = 0)
        {
            if (m_CurGuideItem != null && m_CurGuidType == guideType)
            {
                // TryClearDate runs before the panel closes. When steps remain, it only nulls the
                // item, so the type and step survive until the next AddGuide call.
                TryClearDate();
                CloseGuidUI();
            }
        }

        /// <summary>
        /// 当前引导类型
        /// </summary>
        public DYGuidType GetCurGuidType()
        {
            return m_CurGuidType;
        }
        /// <summary>
        /// 当前是否有强制引导
        /// </summary>
        public bool IsStrongGuid()
        {
            // A row with handleType 1 marks the current step as strong.
            return HasGuid() && m_CurGuideItem != null && m_CurGuideItem.handleType == 1;
        }
        /// <summary>
        /// 匹配引导
        /// </summary>
        public bool MatchGuid(DYGuidType guidType)
        {
            return m_CurGuidType == guidType;
        }
        /// <summary>
        /// 是否正在引导
        /// </summary>
        public bool HasGuid()
        {
            return m_CurGuidType != DYGuidType.None;
        }
        /// <summary>
        /// 能否开启引导
        /// </summary>
        public bool CanStartGuid(DYGuidType guideType)
        {
            // All four checks must hold: the type is unfinished, no guide is active, the step is 0
            // and no row is loaded. The indexer below throws KeyNotFoundException for a type with
            // no rows.
            if (!IsFinished(guideType) && m_CurGuidType == DYGuidType.None && m_CurStep == 0 && m_CurGuideItem == null)
            {
                var uiGuideCfg = m_TypeToGuidItems[(int)guideType][m_CurStep];
                if (MatchTopUI(uiGuideCfg))
                    if (DYUnlockSystemUtils.IsUnlockSystem(uiGuideCfg.OnlockSystem, false))
                        if (MatchCondition(uiGuideCfg))
                            return true;
            }
            return false;
        }
        /// <summary>
        /// 是否匹配条件
        /// </summary>
        public bool MatchCondition(DYGuideItem guideItem)
        {
            // Both conditions must pass the filter factory; either one failing rejects the step.
            if (Global.gApp.gFilterFactory.Filter(guideItem.condition1) && Global.gApp.gFilterFactory.Filter(guideItem.condition2))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 是否匹配顶UI
        /// </summary>
        public bool MatchTopUI(DYGuideItem guideItem)
        {
            // An empty guideUi array accepts any top UI. Otherwise the current top UI name must
            // equal one of the entries.
            if (guideItem.guideUi.Length > 0)
            {
                string topUiName = Global.gApp.gUiMgr.GetGuideTopUiName();
                var guideUI = guideItem.guideUi;
                foreach (var tmp in guideUI)
                {
                    if (tmp.Equals(topUiName))
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// 添加引导实现
        /// </summary>
        private void AddGuidImp(Transform guideTransform)
        {
            if (m_CurGuideItem != null)
            {
                // Clears any mask kept from the previous step before the guide panel takes input.
                RemoveTaskMask();
                //开启引导界面
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.NewGuidUI) as NewGuidUI;
                ui.StartGuide(m_CurGuideItem, guideTransform);
            }
        }
        /// <summary>
        /// 添加遮罩
        /// </summary>
        private void AddTouchMask()
        {
            // The flag stops a second global mask from being added.
            if (!m_HasTouchMask)
            {
                Global.gApp.gGameCtrl.AddGlobalTouchMask();
            }
            m_HasTouchMask = true;
        }
        /// <summary>
        /// 移除遮罩
        /// </summary>
        private void RemoveTaskMask()
        {
            if (m_HasTouchMask)
            {
                Global.gApp.gGameCtrl.RemoveGlobalTouchMask();
            }
            m_HasTouchMask = false;
        }
        /// <summary>
        /// 尝试清理数据
        /// </summary>
        private void TryClearDate()
        {
            // With no active guide there is nothing to advance.
            if (m_CurGuidType <= 0)
                return;
            // rmWithTouchMask > 0 keeps touches blocked after this step until the next AddGuidImp
            // or ClearGuid call removes the mask.
            if (m_CurGuideItem.rmWithTouchMask > 0)
            {
                AddTouchMask();
            }
            // Example with 3 rows: removing step 0 sets m_CurStep to 1, so 1 < 3 and the item is
            // nulled. Removing step 2 sets it to 3, so 3 >= 3 and the type is saved and cleared.
            m_CurStep++;
            var count = m_TypeToGuidItems[(int)m_CurGuidType].Count;
            if (m_CurStep >= count)
            {
                TrySaveData(true);
                ClearGuid();
            }
            else
            {
                TrySaveData(false);
                m_CurGuideItem = null;
            }
        }
        /// <summary>
        /// 尝试保存数据
        /// </summary>
        private void TrySaveData(bool saveData)
        {
            // A completeStep of 1 marks the whole type finished on an intermediate step, so the
            // type cannot start again later. saveData is true on the last step.
            if ((m_CurGuideItem.completeStep == 1 || saveData) && !IsFinished(m_CurGuideItem.guidtype))
            {
                GuidFinished(m_CurGuideItem.guidtype);
            }
        }
        public void ForceEndGuid(int guidType)
        {
            ForceEndGuid((DYGuidType)guidType);
        }
        /// <summary>
        /// 强制完成引导
        /// </summary>
        public void ForceEndGuid(DYGuidType guidType)
        {
            // Only the guide now running is ended; calls for any other type, or for None, do
            // nothing.
            if (m_CurGuidType == guidType && m_CurGuidType > DYGuidType.None)
            {
                if (!IsFinished(guidType))
                {
                    GuidFinished((int)guidType);
                }
                ClearGuid();
            }
        }
        /// <summary>
        /// 引导完成
        /// </summary>
        public void GuidFinished(int guidType)
        {
            // The key is the type number as a string, and IsFinished only checks for that key. The
            // data is saved before the all-complete check runs.
            m_GameData.FinishGuids[guidType.ToString()] = guidType;
            SaveLocalData();
            TrySendEvent();
        }

        private void TrySendEvent()
        {
            // Returns at the first unfinished type, so the completion event goes out only on a
            // GuidFinished call made while every configured type is finished.
            foreach (var type in m_TypeToGuidItems)
            {
                if (!IsFinished(type.Key))
                {
                    return;
                }
            }
            //发送引导完成
            Global.gApp.gSystemMgr.gAFEventMgr.GuidCompleted();
        }
        /// <summary>
        /// 是否引导过
        /// </summary>
        public bool IsFinished(DYGuidType guideType)
        {
            return IsFinished((int)guideType);
        }

        private bool IsFinished(int guidType)
        {
            return m_GameData.FinishGuids.ContainsKey(guidType.ToString());
        }
        /// <summary>
        /// 清除引导 
        /// </summary>
        private void ClearGuid()
        {
            // Closes the panel, then resets the step, type and row and removes the mask. This
            // leaves the state CanStartGuid requires.
            CloseGuidUI();
            m_CurStep = 0;
            m_CurGuidType = DYGuidType.None;
            m_CurGuideItem = null;
            RemoveTaskMask();
        }
        /// <summary>
        /// 关闭引导界面
        /// </summary>
        private void CloseGuidUI()
        {
            // TouchClose is called only if the guide panel is open.
            var guidUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.NewGuidUI);
            if (guidUI != null)
            {
                guidUI.TouchClose();
            }
        }
    }
}
