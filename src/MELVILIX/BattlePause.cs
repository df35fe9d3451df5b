/*
 * Builds the in-battle pause panel: it pauses the current battle scene, lists the selected entries
 * as icons, and shows the sound, music and vibration toggles. The panel resumes the scene when it
 * closes. Init does the setup in a fixed order: it syncs the toggles, wires the listeners, shows
 * the debug controls only when debug mode is on, then pauses and fills the list. Each toggle
 * handler writes a value on Global.gApp.gAudioSource and then calls FlushSoundState, so that
 * exactly one button of each On/Off pair stays visible. Icons come from a small pool held by the
 * nested container, which clones the template item from the scene.
 */
using MainApp;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class BattlePause : DYBaseUI
    {
        /// <summary>
        /// Wraps the template buff item placed in the scene and pools clones of it, so pause lists
        /// can reuse hidden instances instead of making new ones.
        /// </summary>
        [System.Serializable]
        public class RectTransform_BattlePause_BuffItem_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            [SerializeField]
            private BattlePause_BuffItem m_BuffItem;
            public BattlePause_BuffItem BuffItem
            {
                get { return m_BuffItem; }
            }

            /// <summary>
            /// 实例化缓存列表，可用于实例缓存池，
            /// 清空时只清除，不Destroy，
            /// 尽量不要Destroy预制件，因为父节点会释放此资源，导致其他地方释放资源空引用报错。
            /// </summary>
            private System.Collections.Generic.Queue<BattlePause_BuffItem> mCachedInstances;
            /// <summary>
            /// Reuses a pooled item if a live one is left, or else clones the template, then places
            /// the item as the template's next sibling. It does not activate the item; the caller
            /// does that.
            /// </summary>
            public BattlePause_BuffItem GetInstance()
            {
                BattlePause_BuffItem buffItem = null;

                if(null != mCachedInstances)
                {
                    // Equals(null) also catches Unity objects that were destroyed while queued.
                    // Such entries are dropped, and the loop keeps dequeuing until a live one
                    // appears or the queue is empty.
                    while ((null == buffItem || buffItem.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        buffItem = mCachedInstances.Dequeue();
                    }
                }

                if (null == buffItem || buffItem.Equals(null))
                {
                    // Cloning happens only when the pool is missing, empty, or held only destroyed
                    // entries.
                    buffItem = UnityEngine.Object.Instantiate(m_BuffItem);
                }

                // The clone copies the template's parent and its local position, rotation and
                // scale, so it sits in the same layout group and looks like the template.
                Transform src = m_BuffItem.transform;
                Transform trans = buffItem.transform;

                trans.SetParent(src.parent);
                trans.localPosition = src.localPosition;
                trans.localRotation = src.localRotation;
                trans.localScale = src.localScale;
                // Puts the item right after the template. Callers can still reorder it;
                // ShowSelectedCiTiao moves it to the end.
                trans.SetSiblingIndex(src.GetSiblingIndex() + 1);

                return buffItem;
            }
            /// <summary>
            /// 实例化缓存,不删除实例，隐藏。
            /// 此方法仅用于实例化缓存池。
            /// </summary>
            /// <param name="instance"></param>
            /// <returns></returns>
            public bool CacheInstance(BattlePause_BuffItem instance)
            {
                /*代码安全性判断*/
                if (null == instance || instance.Equals(null))
                {
                    // Null or destroyed instances are refused, so the pool never gains dead
                    // entries.
                    return false;
                }

                // The queue is created on first use, which is why GetInstance tolerates a null
                // queue.
                if (null == mCachedInstances)
                {
                    mCachedInstances = new System.Collections.Generic.Queue<BattlePause_BuffItem>();
                }

                // Contains is a linear scan over the queue. Without it, one item could be handed
                // out twice by GetInstance.
                if (mCachedInstances.Contains(instance))
                {
                    // 避免重复放入缓存池。
                    return false;
                }

                // Pooled items are hidden but never destroyed, following the rule in the summary
                // above.
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            /// <summary>
            /// Returns every item in the list to the pool and empties the list, so the caller's
            /// list can be refilled later.
            /// </summary>
            public void CacheInstanceList(System.Collections.Generic.List<BattlePause_BuffItem> instanceList)
            {
                // This hides the container's own GameObject, not just the listed items.
                gameObject.SetActive(false);

                for (int index = 0; index < instanceList.Count; ++index)
                {
                    CacheInstance(instanceList[index]);
                }

                // Items refused by CacheInstance (null, destroyed or already pooled) are still
                // removed from the caller's list.
                instanceList.Clear();
            }
        }

        /// <summary>
        /// Each setting uses an Off/On button pair. FlushSoundState keeps exactly one button of
        /// each pair active.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnvolOff;
        public RectTransform_Button_Image_Container BtnvolOff
        {
            get { return m_BtnvolOff; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnvolOn;
        public RectTransform_Button_Image_Container BtnvolOn
        {
            get { return m_BtnvolOn; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnmusicOff;
        public RectTransform_Button_Image_Container BtnmusicOff
        {
            get { return m_BtnmusicOff; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnmusicOn;
        public RectTransform_Button_Image_Container BtnmusicOn
        {
            get { return m_BtnmusicOn; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnVibeOff;
        public RectTransform_Button_Image_Container BtnVibeOff
        {
            get { return m_BtnVibeOff; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnVibeOn;
        public RectTransform_Button_Image_Container BtnVibeOn
        {
            get { return m_BtnVibeOn; }
        }


        /// <summary>
        /// The debug node is kept hidden by Init unless MainUtils.IsDebugOpen() is true.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_debugNode;
        public RectTransform_Container debugNode
        {
            get { return m_debugNode; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_debugBtnWin;
        public RectTransform_Button_Image_Container debugBtnWin
        {
            get { return m_debugBtnWin; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_debugBtnLose;
        public RectTransform_Button_Image_Container debugBtnLose
        {
            get { return m_debugBtnLose; }
        }


        [SerializeField]
        private RectTransform_InputField_Image_Container m_CiTiaoText;
        public RectTransform_InputField_Image_Container CiTiaoText
        {
            get { return m_CiTiaoText; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_debugAddCiTiao;
        public RectTransform_Button_Image_Container debugAddCiTiao
        {
            get { return m_debugAddCiTiao; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_DebugBtn;
        public RectTransform_Button_Image_Container DebugBtn
        {
            get { return m_DebugBtn; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_Btn1;
        public RectTransform_Button_Image_Container Btn1
        {
            get { return m_Btn1; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_Btn2;
        public RectTransform_Button_Image_Container Btn2
        {
            get { return m_Btn2; }
        }


        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnC;
        public RectTransform_Button_Image_Container BtnC
        {
            get { return m_BtnC; }
        }


        /// <summary>
        /// Pool and template for the entry icons built by ShowSelectedCiTiao.
        /// </summary>
        [SerializeField]
        private RectTransform_BattlePause_BuffItem_Container m_BuffItem;
        public RectTransform_BattlePause_BuffItem_Container BuffItem
        {
            get { return m_BuffItem; }
        }


        [SerializeField]
        private RectTransform_Container m_BuffTipsNode;
        public RectTransform_Container BuffTipsNode
        {
            get { return m_BuffTipsNode; }
        }


        [SerializeField]
        private RectTransform_Image_Container m_BuffTipsBG;
        public RectTransform_Image_Container BuffTipsBG
        {
            get { return m_BuffTipsBG; }
        }


        [SerializeField]
        private RectTransform_Text_Container m_BuffTipsTitle;
        public RectTransform_Text_Container BuffTipsTitle
        {
            get { return m_BuffTipsTitle; }
        }


        [SerializeField]
        private RectTransform_Text_Container m_BuffTipsText;
        public RectTransform_Text_Container BuffTipsText
        {
            get { return m_BuffTipsText; }
        }

        /// <summary>
        /// Runs once when the panel opens. Calling FlushSoundState before anything else means the
        /// panel never shows both buttons of a pair.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            FlushSoundState();

            BtnmusicOff.button.onClick.AddListener(OnClickMusicOff);
            BtnmusicOn.button.onClick.AddListener(OnClickMusicOn);

            BtnvolOff.button.onClick.AddListener(OnClickAudioOff);
            BtnvolOn.button.onClick.AddListener(OnClickAudioOn);

            BtnVibeOff.button.onClick.AddListener(OnClickVibeOff);
            BtnVibeOn.button.onClick.AddListener(OnClickVibeOn);

            // Btn1 does not quit directly; it asks for confirmation first through QuitGame. Btn2
            // and BtnC both just close the panel.
            m_Btn1.button.onClick.AddListener(QuitGame);
            m_Btn2.button.onClick.AddListener(TouchClose);

            m_BtnC.button.onClick.AddListener(TouchClose);


            // The debug controls start hidden and are turned on only in debug mode. Their handlers
            // check debug mode again anyway.
            m_debugBtnWin.button.gameObject.SetActive(false);
            m_debugBtnLose.button.gameObject.SetActive(false);
            m_DebugBtn.button.gameObject.SetActive(false);
            m_debugNode.gameObject.SetActive(false);

            if (MainUtils.IsDebugOpen())
            {
                m_debugNode.gameObject.SetActive(true);
                m_debugBtnWin.button.gameObject.SetActive(true);
                m_debugBtnWin.button.onClick.AddListener(OnBtnDebugWin);
                m_debugBtnLose.button.gameObject.SetActive(true);
                m_debugBtnLose.button.onClick.AddListener(OnBtnDebugLose);
                m_debugAddCiTiao.button.onClick.AddListener(TestAddCiTiao);

                m_DebugBtn.button.gameObject.SetActive(true);
                m_DebugBtn.button.onClick.AddListener(OnOpenDebugUI);
            }

            // The battle is paused here and resumed in CloseUI, so the two calls stay paired for
            // as long as the panel is open.
            PauseGame();
            ShowSelectedCiTiao();

            ChangeLanguage();
        }

        /// <summary>
        /// Forces a win and then closes the panel, which resumes the scene through CloseUI.
        /// </summary>
        private void OnBtnDebugWin()
        {
            if (MainUtils.IsDebugOpen())
            {
                Global.gApp.CurBattleScene.GameWin();
                TouchClose();
            }
        }

        private void OnBtnDebugLose()
        {
            if (MainUtils.IsDebugOpen())
            {
                Global.gApp.CurBattleScene.GameLose();
                TouchClose();
            }
        }

        /// <summary>
        /// Reads a number from the input field and passes it on only if it is positive. For example
        /// "3" calls TestAddCitiao(3), while "0" or "-2" does nothing.
        /// </summary>
        private void TestAddCiTiao()
        {
            if (MainUtils.IsDebugOpen())
            {
                int num = 0;
                // num starts at 0, and only values above 0 get through the check below.
                Global.gApp.TryIntParse(m_CiTiaoText.inputField.text, out num);
                if (num > 0)
                {
                    Global.gApp.CurBattleScene.CiTiaoMgr.TestAddCitiao(num);
                }
            }
        }

        private void OnOpenDebugUI()
        {
            if (MainUtils.IsDebugOpen())
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.DebugUI, null);
            }
        }



        /// <summary>
        /// Opens the shared confirm dialog and passes it QuitGameImp as the callback. The two
        /// numbers are handed to the dialog as they stand.
        /// </summary>
        private void QuitGame()
        {
            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ConfirmCommonUI, null) as ConfirmCommonUI;
            ui.Init(QuitGameImp, null, 100001, 3091);
        }

        /// <summary>
        /// Runs only when the confirm dialog invokes its callback.
        /// </summary>
        private void QuitGameImp()
        {
            Global.gApp.CurBattleScene.QuitGameByPause();
        }

        private void PauseGame()
        {
            var battleScene = Global.gApp.CurBattleScene;
            battleScene.Pause();
        }

        /// <summary>
        /// Adds one pooled icon for each selected entry that allows pause display. In debug mode
        /// every selected entry is shown.
        /// </summary>
        private void ShowSelectedCiTiao()
        {
            var list = Global.gApp.CurBattleScene.CiTiaoMgr.GetSelectedCiTiao();
            foreach (var item in list)
            {
                if (item.ShowOnPauseUI() || MainApp.MainUtils.IsDebugOpen())
                {
                    var buffItem = BuffItem.GetInstance();
                    buffItem.gameObject.SetActive(true);
                    // Moving the icon to the end overrides the sibling slot set by GetInstance, so
                    // icons appear in list order after the template.
                    buffItem.transform.SetAsLastSibling();

                    buffItem.Init(this, item.CiTiaoItem);
                    // The icon sprite is loaded by name from the entry's citiaoIcon field.
                    buffItem.SkillIcon.image.sprite = LoadSprite(item.CiTiaoItem.citiaoIcon, false);
                    if (null != item.CiTiaoBaseGroup)
                    {
                        // 看是否有添加BOSS
                        var type = item.CiTiaoBaseGroup.GetCitiaoGroupType();
                        // The boss background replaces the normal one for boss-book groups. It
                        // also does so for extern groups, but only when the entry's level equals
                        // LvExtern and CiTiaoData is not null. In every other case the item keeps
                        // its current background.
                        if (DYCiTiaoBaseGroup.BossBookType == type)
                        {
                            buffItem.Bg.gameObject.SetActive(false);
                            buffItem.BgBoss.gameObject.SetActive(true);
                        }
                        else if ((DYCiTiaoBaseGroup.ExternType == type) && (null != item.CiTiaoData) &&
                            (DYCiTiaoBaseGroup.LvExtern == item.CiTiaoData.CiTiaoLv))
                        {
                            buffItem.Bg.gameObject.SetActive(false);
                            buffItem.BgBoss.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resumes the battle after the base close, which balances the Pause call in Init.
        /// </summary>
        protected override void CloseUI()
        {
            base.CloseUI();
            Global.gApp.CurBattleScene.Resume();
        }

        /// <summary>
        /// FlushSoundState treats a value of 1f as "off". So clicking the visible Off button writes
        /// 1f, and that then shows the On button.
        /// </summary>
        private void OnClickMusicOff()
        {
            // If the value is already set, the handler returns early and skips the write and the
            // refresh.
            if (Global.gApp.gAudioSource.BGMVolum == 1f)
                return;

            Global.gApp.gAudioSource.BGMVolum = 1f;
            FlushSoundState();
        }
        /// <summary>
        /// The mirror of OnClickMusicOff: it writes 0f, which FlushSoundState reads as on.
        /// </summary>
        private void OnClickMusicOn()
        {
            if (Global.gApp.gAudioSource.BGMVolum == 0f)
                return;

            Global.gApp.gAudioSource.BGMVolum = 0f;
            FlushSoundState();
        }

        /// <summary>
        /// Same pattern for the effects volume: 1f counts as off.
        /// </summary>
        private void OnClickAudioOff()
        {
            if (Global.gApp.gAudioSource.AudioVolum == 1f)
                return;

            Global.gApp.gAudioSource.AudioVolum = 1f;
            FlushSoundState();
        }
        private void OnClickAudioOn()
        {
            if (Global.gApp.gAudioSource.AudioVolum == 0f)
                return;

            Global.gApp.gAudioSource.AudioVolum = 0f;
            FlushSoundState();
        }
        /// <summary>
        /// Vibe is an integer flag, where 1 counts as off and any other value as on.
        /// </summary>
        private void OnClickVibeOff()
        {
            if (Global.gApp.gAudioSource.Vibe == 1)
                return;

            Global.gApp.gAudioSource.Vibe = 1;
            FlushSoundState();
        }
        private void OnClickVibeOn()
        {
            if (Global.gApp.gAudioSource.Vibe == 0)
                return;

            Global.gApp.gAudioSource.Vibe = 0;
            FlushSoundState();
        }

        /// <summary>
        /// Derives three booleans from gAudioSource and shows one button of each pair. For example,
        /// BGMVolum 1f shows only BtnmusicOn, and 0f shows only BtnmusicOff.
        /// </summary>
        private void FlushSoundState()
        {
            
            var isMusicOff = Global.gApp.gAudioSource.BGMVolum == 1f;
            var isAudioOff = Global.gApp.gAudioSource.AudioVolum == 1f;
            var isVibeOff = Global.gApp.gAudioSource.Vibe == 1;

            BtnmusicOff.gameObject.SetActive(!isMusicOff);
            BtnmusicOn.gameObject.SetActive(isMusicOff);
            BtnvolOff.gameObject.SetActive(!isAudioOff);
            BtnvolOn.gameObject.SetActive(isAudioOff);
            BtnVibeOff.gameObject.SetActive(!isVibeOff);
            BtnVibeOn.gameObject.SetActive(isVibeOff);
        }
    }
}
