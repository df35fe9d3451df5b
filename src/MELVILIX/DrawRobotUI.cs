/*
 * Shows the result of a robot draw. ShowReward first works out the highest quality among the
 * rewards and uses it to pick the closed-box look and how long to wait before the box opens. It
 * then builds one pooled card per reward and, after that wait, plays the open-box effect and
 * reveals the cards one at a time: plain items fly in, robots move to the middle and then either
 * open a GetNewRobotUI or spin into their fuse chips. Open, m_CurIndex and DelayOpen form a chain
 * that steps through m_RobotInfos. Pressing skip sets m_Skip; the next Open call then reveals
 * every card not yet started and runs only the robot screens and spins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class DrawRobotUI : DYBaseUI
    {
        /// <summary>
        /// Not read by any code in this class; m_MaxQua holds the top-quality key that is actually
        /// used.
        /// </summary>
        private int m_MaxEffectQua;
        /// <summary>
        /// The rewards in display order; if there is more than one, ShowReward shuffles them before
        /// storing them here.
        /// </summary>
        private List<RobotDrawInfo> m_AllReward;
        /// <summary>
        /// One entry per card, in the same order as m_AllReward, built by InitItemCard and walked
        /// by Open through m_CurIndex.
        /// </summary>
        private List<DrawRobotInfo> m_RobotInfos;
        /// <summary>
        /// The 2.0 start value is replaced by InitMaxEffectQua on every ShowReward call before it
        /// is used.
        /// </summary>
        private float m_DelayOpenDt = 2.0f;
        /// <summary>
        /// Index of the next card Open will start; it is raised as soon as a card's animation
        /// begins, so TrySkip starts after that card.
        /// </summary>
        private int m_CurIndex;
        private Transform m_CloseBox;
        /// <summary>
        /// Quality key such as "4" or "4s", used to find child objects in the box prefab and its
        /// effects; PlayCloseBoxAni and PlayOpenBoxAni need it set first.
        /// </summary>
        private string m_MaxQua;
        private bool m_Skip;
        /// <summary>
        /// Robot cards marked as first, gathered by TrySkip; ShowFirstRobot opens a new-robot
        /// screen for each one.
        /// </summary>
        private List<DrawRobotInfo> m_SkipFirstRobotInfo;
        /// <summary>
        /// Robot cards not marked as first, gathered by TrySkip and spun in turn by
        /// RefreshNoFirstCard.
        /// </summary>
        private List<DrawRobotInfo> m_SkipNoFirstRobotInfo;
        /// <summary>
        /// Shared cursor for both skip lists; it is reset to 0 before each list is walked.
        /// </summary>
        private int m_SkipIndex;
        /// <summary>
        /// Base sorting order for effects. Card and background effects use 36, and the border and
        /// box-open effects use 37 so they draw above.
        /// </summary>
        private int m_Order = 36;
        private float m_DelayShowSpecialAni = 0.6f;

        /// <summary>
        /// Pool of DrawRobotUI_item copies made from the template m_item. Instances handed out are
        /// tracked in mCachedList, and returned ones wait, hidden, in mCachedInstances.
        /// </summary>
        [Serializable]
        public class RectTransform_DrawRobotUI_item_Container
        {
            [SerializeField] private UnityEngine.GameObject m_GameObject;
            [SerializeField] private UnityEngine.RectTransform m_rectTransform;
            [SerializeField] private DrawRobotUI_item m_item;
            private Queue<DrawRobotUI_item> mCachedInstances;

            public UnityEngine.GameObject gameObject { get { return m_GameObject; } }
            public UnityEngine.RectTransform rectTransform { get { return m_rectTransform; } }
            public DrawRobotUI_item item { get { return m_item; } }

            /// <summary>
            /// Takes a queued instance, or clones the template and calls InternalInit when none is
            /// usable. It places the instance at the template's parent and local transform,
            /// activates it and records it in mCachedList.
            /// </summary>
            public DrawRobotUI_item GetInstance(bool ignoreSibling = false)
            {
                DrawRobotUI_item instance = null;

                if (mCachedInstances != null)
                {
                    // Unity's Equals(null) is true for a destroyed object, so destroyed entries
                    // are dequeued and dropped until a live one turns up or the queue is empty.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_item);
                    instance.InternalInit();
                }

                Transform trans = m_item.transform;
                Transform instTrans = instance.transform;

                instTrans.SetParent(trans.parent);
                instTrans.localPosition = trans.localPosition;
                instTrans.localRotation = trans.localRotation;
                instTrans.localScale = trans.localScale;

                if (!ignoreSibling)
                {
                    // Places the copy just after the template, so a second call puts the newer
                    // copy ahead of the first; ignoreSibling puts it at the end instead.
                    instTrans.SetSiblingIndex(trans.GetSiblingIndex() + 1);
                }
                else
                {
                    instTrans.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Hides the instance and queues it for reuse. It returns false for a null or destroyed
            /// instance, or for one already queued, so no instance can be in the queue twice.
            /// </summary>
            public bool CacheInstance(DrawRobotUI_item instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<DrawRobotUI_item>();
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
            /// Also hides the container's own object. The list passed in is emptied, but
            /// mCachedList is left as it is.
            /// </summary>
            public void CacheInstanceList(List<DrawRobotUI_item> instanceList)
            {
                gameObject.SetActive(false);
                foreach (DrawRobotUI_item instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Returns every instance tracked in mCachedList to the queue, then forgets them.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (DrawRobotUI_item instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            [NonSerialized]
            public List<DrawRobotUI_item> mCachedList = new List<DrawRobotUI_item>();

            /// <summary>
            /// Destroys the tracked instances after letting each release its internal state; queued
            /// instances that are no longer in mCachedList are not touched.
            /// </summary>
            public void ReleaseList()
            {
                foreach (DrawRobotUI_item instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.Object.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Per-card state. ItemItem and Num start as the drawn reward, and RefreshNoFirstCard
        /// rewrites them with the fuse chip a robot converts into.
        /// </summary>
        public class DrawRobotInfo
        {
            public DrawRobotUI_item DrawRobot;
            public ItemCardNode ItemCard;
            public DYItemItem ItemItem;
            public double Num;
            /// <summary>
            /// Chooses the reveal path for a robot: true opens GetNewRobotUI, and false spins the
            /// card into chips.
            /// </summary>
            public bool IsFirst;

            public DrawRobotInfo(DrawRobotUI_item drawRobot, DYItemItem itemItem, ItemCardNode itemCard, double num, bool isFirst)
            {
                DrawRobot = drawRobot;
                ItemItem = itemItem;
                ItemCard = itemCard;
                Num = num;
                IsFirst = isFirst;
            }
        }

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            // 多语言
            ChangeLanguage();

            // 禁用按钮
            m_btn_skipAnim.SetActive(true);
            // The layout rebuild runs while the button is briefly active; the button then stays
            // hidden until PlayOpenBoxAni decides whether skipping is offered.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_btn_skipAnim.rectTransform);
            m_btn_skipAnim.SetActive(false);
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();

            m_btn_close.button.onClick.AddListener(TouchClose);
            // Only sets a flag. The skip takes effect the next time Open runs, so the card already
            // animating finishes normally.
            m_btn_skipAnim.button.onClick.AddListener(() =>
            {
                m_Skip = true;
                m_btn_skipAnim.SetActive(false);
            });
        }


        /// <summary>
        /// Entry point. Order matters: InitMaxEffectQua sets m_MaxQua before PlayCloseBoxAni looks
        /// up the box, and the cards exist before the delayed PlayOpenBoxAni begins revealing them.
        /// Example: a best reward of quality 4 and rank 0 gives box key "4" and a 3.5 s wait before
        /// opening.
        /// </summary>
        public void ShowReward(List<RobotDrawInfo> robotDrawInfos)
        {
            if (robotDrawInfos.Count > 1)
            {
                m_AllReward = RandomSort(robotDrawInfos);
            }
            else
            {
                m_AllReward = robotDrawInfos;
            }

            m_DelayOpenDt = InitMaxEffectQua();
            m_CurIndex = 0;
            InitItemCard();
            PlayCloseBoxAni();

            gameObject.AddComponent<DelayCallBack>().SetAction(PlayOpenBoxAni, m_DelayOpenDt);
        }


        /// <summary>
        /// Builds the shuffle by inserting each element at a random position from 0 to the current
        /// count. For example, with A, B, C: A goes in at 0, B at 0 or 1, C at 0 to 2, so each of
        /// the 6 orders can come out. The input list is left unchanged.
        /// </summary>
        private List<RobotDrawInfo> RandomSort(List<RobotDrawInfo> list)
        {
            System.Random random = new System.Random();
            List<RobotDrawInfo> reward = new List<RobotDrawInfo>();
            foreach (RobotDrawInfo itemId in list)
            {
                reward.Insert(random.Next(reward.Count + 1), itemId);
            }
            return reward;
        }

        /// <summary>
        /// Builds one pooled card per reward and fills its item card with the reward's id and
        /// amount. Card positions: a single reward goes to m_onceNode; otherwise indexes 0–2 go to
        /// m_content1, 3–6 to m_content2 and the rest to m_content3. For example, 10 rewards fill
        /// the rows as 3, 4 and 3.
        /// </summary>
        private void InitItemCard()
        {
            m_RobotInfos = new List<DrawRobotInfo>();
            for (int i = 0; i < m_AllReward.Count; i++)
            {
                DYItemItem itemCfg = Global.gApp.gGameData.ItemDataN.Get(m_AllReward[i].ItemDTO.itemId);
                if (itemCfg == null)
                {
                    Debug.LogError("itemCfg" + m_AllReward[i].ItemDTO.itemId);
                }

                DrawRobotUI_item drawRobot = m_item.GetInstance();
                ItemCardNode itemCard = DYUIResCfg.GetItemCardNode(drawRobot.Show.rectTransform);
                itemCard.RefreshItemUI(itemCfg.id, m_AllReward[i].ItemDTO.num);
                m_RobotInfos.Add(new DrawRobotInfo(drawRobot, itemCfg, itemCard, m_AllReward[i].ItemDTO.num, m_AllReward[i].IsFirst));

                if (m_AllReward.Count == 1)
                {
                    ItemSetParent(drawRobot, m_onceNode.rectTransform);
                }
                else if (i < 3)
                {
                    ItemSetParent(drawRobot, m_content1.rectTransform);
                }
                else if (i < 7)
                {
                    ItemSetParent(drawRobot, m_content2.rectTransform);
                }
                else
                {
                    ItemSetParent(drawRobot, m_content3.rectTransform);
                }

                drawRobot.gameObject.SetActive(true);
                // Putting each new card last keeps the cards in reward order within their row.
                drawRobot.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// worldPositionStays is false, so the card takes its layout from the new parent; its
        /// position and scale are then reset so its pooled transform is not kept.
        /// </summary>
        private void ItemSetParent(DrawRobotUI_item item, Transform parent)
        {
            item.transform.SetParent(parent, false);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Runs once after the box delay. It offers skip only for draws of more than one reward
        /// that the shop draw manager allows to skip, swaps the closed box for the open effect with
        /// the same quality child shown, and starts the reveal chain.
        /// </summary>
        private void PlayOpenBoxAni()
        {
            if (m_AllReward.Count > 1 && Global.gApp.gSystemMgr.gShopDrawMgr.CanSkip())
            {
                m_btn_skipAnim.SetActive(true);
            }

            m_CloseBox.gameObject.SetActive(false);
            m_openNode.rectTransform.Find("robotNode/open").gameObject.SetActive(true);
            GameObject effectNode = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/robot/robot_box_open", m_openNode.rectTransform.Find("robotNode/open"), m_Order + 1);
            if (effectNode != null)
            {
                GameObject qua = effectNode.transform.Find(m_MaxQua).gameObject;
                if (qua != null)
                {
                    qua.SetActive(true);
                }
            }

            Open();
        }

        /// <summary>
        /// One step of the reveal chain. Every reveal path ends in DelayOpen, which calls this
        /// again 0.4 s later. After the last card, the skip button is hidden and the close button
        /// is scaled to full size after 0.6 s.
        /// </summary>
        private void Open()
        {
            if (TrySkip())
            {
                return;
            }

            if (m_CurIndex < m_RobotInfos.Count)
            {
                // Items whose showtype is Robot take the robot path; all other items fly in with
                // NormalOpen.
                if (m_RobotInfos[m_CurIndex].ItemItem.showtype == DYItemTypeConstVal.Robot)
                {
                    HighQualityOpen(m_RobotInfos[m_CurIndex]);
                }
                else
                {
                    NormalOpen(m_RobotInfos[m_CurIndex]);
                }
                m_CurIndex++;
            }
            else
            {
                m_btn_skipAnim.SetActive(false);
                m_btn_close.rectTransform.DOScale(1.0f, 0.1f).SetDelay(0.6f);
            }
        }

        /// <summary>
        /// When skip was requested, it reveals every card from m_CurIndex on at once. Non-robot
        /// cards of quality 4 or more get their border effect right away, and robot cards are split
        /// by IsFirst for ShowSpecialAni. It returns true so Open stops the normal chain.
        /// </summary>
        private bool TrySkip()
        {
            if (m_Skip)
            {
                m_SkipNoFirstRobotInfo = new List<DrawRobotInfo>();
                m_SkipFirstRobotInfo = new List<DrawRobotInfo>();
                for (int i = m_CurIndex; i < m_RobotInfos.Count; i++)
                {
                    DYItemItem itemCfg = m_RobotInfos[i].ItemItem;
                    DrawRobotUI_item drawRobot = m_RobotInfos[i].DrawRobot;
                    if (itemCfg.showtype == DYItemTypeConstVal.Robot)
                    {
                        if (m_RobotInfos[i].IsFirst)
                        {
                            m_SkipFirstRobotInfo.Add(m_RobotInfos[i]);
                        }
                        else
                        {
                            m_SkipNoFirstRobotInfo.Add(m_RobotInfos[i]);
                        }
                    }
                    else
                    {
                        if (itemCfg.GetBaseQuality() >= 4)
                        {
                            LoadItemBorderEffect(itemCfg.id, drawRobot.Show.rectTransform);
                        }
                    }
                    UiTools.AdapterMask(drawRobot.transform, drawRobot.Show.gameObject);
                    m_RobotInfos[i].DrawRobot.Show.SetActive(true);
                }

                // With no robots left, the close button appears directly; otherwise it appears
                // when the robot sequence ends.
                if (m_SkipNoFirstRobotInfo.Count > 0 || m_SkipFirstRobotInfo.Count > 0)
                {
                    gameObject.AddComponent<DelayCallBack>().SetAction(ShowSpecialAni, m_DelayShowSpecialAni);
                }
                else
                {
                    m_btn_close.rectTransform.DOScale(1.0f, 0.1f).SetDelay(0.6f);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the first-robot screens before the non-first spins; ShowFirstRobot hands over to
        /// RefreshNoFirstCard itself when its list runs out.
        /// </summary>
        private void ShowSpecialAni()
        {
            m_SkipIndex = 0;
            if (m_SkipFirstRobotInfo.Count > 0)
            {
                ShowFirstRobot();
            }
            else if (m_SkipNoFirstRobotInfo.Count > 0)
            {
                RefreshNoFirstCard();
            }
        }

        /// <summary>
        /// Opens one GetNewRobotUI for the current first robot and waits for it to close before
        /// moving on. When the list is done, it resets the shared index and starts the non-first
        /// spins after the same 0.6 s delay.
        /// </summary>
        private void ShowFirstRobot()
        {
            if (m_SkipIndex < m_SkipFirstRobotInfo.Count)
            {
                GetNewRobotUI robotUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewRobotUI) as GetNewRobotUI;
                robotUi.RefreshUI(m_SkipFirstRobotInfo[m_SkipIndex].ItemItem);
                robotUi.SetCloseCallback(LoadGetNewRobotEffect);
            }
            else
            {
                m_SkipIndex = 0;
                gameObject.AddComponent<DelayCallBack>().SetAction(RefreshNoFirstCard, m_DelayShowSpecialAni);
            }
        }

        /// <summary>
        /// Close callback of GetNewRobotUI. It must load the effect before raising m_SkipIndex,
        /// because it reads the current entry.
        /// </summary>
        private void LoadGetNewRobotEffect()
        {
            LoadItemBorderEffect(m_SkipFirstRobotInfo[m_SkipIndex].ItemItem.id, m_SkipFirstRobotInfo[m_SkipIndex].DrawRobot.Show.rectTransform);
            m_SkipIndex++;
            ShowFirstRobot();
        }

        /// <summary>
        /// Spins the non-first robots one by one. The index is raised before the call, and this
        /// method is passed as the completion action, so each spin starts the next; the close
        /// button appears after the last one.
        /// </summary>
        private void RefreshNoFirstCard()
        {
            if (m_SkipIndex < m_SkipNoFirstRobotInfo.Count)
            {
                m_SkipIndex++;
                HighQualityRefresh(m_SkipNoFirstRobotInfo[m_SkipIndex - 1], RefreshNoFirstCard);
            }
            else
            {
                m_btn_close.rectTransform.DOScale(1.0f, 0.1f).SetDelay(0.6f);
            }
        }

        /// <summary>
        /// Plain item reveal: it hides both reward-count images and flies a card effect from
        /// StartPos to the card over 0.25 s after a 0.1 s delay. After FlyTime (0.25 s) it shows
        /// the card with its appear effect, adds the border effect for quality 4 or more, and
        /// continues the chain.
        /// </summary>
        private void NormalOpen(DrawRobotInfo drawRobotInfo)
        {
            DrawRobotUI_item drawRobot = drawRobotInfo.DrawRobot;
            DYItemItem itemItem = drawRobotInfo.ItemItem;
            float delayTime = 0.0f;
            drawRobot.gameObject.AddComponent<DelayCallBack>().SetAction(() =>
            {
                m_rewardNum3.gameObject.SetActive(false);
                m_rewardNum10.gameObject.SetActive(false);
                float flyTime = 0.35f;
                ShopDrawCardEffect shopDrawCardEffect = gameObject.AddComponent<ShopDrawCardEffect>();
                shopDrawCardEffect.DelayTime = 0.1f;
                shopDrawCardEffect.FlyTime = flyTime - 0.1f;
                Transform trans = drawRobot.rectTransform();
                shopDrawCardEffect.CreateEffect(itemItem, StartPos.rectTransform.position, trans.gameObject, trans);

                drawRobot.gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                {
                    drawRobot.Show.gameObject.SetActive(true);
                    LoadItemEffect(itemItem.id, drawRobot.Show.rectTransform);
                    if (itemItem.GetBaseQuality() >= 4)
                    {
                        LoadItemBorderEffect(itemItem.id, drawRobot.Show.rectTransform);
                    }
                    DelayOpen();
                }, shopDrawCardEffect.FlyTime);
            }, delayTime);
        }

        /// <summary>
        /// Robot reveal: the card face is moved under StartPos and slides to PosMiddle in 0.2 s. A
        /// first robot then goes to PlayCardAni. Otherwise it grows to 2× in 0.2 s and, 0.4 s
        /// later, both shrinks back and flies home, then spins into chips before the chain
        /// continues.
        /// </summary>
        private void HighQualityOpen(DrawRobotInfo drawRobotInfo)
        {
            DrawRobotUI_item drawRobot = drawRobotInfo.DrawRobot;
            DYItemItem itemItem = drawRobotInfo.ItemItem;
            drawRobot.Show.gameObject.SetActive(true);
            drawRobot.Show.rectTransform.SetParent(StartPos.rectTransform);
            drawRobot.Show.rectTransform.localPosition = Vector3.zero;
            drawRobot.Show.rectTransform.DOMove(PosMiddle.rectTransform.position, 0.2f).OnComplete(() =>
            {
                if (drawRobotInfo.IsFirst)
                {
                    PlayCardAni(itemItem, drawRobot, drawRobotInfo);
                }
                else
                {
                    drawRobot.Show.rectTransform.DOScale(2.0f, 0.2f).OnComplete(() =>
                    {
                        drawRobot.Show.rectTransform.DOScale(Vector3.one, 0.2f).SetDelay(0.4f);
                        HighQualityOpenMove(drawRobot, itemItem, () =>
                        {
                            HighQualityRefresh(drawRobotInfo, DelayOpen);
                        }, 0.4f);
                    });
                }
            });
        }

        /// <summary>
        /// Enlarges the card, opens GetNewRobotUI, and only when that UI's callback runs shrinks
        /// the card and flies it home with no delay before adding the border and continuing.
        /// </summary>
        private void PlayCardAni(DYItemItem itemItem, DrawRobotUI_item drawRobot, DrawRobotInfo drawRobotInfo)
        {
            drawRobotInfo.ItemCard.PLayAniMagnify(()=>
            {
                GetNewRobotUI robotUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewRobotUI) as GetNewRobotUI;
                robotUi.RefreshUI(itemItem, ()=>
                {
                    drawRobotInfo.ItemCard.PLayAniLessen(null);
                    HighQualityOpenMove(drawRobot, itemItem, () =>
                    {
                        LoadItemBorderEffect(itemItem.id, drawRobot.Show.rectTransform);
                        DelayOpen();
                    }, 0.0f);
                });
            });
        }

        /// <summary>
        /// Moves the card face back to its slot over 0.25 s after the given delay. Only on arrival
        /// is it reparented to the slot, its particles set to m_Order, its appear effect and mask
        /// applied, and the action run.
        /// </summary>
        private void HighQualityOpenMove(DrawRobotUI_item drawRobot, DYItemItem itemItem, System.Action action, float delay = 0.4f)
        {
            drawRobot.Show.rectTransform.DOMove(drawRobot.rectTransform().position, 0.25f).SetDelay(delay).OnComplete(() =>
            {
                drawRobot.Show.rectTransform.SetParent(drawRobot.rectTransform());
                UiTools.AdaptParticlesLayer(drawRobot.Show.gameObject, m_Order, false);
                LoadItemEffect(itemItem.id, drawRobot.Show.rectTransform);
                UiTools.AdapterMask(drawRobot.transform, drawRobot.Show.gameObject);
                action?.Invoke();
            });
        }


        /// <summary>
        /// Turns the card two full turns (720°) about Y in 1.5 s; FastBeyond360 is what makes it
        /// turn past 360 instead of taking the shortest path. The card content is then swapped to
        /// chips before the action runs.
        /// </summary>
        private void HighQualityRefresh(DrawRobotInfo drawRobotInfo, System.Action action)
        {
            drawRobotInfo.DrawRobot.transform.DORotate(Vector3.up * 360.0f * 2, 1.5f, RotateMode.FastBeyond360).OnComplete(() =>
            {
                RefreshNoFirstCard(drawRobotInfo);
                action?.Invoke();
            });
        }

        /// <summary>
        /// Only for an owned (unlocked) robot: it rewrites the card and the DrawRobotInfo with the
        /// robot's fuse-consume chip item and count. It broadcasts tip 1338 with the robot's name,
        /// kept in resolveItem before the overwrite, and that count, then adds a border for the
        /// chip item. Locked or unknown robots keep their card unchanged.
        /// </summary>
        private void RefreshNoFirstCard(DrawRobotInfo drawRobotInfo)
        {
            RobotInfo robotItem = Global.gApp.gSystemMgr.gRobotMgr.GetRobotByItemId(drawRobotInfo.ItemItem.id);
            if (robotItem != null && !robotItem.IsLocked())
            {
                // 更新数量
                List<PropInfo> chipList = robotItem.GetFuseConsume().GetProps();
                DYItemItem resolveItem = drawRobotInfo.ItemItem;
                for (int i = 0; i < chipList.Count; i++)
                {
                    DYItemItem itemCfg = Global.gApp.gGameData.ItemDataN.Get(chipList[i].GetItemId());
                    drawRobotInfo.ItemItem = itemCfg;
                    drawRobotInfo.Num = chipList[i].GetCount();
                    drawRobotInfo.ItemCard.RefreshItemUI(drawRobotInfo.ItemItem, drawRobotInfo.Num);
                }

                // 滚动条
                string tipStr = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1338), resolveItem.GetName(), drawRobotInfo.Num);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, tipStr);

                LoadItemBorderEffect(drawRobotInfo.ItemItem.id, drawRobotInfo.DrawRobot.Show.rectTransform);
            }
        }

        /// <summary>
        /// The effect name is base quality plus "s" when rank is 2 or more. For example, quality 5
        /// with rank 2 loads "E_robot_5s" at order 37 over background "10_chixu_5" at order 36, and
        /// only the background is masked.
        /// </summary>
        private void LoadItemBorderEffect(int itemId, Transform parent)
        {
            DYItemItem ItemCfg = Global.gApp.gGameData.ItemDataN.Get(itemId);
            string qua = ItemCfg.GetBaseQuality().ToString();
            if (ItemCfg.rank >= 2)
            {
                qua += "s";
            }
            UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/robot/E_robot_" + qua, parent, m_Order + 1);
            GameObject objBG = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/10_chixu_" + ItemCfg.GetBaseQuality().ToString(), parent, m_Order);
            UiTools.AdapterMask(parent, objBG);
        }

        /// <summary>
        /// The fixed 0.4 s gap between the end of one card's reveal and the start of the next.
        /// </summary>
        private void DelayOpen()
        {
            gameObject.AddComponent<DelayCallBack>().SetAction(Open, 0.4f);
        }

        /// <summary>
        /// Loads the appear effect for the item's base quality, such as "10_chuxian_3", at m_Order,
        /// and masks it to the card.
        /// </summary>
        private void LoadItemEffect(int itemId, Transform parent)
        {
            int quality = Global.gApp.gGameData.ItemDataN.Get(itemId).GetBaseQuality();
            GameObject obj = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/10_chuxian_" + quality.ToString(), parent, m_Order);
            UiTools.AdapterMask(parent, obj);
        }

        /// <summary>
        /// Shows the closed box whose name ends in m_MaxQua (for example "box_close4s") and stores
        /// it so PlayOpenBoxAni can hide it; inside the box effect only the child named by the same
        /// key is switched on.
        /// </summary>
        private void PlayCloseBoxAni()
        {
            m_CloseBox = m_closeNode.rectTransform.Find("robotNode/box_close" + m_MaxQua);
            m_CloseBox.gameObject.SetActive(true);
            GameObject effectNode = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/robot/robot_box", m_CloseBox, m_Order);
            if (effectNode != null)
            {
                GameObject qua = effectNode.transform.Find(m_MaxQua).gameObject;
                if (qua != null)
                {
                    qua.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Finds the highest base quality among the rewards and the highest rank at that quality,
        /// sets m_MaxQua from them, and returns the wait in seconds before the box opens. Example:
        /// qualities/ranks 3/1, 4/2, 4/0 give quality 4, rank 2, key "4s" and 4.0 s; a best of 4/1
        /// gives "4" and 3.5 s; quality 0 gives "0" and no wait.
        /// </summary>
        private float InitMaxEffectQua()
        {
            int maxQuality = 0;
            int rank = 0;
            foreach (RobotDrawInfo robotInfo in m_AllReward)
            {
                DYItemItem itemCfg = Global.gApp.gGameData.ItemDataN.Get(robotInfo.ItemDTO.itemId);
                if (maxQuality < itemCfg.GetBaseQuality())
                {
                    maxQuality = itemCfg.GetBaseQuality();
                    // A new higher quality discards the rank found for lower qualities.
                    rank = 0;
                }

                // Rank follows the highest quality so far; among items of that quality the
                // highest rank is kept.
                if (maxQuality == itemCfg.GetBaseQuality() && rank < itemCfg.rank)
                {
                    rank = itemCfg.rank;
                }
            }

            // Rank 2 or more adds the "s" suffix that the box and effect prefabs use.
            if (rank >= 2)
            {
                m_MaxQua = maxQuality.ToString() + "s";
            }
            else 
            {
                m_MaxQua = maxQuality.ToString();
            }

            // Wait times by top quality: 5 and above 4.0 s; 4 gives 4.0 s at rank 2+ and 3.5 s
            // otherwise; 2–3 give 2.0 s; 1 gives 1.5 s; anything lower gives 0.
            if (maxQuality >= 6)
            {
                return 4.0f;
            }
            else if (maxQuality >= 5)
            {
                return 4.0f;
            }
            else if (maxQuality >= 4)
            {
                if (rank >= 2)
                {
                    return 4.0f;
                }
                return 3.5f;
            }
            else if (maxQuality >= 3)
            {
                return 2.0f;
            }
            else if (maxQuality >= 2)
            {
                return 2.0f;
            }
            else if (maxQuality >= 1)
            {
                return 1.5f;
            }
            else
            {
                return 0.0f;
            }
        }

        /// <summary>
        /// Scene references set in the editor: box nodes, the row parents that InitItemCard fills,
        /// the pooled card template, buttons, and the start and middle points for the card flights.
        /// </summary>
        [SerializeField] private RectTransform_Container m_closeNode;
        public RectTransform_Container closeNode { get { return m_closeNode; } }
        [SerializeField] private RectTransform_Container m_openNode;
        public RectTransform_Container openNode { get { return m_openNode; } }
        [SerializeField] private RectTransform_Container m_onceNode;
        public RectTransform_Container onceNode { get { return m_onceNode; } }
        [SerializeField] private RectTransform_DrawRobotUI_item_Container m_item;
        public RectTransform_DrawRobotUI_item_Container item { get { return m_item; } }
        [SerializeField] private RectTransform_Container m_content1;
        public RectTransform_Container content1 { get { return m_content1; } }
        [SerializeField] private RectTransform_Container m_content2;
        public RectTransform_Container content2 { get { return m_content2; } }
        [SerializeField] private RectTransform_Container m_content3;
        public RectTransform_Container content3 { get { return m_content3; } }
        [SerializeField] private RectTransform_Button_Image_Container m_btn_close;
        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }
        [SerializeField] private RectTransform_Button_Image_Container m_btn_skipAnim;
        public RectTransform_Button_Image_Container btn_skipAnim { get { return m_btn_skipAnim; } }
        [SerializeField] private RectTransform_Container m_PosMiddle;
        public RectTransform_Container PosMiddle { get { return m_PosMiddle; } }
        [SerializeField] private RectTransform_Container m_StartPos;
        public RectTransform_Container StartPos { get { return m_StartPos; } }
        [SerializeField] private RectTransform_Image_Container m_rewardNum10;
        public RectTransform_Image_Container rewardNum10 { get { return m_rewardNum10; } }
        [SerializeField] private RectTransform_Image_Container m_rewardNum3;
        public RectTransform_Image_Container rewardNum3 { get { return m_rewardNum3; } }

        /// <summary>
        /// Destroys the cards this UI has taken from the pool and still tracks.
        /// </summary>
        protected override void OnReleaseList()
        {
            item.ReleaseList();
        }
    }
}
