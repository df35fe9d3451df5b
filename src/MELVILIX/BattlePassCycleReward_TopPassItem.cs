/*
 * Draws one level of a cycle reward header with free and paid claim buttons, received markers, a
 * lock image with tweens, and claim-hint effects created on demand. OnInit stores the shared
 * DYBiweeklyTokenMgr and owning BattlePassCycleReward, wires the buttons straight to OnFreeBtn and
 * OnPaidBtn, then calls RefreshUI. RefreshUI derives every state from the manager's local data:
 * claimed lists, BattleCumulativeTime against the cycle's condition, IsBuyToken and the current
 * level. A successful claim calls the owner's RefreshUI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using MELVILIX.DataMgr;
namespace MELVILIX
{
    public class BattlePassCycleReward_TopPassItem : DYBaseResUI
    {
        /// <summary>
        /// Zero-based index into the cycle's condition array and the claimed lists; the label shows
        /// RewardIndex + 1.
        /// </summary>
        public int RewardIndex { get; private set; }

        private BattlePassCycleReward m_PassCycleRewardUi;
        private DYBiweeklyTokenMgr m_BiweeklyTokenMgr;
        /// <summary>
        /// Hint effects are created the first time they are needed under Freeget and paidget, then
        /// reused and only toggled on later refreshes.
        /// </summary>
        private GameObject m_freeTexiao;
        private GameObject m_paidTexiao;

        public void OnInit(BattlePassCycleReward passCycleRewardUi, DYBiweeklyTokenMgr biweeklyTokenMgr, int rewardIndex)
        {
            m_BiweeklyTokenMgr = biweeklyTokenMgr;
            m_PassCycleRewardUi = passCycleRewardUi;
            RewardIndex = rewardIndex;
            PassText.text.text = (rewardIndex + 1).ToString();
            // Buttons call the claim handlers directly, with no details fallback; old listeners
            // are removed first so repeated OnInit calls do not stack them.
            PaidBtn.button.onClick.RemoveAllListeners();
            PaidBtn.button.onClick.AddListener(OnPaidBtn);
            FreeBtn.button.onClick.RemoveAllListeners();
            FreeBtn.button.onClick.AddListener(OnFreeBtn);
            RefreshUI(false);

            gameObject.SetActive(true);
            // Moving the entry to the end of its parent's children leaves entries in OnInit call
            // order.
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// isUnLock chooses between playing the lock animation and resetting it; everything else is
        /// recomputed from the manager's data on each call.
        /// </summary>
        public void RefreshUI(bool isUnLock)
        {
            DYFF_BattlePassCycleItem curCfgData = m_BiweeklyTokenMgr.GetCycleCfgData();
            var cumulativeTime = m_BiweeklyTokenMgr.GetLocalData().BattleCumulativeTime;
            // The paid button and its hint show only when the paid reward is unclaimed,
            // BattleCumulativeTime has reached condition[RewardIndex] and IsBuyToken is 1. With
            // condition 600, 450 accumulated hides them; 600 with the token and no claim shows
            // them.
            bool isShowPaidTexiao = (!m_BiweeklyTokenMgr.GetLocalData().TokenReceives.Contains(RewardIndex)
                        && cumulativeTime >= curCfgData.condition[RewardIndex]
                        && m_BiweeklyTokenMgr.GetLocalData().IsBuyToken == 1);
            if (isUnLock)
            {
                ImgLock.gameObject.SetActive(true);
                // Every DOTweenAnimation under ImgLock is restarted and played from its start.
                var tweenObjects = ImgLock.gameObject.GetComponentsInChildren<DOTweenAnimation>();
                for(int i = 0; i < tweenObjects.Length; i++)
                {
                    tweenObjects[i].DORestart();
                    tweenObjects[i].DOPlay();
                }
                jiesuo.gameObject.SetActive(true);
                PaidBtn.gameObject.SetActive(false);
                // The paid button stays hidden while the lock tweens play and reappears after 1.2
                // seconds, using the flag computed at the start of this call.
                Sequence scoreSequence = DOTween.Sequence();
                scoreSequence.SetDelay(1.2f);
                scoreSequence.AppendCallback(()=>
                {
                    PaidBtn.gameObject.SetActive(isShowPaidTexiao);
                });
            }
            else
            {
                // Restarting then pausing leaves each lock tween at its start pose without
                // playing.
                var tweenObjects = ImgLock.gameObject.GetComponentsInChildren<DOTweenAnimation>();
                for (int i = 0; i < tweenObjects.Length; i++)
                {
                    tweenObjects[i].DORestart();
                    tweenObjects[i].DOPause();
                }
                // The lock image stays visible only when IsBuyToken is 0.
                ImgLock.gameObject.SetActive(m_BiweeklyTokenMgr.GetLocalData().IsBuyToken==0);
                PaidBtn.gameObject.SetActive(isShowPaidTexiao);
            }

            // The hint prefab is instantiated once, centred under paidget, with its particles
            // adapted through UiTools.AdaptParticlesLayer; the ?. on the next line covers an entry
            // whose hint was never needed.
            if(isShowPaidTexiao && m_paidTexiao == null)
            {
                m_paidTexiao = Global.gApp.gResMgr.InstantiateObj("PrefabsN/Effect/UI/UI_lingqutishi", paidget.rectTransform);
                m_paidTexiao.transform.localPosition = Vector3.zero;
                 UiTools.AdaptParticlesLayer(m_paidTexiao, 44, false);
            }

            m_paidTexiao?.gameObject?.SetActive(isShowPaidTexiao);

            int curLevel = m_BiweeklyTokenMgr.GetCurLevel();
            //剩余奖项未解锁
            int curIndex = RewardIndex + 1;
            // chapterBglock covers levels above the current one: with current level 3, RewardIndex
            // 3 (level 4) is covered and RewardIndex 2 is not.
            chapterBglock.gameObject.SetActive(curLevel < curIndex);
            // Received markers mirror the claimed lists for this index, regardless of level or
            // purchase.
            paidRecived.gameObject.SetActive(m_BiweeklyTokenMgr.GetLocalData().TokenReceives.Contains(RewardIndex));
            FreeRecived.gameObject.SetActive(m_BiweeklyTokenMgr.GetLocalData().FreeReceives.Contains(RewardIndex));
            // The free hint needs no purchase: unclaimed and BattleCumulativeTime at least
            // condition[RewardIndex]; FreeBtn is shown under the same rule.
            var isShowFreeTexiao= !m_BiweeklyTokenMgr.GetLocalData().FreeReceives.Contains(RewardIndex)
                          && !(cumulativeTime < curCfgData.condition[RewardIndex])
                          ;
            if (isShowFreeTexiao && m_freeTexiao == null)
            {
                m_freeTexiao = Global.gApp.gResMgr.InstantiateObj("PrefabsN/Effect/UI/UI_lingqutishi", Freeget.rectTransform);
                m_freeTexiao.transform.localPosition = Vector3.zero;
                 UiTools.AdaptParticlesLayer(m_freeTexiao, 44, false);
            }
            FreeBtn.gameObject.SetActive(isShowFreeTexiao);
            m_freeTexiao?.gameObject?.SetActive(isShowFreeTexiao);
        }

        //付费领取
        private void OnPaidBtn()
        {
            // Rechecks claimed and purchase state on its own: a claimed index returns silently, a
            // missing token broadcasts tip 1153, and only a true ReceiveCycleReward(false, ...)
            // refreshes the owner.
            if (m_BiweeklyTokenMgr.GetLocalData().TokenReceives.Contains(RewardIndex))
            {
                return;
            }

            //付费购买
            if (m_BiweeklyTokenMgr.GetLocalData().IsBuyToken != 1)
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1153);
                return;
            }

            if (m_BiweeklyTokenMgr.ReceiveCycleReward(false, RewardIndex))
            {
                m_PassCycleRewardUi.RefreshUI(false);
            }
        }

        //免费领取
        private void OnFreeBtn()
        {
            // Claims the free track by passing true to ReceiveCycleReward; a claimed index is
            // skipped and a false result leaves the UI as it is.
            if (m_BiweeklyTokenMgr.GetLocalData().FreeReceives.Contains(RewardIndex))
            {
                return;
            }

            if (m_BiweeklyTokenMgr.ReceiveCycleReward(true, RewardIndex))
            {
                m_PassCycleRewardUi.RefreshUI(false);
            }
        }

        #region 脚本工具生成的代码
        /// <summary>
        /// Inspector-bound references read through get-only properties; Freeget and paidget parent
        /// the hint effects and ImgLock holds the DOTweenAnimation components RefreshUI drives.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_freeBg;
        public RectTransform_Container freeBg => m_freeBg;

        [SerializeField]
        private RectTransform_Button_Image_Container m_FreeBtn;
        public RectTransform_Button_Image_Container FreeBtn => m_FreeBtn;

        [SerializeField]
        private RectTransform_Image_Container m_FreeRecived;
        public RectTransform_Image_Container FreeRecived => m_FreeRecived;

        [SerializeField]
        private RectTransform_Container m_Freeget;
        public RectTransform_Container Freeget => m_Freeget;

        [SerializeField]
        private RectTransform_Container m_paidBg;
        public RectTransform_Container paidBg => m_paidBg;

        [SerializeField]
        private RectTransform_Button_Image_Container m_PaidBtn;
        public RectTransform_Button_Image_Container PaidBtn => m_PaidBtn;
        [SerializeField]
        private RectTransform_Image_Container m_ImgLock;
        public RectTransform_Image_Container ImgLock => m_ImgLock;
         
        /// <summary>
        /// jiesuo is switched on in the unlock path of RefreshUI.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_jiesuo;
        public RectTransform_Container jiesuo => m_jiesuo;

        [SerializeField]
        private RectTransform_Image_Container m_paidRecived;
        public RectTransform_Image_Container paidRecived => m_paidRecived;

        [SerializeField]
        private RectTransform_Container m_paidget;
        public RectTransform_Container paidget => m_paidget;

        [SerializeField]
        private RectTransform_Image_Container m_chapterBglock;
        public RectTransform_Image_Container chapterBglock => m_chapterBglock;

        [SerializeField]
        private RectTransform_Text_Container m_PassText;
        public RectTransform_Text_Container PassText => m_PassText;



        /// <summary>
        /// Each serializable group bundles a GameObject, its RectTransform and a UI component for
        /// one inspector slot.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject => m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform => m_rectTransform;
            [SerializeField]
            private Button m_button;
            public Button button => m_button;
            [SerializeField]
            private Image m_image;
            public Image image => m_image;
        }
        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject => m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform => m_rectTransform;
        }
        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject => m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform => m_rectTransform;
            [SerializeField]
            private Image m_image;
            public Image image => m_image;
        }
        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject => m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform => m_rectTransform;
            [SerializeField]
            private Text m_text;
            public Text text => m_text;
        }
        #endregion
    }
}
