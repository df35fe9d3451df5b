/*
 * Drives one row of the daily quest list. Init stores the quest record and the owning
 * DailyQuestsUI, fills in the reward icon and amount, then shows or hides the row's widgets
 * according to the quest state read from the quests manager. The collect button asks the manager
 * for the reward, plays the reward effect, and refreshes the parent's red markers, this row and
 * the parent's ordering. It then flies copies of an effect template from the row's activity value
 * to the parent's current-value text. The go button jumps to the quest's page, and nested
 * serializable containers hold the widget references set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    /// <summary>
    /// Init must run before any click, because both handlers and every refresh method read
    /// m_QuestsItem and m_DailyQuestsUI.
    /// </summary>
    public class DailyQuestsUI_task : DYBaseResUI
    {

        /// <summary>
        /// Item任务
        /// </summary>
        private DYQuestsItem m_QuestsItem;
        /// <summary>
        /// 临时任务item特效 用于创建销毁
        /// </summary>
        private List<GameObject> m_EffectItem;

        /// <summary>
        /// Quest state as last read by RefreshState and compared against QuestState.NONE, CanGet,
        /// EndGet and Lock. Other code can read it, but only this class sets it.
        /// </summary>
        public int State { private set; get; }

        private DailyQuestsUI m_DailyQuestsUI;
        /// <summary>
        /// Each byte value is divided by 255f to map 0–255 into Unity's 0–1 range; the f suffix
        /// keeps the division floating point, where integer 56/255 would give 0.
        /// </summary>
        private Color m_QuestRewardNumColor = new Color(56 / 255f, 73 / 255f, 108 / 255f);

        /// <summary>
        /// Each container gives the GameObject used for SetActive plus the component that is
        /// written to.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_collectBG;
        [SerializeField] private RectTransform_Text_Container m_txt_questValue;
        [SerializeField] private RectTransform_Text_Container m_Title;
        [SerializeField] private RectTransform_Image_Container m_Progress;
        [SerializeField] private RectTransform_Image_Container m_img_Progresscontent;
        [SerializeField] private RectTransform_Image_Container m_img_contentFull;
        [SerializeField] private RectTransform_Text_Container m_txt_Num;
        [SerializeField] private RectTransform_Text_Container m_CompletedTxt;
        [SerializeField] private RectTransform_Text_Container m_txt_Condition;
        [SerializeField] private RectTransform_Image_Container m_completed;
        [SerializeField] private RectTransform_Image_Container m_img_mask;
        [SerializeField] private RectTransform_Container m_ItemEffect;
        [SerializeField] private RectTransform_Image_Container m_Icon;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_go;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_collect;
        [SerializeField] private RectTransform_Container m_RewardNode;
        [SerializeField] private RectTransform_Image_Container m_img_questReward;
        [SerializeField] private RectTransform_Text_Container m_txt_questRewardNum;

        /// <summary>
        /// Read-only accessors, so other code can reach this row's widgets without being able to
        /// reassign them.
        /// </summary>
        public RectTransform_Image_Container collectBG => m_collectBG;
        public RectTransform_Text_Container txt_questValue => m_txt_questValue;
        public RectTransform_Text_Container Title => m_Title;
        public RectTransform_Image_Container Progress => m_Progress;
        public RectTransform_Image_Container img_Progresscontent => m_img_Progresscontent;
        public RectTransform_Image_Container img_contentFull => m_img_contentFull;
        public RectTransform_Text_Container txt_Num => m_txt_Num;
        public RectTransform_Text_Container CompletedTxt => m_CompletedTxt;
        public RectTransform_Text_Container txt_Condition => m_txt_Condition;
        public RectTransform_Image_Container completed => m_completed;
        public RectTransform_Image_Container img_mask => m_img_mask;
        public RectTransform_Container ItemEffect => m_ItemEffect;
        public RectTransform_Image_Container Icon => m_Icon;
        public RectTransform_Button_Image_Container btn_go => m_btn_go;
        public RectTransform_Button_Image_Container btn_collect => m_btn_collect;
        public RectTransform_Container RewardNode => m_RewardNode;
        public RectTransform_Image_Container img_questReward => m_img_questReward;
        public RectTransform_Text_Container txt_questRewardNum => m_txt_questRewardNum;
         
        // 初始化
        public void Init(DYQuestsItem questsItem, DailyQuestsUI dailyQuestsUI)
        {
            // Both references are stored before the refresh calls, which read them.
            m_QuestsItem = questsItem;
            // 获取对应界面
            m_DailyQuestsUI = dailyQuestsUI;
            // The reward display is filled only here, while RefreshState runs again after each
            // collect because the state changes then.
            RefrshUI();
            RefreshState();
            // 按钮事件
            m_btn_collect.button.onClick.RemoveListener(OnClickCollect);
            m_btn_collect.button.onClick.AddListener(OnClickCollect);
            m_btn_go.button.onClick.RemoveListener(OnClickGo);
            m_btn_go.button.onClick.AddListener(OnClickGo);
        }

        /// <summary>
        /// 刷新UI
        /// </summary>
        private void RefrshUI()
        {
            // rewards is read as a pair: element 0 is the item id, used for both the table lookup
            // and the amount text, and element 1 is the amount.
            var itemDataN = Global.gApp.gGameData.ItemDataN.Get(m_QuestsItem.rewards[0]);
            m_img_questReward.image.sprite = LoadSprite(itemDataN.image_grow, false);
            m_txt_questRewardNum.text.text = DYDropMgr.DropGoldCountString(m_QuestsItem.rewards[0],
                m_QuestsItem.rewards[1]);
        }

        // 刷新状态
        private void RefreshState()
        {
            // Each widget is toggled by its own comparison, so all of them switch together. CanGet
            // shows the full bar, collect button, completed text and collect background and hides
            // go, partial fill and number. EndGet shows the completed mark and mask. Lock shows
            // the mask and unlock condition.
            State = Global.gApp.gSystemMgr.gQuestsMgr.GetQuestItemState(m_QuestsItem.id);
            m_btn_go.gameObject.SetActive(State == QuestState.NONE);
            m_img_Progresscontent.gameObject.SetActive(State == QuestState.NONE);
            // The fill is written in every state; only the image's visibility decides whether it
            // shows.
            m_img_Progresscontent.image.fillAmount = Global.gApp.gSystemMgr.gQuestsMgr.GetCurProportion(m_QuestsItem);
            m_txt_Num.gameObject.SetActive(State == QuestState.NONE);
            m_img_contentFull.gameObject.SetActive(State == QuestState.CanGet);
            m_btn_collect.gameObject.SetActive(State == QuestState.CanGet);
            m_CompletedTxt.gameObject.SetActive(State == QuestState.CanGet);
            m_collectBG.gameObject.SetActive(State == QuestState.CanGet);
            m_completed.gameObject.SetActive(State == QuestState.EndGet);
            // Progress and the reward node stay visible for NONE, CanGet and any other value
            // except EndGet and Lock.
            m_Progress.gameObject.SetActive(State != QuestState.EndGet && State != QuestState.Lock);
            m_img_mask.gameObject.SetActive(State == QuestState.Lock || State == QuestState.EndGet);
            m_txt_Condition.gameObject.SetActive(State == QuestState.Lock);
            m_RewardNode.gameObject.SetActive((State != QuestState.EndGet && State != QuestState.Lock));
            // Text is written after the toggles, including on widgets that are now hidden.
            RefreshText();
        }

        /// <summary>
        /// 刷新文字显示
        /// </summary>
        private void RefreshText()
        {
            m_txt_Num.text.text = Global.gApp.gSystemMgr.gQuestsMgr.GetCurString(m_QuestsItem);
            m_Title.text.text = Global.gApp.gSystemMgr.gQuestsMgr.GetQuestDesString(m_QuestsItem);
            // The same active value sets the particle count in FlyEffect.
            m_txt_questValue.text.text = m_QuestsItem.active.ToString();
            m_txt_Condition.text.text =
                Global.gApp.gFilterFactory.GetUnFinishTips(m_QuestsItem.openCondition,
                    5002); // 解锁条件
        }

        // 领取
        private void OnClickCollect()
        {
            // The manager check gates the whole handler, so a click does nothing unless the reward
            // can be collected.
            if (Global.gApp.gSystemMgr.gQuestsMgr.HasGetQuestItemReward(m_QuestsItem.id))
            {
                // The returned item's id and count are queued as a reward effect, locked to the
                // common UI panel, then shown from the collect button's position at 0.8 scale.
                var itemDto = Global.gApp.gSystemMgr.gQuestsMgr.GetQuestItemReward(m_QuestsItem.id);
                Global.gApp.gUiMgr.AddRewardEffect(itemDto.itemId, itemDto.num);
                var commonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
                Global.gApp.gUiMgr.LockRewardEffect(commonUI);
                Global.gApp.gUiMgr.ShowRewardEffect(m_btn_collect.rectTransform.position, commonUI, Vector3.one * 0.8f);
                // Red markers for this quest title update first, then this row's state, then the
                // parent re-sorts its rows, and only after that does the fly animation start.
                m_DailyQuestsUI.RefreshRed(m_QuestsItem.title);
                RefreshState();
                m_DailyQuestsUI.SoltQuestUI();
                // 数字动画
                FlyEffect();
            }
        }

        // 数字动画方法
        private void FlyEffect()
        {
            // One particle per whole three activity points, by integer division: active 9 gives 3
            // and active 2 gives 0. With no particles, box progress is refreshed at once instead
            // of at the end of the animation.
            if (m_QuestsItem.active / 3 <= 0)
            {
                m_DailyQuestsUI.RefreshDynamicBoxProgress(m_QuestsItem.title);
                return;
            }
            // The parent's mask stays on for the whole animation and is removed only by the last
            // particle's completion chain.
            m_DailyQuestsUI.AddMask();
            // The target is the parent's current-value text; the start is 0.2 world units above
            // this row's value text.
            Vector3 lockPos = m_DailyQuestsUI.txt_curValue.rectTransform.position;
            Vector3 startPos = m_txt_questValue.gameObject.transform.position;
            startPos.y += 0.2f;
            // Created on the first animated collect, then cleared at the end of each animation.
            if (m_EffectItem == null)
            {
                m_EffectItem = new List<GameObject>();
            }
            for (int i = 0; i < m_QuestsItem.active / 3; i++)
            {
                // Each copy is instantiated under the template's parent, enabled, placed at the
                // start and then reparented to the parent panel; SetParent keeps world position by
                // default.
                var itemEffect = GameObject.Instantiate(m_ItemEffect.gameObject,
                    m_ItemEffect.rectTransform.parent, false);
                itemEffect.gameObject.SetActive(true);
                itemEffect.transform.position = startPos;
                m_EffectItem.Add(itemEffect);
                itemEffect.transform.SetParent(m_DailyQuestsUI.transform);
                // The burst point lies 0.2 to 0.5 units from the start at 60 to 119 degrees, since
                // the integer Range excludes its max. For example, radius 0.4 at 90 degrees gives
                // an offset of (0, 0.4). z comes from the target.
                var radius = UnityEngine.Random.Range(0.2f, 0.5f);
                float angle = UnityEngine.Random.Range(60, 120) * Mathf.Deg2Rad;
                float x = radius * Mathf.Cos(angle);
                float y = radius * Mathf.Sin(angle);
                Vector3 endpos = new Vector3(startPos.x + x, startPos.y + y, lockPos.z);
                // The copy gives each closure its own value, because the for-loop variable is
                // shared across iterations.
                var index = i;
                // Each sequence waits 0.2 s, bursts outward for 0.4 s with OutCubic, then starts a
                // second tween toward the target.
                Sequence mySequence = DOTween.Sequence();//创建一个动画序列   
                mySequence.SetDelay(.2f);
                mySequence.Append(itemEffect.transform.DOMove(endpos, 0.4f).SetEase(Ease.OutCubic));
                mySequence.AppendCallback(() =>
                {
                    // Later particles fly longer, 0.3 + index × 0.15 s: with three particles the
                    // flights last 0.3, 0.45 and 0.6 s, so they land one after another.
                    var msg = itemEffect.transform.DOMove(lockPos, 0.3f + index * (0.15f));
                    msg.SetEase(Ease.InCubic);
                    msg.SetLoops(1);
                    msg.OnComplete(() =>
                    {
                        // 动画序列完成后的处理
                        Destroy(itemEffect.gameObject, 1.5f);
                        // On arrival each particle shrinks to 0 over 0.7 s and is scheduled for
                        // destruction after 1.5 s.
                        itemEffect.transform.DOScale(0, 0.7f);
                        // Only the particle with the last index, whose flight is longest, runs the
                        // finishing chain. The target text pulses to 0.8, then 1.5, then back to 1
                        // over 0.6 s, box progress refreshes, all tracked copies are destroyed
                        // through the resource manager, the list is cleared and the mask removed.
                        if (index == m_QuestsItem.active / 3 - 1)
                        {
                            m_DailyQuestsUI.txt_curValue.rectTransform.DOScale(0.8f, 0.2f).OnComplete(() =>
                            {
                                m_DailyQuestsUI.txt_curValue.rectTransform.DOScale(1.5f, 0.3f).OnComplete(() =>
                                {
                                    m_DailyQuestsUI.txt_curValue.rectTransform.DOScale(1f, 0.1f);
                                    m_DailyQuestsUI.RefreshDynamicBoxProgress(m_QuestsItem.title);
                                    for (int j = 0; j < m_EffectItem.Count; j++)
                                    {
                                        Global.gApp.gResMgr.DestroyObj(m_EffectItem[j].gameObject);
                                    }

                                    m_EffectItem.Clear();
                                    m_DailyQuestsUI.RemoveMask();
                                });
                            });
                        }
                    });
                    msg.Play();
                });
            }
        }

        // 跳转
        private void OnClickGo()
        {
            // A jumpPageID of 0 skips the jump, so the button does nothing; the false argument is
            // passed to DirectTo unchanged.
            if (m_QuestsItem.jumpPageID != 0)
            {
                Global.gApp.gSystemMgr.DirectTo(m_QuestsItem.jumpPageID, false);
            }
        }

        #region 控件代理类

        /// <summary>
        /// Serializable so Unity stores these references inside the owning component's Inspector
        /// data; this one pairs an object and its RectTransform with an Image.
        /// </summary>
        [Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Image m_image;
            public GameObject gameObject => m_GameObject;

            public RectTransform rectTransform => m_rectTransform;


            public Image image => m_image;
        }

        /// <summary>
        /// The plain variant, for nodes that are only moved, parented or toggled.
        /// </summary>
        [Serializable]
        public class RectTransform_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;

            public GameObject gameObject => m_GameObject;

            public RectTransform rectTransform => m_rectTransform;
        }

        /// <summary>
        /// Variant carrying a legacy UI Text whose text property is written by the refresh methods.
        /// </summary>
        [Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Text m_text;

            public GameObject gameObject => m_GameObject;
            public RectTransform rectTransform => m_rectTransform;
            public Text text => m_text;
        }

        /// <summary>
        /// Variant for buttons: the Button receives the click listeners and the Image is kept
        /// alongside it.
        /// </summary>
        [Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Button m_button;
            [SerializeField] private Image m_image;

            public GameObject gameObject => m_GameObject;
            public RectTransform rectTransform => m_rectTransform;
            public Button button => m_button;
            public Image image => m_image;
        }

        #endregion
    }
}
