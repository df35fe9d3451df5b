/*
 * Manages UI panels: opening a configured panel name instantiates its prefab, places it under a
 * root node beside three shared canvases built on first use, and records it in either a normal or
 * a kept open list. Closing finds a panel by name in those lists, removes it and releases it,
 * while the close-all passes touch only the normal list and hold a lock counter that makes opens
 * during them return null. It also accumulates reward amounts per item id for later lock, fly-out
 * and clear effects on the common UI, picks an item-detail panel by the item's show type, and
 * reference-counts the networking spinner panel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class DYUiMgr
    {
        /// <summary>
        /// Panels that ClossAllUI releases; searched newest-first by name.
        /// </summary>
        private List<DYBaseUI> m_OpenUIs;
        /// <summary>
        /// Panels whose config has Keep set; CloseUI reaches them by name, but neither ClossAllUI
        /// overload does.
        /// </summary>
        private List<DYBaseUI> m_OpenKeepUIs;
        private Transform m_RootTsf;
        private Transform m_UiCanvasTsf;
        private Transform m_GudieCanvasTsf;
        private Transform m_TopCanvasTsf;
        /// <summary>
        /// Guards CreateCanvasNode so the root node and the three shared canvases are built only
        /// once.
        /// </summary>
        private bool m_HasInit = false;
        /// <summary>
        /// Non-zero while a close-all pass runs; OpenUI then returns null and a nested close-all
        /// returns at once, so nothing is added to the list being walked.
        /// </summary>
        private int m_LockRef = 0;
        
        /// <summary>
        /// Accumulated drop count per item id, filled by AddRewardEffect and emptied by
        /// ShowRewardEffect or ClearRewardEffect.
        /// </summary>
        private Dictionary<int, double> m_RewardEffectInfo;
        /// <summary>
        /// Only its keys are read: they decide which item ids LockRewardEffect locks; the values
        /// stay 0.
        /// </summary>
        private Dictionary<int, int> m_IdEffectCountDic;

        /// <summary>
        /// Number of outstanding OpenNetWorkingUI calls; the spinner panel is open while it is
        /// above zero.
        /// </summary>
        private int m_NetWorkingRef;

        public DYUiMgr()
        {
            m_RewardEffectInfo = new Dictionary<int, double>();
            m_IdEffectCountDic = new Dictionary<int, int>();
            // Panels skipped when GetGuideTopUi looks for the topmost open panel.
            m_GuideTopIgnoreUi = new HashSet<string>()
            {
                DYUICfg.NewGuidUI
            };
            m_NetWorkingRef = 0;
            m_OpenUIs = new List<DYBaseUI>(4);
            m_OpenKeepUIs = new List<DYBaseUI>(4);
            m_IdEffectCountDic.Add(DYSpecialItemIdConstVal.GOLD,0);
            m_IdEffectCountDic.Add(DYSpecialItemIdConstVal.Diamond,0);
            m_IdEffectCountDic.Add(DYSpecialItemIdConstVal.Energy,0);
            m_IdEffectCountDic.Add(DYSpecialItemIdConstVal.Wood,0);
            m_IdEffectCountDic.Add(DYSpecialItemIdConstVal.Iron,0);
            // Builds the canvases right away, so Global.gApp's keep node, resource manager and UI
            // camera must already be set when the manager is constructed.
            CreateCanvasNode();
        }

        /// <summary>
        /// 打开指定UI
        /// </summary>
        /// <param name="formName">目标UI对象</param>
        /// <param name="t1">打开UI时传入的参数</param>
        public DYBaseUI OpenUI<T>(string formName,T t1 = default (T))
        {
            // The single value is wrapped in an IEventArgs and handed on; the panel receives it
            // through OnShow.
            IEventArgs args = EventArgs<T>.CreateEventArgs(t1);
            return OpenUI(formName,args);
        }

        public DYBaseUI OpenUI<T1,T2>(string formName,T1 t1 = default (T1),T2 t2 = default(T2))
        {
            IEventArgs args = EventArgs<T1,T2>.CreateEventArgs(t1,t2);
            return OpenUI(formName, args);
        }

        /// <summary>
        /// Opening a name that is already open first closes the older instance, so each name has at
        /// most one open panel; an unknown name logs an error and returns null.
        /// </summary>
        public DYBaseUI OpenUI(string panelName,IEventArgs args = null)
        {
            if (m_LockRef != 0)
                return null;
            // Cheap after the first call because m_HasInit is already set.
            CreateCanvasNode();
            CloseUI(panelName);  
            WndUICfg uiCfg;
            if (!DYUICfg.gUIInfo.TryGetValue(panelName,out uiCfg))
            {
                Debug.LogError("error ====== ui not exit ==== " + panelName);
                return null;
            }
            return OpenUIImp(uiCfg,panelName,args);
        }

        /// <summary>
        /// The prefab of a configured key, loaded but not instantiated; null for an unknown key.
        /// </summary>
        public GameObject GetUiPrefab(string panelName)
        {
            WndUICfg uiCfg;
            if (!DYUICfg.gUIInfo.TryGetValue(panelName, out uiCfg))
            {
                Debug.LogError("error ====== ui not exit ==== " + panelName);
                return null;
            }
            return Global.gApp.gResMgr.LoadAssets<GameObject>(uiCfg.ResPath, ResMgr.ResType.Prefab);
        }

        private DYBaseUI CreateUI(WndUICfg uiInfo,string name)
        {
            return Global.gApp.gResMgr.InstantiateObj(uiInfo.ResPath).GetComponent<DYBaseUI>(); 
        }

        /// <summary>
        /// Placement depends on config: AddRoot panels that contain Canvas components go directly
        /// under the root and each canvas is switched to camera space on the UI camera; AddRoot
        /// panels without a canvas get a new canvas of their own at the configured order; all
        /// others go under the shared UiCanvas at order 30.
        /// </summary>
        private DYBaseUI OpenUIImp(WndUICfg uiInfo,string name,IEventArgs args = null)
        {
            DYBaseUI baseUI = CreateUI(uiInfo,name);
            if (uiInfo.AddRoot)
            {
                Canvas[] comArr = baseUI.gameObject.GetComponentsInChildren<Canvas>();
                if (comArr.Length != 0)
                {
                    baseUI.transform.SetParent(m_RootTsf, false);
                    foreach (var com in comArr)
                    {
                        com.renderMode = RenderMode.ScreenSpaceCamera;
                        com.worldCamera = Global.gApp.gUICameraCmpt;
                        // The configured order is applied only when the panel has no TouchMaskName
                        // and its Order is above -100; otherwise the prefab's sorting order stays.
                        if (null == uiInfo.TouchMaskName && uiInfo.Order > -100)
                        {
                            com.sortingOrder = uiInfo.Order;
                        }

                        // A PlaneDistance of zero or less keeps the canvas's existing value.
                        if (uiInfo.PlaneDistance > 0)
                        {
                            com.planeDistance = uiInfo.PlaneDistance;
                        }
                        GameAdapterUtils.AdaptCanvas(com);
                    }
                }
                else
                {
                    var canvas = CreateCanvas(name, uiInfo.Order);
                    if (uiInfo.PlaneDistance > 0)
                    {
                        canvas.planeDistance = uiInfo.PlaneDistance;
                    }
                    Transform canvasTsf = canvas.transform;
                    baseUI.transform.SetParent(canvasTsf, false);
                }
                
                
            }
            else
            {
                baseUI.transform.SetParent(m_UiCanvasTsf, false);
            }
            // Keep panels go to their own list, which the close-all passes never visit.
            if (!uiInfo.Keep)
                m_OpenUIs.Add(baseUI);
            else
                m_OpenKeepUIs.Add(baseUI);
            // Init runs before OnShow, and ChangeLanguage runs last, after OnShow has received the
            // arguments.
            baseUI.Init(name,uiInfo);
            baseUI.OnShow(args);
            baseUI.ChangeLanguage();
            return baseUI;
        }

        public void CloseUI(string panelName)
        {
            var baseUI = GetClosePanel(panelName);
            if (baseUI != null)
            {
                var uiParam = DYUICfg.gUIInfo[panelName];
                // Removed from both lists before release; the panel sits in only one of them, so
                // the other Remove does nothing.
                m_OpenUIs.Remove(baseUI);
                m_OpenKeepUIs.Remove(baseUI);
                CloseUiImp(uiParam, baseUI);
            }
        }

        /// <summary>
        /// Searches the normal list first, then the keep list, each newest to oldest, so the most
        /// recently opened panel with that name is returned.
        /// </summary>
        private DYBaseUI GetClosePanel(string panelName)
        {
            DYBaseUI baseUI = null;

            baseUI = GetOpenPanelCompent(panelName);
            if (null == baseUI)
            {       
                for (int i = m_OpenKeepUIs.Count - 1; i >= 0; i--)
                {
                    if (panelName.Equals(m_OpenKeepUIs[i].GetName()))
                    {
                        return m_OpenKeepUIs[i];
                    }
                }
            }
            return baseUI;
        }

        /// <summary>
        /// Builds the hierarchy under the app's keep node: UiCanvas at order 30 for ordinary
        /// panels, GudieCanvasTsf at order 100 with plane distance 30, and TopCanvas at order 300
        /// with plane distance 50; a higher sorting order draws on top.
        /// </summary>
        private void CreateCanvasNode()
        {
            if (!m_HasInit)
            {
                m_HasInit = true;
                GameObject uiRootObj = new GameObject("UiRootNode");
                m_RootTsf = uiRootObj.transform;
                m_RootTsf.SetParent(Global.gApp.gKeepNode.transform, false);

                m_UiCanvasTsf = CreateCanvas("UiCanvas",30).transform;
                var gudieCanvas = CreateCanvas("GudieCanvasTsf",100);
                gudieCanvas.planeDistance = 30;
                m_GudieCanvasTsf = gudieCanvas.transform;

                var topCanvas = CreateCanvas("TopCanvas",300);
                topCanvas.planeDistance = 50;
                m_TopCanvasTsf = topCanvas.transform;
            }
        }

        /// <summary>
        /// Each canvas comes from the shared canvas prefab under the root, bound to the UI camera
        /// with plane distance 50 and the given sorting order; callers overwrite the plane distance
        /// afterwards when they need another value.
        /// </summary>
        private Canvas CreateCanvas(string name,int order)
        {
            string canvasPath = DYUICfg.CanvasPath;
            
            var canvasObj = Global.gApp.gResMgr.InstantiateObj(canvasPath);
            canvasObj.name = name;
            canvasObj.transform.SetParent(m_RootTsf,false);
            Canvas canvas = canvasObj.GetComponent<Canvas>();
            GameAdapterUtils.AdaptCanvas(canvas);
            canvas.worldCamera = Global.gApp.gUICameraCmpt;
            canvas.planeDistance = 50;
            canvas.sortingOrder = order;
            return canvas;
        }

        /// <summary>
        /// Releases every normal panel and empties the list, leaving keep panels open; while the
        /// loop runs, m_LockRef is 1, so an OpenUI triggered by a release returns null instead of
        /// changing the list being walked.
        /// </summary>
        public void ClossAllUI()
        {
            if (m_LockRef != 0)
                return;
            m_LockRef++;
            foreach (var item in m_OpenUIs)
            {
                var uparam = item.GetUiInfo();
                CloseUiImp(uparam, item);
            }
            m_OpenUIs.Clear();
            m_LockRef--;
        }

        private void CloseUiImp(WndUICfg uIInfo,DYBaseUI baseUi)
        {
            // InternalRelease runs before the panel's own Release.
            baseUi.InternalRelease();
            baseUi.Release();
        }

        /// <summary>
        /// Closes only normal panels whose UILevel equals lv; they are collected in a set and
        /// removed after the loop because the list cannot change during foreach. With panels at
        /// levels 1, 2, 1 and lv 1, only the level-2 panel stays.
        /// </summary>
        public void ClossAllUI(int lv)
        {
            if (m_LockRef != 0)
                return;
            m_LockRef++;
            HashSet<DYBaseUI> ignoreSet = new HashSet<DYBaseUI>();
            foreach (var item in m_OpenUIs)
            {
                var uparam = item.GetUiInfo();
                if (uparam.UILevel == lv)
                {
                    ignoreSet.Add(item);
                    CloseUiImp(uparam, item);
                }
            }

            foreach (var item in ignoreSet)
            {
                m_OpenUIs.Remove(item);
            }
            m_LockRef--;
        }

        public DYBaseUI GetOpenPanelCompent(string panelName)
        {
            for (int i = m_OpenUIs.Count - 1; i >= 0; i--)
            {
                if (panelName.Equals(m_OpenUIs[i].GetName()))
                {
                    return m_OpenUIs[i];
                }
            }
            return null;
        }
        
        public Transform GetTopCanvasTsf()
        {
            return m_TopCanvasTsf;
        }

        public Transform GetRootNodeTsf()
        {
            return m_RootTsf;
        }
        

        private HashSet<string> m_GuideTopIgnoreUi;

        /// <summary>
        /// Empty string when no eligible panel is open.
        /// </summary>
        public string GetGuideTopUiName()
        {
            var ui = GetGuideTopUi();
            if (ui != null)
            {
                return ui.GetName();
            }
            return string.Empty;
        }

        /// <summary>
        /// Newest normal panel whose name is not in m_GuideTopIgnoreUi; keep panels are never
        /// considered.
        /// </summary>
        public DYBaseUI GetGuideTopUi()
        {
            if (m_OpenUIs.Count > 0)
            {
                for (int i = m_OpenUIs.Count - 1; i >= 0 ; i--)
                {
                    if (!m_GuideTopIgnoreUi.Contains(m_OpenUIs[i].GetName()))
                    {
                        return m_OpenUIs[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Puts the common UI's currency tab back to preTabUI only if it still shows curTabUI, so a
        /// tab changed since then by another panel is left alone.
        /// </summary>
        public void ResetTabUI(int preTabUI,int curTabUI)
        {
            CommonUI commonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (null != commonUI)
            {
                if (commonUI.GetCurrencyTab() == curTabUI)
                {
                    commonUI.ShowCurrencyTab(preTabUI);
                }
            }
        }

        /// <summary>
        /// Returns the tab shown before the switch, for a later ResetTabUI; 0 means nothing
        /// changed, because lHTabUI was 0 or the common UI is not open.
        /// </summary>
        public int SetTabUI(int lHTabUI)
        {
            if (lHTabUI == 0)
                return 0;
            CommonUI commonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (null != commonUI)
            {
                int curTab = commonUI.GetCurrencyTab();
                commonUI.ShowCurrencyTab(lHTabUI);
                return curTab;
            }
            return 0;
        }

        /// <summary>
        /// Amounts for the same id add up: 5 and then 3 for one id gives 8.
        /// </summary>
        public void AddRewardEffect(int itemId,double dropCount)
        {
            double count = 0d;
            if (m_RewardEffectInfo.TryGetValue(itemId, out count))
            {
                m_RewardEffectInfo[itemId] = count + dropCount;
            }
            else
            {
                m_RewardEffectInfo.Add(itemId,dropCount);
            }
        }

        /// <summary>
        /// 奖励切换动效前锁定数值显示
        /// </summary>
        /// <param name="commonUI"></param>
        public void LockRewardEffect(CommonUI commonUI)
        {
            foreach (var pair in m_RewardEffectInfo)
            {
                var itemId = pair.Key;
                var dropCount = pair.Value;

                //只有大于0才触发
                if (dropCount > 0 && m_IdEffectCountDic.ContainsKey(itemId))
                {
                    commonUI.FreshItem(itemId, dropCount);
                    commonUI.LockValById(itemId, true);
                }
            }
        }
        
        /// <summary>
        /// Broadcasts one effect message per item with a positive total, passing 10 and unit scale,
        /// then drops all totals; locks set by LockRewardEffect are not released here.
        /// </summary>
        public void ShowRewardEffect(Vector3 pos,CommonUI commonUI)
        {
            foreach (var pair in m_RewardEffectInfo)
            {
                double dropCount = pair.Value;

                //只有大于0才触发
                if (dropCount > 0)
                {
                    int itemId = pair.Key;
                    Global.gApp.gMsgDispatcher.Broadcast<int,int, Vector3, Vector3>(MsgIds.ShowRewardGetEffect, itemId,10, pos, Vector3.one);
                }
            }
            m_RewardEffectInfo.Clear();
        }
        /// <summary>
        /// Same as the overload above with a caller-chosen scale; Vector3.zero counts as no scale
        /// and becomes one.
        /// </summary>
        public void ShowRewardEffect(Vector3 pos, CommonUI commonUI,Vector3 scale)
        {
            if (scale == Vector3.zero)
            {
                scale = Vector3.one;
            }
            foreach (var pair in m_RewardEffectInfo)
            {
                double dropCount = pair.Value;

                //只有大于0才触发
                if (dropCount > 0)
                {
                    int itemId = pair.Key;
                    Global.gApp.gMsgDispatcher.Broadcast<int,int, Vector3, Vector3>(MsgIds.ShowRewardGetEffect, itemId, 10, pos, scale);
                }
            }
            m_RewardEffectInfo.Clear();
        }

        /// <summary>
        /// Undoes LockRewardEffect for each positive total by unlocking the id and refreshing it
        /// with 0, then drops all totals.
        /// </summary>
        public void ClearRewardEffect(CommonUI commonUI)
        {
            foreach (var pair in m_RewardEffectInfo)
            {
                double dropCount = pair.Value;

                //只有大于0才触发
                if (dropCount > 0)
                {
                    int itemId = pair.Key;
                    commonUI.LockValById(itemId, false);
                    commonUI.FreshItem(itemId, 0);
                }
            }
            
            m_RewardEffectInfo.Clear();
        }

        /// <summary>
        /// Picks a detail panel by the item's show type; weapon and equipment items always get
        /// their own panel, while robot items without preview info and hero items with no param or
        /// no hero config fall through to the generic item description.
        /// </summary>
        public DYBaseUI ShowItemDetails(int itemId,double rewardCount)
        {
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if (itemItem.showtype == DYItemTypeConstVal.Weapon)//武器
            {
                DYWeaponCfgItem cfg = Global.gApp.gGameData.WeaponData.Get(itemId);
                var infoWeaponUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.InfoWeaponUI) as InfoWeaponUI;
                infoWeaponUI.ShowWeaponInfo(cfg);
                infoWeaponUI.CloseActionNode();
                return infoWeaponUI;
               
            }else if (itemItem.showtype == DYItemTypeConstVal.Equipment)//诗篇
            {
                EquipInfo equipInfo = Global.gApp.gSystemMgr.gEquipMgr.GetTempByItemId(itemItem.id);
                // Passes the equipment info and false as the two open arguments.
                return Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentDetailUI,equipInfo,false);
            }else if (itemItem.showtype == DYItemTypeConstVal.Robot)//机器人
            {
                RobotInfo robotInfo = Global.gApp.gSystemMgr.gRobotMgr.GetRobotPreviewByItemId(itemItem.id);
                if (null != robotInfo)
                {
                    var idrUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.RobotDetailUIForPreview) as  ItemRobotDetailUI;
                    idrUi.ShowRobot(robotInfo);
                    return idrUi;
                }
            }else if (itemItem.showtype == DYItemTypeConstVal.Hero)
            {
                if (null != itemItem.param)
                {
                    // The first param entry holds the hero id as a float, turned into an int with
                    // IDFloatToInt.
                    var heroCfgItem = Global.gApp.gGameData.HeroDataN.Get(EZMath.IDFloatToInt(itemItem.param[0]));
                    if (null != heroCfgItem)
                    {
                        HeroDetailUI heroDetailUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.HeroDetailUI) as HeroDetailUI;
                        heroDetailUI.OpenUi(heroCfgItem);
                        return heroDetailUI;
                    }
                }
            }

            var itemDescUIDefault = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            itemDescUIDefault.ShowDes(itemItem.id, rewardCount);
            return itemDescUIDefault;
        }

        /// <summary>
        /// 打开通信中 加载圈
        /// </summary>
        public void OpenNetWorkingUI()
        {
            // Only the first outstanding request opens the spinner; later ones only count. Two
            // opens and one close keep it visible, and the second close hides it.
            if (m_NetWorkingRef == 00)
            {
                OpenUI(DYUICfg.NetWorkingUI, null);
            }
            m_NetWorkingRef++;
        }
        
        public void CloseNetWorkingUI()
        {
            // Clamped at 0, so an extra close cannot push the count below zero and keep the next
            // open from showing the spinner.
            m_NetWorkingRef--;
            if (m_NetWorkingRef <= 0)
            {
                m_NetWorkingRef = 0;
                CloseUI(DYUICfg.NetWorkingUI);
            }
        }
    }
}
