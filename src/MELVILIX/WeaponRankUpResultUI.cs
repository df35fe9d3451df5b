/*
 * Shows the result of a weapon rank-up. FreshUi takes the weapon record after its quality has
 * risen and treats quality minus one as the "before" state. It fills the old and new level cap and
 * attack, the name, the icon, a quality particle effect, an optional skill block and a row of
 * stars. Star widgets come from a nested pool container that clones a template star, reuses hidden
 * instances and records the live ones. Effects made by one call are destroyed at the start of the
 * next, so at most one quality effect and one star effect exist at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MELVILIX.DataMgr;

namespace MELVILIX {
    /// <summary>
    /// 武器进阶成功UI
    /// </summary>
    public class WeaponRankUpResultUI : DYBaseUI {
        /// <summary>
        /// 武器物体展示特效
        /// </summary>
        private GameObject m_QualityEffect;
        /// <summary>
        /// Particle effect attached to the newest lit star; UpdateStarInfo destroys it before
        /// building a new star row.
        /// </summary>
        private GameObject m_StarEffect;
        /// <summary>
        /// Set by FreshUi from the weapon's Id; UpdateSkillUiInfo reads its skillqua properties, so
        /// FreshUi must assign it first.
        /// </summary>
        private DYWeaponCfgItem m_WeaponCfg;
        /// <summary>
        /// Weapon record passed to FreshUi; every old/new value on the screen comes from its
        /// quality, level and show-quality.
        /// </summary>
        private DYWeaponItemDTO m_WeaponDTO;
        private DYWeaponMgr m_WeaponMgr;

        /**
         * 背景  星空光晕  增加的品质数字
         */
        [SerializeField] private RectTransform_Image_Container m_bg;

        //等级上限
        [SerializeField] private RectTransform_Container m_LevelCapNode;
        [SerializeField] private RectTransform_Text_Container m_txt_LevelCapOld;
        [SerializeField] private RectTransform_Text_Container m_txt_LevelCapNew;

        //攻击力
        [SerializeField] private RectTransform_Container m_AtkNode;
        [SerializeField] private RectTransform_Text_Container m_txt_AtkOld;
        [SerializeField] private RectTransform_Text_Container m_txt_AtkNew;

        /*
         * 武器Icon
         */
        [SerializeField] private RectTransform_Image_Container m_wpnqua;
        [SerializeField] private RectTransform_Image_Container m_wpnNode;
        [SerializeField] private RectTransform_Text_Container m_wpnname;

        //技能相关
        [SerializeField] private RectTransform_Container m_SkillNode;
        [SerializeField] private RectTransform_Container m_skillBg;
        [SerializeField] private RectTransform_Image_Container m_img_quaIcon;
        [SerializeField] private RectTransform_Text_Container m_propertyup;
        [SerializeField] private RectTransform_Container m_skilllock;
        [SerializeField] private RectTransform_Image_Container m_img_skillqua;
        [SerializeField] private RectTransform_Image_Container m_img_skillicon;
        [SerializeField] private RectTransform_Text_Container m_txt_skill;
        /// <summary>
        /// Fetched once in InitOnceInfo from the skill text object; it is null when that object has
        /// no CanvasGroup, and Update checks for that.
        /// </summary>
        private CanvasGroup m_SkillCanvasGroup;

        [SerializeField] private RectTransform_Container m_quaNumNode;


        #region 星星

        /// <summary>
        /// Stars shown in the current row, in creation order, so index i is the i-th star; returned
        /// to the pool at the start of each UpdateStarInfo.
        /// </summary>
        private List<WeaponRankUpResultUI_star> m_AllStars = new List<WeaponRankUpResultUI_star>();
        [SerializeField] private RectTransform_WeaponRankUpResultUI_star_Container m_star;

        #endregion

        #region LifeCicly

        public override void Init(string name, WndUICfg info) {
            base.Init(name, info);
            ChangeLanguage();
        }

        protected override void InitOnceInfo() {
            // Looked up once here rather than every frame, because Update reads it on every frame.
            m_SkillCanvasGroup = m_txt_skill.gameObject.GetComponent<CanvasGroup>();
            base.InitOnceInfo();
        }

        public override void Release() {
            base.Release();
        }

        void Update() {
            if (m_SkillCanvasGroup != null) {
                // The group follows the skill text colour's alpha every frame, so anything that
                // fades that colour also fades every child under the group.
                m_SkillCanvasGroup.alpha = m_txt_skill.text.color.a;
            }
        }

        #endregion

        #region 核心逻辑

        /// <summary>
        /// Call with the weapon after its quality has been raised. For a current quality of 5,
        /// every "old" value is computed for quality 4 and every "new" value for quality 5.
        /// </summary>
        public void FreshUi(DYWeaponItemDTO weaponDTO) {
            m_WeaponMgr = Global.gApp.gSystemMgr.gWeaponMgr;
            m_WeaponDTO = weaponDTO;
            m_WeaponCfg = Global.gApp.gGameData.WeaponData.Get(weaponDTO.Id);

            //初始化更新内容内容（上限等级，攻击力，星级，技能显示等）
            //更新武器颜色
            if (m_QualityEffect != null) {
                // The previous call's effect is removed first; without this, repeated calls would
                // stack effects under the quality frame.
                Destroy(m_QualityEffect);
                m_QualityEffect = null;
            }

            //先播动画

            var oldRank = RankId.ToQuality(m_WeaponDTO.GetQuality() - 1);
            // When the old and new qualities map to the same RankId tier, the generic clip plays.
            // Otherwise the clip name is the base name plus "_" and the old tier, so each tier
            // change needs its own clip. Nothing plays if there is no Animator.
            var currRank = RankId.ToQuality(m_WeaponDTO.GetQuality());
            if (oldRank == currRank) {
                gameObject.GetComponent<Animator>()?.Play("WeaponRankUpResultUI");
            } else {
                gameObject.GetComponent<Animator>()?.Play("WeaponRankUpResultUI_" + oldRank);
            }

            DYWeaponRankItem prevWeaponRankCfg = Global.gApp.gGameData.WeaponRank.Get(m_WeaponDTO.GetQuality() - 1);
            DYWeaponRankItem currWeaponRankCfg = Global.gApp.gGameData.WeaponRank.Get(m_WeaponDTO.GetQuality());

            //当前品质等级上限
            m_txt_LevelCapOld.text.text = m_WeaponMgr.GetWeaponMaxLvByQuality(m_WeaponDTO.GetQuality() - 1).ToString();
            // The cap for the current quality; the line above uses quality minus one, so the pair
            // shows how much the cap rose.
            m_txt_LevelCapNew.text.text = m_WeaponMgr.GetWeaponMaxLvByQuality(m_WeaponDTO.GetQuality()).ToString();

            //武器名称
            m_wpnname.text.text = m_WeaponDTO.GetStarName(0);
            // Colour and later sprites use the show-quality at offset 0, which can differ from the
            // raw quality used for the caps and attack.
            m_wpnname.text.color = DYColorUtil.GetQualityScheme1(m_WeaponDTO.GetUIShowQuality(0));

            //武器Icon
            m_wpnNode.image.sprite = LoadSprite(m_WeaponCfg.icon, false);
            // wpnqua is the getter for m_wpnqua, so this is the same frame that receives the
            // quality effect below.
            wpnqua.image.SetSprite(LoadSprite(DYUIResCfg.GetWeaponRankLight(m_WeaponDTO.GetUIShowQuality(0)), false), false);

            //武器特效
            m_QualityEffect = Global.gApp.gResMgr.InstantiateObj(DYUIResCfg.GetQualityEffect(m_WeaponDTO.GetUIShowQuality(0)));
            // The effect is parented to the quality frame, and its local position and scale are
            // reset so it sits centred at the frame's scale.
            m_QualityEffect.transform.SetParent(wpnqua.rectTransform);
            m_QualityEffect.transform.localPosition = Vector3.zero;
            m_QualityEffect.transform.localScale = Vector3.one;
            // Passes 53; the star effect in UpdateStarInfo passes 54.
            UiTools.AdaptParticlesLayer(m_QualityEffect, 53, true);

            //攻击力
            m_txt_AtkOld.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_WeaponCfg, m_WeaponDTO.GetQuality() - 1, m_WeaponDTO.Lv));
            // Both values use the same level Lv and differ only in quality, so the gap shows the
            // gain from the rank alone.
            m_txt_AtkNew.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_WeaponCfg, m_WeaponDTO.GetQuality(), m_WeaponDTO.Lv));

            //品质数字
            var oldRankNum = m_WeaponDTO.GetUIShowQuality(-1);
            // Show-quality at offsets -1 and 0; UpdateSkillUiInfo shows a skill only when these
            // two differ.
            var currRankNum = m_WeaponDTO.GetUIShowQuality(0);

            //技能展示
            UpdateSkillUiInfo(oldRankNum, currRankNum);

            //更新星级
            UpdateStarInfo();
        }

        #endregion


        #region 更新界面UI

        /**
         * 更新星星数量
         */
        private void UpdateStarInfo() {
            //还原星星状态
            star.gameObject.SetActive(false);
            // Removes the last pass's star effect, so repeated refreshes never leave more than
            // one.
            if (m_StarEffect != null) {
                Destroy(m_StarEffect);
                m_StarEffect = null;
            }

            //星星数量
            int nQuality = m_WeaponDTO.GetQuality();
            // Hides and pools every star from the previous pass and empties m_AllStars, so the
            // loop below refills it from index 0.
            star.CacheInstanceList(m_AllStars);

            // With a maximum of 1 or less, no star is created, and the pooled stars from earlier
            // passes stay hidden.
            int nStarNumMax = RankId.GetStarMax(nQuality, RankId.Max);
            int nStarBaseRank = RankId.GetBaseRank(nQuality);

            if (nStarNumMax > 1) {
                string strStarHightLightIcon = DYUIResCfg.GetItemStarIcon(nQuality);
                string strStarNormalIcon = DYUIResCfg.GetItemStarBgIcon(nQuality);
                string nStarQulityEffect = DYUIResCfg.GetItemStarEffects(nQuality);
                for (int i = 0; i < nStarNumMax; ++i) {
                    var subNode = star.GetInstance();
                    m_AllStars.Add(subNode);
                    // Both sprites are replaced only when the highlight path is non-null;
                    // otherwise the template's sprites are kept.
                    if (strStarHightLightIcon != null) {
                        subNode.GetComponent<Image>().sprite = LoadSprite(strStarNormalIcon, false);
                        subNode.highLight.SetSprite(LoadSprite(strStarHightLightIcon, false), false);
                    }

                    subNode.highLight.SetActive(false);
                    subNode.gameObject.SetActive(true);
                    // Overrides the placement GetInstance gives (just after the template), so the
                    // stars line up in creation order.
                    subNode.transform.SetAsLastSibling();
                }

                // Stars lit = quality minus the tier's base rank. For quality 7 with base 5, stars
                // 0 and 1 are lit, and star 1 (currRank - 1) animates and gets the effect. The
                // loop requires this count to be no more than nStarNumMax, the number of entries
                // just added to m_AllStars.
                int currRank = nQuality - nStarBaseRank;
                for (int i = 0; i < nQuality - nStarBaseRank; i++) {
                    m_AllStars[i].highLight.SetActive(true);
                    if (i == currRank - 1) {
                        // DORestart rewinds the tween to its start, and DOPlay then runs it, so
                        // the newest star animates even if its tween played before.
                        m_AllStars[i].highLight.gameObject.GetComponent<DOTweenAnimation>().DORestart();
                        m_AllStars[i].highLight.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
                        if (nStarQulityEffect != null) {
                            var starFx = Global.gApp.gResMgr.InstantiateObj(nStarQulityEffect);
                            m_StarEffect = starFx;
                            starFx.transform.SetParent(m_AllStars[i].transform);
                            starFx.transform.localPosition = Vector3.zero;
                            starFx.transform.localScale = Vector3.one;
                            starFx.SetActive(true);
                            // Layer value 54; the quality effect in FreshUi uses 53.
                            UiTools.AdaptParticlesLayer(starFx, 54, true);
                        }
                    } else {
                        // Older lit stars are forced to full scale, so a reused pooled instance
                        // does not keep a scale left by an earlier tween.
                        m_AllStars[i].highLight.rectTransform.localScale = Vector3.one;
                    }
                }
            }
        }

        /// <summary>
        /// 更新技能展示UI
        /// </summary>
        /// <param name="oldRank"></param>
        /// <param name="curRank"></param>
        private void UpdateSkillUiInfo(int oldRank, int curRank) {
            // No change in show-quality means there is nothing new to show, so the whole skill
            // block is hidden.
            if (oldRank == curRank) {
                m_SkillNode.gameObject.SetActive(false);
            } else {
                // The skill block appears only for new show-qualities 3 to 6; other values hide
                // it.
                if (curRank >= 3 && curRank <= 6) {
                    m_SkillNode.gameObject.SetActive(true);
                    m_propertyup.gameObject.SetActive(false);
                    m_skilllock.gameObject.SetActive(false);
                    m_img_quaIcon.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRank(curRank), false);
                    // Reads the float[] property named "skillqua" plus the rank, for example
                    // skillqua4 for rank 4. Element 0 selects the kind, element 1 is an id
                    // converted with IDFloatToInt, and element 2 is a value.
                    float[] dataSkills = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + curRank, m_WeaponCfg);
                    // Kind 1 shows an attribute boost and kind 2 a skill. For any other kind, both
                    // sub-blocks stay hidden as set above, and only the rank icon shows.
                    if (dataSkills[0] == 1) {
                        m_propertyup.gameObject.SetActive(true);
                        DYAttrItem cfg = Global.gApp.gGameData.AttrTips.Get(EZMath.IDFloatToInt(dataSkills[1]));
                        // For attribute type 1 the raw value is formatted; for other types it is
                        // multiplied by 100, so 0.15 shows as 15.
                        m_propertyup.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(cfg.des), cfg.type == 1 ? dataSkills[2] : dataSkills[2] * 100);
                    } else if (dataSkills[0] == 2) {
                        m_skilllock.gameObject.SetActive(true);
                        DYCitiaoItem cfg = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDFloatToInt(dataSkills[1]));
                        m_img_skillqua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(curRank), false);
                        m_img_skillicon.image.sprite = LoadSprite(cfg.citiaoIcon, false);
                        m_txt_skill.text.text = DYDataReplaceUtils.GetReplaceTips(cfg.citiaoDesc);
                    }
                } else {
                    m_SkillNode.gameObject.SetActive(false);
                }
            }
        }

        #endregion

        #region ->Get:

        /// <summary>
        /// Read-only accessors for the serialized references; FreshUi and UpdateStarInfo use some
        /// of them in place of the fields.
        /// </summary>
        public RectTransform_Image_Container bg {
            get { return m_bg; }
        }

        public RectTransform_Container LevelCapNode {
            get { return m_LevelCapNode; }
        }

        public RectTransform_Text_Container txt_LevelCapOld {
            get { return m_txt_LevelCapOld; }
        }

        public RectTransform_Text_Container txt_LevelCapNew {
            get { return m_txt_LevelCapNew; }
        }

        public RectTransform_Container AtkNode {
            get { return m_AtkNode; }
        }

        public RectTransform_Text_Container txt_AtkOld {
            get { return m_txt_AtkOld; }
        }

        public RectTransform_Text_Container txt_AtkNew {
            get { return m_txt_AtkNew; }
        }

        public RectTransform_Container SkillNode {
            get { return m_SkillNode; }
        }

        public RectTransform_Container skillBg {
            get { return m_skillBg; }
        }

        public RectTransform_Image_Container img_quaIcon {
            get { return m_img_quaIcon; }
        }

        public RectTransform_Text_Container propertyup {
            get { return m_propertyup; }
        }

        public RectTransform_Container skilllock {
            get { return m_skilllock; }
        }

        public RectTransform_Image_Container img_skillqua {
            get { return m_img_skillqua; }
        }

        public RectTransform_Image_Container img_skillicon {
            get { return m_img_skillicon; }
        }

        public RectTransform_Text_Container txt_skill {
            get { return m_txt_skill; }
        }

        public RectTransform_Container quaNumNode {
            get { return m_quaNumNode; }
        }

        public RectTransform_WeaponRankUpResultUI_star_Container star {
            get { return m_star; }
        }

        public RectTransform_Image_Container wpnqua {
            get { return m_wpnqua; }
        }

        public RectTransform_Image_Container wpnNode {
            get { return m_wpnNode; }
        }

        public RectTransform_Text_Container wpnname {
            get { return m_wpnname; }
        }

        #endregion

        #region UI Elements

        /// <summary>
        /// Pool for star widgets built from the template m_star. GetInstance hands out a reused or
        /// freshly cloned star. CacheInstance and CacheInstanceList hide stars and queue them for
        /// reuse. ReleaseList destroys every star recorded in mCachedList.
        /// </summary>
        [System.Serializable]
        public class RectTransform_WeaponRankUpResultUI_star_Container {
            /// <summary>
            /// Every instance returned by GetInstance, reused or new, is recorded here until
            /// CacheInstanceList() or ReleaseList clears it. NonSerialized keeps Unity from saving
            /// it.
            /// </summary>
            [System.NonSerialized] public List<WeaponRankUpResultUI_star> mCachedList = new List<WeaponRankUpResultUI_star>();


            [SerializeField] private GameObject m_GameObject;

            [SerializeField] private RectTransform m_rectTransform;

            [SerializeField] private WeaponRankUpResultUI_star m_star;

            /// <summary>
            /// Hidden instances waiting for reuse; created lazily by the first CacheInstance.
            /// </summary>
            private Queue<WeaponRankUpResultUI_star> mCachedInstances;

            public GameObject gameObject {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform {
                get { return m_rectTransform; }
            }

            public WeaponRankUpResultUI_star star {
                get { return m_star; }
            }

            public WeaponRankUpResultUI_star GetInstance(bool ignoreSibling = false) {
                WeaponRankUpResultUI_star instance = null;
                if (mCachedInstances != null) {
                    // Skips queued entries whose objects were destroyed; Equals(null) is true for
                    // a destroyed Unity object, so the loop continues until it finds a live entry
                    // or the queue is empty.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0) {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null)) {
                    // InternalInit runs only on fresh clones; reused instances are not initialised
                    // again.
                    instance = Object.Instantiate(m_star);
                    instance.InternalInit();
                }

                Transform src = m_star.transform;
                Transform dest = instance.transform;
                // Copies the template's parent and local transform, so each star starts exactly
                // where the template sits.
                dest.SetParent(src.parent);
                dest.localPosition = src.localPosition;
                dest.localRotation = src.localRotation;
                dest.localScale = src.localScale;
                if (!ignoreSibling) {
                    // By default the star goes right after the template; with ignoreSibling it
                    // goes last among its siblings.
                    dest.SetSiblingIndex(src.GetSiblingIndex() + 1);
                }
                else {
                    dest.SetAsLastSibling();
                }

                instance.gameObject.SetActive(true);

                this.mCachedList.Add(instance);

                return instance;
            }

            /// <summary>
            /// Returns false for a null or destroyed instance, or one already queued, so the same
            /// star is never enqueued twice; otherwise it hides the star, queues it and returns
            /// true.
            /// </summary>
            public bool CacheInstance(WeaponRankUpResultUI_star instance) {
                if (instance == null || instance.Equals(null)) {
                    return false;
                }

                if (mCachedInstances == null) {
                    mCachedInstances = new Queue<WeaponRankUpResultUI_star>();
                }

                if (mCachedInstances.Contains(instance)) {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the container's object, pools each star in the caller's list, and clears that
            /// list; mCachedList is left as it is.
            /// </summary>
            public void CacheInstanceList(List<WeaponRankUpResultUI_star> instanceList) {
                gameObject.SetActive(false);

                foreach (var instance in instanceList) {
                    CacheInstance(instance);
                }

                instanceList.Clear();
            }

            /// <summary>
            /// Same as the overload above, but it pools and clears the container's own mCachedList.
            /// </summary>
            public void CacheInstanceList() {
                gameObject.SetActive(false);

                foreach (var instance in this.mCachedList) {
                    CacheInstance(instance);
                }

                this.mCachedList.Clear();
            }

            public void ReleaseList() {
                foreach (var instance in this.mCachedList) {
                    // A destroyed instance compares equal to null under Unity's operator, so it is
                    // skipped instead of being released again.
                    if (instance != null) {
                        instance.InternalRelease();
                        Object.Destroy(instance.gameObject);
                    }
                }

                this.mCachedList.Clear();
            }
        }

        #endregion

        /// <summary>
        /// Destroys every star instance the pool has recorded when the window releases its lists.
        /// </summary>
        protected override void OnReleaseList() {
            star.ReleaseList();
        }
    }
}
