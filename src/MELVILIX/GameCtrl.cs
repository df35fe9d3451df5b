/*
 * Owns the active frame controller and forwards each frame update to it. Scene changes go through
 * a synchronously loaded loading scene and one shared loading controller, which is created on
 * first use and reused after that. The FormLoading methods build the target scene and its
 * controller, destroy the old controller, and initialize the new one. The class also keeps a
 * ref-counted global touch mask and handles diamond-for-item exchanges against the global item
 * factory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

namespace MELVILIX
{
    public class GameCtrl
    {
        /// <summary>
        /// The controller of the current scene. It is null between DestroyCurFrame and the next
        /// ChangeCtrl, and DUpdate skips it then.
        /// </summary>
        private FrameCtrl       m_FrameCtrl = null;
        private LoadingFrameCtrl m_LoadingFrameCtrl = null;
        /// <summary>
        /// Created the first time AddGlobalTouchMask runs and kept after that. Its visibility is
        /// governed by its own ref count.
        /// </summary>
        private TouchMask       m_GlobalMask = null;

        /// <summary>
        /// Set by SetTargetFrame to the seconds per frame at the target rate, for example 1/60 ≈
        /// 0.0167.
        /// </summary>
        public float FrameDtTime
        {
            get;private set;
        }

        public void DUpdate(float dt)
        {
            if (m_FrameCtrl != null)
            {
                m_FrameCtrl.Update(dt);
            }
        }

        /// <summary>
        /// The three ChangeTo methods share the same steps. They clear touch blocking, reset the
        /// rate to 60 fps, clean up message listeners, close all UI, and block until the loading
        /// scene is loaded before handing off to the loading controller.
        /// </summary>
        public void ChangeToFightScene(DYPassInfo battleInfo)
        {
            ClearGlobalTouchMask();
            SetTargetFrame(60);
            Global.gApp.gMsgDispatcher.Cleanup();
            Global.gApp.gUiMgr.ClossAllUI();
            // WaitForCompletion makes the async load synchronous, so the loading scene is active
            // before the controller is used.
            Addressables.LoadSceneAsync("Scene/LoadingScene.unity", LoadSceneMode.Single,true,100).WaitForCompletion();
            if (m_LoadingFrameCtrl == null)
            {
                LoadingScene loadingScene = new LoadingScene();
                m_LoadingFrameCtrl = new LoadingFrameCtrl(loadingScene,null);
                m_LoadingFrameCtrl.Init();
            }

            m_LoadingFrameCtrl.ChangeFightScene(battleInfo);
        }

        public void ChangeToMainScene()
        {
            ClearGlobalTouchMask();
            SetTargetFrame(60);
            Global.gApp.gMsgDispatcher.Cleanup();
            Global.gApp.gUiMgr.ClossAllUI();
            
            Addressables.LoadSceneAsync("Scene/LoadingScene.unity", LoadSceneMode.Single,true,100).WaitForCompletion();
            if (m_LoadingFrameCtrl == null)
            {
                LoadingScene loadingScene = new LoadingScene();
                m_LoadingFrameCtrl = new LoadingFrameCtrl(loadingScene,null);
                m_LoadingFrameCtrl.Init();
            }
            m_LoadingFrameCtrl.ChangeToMainScene();
        }

        /// <summary>
        /// The login path uses ForceCleanup on the message dispatcher, where the fight and main
        /// paths use Cleanup.
        /// </summary>
        public void ChangeToLoginScene(bool fromLogo = false)
        {
            ClearGlobalTouchMask();
            SetTargetFrame(60);
            Global.gApp.gMsgDispatcher.ForceCleanup();
            Global.gApp.gUiMgr.ClossAllUI();
            Addressables.LoadSceneAsync("Scene/LoadingScene.unity", LoadSceneMode.Single,true,100).WaitForCompletion();
            if (m_LoadingFrameCtrl == null)
            {
                LoadingScene loadingScene = new LoadingScene();
                m_LoadingFrameCtrl = new LoadingFrameCtrl(loadingScene,null);
                m_LoadingFrameCtrl.Init();
            }
            m_LoadingFrameCtrl.ChangeToLoginScene();
        }

        public void SetTargetFrame(int targetFrame)
        {
            Application.targetFrameRate = targetFrame;
            FrameDtTime = 1.0f / targetFrame;
            
        }

        /// <summary>
        /// Scene, controller and UI caching run in that order. Only the login and city paths force
        /// a garbage collection after the switch.
        /// </summary>
        public void ChangeToLoginSceneFormLoading()
        {
            Global.gApp.gUiMgr.ClossAllUI();
            LoginScene scene = new LoginScene();
            FrameCtrl frameCtrl = new LoginFrameCtrl(scene, null);
            ChangeCtrl(frameCtrl);
            scene.CacheAndOpenUI();
            GC.Collect();
        }

        /// <summary>
        /// Builds a fresh BattleScene for the given pass. Its Init runs when ChangeCtrl initializes
        /// the fight controller.
        /// </summary>
        public void ChangeToFightSceneFormLoading(DYPassInfo BattleInfo)
        {
            BattleScene scene = new BattleScene(BattleInfo);
            FrameCtrl frameCtrl = new FightFrameCtrl(scene,null);
            ChangeCtrl(frameCtrl);
            Global.gApp.gSystemMgr.TryUpdateData();
        }

        public void ChangeToCitySceneFormLoading()
        {
            Global.gApp.gUiMgr.ClossAllUI();
            MainScene scene = new MainScene();
            FrameCtrl frameCtrl = new MainFrameCtrl(scene,null);
            ChangeCtrl(frameCtrl);
            scene.CacheAndOpenUI();
            GC.Collect();
            Global.gApp.gSystemMgr.TryUpdateData();
        }

        /// <summary>
        /// The old controller is always destroyed before the new one is stored and initialized.
        /// </summary>
        private void ChangeCtrl(FrameCtrl frameCtrl)
        {
            DestroyCurFrame();
            m_FrameCtrl = frameCtrl;
            m_FrameCtrl.Init();
        }

        /// <summary>
        /// Both time scales are reset to 1 and assets are unloaded before the old controller's
        /// OnDestroy. Time.timeScale is set to 1 again afterwards.
        /// </summary>
        public void DestroyCurFrame()
        {
            Time.timeScale = 1.0f;
            BaseScene.TimeScale = 1.0f;
            Global.gApp.gResMgr.UnLoadAssets();
            if(m_FrameCtrl != null)
            {
                m_FrameCtrl.OnDestroy();
                m_FrameCtrl = null;
            }
            Time.timeScale = 1.0f;
        }

        /// <summary>
        /// RemoveGlobalTouchMask drops one reference, while ClearGlobalTouchMask clears all of them
        /// through ClearRef.
        /// </summary>
        public void RemoveGlobalTouchMask()
        {
            if (m_GlobalMask != null)
            {
                m_GlobalMask.RemoveRef();
            }
        }

        public void ClearGlobalTouchMask()
        {
            if (m_GlobalMask != null)
            {
                m_GlobalMask.ClearRef();
            }
        }

        public void AddGlobalTouchMask()
        {
            if (m_GlobalMask == null)
            {
                var due = Global.gApp.gResMgr.InstantiateObj(DYUICfg.TouchMaskUi);
                due.transform.SetParent(Global.gApp.gUiMgr.GetTopCanvasTsf(), false);
                // Placed as the first child of the top canvas, so it draws behind that canvas's
                // other children.
                due.transform.SetAsFirstSibling();
                m_GlobalMask = due.GetComponent<TouchMask>();
            }

            m_GlobalMask.AddRef();
        }

        /// <summary>
        /// Buys several scarce props with diamonds. Each item's scarce price is summed, and the
        /// purchase either goes through whole or not at all. RequireDiamond means the balance was
        /// too low, and DataError means the diamond reduction failed.
        /// </summary>
        public ExchangeResult DiamondExchangeScarce(List<PropInfo> propInfos, int reason, bool withNotice = true)
        {
            var haveCount = (int)Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.Diamond);
            int totalDiamond = 0;
            foreach (var propInfoItem in propInfos)
            {
                totalDiamond += propInfoItem.GetPurchaseForScarce();
            }
            // Example: prices of 30 and 50 need 80 diamonds, so a balance of 79 returns
            // RequireDiamond without changing anything.
            if (haveCount < totalDiamond)
            {
                if (withNotice)
                {
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI);
                }

                return ExchangeResult.RequireDiamond;
            }

            var diamondItem = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, totalDiamond, reason);
            if (Global.gApp.gGameItemFactory.ReduceItem(diamondItem))
            {
                List<DYItemDTO> items = new List<DYItemDTO>();
                foreach (var propInfoItem in propInfos)
                {
                    DYItemDTO consumeItem =
                        DYItemDTO.CreateItemDto(propInfoItem.GetItemId(), propInfoItem.GetPurchasedCount(), reason);
                    // Each granted item is collected into `items` so a single reward panel can
                    // show all of them.
                    Global.gApp.gGameItemFactory.AddItem(consumeItem, items, false);
                }

                if (withNotice)
                {
                    var commonGetItemUi =
                        Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                    if (commonGetItemUi != null)
                    {
                        commonGetItemUi.ShowReward(items, null, 2006);
                    }
                }

                return ExchangeResult.Success;
            }

            return ExchangeResult.DataError;
        }

        /// <summary>
        /// Buys `num` of one item at its table exchange price. TableError comes first when the item
        /// is not in the table.
        /// </summary>
        public ExchangeResult DiamondExchange(int itemId, int num, int reason, bool noticeDiamondBuy = true, bool noticeReward = true)
        {
            var diamondItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if (diamondItem == null)
            {
                return ExchangeResult.TableError;
            }

            var haveCount = (int)Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.Diamond);
            // Example: a price of 20 with num 3 costs 60 diamonds.
            int totalDiamond = diamondItem.diamond_exchange * num;
            if (totalDiamond > haveCount)
            {
                if (noticeDiamondBuy)
                {
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI);
                }

                return ExchangeResult.RequireDiamond;
            }
            
            var consumeItem = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, totalDiamond, reason);
            if (!Global.gApp.gGameItemFactory.ReduceItem(consumeItem))
            {
                return ExchangeResult.DataError;
            }

            List<DYItemDTO> items = new List<DYItemDTO>();
            var addItem = DYItemDTO.CreateItemDto(itemId, num, reason);
            // No list is passed to AddItem here. The created DTO is added to `items` by hand for
            // the reward panel.
            Global.gApp.gGameItemFactory.AddItem(addItem, null, false);
            items.Add(addItem);
            if (noticeReward)
            {
                var propTipsUi =
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                propTipsUi.ShowReward(items, null, 2006);
            }

            return ExchangeResult.Success;
        }
    }
}
