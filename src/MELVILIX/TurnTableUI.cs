/*
 * Builds and runs a spinning reward wheel. InitUI takes a drop id, the item actually granted
 * (itemDTO) and a slot count. It loads up to that many rewards from the drop table, sorts them and
 * finds the slot that holds the granted item, then lays the reward icons out around the wheel
 * after a short delay. Pressing Spin tweens the pointer round several times and stops it on that
 * slot's angle, while Update lights the slot under the pointer each frame. OverTurn reveals the
 * result highlights, then after a delay runs the callback from SetOverTurnAction and closes the
 * UI. The nested container pools TurnTableUI_Reward clones of a template.
 */
using DG.Tweening;
using MELVILIX.DataMgr;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace MELVILIX
{
    public class TurnTableUI : DYBaseUI
    {
        /// <summary>
        /// One row per slot: column 0 is the item id and column 1 the amount. After sorting, row
        /// order is slot order on the wheel.
        /// </summary>
        private int[,] m_RewardData;
        /// <summary>
        /// Reward actually granted; the wheel is made to stop on the slot that yields it.
        /// </summary>
        private DYItemDTO m_NowItemDto;
        /// <summary>
        /// Row the pointer must stop on. It also selects the slot angle and the turntable child
        /// that OverTurn turns on.
        /// </summary>
        private int m_NowRewardIndex;
        private Action m_OverTurnAction;

        /// <summary>
        /// Clockwise angle of each slot, spaced 360/count apart.
        /// </summary>
        private float[] m_TurntableAngle; //转盘角度
        /// <summary>
        /// Boundaries at half-slot steps, used by Update to decide which slot the pointer is over.
        /// </summary>
        private float[] m_TurnTableLightAngle;
        private GameObject m_NowSelect;
        /// <summary>
        /// True from StartTurn until OverTurn; it gates the per-frame highlight in Update.
        /// </summary>
        private bool m_IsTurning = false;
        protected override void OnReleaseList()
        {
            // Destroys every reward instance handed out by InitItemIconNode.
            Reward.ReleaseList();
        }

        /// <summary>
        /// The order of steps matters. Angles are computed first, and rows are sorted before
        /// SetNowRewardIndex so the chosen index refers to the final slot order. Icons are then
        /// placed from that same order.
        /// </summary>
        public void InitUI(int dropID, DYItemDTO itemDTO, int count = 4)
        {
            m_NowItemDto = itemDTO;
            m_RewardData = new int[count, 2];

            m_TurntableAngle = new float[count];
            m_TurnTableLightAngle = new float[count * 2];
            // For count 4, angle0 is 90, giving slot angles 0, 90, 180 and 270 and light
            // boundaries 0, 45, 90 … 315.
            float angle0 = 360.0f/ count;
            for (int i = 0; i < count; i++)
            {
                var angle = angle0 * i;
                m_TurntableAngle[i] = angle;
            }

            var angleB = angle0 / 2;
            for (int i = 0; i < m_TurnTableLightAngle.Length; i++)
            {
                var angle = angleB * i;
                m_TurnTableLightAngle[i] = angle; 
            }


            InitRewardData(dropID, count);
            SortRewardData();
            SetNowRewardIndex();
            // Icons are built in a coroutine, so they appear 0.2 s after InitUI returns.
            StartCoroutine(InitItemIconNode());
            ChangeLanguage();
        }

        public void SetTitleName(string titleName)
        {
            txt_title.SetText(titleName);
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            // Back closes the wheel; Spin starts the turn.
            m_backBtn.SetOnClick(TouchClose);
            m_SpinBtn.SetOnClick(StartTurn);
        }

        /// <summary>
        /// 初始化奖励数据
        /// </summary>
        /// <param name="dropId"></param>
        private void InitRewardData(int dropId, int count)
        {
            // Only the first count props are kept, and slots beyond the drop's prop count stay at
            // id 0 and amount 0. Amounts are read from every second num entry, so num holds two
            // values per prop.
            var dropItem = Global.gApp.gGameData.DropData.Get(dropId);
            for (int i = 0; i < dropItem.prop.Length; i++)
            {
                if (i < count)
                {
                    m_RewardData[i, 0] = dropItem.prop[i];
                    m_RewardData[i, 1] = dropItem.num[i * 2];
                }
            }
            
        }

        /// <summary>
        /// 根据数额排序
        /// </summary>
        private void SortRewardData()
        {
            // Bubble sort in descending order. A pair is swapped when the left amount is smaller,
            // or when both items exist and the left one has a lower qua or a lower rank. Example:
            // amounts 10 and 50 on items of equal qua and rank end up as 50, 10.
            int length = m_RewardData.GetLength(0);
            // 冒泡排序
            for (int i = 0; i < length - 1; i++)
            {
                for (int j = 0; j < length - i - 1; j++)
                {
                    var itemItem1 = Global.gApp.gGameData.ItemDataN.Get(m_RewardData[j, 0]);
                    var itemItem2 = Global.gApp.gGameData.ItemDataN.Get(m_RewardData[j + 1, 0]);
                    bool b = false;
                    if(itemItem1 != null && itemItem2 != null)
                    {
                        if(itemItem1.qua < itemItem2.qua || itemItem1.rank < itemItem2.rank)
                        {
                            b = true;
                        }
                    }

                    if ((m_RewardData[j, 1] < m_RewardData[j + 1, 1])|| b)
                    {
						int temId = m_RewardData[j, 0];
						int temCount = m_RewardData[j, 1];
						m_RewardData[j, 0] = m_RewardData[j + 1, 0];
						m_RewardData[j, 1] = m_RewardData[j + 1, 1];
						m_RewardData[j + 1, 0] = temId;
						m_RewardData[j + 1, 1] = temCount;
					}
                }
            }
        }

        /// <summary>
        /// 设置奖励数组中 选中的下标
        /// </summary>
        private void SetNowRewardIndex()
        {
            // Picks the slot that yields the granted item. A slot whose item has dropIDs matches
            // if any of those drops contains the item, checked recursively; any other slot must
            // equal the dto's id and amount exactly. There is no break, so the last matching row
            // wins, and with no match the previous value is kept (0 on a fresh instance).
            for (int i = 0; i < m_RewardData.GetLength(0); i++)
            {
                DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(m_RewardData[i, 0]);
                if(itemItem != null && itemItem.dropID != null && itemItem.dropID.Length > 0)
                {
                    foreach (var itemdrop in itemItem.dropID)
                    {
                        if(HasNowRewardDropId(itemdrop)){
                            m_NowRewardIndex = i;
                        }
                    }

                }
                else if (m_RewardData[i, 0] == m_NowItemDto.itemId && m_RewardData[i, 1] == m_NowItemDto.num)
                {
                    m_NowRewardIndex = i;
                }
            }
        }

        /// <summary>
        /// 判断dropId中 是否有 当前奖励选项
        /// </summary>
        /// <returns></returns>
        private bool HasNowRewardDropId(int dropId)
        {
            // Depth-first search through nested drops. Props that have dropIDs are searched
            // recursively, and plain props match when their id and num[i*2] amount equal the
            // granted dto.
            var dropItem = Global.gApp.gGameData.DropData.Get(dropId);
            for (int i = 0; i < dropItem.prop.Length; i++)
            {
                DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(dropItem.prop[i]);
                if (itemItem.dropID != null && itemItem.dropID.Length > 0)
                {
                    foreach (var itemdrop in itemItem.dropID)
                    {
                        if (HasNowRewardDropId(itemdrop))
                        {
                            return true;
                        }
                    }

                }
                else if (dropItem.prop[i] == m_NowItemDto.itemId && dropItem.num[i*2] == m_NowItemDto.num)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// 初始化奖励图标
        /// </summary>
        private IEnumerator InitItemIconNode()
        {
            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < m_RewardData.GetLength(0); i++)
            {
                // Each slot takes a pooled instance, which starts at the template's position and
                // is then swung about the wheel center.
                var instance = Reward.GetInstance();
                var itemIconNode = DYUIResCfg.GetItemIconNode(instance.transform);

                itemIconNode.Init(m_RewardData[i, 0], m_RewardData[i, 1]);
                itemIconNode.SetShowDetails(true);

                // Rotating about the outer table's center by the negative slot angle moves the
                // icon clockwise along the rim; slot 1 of 4 goes 90° clockwise. Resetting
                // eulerAngles afterwards keeps the icon upright but leaves it at that position.
                instance.transform.RotateAround(tableimg_Out.rectTransform.position, Vector3.forward, -m_TurntableAngle[i]);
                instance.transform.eulerAngles = Vector3.zero;
                // Moved to the end of its parent's children so it draws on top.
                instance.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// 设置转完转完回调
        /// </summary>
        /// <param name="action"></param>
        public void SetOverTurnAction(Action action)
        {
            m_OverTurnAction = action;
        }

        private void StartTurn()
        {
            // Disabling the button blocks a second spin while the tweens run.
            m_SpinBtn.button.enabled = false;
            m_IsTurning = true;
            // Two tweens drive the pointer. The first spins it five full turns over 1.5 s. The
            // second starts 0.9 s in, ends on back*(360 + slot angle) and calls OverTurn. For slot
            // 1 of 4 the target z is -450, the slot's 90° clockwise mark, which matches where
            // InitItemIconNode placed that icon.
            img_pointer.rectTransform.DORotate(Vector3.back * 360 * 5, 1.5f, RotateMode.FastBeyond360);
            img_pointer.rectTransform.
                DORotate(Vector3.back * (360 + m_TurntableAngle[m_NowRewardIndex]), 1f, RotateMode.FastBeyond360).
                OnComplete(OverTurn).SetDelay(0.9f);
        }

        private void OverTurn()
        {
            // Clearing the flag first stops the Update highlight before the result nodes are
            // shown.
            m_IsTurning = false;
            // Turntable children are matched to slots by index; the one at the reward index is
            // turned on.
            tableTurntable.rectTransform.GetChild(m_NowRewardIndex).gameObject.SetActive(true);

            var itemItem = Global.gApp.gGameData.ItemDataN.Get(m_NowItemDto.itemId);

			// Tip nodes are shared by pairs of slots: indices 0 and 1 use suffix 1, and 2 and 3
			// use suffix 2. The same suffix selects the diamond, WeaponQuality and Equipment nodes
			// below.
			int index = m_NowRewardIndex / 2 + 1;

            var tipsNode = img_tipsNode.rectTransform.Find("img_tips" + index.ToString());
            if (tipsNode != null)
            {
                tipsNode.gameObject.SetActive(true);
                // Equipment shows its equip marker. Anything else shows the amount, formatted
                // through tips id 1067.
                if (itemItem.showtype == DYItemTypeConstVal.Equipment)
                {
                    tipsNode.Find("equip").gameObject.SetActive(true);
                }
                else
                {
                    tipsNode.Find("txt_number").gameObject.SetActive(true);
                    tipsNode.Find("txt_number").gameObject.GetComponent<Text>().SetText(string.Format
                        (Global.gApp.gGameData.GetTipsInCurLanguage(1067), m_NowItemDto.num));
                }
            }

            if (itemItem.id == DYSpecialItemIdConstVal.Diamond)
            {
                huodezuanshiNode.rectTransform.Find("huodezuanshi" + index.ToString()).gameObject.SetActive(true);
            }

            if(itemItem.showtype == DYItemTypeConstVal.WeaponQuality)
            {
                huodexinpianNode.rectTransform.Find("huodexinpian" + index.ToString()).gameObject.SetActive(true);
            }

            if (itemItem.showtype == DYItemTypeConstVal.Equipment)
            {
                huodezhuangbeiNode.rectTransform.Find("huodezhuangbei" + index.ToString()).gameObject.SetActive(true);
            }


            // A DelayCallBack with argument 1 then removes the touch mask, runs the over-turn
            // callback and closes the UI, in that order.
            gameObject.AddComponent<DelayCallBack>().SetAction(
                () => {
                    RemoveTouchMask();
                    m_OverTurnAction?.Invoke();
                    TouchClose();
                }, 1, false
            );
        }

        private void Update()
        {

            // Each frame while turning, the previous highlight is hidden and the slot under the
            // pointer is found. 360 minus the pointer's z gives its clockwise angle, and the first
            // light boundary above that angle picks child i/2. Example with 4 slots: a z of 300
            // gives 60, the first boundary above it is 90 at i 2, so child 1 is lit. If the loop
            // reaches its last entry without a choice, child 0 is used.
            if (m_IsTurning)
            {
                m_NowSelect?.SetActive(false);
                m_NowSelect = null;
                for (int i = 0; i < m_TurnTableLightAngle.Length; i++)
                {
                    
                    if(i == m_TurnTableLightAngle.Length -1 && m_NowSelect == null)
                    {
                        m_NowSelect = xuanzhongNode.rectTransform.GetChild(0).gameObject;
                    }
                    else if (360 - m_img_pointer.rectTransform.localEulerAngles.z < m_TurnTableLightAngle[i])
                    {
                        int index = (i + 1) / 2 >= xuanzhongNode.rectTransform.childCount ? xuanzhongNode.rectTransform.childCount : (i / 2);
                        m_NowSelect = xuanzhongNode.rectTransform.GetChild(index).gameObject;

                        break;
                    }
                }

                if (m_NowSelect != null)
                {
                    m_NowSelect.SetActive(true);
                    // Simulate(0) resets the particle system before Play, so the effect restarts
                    // each frame it is chosen.
                    m_NowSelect.GetComponent<ParticleSystem>().Simulate(0);
                    m_NowSelect.GetComponent<ParticleSystem>().Play();
                }
            }
        }

        [SerializeField] private RectTransform_Image_Container m_tableimg_tilleBG;
        [SerializeField] private RectTransform_Text_Container m_txt_title;
        [SerializeField] private RectTransform_Image_Container m_tableimg_Out;
        [SerializeField] private RectTransform_Image_Container m_tableTurntable;
        [SerializeField] private RectTransform_Container m_RewardNode;
        [SerializeField] private RectTransform_TurnTableUI_Reward_Container m_Reward;
        [SerializeField] private RectTransform_Container m_xuanzhongNode;
        [SerializeField] private RectTransform_Button_Image_Container m_SpinBtn;
        [SerializeField] private RectTransform_Container m_img_pointer;
        [SerializeField] private RectTransform_Button_Image_Container m_backBtn;
        [SerializeField] private RectTransform_Container m_img_tipsNode;
        [SerializeField] private RectTransform_Container m_huodexinpianNode;
        [SerializeField] private RectTransform_Container m_huodezuanshiNode;
        [SerializeField] private RectTransform_Container m_huodezhuangbeiNode;

        /// <summary>
        /// Read-only access to the serialized containers, used by the methods above.
        /// </summary>
        public RectTransform_Image_Container tableimg_tilleBG => m_tableimg_tilleBG;
        public RectTransform_Text_Container txt_title => m_txt_title;
        public RectTransform_Image_Container tableimg_Out => m_tableimg_Out;
        public RectTransform_Image_Container tableTurntable => m_tableTurntable;
        public RectTransform_Container RewardNode => m_RewardNode;
        public RectTransform_TurnTableUI_Reward_Container Reward => m_Reward;
        public RectTransform_Container xuanzhongNode => m_xuanzhongNode;
        public RectTransform_Button_Image_Container SpinBtn => m_SpinBtn;
        public RectTransform_Container img_pointer => m_img_pointer;
        public RectTransform_Button_Image_Container backBtn => m_backBtn;
        public RectTransform_Container img_tipsNode => m_img_tipsNode;
        public RectTransform_Container huodexinpianNode => m_huodexinpianNode;
        public RectTransform_Container huodezuanshiNode => m_huodezuanshiNode;
        public RectTransform_Container huodezhuangbeiNode => m_huodezhuangbeiNode;

        /// <summary>
        /// Pools TurnTableUI_Reward instances around a template. GetInstance reuses a queued
        /// instance or clones the template, and CacheInstance parks instances hidden in a queue.
        /// mCachedList tracks handed-out instances so they can be cached or destroyed together.
        /// </summary>
        [Serializable]
        public class RectTransform_TurnTableUI_Reward_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private TurnTableUI_Reward m_Reward;
            private Queue<TurnTableUI_Reward> mCachedInstances = null;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public TurnTableUI_Reward Reward { get { return m_Reward; } }

            public TurnTableUI_Reward GetInstance(bool ignoreSibling = false)
            {
                var instance = null as TurnTableUI_Reward;
                if (mCachedInstances != null)
                {
                    // Dequeues until a usable instance is found; entries that compare equal to
                    // null are dropped.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    // Only fresh clones get InternalInit; reused instances come back as they were
                    // when cached.
                    instance = TurnTableUI_Reward.Instantiate(this.Reward);
                    instance.InternalInit();
                } // if

                // Each instance takes the template's parent and its local position, rotation and
                // scale. It is placed just after the template unless ignoreSibling puts it last.
                var templateTransform = this.Reward.transform;
                var instanceTransform = instance.transform;
                instanceTransform.SetParent(templateTransform.parent);
                instanceTransform.localPosition = templateTransform.localPosition;
                instanceTransform.localRotation = templateTransform.localRotation;
                instanceTransform.localScale = templateTransform.localScale;

                if (!ignoreSibling)
                    instanceTransform.SetSiblingIndex(templateTransform.GetSiblingIndex() + 1);
                else
                    instanceTransform.SetAsLastSibling();

                // Activated here because CacheInstance hides every instance it queues.
                instance.gameObject.SetActive(true);

                // Each returned instance, new or reused, is appended here.
                this.mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false for null or for an instance already in the queue, so no instance is
            /// queued twice. Otherwise it hides the instance, queues it and returns true.
            /// </summary>
            public bool CacheInstance(TurnTableUI_Reward instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<TurnTableUI_Reward>();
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
            /// Hides the container's own object, queues every listed instance and empties the
            /// caller's list.
            /// </summary>
            public void CacheInstanceList(List<TurnTableUI_Reward> instanceList)
            {
                this.gameObject.SetActive(false);

                foreach (var item in instanceList)
                {
                    this.CacheInstance(item);
                } // list

                instanceList.Clear();
            }
            /// <summary>
            /// Same as the overload above, applied to the tracked list.
            /// </summary>
            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);

                foreach (var item in this.mCachedList)
                {
                    this.CacheInstance(item);
                } // list

                this.mCachedList.Clear();
            }

            public void ReleaseList()
            {
                // Calls InternalRelease on each tracked instance and destroys its GameObject, then
                // empties the tracked list. The reuse queue is left as it is.
                foreach (var item in this.mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        UnityEngine.Object.Destroy(item.gameObject);
                    }
                } // foreach
                this.mCachedList.Clear();
            }

            /// <summary>
            /// Instances handed out by GetInstance; CacheInstanceList() and ReleaseList clear it.
            /// </summary>
            public List<TurnTableUI_Reward> mCachedList = new List<TurnTableUI_Reward>();
        } // class
    }
}
