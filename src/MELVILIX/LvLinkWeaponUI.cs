/*
 * Shows a popup that animates one weapon's level being carried over to another. ShowInherit fills
 * both weapon panels, their skill slots and star rows, and sets the counter's start, target and
 * speed. Update then raises the second weapon's displayed level step by step, updating level text,
 * attack, percentage and the progress bar. When the counter reaches the target, Update plays the
 * closing animation, waits one second and calls TouchClose. TouchClose refreshes the open weapon
 * panel, then either opens a gift panel or invokes the caller's callback. Star icons are reused
 * through two small queue-backed pools so that repeated calls don't clone the prefab again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Update switches between two timed phases: a counting phase that steps m_CurLv every
    /// m_IntervalTime seconds, and a closing phase that counts down one second before closing.
    /// m_WaitTime is the single countdown shared by both phases.
    /// </summary>
    public class LvLinkWeaponUI : DYBaseUI
    {
        /// <summary>
        /// Wraps a serialized star template and a pool of its clones. The template is never handed
        /// out. GetInstance clones it or reuses a pooled clone, then places the result beside the
        /// template.
        /// </summary>
        [System.Serializable]
        public class RectTransform_LvLinkWeaponUI_Newstar_Container
        {
            [UnityEngine.SerializeField]
            GameObject m_GameObject;
            public GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }

            [UnityEngine.SerializeField]
            RectTransform m_rectTransform;
            public RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }

            [UnityEngine.SerializeField]
            LvLinkWeaponUI_Newstar m_Newstar;
            public LvLinkWeaponUI_Newstar Newstar
            {
                get
                {
                    return m_Newstar;
                }
            }

            /// <summary>
            /// Created lazily by CacheInstance and null until the first instance is cached.
            /// GetInstance checks for null, so calling it before any caching simply clones the
            /// template.
            /// </summary>
            Queue<LvLinkWeaponUI_Newstar> mCachedInstances;


            /// <summary>
            /// Dequeues until it finds a live instance. Unity objects that have been destroyed
            /// compare equal to null, so stale pool entries are dropped rather than returned. If
            /// the pool is empty or held only dead entries, the template is cloned. The result
            /// takes the template's parent and local position, rotation and scale. The instance is
            /// not activated here; callers turn it on.
            /// </summary>
            public LvLinkWeaponUI_Newstar GetInstance(bool ignoreSibling = false)
            {
                LvLinkWeaponUI_Newstar instance = null;
                if (mCachedInstances != null)
                {
                    // Each pass discards one entry. The loop ends at the first live instance or
                    // when the queue is empty.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    // Instantiate on a component clones its whole GameObject and returns the
                    // matching component of the copy.
                    instance = GameObject.Instantiate(m_Newstar) as LvLinkWeaponUI_Newstar;
                }

                Transform tField = m_Newstar.transform;
                Transform tInstance = instance.transform;

                tInstance.SetParent(tField.parent);
                tInstance.localPosition = tField.localPosition;
                tInstance.localRotation = tField.localRotation;
                tInstance.localScale = tField.localScale;
                // With ignoreSibling false, each call inserts directly after the template. For
                // example, with the template at index 2, three calls leave the clones in reverse
                // order at 3, 4 and 5. Callers that need creation order must reorder afterwards.
                if (!ignoreSibling)
                {
                    tInstance.SetSiblingIndex(tField.GetSiblingIndex() + 1);
                }
                else
                {
                    tInstance.SetAsLastSibling();
                }

                return instance;
            }

            /// <summary>
            /// Returns false, and leaves the pool unchanged, for a null or destroyed instance or
            /// for one already queued. The duplicate check is a linear Contains scan, so caching
            /// the same instance twice cannot hand it out twice later. Accepted instances are
            /// deactivated before being queued.
            /// </summary>
            public bool CacheInstance(LvLinkWeaponUI_Newstar instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<LvLinkWeaponUI_Newstar>();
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
            /// Hides the container's own object, returns every listed instance to the pool and
            /// empties the caller's list. The caller can then refill that same list with fresh
            /// instances.
            /// </summary>
            public void CacheInstanceList(List<LvLinkWeaponUI_Newstar> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }

                // Clearing the list is what stops a later refresh from caching the same instances
                // again or lighting stale entries.
                instanceList.Clear();
            }
        }

        /// <summary>
        /// Behaves the same as the Newstar container, but for the Oldstar template, with its own
        /// separate pool.
        /// </summary>
        [System.Serializable]
        public class RectTransform_LvLinkWeaponUI_Oldstar_Container
        {
            [UnityEngine.SerializeField]
            GameObject m_GameObject;
            public GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }

            [UnityEngine.SerializeField]
            RectTransform m_rectTransform;
            public RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }

            [UnityEngine.SerializeField]
            LvLinkWeaponUI_Oldstar m_Oldstar;
            public LvLinkWeaponUI_Oldstar Oldstar
            {
                get
                {
                    return m_Oldstar;
                }
            }

            /// <summary>
            /// Lazily created pool. It is separate from the Newstar pool, so the two star rows
            /// never share instances.
            /// </summary>
            Queue<LvLinkWeaponUI_Oldstar> mCachedInstances;


            /// <summary>
            /// Skips destroyed pooled entries, clones the template when nothing live remains, and
            /// copies the template's parent and local transform onto the result.
            /// </summary>
            public LvLinkWeaponUI_Oldstar GetInstance(bool ignoreSibling = false)
            {
                LvLinkWeaponUI_Oldstar instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate(m_Oldstar) as LvLinkWeaponUI_Oldstar;
                }

                Transform tField = m_Oldstar.transform;
                Transform tInstance = instance.transform;

                tInstance.SetParent(tField.parent);
                tInstance.localPosition = tField.localPosition;
                tInstance.localRotation = tField.localRotation;
                tInstance.localScale = tField.localScale;
                if (!ignoreSibling)
                {
                    tInstance.SetSiblingIndex(tField.GetSiblingIndex() + 1);
                }
                else
                {
                    tInstance.SetAsLastSibling();
                }

                return instance;
            }

            /// <summary>
            /// Rejects null, destroyed or already-queued instances with false. Otherwise it
            /// deactivates the instance and queues it.
            /// </summary>
            public bool CacheInstance(LvLinkWeaponUI_Oldstar instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<LvLinkWeaponUI_Oldstar>();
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
            /// Hides the container, pools each listed instance and clears the list for reuse by
            /// UpdateOldStarInfo.
            /// </summary>
            public void CacheInstanceList(List<LvLinkWeaponUI_Oldstar> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }

                instanceList.Clear();
            }
        }

        /// <summary>
        /// Source weapon. Its level caps the counter's target and it fills the left-hand panel.
        /// </summary>
        DYWeaponItemDTO m_MaxWeaponDto = null;
        /// <summary>
        /// Weapon receiving the level. Its quality sets the level cap and it is passed on when the
        /// panel closes.
        /// </summary>
        DYWeaponItemDTO m_NewWeaponDto = null;
        /// <summary>
        /// Config and item entry of the receiving weapon, kept because Update recomputes attack on
        /// every step.
        /// </summary>
        DYWeaponCfgItem m_NewWeaponCfg = null;
        DYItemItem m_ItemCfg = null;
        /// <summary>
        /// Kept as a float because above 30 levels the step is fractional. Displays and attack use
        /// the truncated integer.
        /// </summary>
        float m_CurLv = 0;
        float m_MaxLv = 0;
        DYWeaponMgr m_WeaponMgr;

        /// <summary>
        /// Countdown in seconds. It is reduced by Time.deltaTime each frame, and any overshoot is
        /// not carried into the next interval.
        /// </summary>
        float m_WaitTime = 0;
        float m_IntervalTime = 0;
        /// <summary>
        /// Levels added per step: 1 when the target is at most 30, otherwise (m_MaxLv - 1) / 30.
        /// </summary>
        float m_AddLvCount = 0;

        /// <summary>
        /// m_IsCanClose gates TouchClose. m_IsToClose marks the one-second closing phase after the
        /// counter finishes.
        /// </summary>
        bool m_IsCanClose = false;
        bool m_IsToClose = false;


        /// <summary>
        /// The flags are reset before base.Init, so a reused panel stays closed to taps until
        /// Update's first timer expiry sets m_IsCanClose again.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            m_IsCanClose = false;
            m_IsToClose = false;
            base.Init(name, info);

            ChangeLanguage();
        }

        /// <summary>
        /// Handed to the gift panel or invoked directly by TouchClose. Exactly one of those paths
        /// runs per successful close.
        /// </summary>
        System.Action m_LinkWeaponCallBack;

        /// <summary>
        /// The mask's click goes through TouchClose, so taps before m_IsCanClose is set are
        /// ignored.
        /// </summary>
        protected override void InitOnceInfo()
        {
            RegisterListeners();
            base.InitOnceInfo();


            m_mask.button.onClick.AddListener(TouchClose);
        }



        public override void Release()
        {
            UnRegisterListeners();
            base.Release();
        }

        void RegisterListeners()
        {

        }

        void UnRegisterListeners()
        {

        }

        /// <summary>
        /// Runs every frame. In the closing phase it only waits and then closes. Otherwise it waits
        /// out m_WaitTime and then performs one counter step, if any remain.
        /// </summary>
        void Update()
        {
            if (m_IsToClose)
            {
                // Closing phase: m_WaitTime was set to 1 when the target was reached. The flag is
                // cleared before TouchClose so that a later frame cannot close the panel a second
                // time.
                if (m_WaitTime > 0)
                {
                    m_WaitTime -= Time.deltaTime;
                    return;
                }

                m_IsToClose = false;
                TouchClose();
                return;
            }


            // In the counting phase this first wait is the 2 seconds set by ShowInherit. After
            // that it is m_IntervalTime between steps.
            if (m_WaitTime > 0)
            {
                m_WaitTime -= Time.deltaTime;
                return;
            }


            // Set on every expiry. Once the initial wait has passed, tapping the mask can close
            // the panel even while the counter is still running.
            m_IsCanClose = true;

            m_WaitTime = m_IntervalTime;

            // m_CurLv starts at 1, so reaching this branch means m_MaxLv is above 1 and the
            // division for the percentage cannot be by zero. If the target is 1 or less, no step
            // runs, the automatic close is never started, and only a tap closes the panel.
            if (m_CurLv < m_MaxLv)
            {
                m_CurLv += m_AddLvCount;

                // Clamping prevents a fractional step from overshooting. For example, with a
                // target of 91 the step is 3, so levels go 1, 4, …, 91 in exactly 30 steps.
                if (m_CurLv >= m_MaxLv)
                {
                    m_CurLv = m_MaxLv;

                    //播放关闭动画
                    gameObject.GetComponent<Animator>().Play("LvLinkWeaponUI_guanbi");
                    
                    // The texts below still update in this same frame, so the final values shown
                    // are those for the full target level.
                    m_IsToClose = true;
                    m_WaitTime = 1f;
                }


                // The cast truncates, so a fractional level such as 7.5 is shown as 7.
                m_afWeaponLvTxt.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3035), (int)m_CurLv);

                // Attack is recomputed from the receiving weapon's config, its item quality and
                // the truncated level, so it advances in step with the displayed level.
                m_afParam1Txt.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_NewWeaponCfg, m_ItemCfg.qua, (int)m_CurLv));

                // For example, with a target of 20, the first step gives 2/20, which displays 10%.
                // Because the counter starts at 1, the bar never shows 0% after the first step.
                m_txt_percentage.text.text = string.Format("{0}%", (int)(m_CurLv / m_MaxLv * 100));

                m_lvlinkprogresslong.image.SetFillAmount(m_CurLv, m_MaxLv);

            }

        }

        /// <summary>
        /// Entry point after the panel is opened. It must be called before Update can do anything
        /// useful, because it sets the target, speed and data that Update reads. The first weapon's
        /// panel is filled once here, with its own level and attack. The second weapon's panel
        /// starts at level 1 and is animated by Update.
        /// </summary>
        public void ShowInherit(DYWeaponItemDTO maxWeaponDto, DYWeaponItemDTO newWeaponDto, System.Action linkWeaponCallBack)
        {
            this.m_LinkWeaponCallBack = linkWeaponCallBack;
            // Holds the counter and the close gate for 2 seconds before the first step.
            m_WaitTime = 2;
            m_WeaponMgr = Global.gApp.gSystemMgr.gWeaponMgr;
            m_MaxWeaponDto = maxWeaponDto;
            m_NewWeaponDto = newWeaponDto;
            DYWeaponCfgItem oldWeaponCfg = Global.gApp.gGameData.WeaponData.Get(m_MaxWeaponDto.Id);
            m_bfWeaponIcon.image.sprite = LoadSprite(oldWeaponCfg.icon);
            m_bfWeaponBg.image.sprite = LoadSprite(DYUIResCfg.GetWeaponRank(m_MaxWeaponDto.GetUIShowQuality()));
            m_bfWeaponNameTxt.text.text = maxWeaponDto.GetStarName();
            m_bfWeaponNameTxt.text.color = DYColorUtil.GetQualityScheme1(m_MaxWeaponDto.GetUIShowQuality());
            m_bfWeaponLvTxt.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3035), m_MaxWeaponDto.Lv);
            m_bfParam1Txt.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAndQuaAtk(m_MaxWeaponDto));


            //新卡
            m_NewWeaponCfg = Global.gApp.gGameData.WeaponData.Get(m_NewWeaponDto.Id);
            // The item entry is looked up by the weapon config's id. Its qua is fed into every
            // attack calculation in Update.
            m_ItemCfg = Global.gApp.gGameData.ItemDataN.Get(m_NewWeaponCfg.id);
            m_afWeaponIcon.image.sprite = LoadSprite(m_NewWeaponCfg.icon);
            m_afWeaponBg.image.sprite = LoadSprite(DYUIResCfg.GetWeaponRank(m_NewWeaponDto.GetUIShowQuality()));
            m_afWeaponNameTxt.text.text = newWeaponDto.GetStarName();
            m_afWeaponNameTxt.text.color = DYColorUtil.GetQualityScheme1(m_NewWeaponDto.GetUIShowQuality());
            m_CurLv = 1;
            Global.gApp.gGameData.WeaponRank.Get(m_NewWeaponDto.GetQuality());
            // The target is the source weapon's level, capped by the receiving weapon's quality
            // limit. For example, a source at level 50 with a cap of 40 counts up to 40.
            m_MaxLv = Mathf.Min(m_MaxWeaponDto.Lv, m_WeaponMgr.GetWeaponMaxLvByQuality(m_NewWeaponDto.GetQuality()));
            m_afWeaponLvTxt.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3035), m_CurLv);
            m_afParam1Txt.text.text = UiTools.FormateMoney(m_WeaponMgr.GetWeaponAtk(m_NewWeaponCfg, m_ItemCfg.qua, 1));

            // Progress visuals start empty, even though the level text already reads 1.
            m_txt_percentage.text.text = string.Format("{0}%", 0);

            m_lvlinkprogresslong.image.fillAmount = 0;


            UpdateBFSkillUiInfo();

            UpdateAFSkillUiInfo();

            UpdateOldStarInfo();

            UpdateNewStarInfo();



            // Up to 30 levels, each step adds 1 level every 0.06 s, so a target of 20 takes 19
            // steps (about 1.14 s). Above 30, the step is sized so that any target takes 30 steps
            // of 0.04 s (about 1.2 s).
            if (m_MaxLv <= 30)
            {
                m_IntervalTime = 0.06f;
                m_AddLvCount = 1;
            }
            else
            {
                m_IntervalTime = 0.04f;
                m_AddLvCount = (m_MaxLv - 1) / 30.0f;
            }

        }


        /// <summary>
        /// 老武器的词条情况
        /// </summary>
        void UpdateBFSkillUiInfo()
        {
            // Hides all three skill slots, then shows one for each of the first three entries
            // returned for the source weapon. An empty list leaves every slot hidden, and entries
            // past the third are ignored.
            m_bfskill1.gameObject.SetActive(false);
            m_bfskill2.gameObject.SetActive(false);
            m_bfskill3.gameObject.SetActive(false);

            DYWeaponCfgItem cfg = Global.gApp.gGameData.WeaponData.Get(m_MaxWeaponDto.Id);
            // The config is read by reflection. Each entry's quality forms a property name such as
            // "skillqua3". That property must be a float array whose element 1 is converted to an
            // integer id for CitiaoDataN.
            var list = DYWeaponMgr.GetWeaponAllCiTiao(m_MaxWeaponDto.Id);
            if (list.Count >= 1)
            {
                m_bfskill1.gameObject.SetActive(true);
                var datas = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + RankId.ToQuality(list[0]), cfg);
                m_bfimg_skill1qua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(RankId.ToQuality(list[0])));
                var type = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDFloatToInt(datas[1]));
                m_bfimg_skill1icon.image.sprite = LoadSprite(type.citiaoIcon);
                m_bfimg_skill1gray.image.sprite = LoadSprite(
                    DYUIResCfg.GetWeaponSkillRankLock(RankId.ToQuality(list[0])));
                // The lock overlay is shown while the weapon's current quality is below the
                // entry's value, which is compared in the same scale that GetQuality returns.
                m_bfimg_skill1lock.gameObject.SetActive(m_MaxWeaponDto.GetQuality() < list[0]);
            }

            if (list.Count >= 2)
            {
                m_bfskill2.gameObject.SetActive(true);
                var datas = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + RankId.ToQuality(list[1]), cfg);
                m_bfimg_skill2qua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(RankId.ToQuality(list[1])));
                var type = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDFloatToInt(datas[1]));
                m_bfimg_skill2icon.image.sprite = LoadSprite(type.citiaoIcon);
                m_bfimg_skill2gray.image.sprite = LoadSprite(
                    DYUIResCfg.GetWeaponSkillRankLock(RankId.ToQuality(list[1])));

                m_bfimg_skill2lock.gameObject.SetActive(m_MaxWeaponDto.GetQuality() < list[1]);
            }

            if (list.Count >= 3)
            {
                m_bfskill3.gameObject.SetActive(true);
                var datas = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + RankId.ToQuality(list[2]), cfg);
                m_bfimg_skill3qua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(RankId.ToQuality(list[2])));
                var type = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDFloatToInt(datas[1]));
                m_bfimg_skill3icon.image.sprite = LoadSprite(type.citiaoIcon);
                m_bfimg_skill3gray.image.sprite = LoadSprite(
                    DYUIResCfg.GetWeaponSkillRankLock(RankId.ToQuality(list[2])));

                m_bfimg_skill3lock.gameObject.SetActive(m_MaxWeaponDto.GetQuality() < list[2]);
            }
        }


        /// <summary>
        /// 新武器的词条情况
        /// </summary>
        void UpdateAFSkillUiInfo()
        {
            // Same slot logic as for the source weapon, but reading the receiving weapon's list
            // and config. The lock state compares against the receiving weapon's quality.
            m_afskill1.gameObject.SetActive(false);
            m_afskill2.gameObject.SetActive(false);
            m_afskill3.gameObject.SetActive(false);

            var list = DYWeaponMgr.GetWeaponAllCiTiao(m_NewWeaponDto.Id);
            DYWeaponCfgItem newWeaponCfgItem = Global.gApp.gGameData.WeaponData.Get(m_NewWeaponDto.Id);
            if (list.Count >= 1)
            {
                m_afskill1.gameObject.SetActive(true);
                var datas = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + RankId.ToQuality(list[0]), newWeaponCfgItem);
                m_afimg_skill1qua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(RankId.ToQuality(list[0])));
                var type = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDFloatToInt(datas[1]));
                m_afimg_skill1icon.image.sprite = LoadSprite(type.citiaoIcon);
                m_afimg_skill1gray.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRankLock(RankId.ToQuality(list[0])));
                // A slot appears locked when the receiving weapon's quality has not yet reached
                // that entry.
                m_afimg_skill1lock.gameObject.SetActive(m_NewWeaponDto.GetQuality() < list[0]);
            }

            if (list.Count >= 2)
            {
                m_afskill2.gameObject.SetActive(true);
                var datas = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + RankId.ToQuality(list[1]), newWeaponCfgItem);
                m_afimg_skill2qua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(RankId.ToQuality(list[1])));
                var type = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDFloatToInt(datas[1]));
                m_afimg_skill2icon.image.sprite = LoadSprite(type.citiaoIcon);
                m_afimg_skill2gray.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRankLock(RankId.ToQuality(list[1])));

                m_afimg_skill2lock.gameObject.SetActive(m_NewWeaponDto.GetQuality() < list[1]);
            }

            if (list.Count >= 3)
            {
                m_afskill3.gameObject.SetActive(true);
                var datas = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>("skillqua" + RankId.ToQuality(list[2]), newWeaponCfgItem);
                m_afimg_skill3qua.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillQuaBg(RankId.ToQuality(list[2])));
                var type = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDFloatToInt(datas[1]));
                m_afimg_skill3icon.image.sprite = LoadSprite(type.citiaoIcon);
                m_afimg_skill3gray.image.sprite = LoadSprite(DYUIResCfg.GetWeaponSkillRankLock(RankId.ToQuality(list[2])));
                m_afimg_skill3lock.gameObject.SetActive(m_NewWeaponDto.GetQuality() < list[2]);
            }
        }



        /// <summary>
        /// Star instances currently shown on each side. The next refresh returns them to their pool
        /// through CacheInstanceList before building new ones.
        /// </summary>
        List<LvLinkWeaponUI_Oldstar> m_AllOldStars = new List<LvLinkWeaponUI_Oldstar>();
        List<LvLinkWeaponUI_Newstar> m_AllNewStars = new List<LvLinkWeaponUI_Newstar>();
        /// <summary>
        /// Rebuilds the source weapon's star row. It hides the template, pools the previous stars,
        /// then creates maxStar stars when there are more than one. Finally it lights the first
        /// quality - baseRank of them. For example, a quality 2 above its base rank lights two
        /// stars; a difference of zero or less lights none.
        /// </summary>
        void UpdateOldStarInfo()
        {
            Oldstar.gameObject.SetActive(false);
            int quality = m_MaxWeaponDto.GetQuality();
            Oldstar.CacheInstanceList(m_AllOldStars);

            int maxStar = RankId.GetStarMax(quality, RankId.Max);
            int baseRank = RankId.GetBaseRank(quality);
            if (maxStar > 1)
            {
                string path = DYUIResCfg.GetItemStarIcon(quality);
                string path2 = DYUIResCfg.GetItemStarBgIcon(quality);

                for (int i = 0; i < maxStar; i++)
                {
                    LvLinkWeaponUI_Oldstar instance = Oldstar.GetInstance(false);
                    m_AllOldStars.Add(instance);
                    // When the star icon path is null, both sprite assignments are skipped and the
                    // instance keeps the prefab's sprites.
                    if (path != null)
                    {
                        instance.GetComponent<Image>().sprite = LoadSprite(path2);
                        instance.highLight.SetSprite(LoadSprite(path), false);
                    }
                    instance.highLight.SetActive(false);
                    instance.gameObject.SetActive(true);
                    // GetInstance(false) inserts each star right after the template, which would
                    // reverse their order. Moving each one to the end keeps list order and screen
                    // order the same, so the lit stars come first.
                    instance.transform.SetAsLastSibling();
                }

                var length = quality - baseRank;
                for (int i = 0; i < length; i++)
                {
                    m_AllOldStars[i].highLight.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Mirrors UpdateOldStarInfo for the receiving weapon, using its own pool and
        /// m_AllNewStars.
        /// </summary>
        void UpdateNewStarInfo()
        {
            Newstar.gameObject.SetActive(false);
            int quality = m_NewWeaponDto.GetQuality();
            Newstar.CacheInstanceList(m_AllNewStars);

            int maxStar = RankId.GetStarMax(quality,RankId.Max);
            int baseRank = RankId.GetBaseRank(quality);
            if (maxStar > 1)
            {
                string path = DYUIResCfg.GetItemStarIcon(quality);
                string path2 = DYUIResCfg.GetItemStarBgIcon(quality);

                for (int i = 0; i < maxStar; i++)
                {
                    LvLinkWeaponUI_Newstar instance = Newstar.GetInstance(false);
                    m_AllNewStars.Add(instance);
                    if (path != null)
                    {
                        instance.GetComponent<Image>().sprite = LoadSprite(path2);
                        instance.highLight.SetSprite(LoadSprite(path), false);
                    }
                    instance.highLight.SetActive(false);
                    instance.gameObject.SetActive(true);
                    instance.transform.SetAsLastSibling();
                }

                var length = quality - baseRank;
                for (int i = 0; i < length; i++)
                {
                    // Lights stars from index 0 upward, relying on the SetAsLastSibling ordering
                    // above.
                    m_AllNewStars[i].highLight.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Ignored until Update has set m_IsCanClose. The panel is closed through the base class
        /// first, and then the follow-up work runs.
        /// </summary>
        public override void TouchClose()
        {
            if (!m_IsCanClose)
            {
                return;
            }

            base.TouchClose();


            //刷新武器界面
            WeaponUI ui = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.WeaponUI) as WeaponUI;
            // The weapon panel is refreshed only if it is currently open.
            if (ui != null)
            {
                ui.FreshWeaponNode();
            }
            //武器突破礼包
            Global.gApp.gSystemMgr?.gTriggerGiftPackMgr?.CheckWeaponLvUp(m_NewWeaponDto);


            // The level-up check runs before this lookup within the same call. If a gift is found,
            // the gift panel receives the callback and this panel does not invoke it.
            TriggerGiftPackItem weaponGift = Global.gApp.gSystemMgr.gTriggerGiftPackMgr.GetWeaponTriggerGift(m_NewWeaponDto.Id);
            if (weaponGift != null)
            {
                WeaponRankUpGiftUI mRankUpGiftUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.WeaponRankUpGiftUI, null) as WeaponRankUpGiftUI;
                mRankUpGiftUI.FreshUi(m_NewWeaponDto.Id, m_NewWeaponDto.Lv, weaponGift, m_LinkWeaponCallBack);
            }
            else
            {
                // With no gift found, the caller's callback runs immediately. The null-conditional
                // call allows a null callback.
                m_LinkWeaponCallBack?.Invoke();
            }
        }


        /// <summary>
        /// Full-screen button whose click is wired to TouchClose in InitOnceInfo.
        /// </summary>
        [SerializeField]
        RectTransform_Button_Image_Container m_mask;
        public RectTransform_Button_Image_Container mask
        {
            get { return m_mask; }
        }

        /// <summary>
        /// The bf-prefixed views are filled once in ShowInherit from the source weapon and are not
        /// touched by Update.
        /// </summary>
        [SerializeField]
        RectTransform_Image_Container m_bfWeaponBg;
        public RectTransform_Image_Container bfWeaponBg
        {
            get { return m_bfWeaponBg; }
        }

        [SerializeField]
        RectTransform_Container m_quaNumNodeOld;
        public RectTransform_Container quaNumNodeOld
        {
            get { return m_quaNumNodeOld; }
        }

        /// <summary>
        /// Star pool for the source weapon's row, rebuilt by UpdateOldStarInfo.
        /// </summary>
        [SerializeField]
        RectTransform_LvLinkWeaponUI_Oldstar_Container m_Oldstar;
        public RectTransform_LvLinkWeaponUI_Oldstar_Container Oldstar
        {
            get { return m_Oldstar; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfWeaponIcon;
        public RectTransform_Image_Container bfWeaponIcon
        {
            get { return m_bfWeaponIcon; }
        }

        [SerializeField]
        RectTransform_Text_Container m_bfWeaponNameTxt;
        public RectTransform_Text_Container bfWeaponNameTxt
        {
            get { return m_bfWeaponNameTxt; }
        }

        [SerializeField]
        RectTransform_Text_Container m_bfWeaponLvTxt;
        public RectTransform_Text_Container bfWeaponLvTxt
        {
            get { return m_bfWeaponLvTxt; }
        }

        [SerializeField]
        RectTransform_Text_Container m_bfParam1Txt;
        public RectTransform_Text_Container bfParam1Txt
        {
            get { return m_bfParam1Txt; }
        }

        /// <summary>
        /// Each skill slot root is shown or hidden by UpdateBFSkillUiInfo. Its qua, icon, gray and
        /// lock images are set only when the slot is shown.
        /// </summary>
        [SerializeField]
        RectTransform_Button_Image_Container m_bfskill1;
        public RectTransform_Button_Image_Container bfskill1
        {
            get { return m_bfskill1; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill1qua;
        public RectTransform_Image_Container bfimg_skill1qua
        {
            get { return m_bfimg_skill1qua; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill1icon;
        public RectTransform_Image_Container bfimg_skill1icon
        {
            get { return m_bfimg_skill1icon; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill1lock;
        public RectTransform_Image_Container bfimg_skill1lock
        {
            get { return m_bfimg_skill1lock; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill1gray;
        public RectTransform_Image_Container bfimg_skill1gray
        {
            get { return m_bfimg_skill1gray; }
        }

        [SerializeField]
        RectTransform_Button_Image_Container m_bfskill2;
        public RectTransform_Button_Image_Container bfskill2
        {
            get { return m_bfskill2; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill2qua;
        public RectTransform_Image_Container bfimg_skill2qua
        {
            get { return m_bfimg_skill2qua; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill2icon;
        public RectTransform_Image_Container bfimg_skill2icon
        {
            get { return m_bfimg_skill2icon; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill2lock;
        public RectTransform_Image_Container bfimg_skill2lock
        {
            get { return m_bfimg_skill2lock; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill2gray;
        public RectTransform_Image_Container bfimg_skill2gray
        {
            get { return m_bfimg_skill2gray; }
        }

        [SerializeField]
        RectTransform_Button_Image_Container m_bfskill3;
        public RectTransform_Button_Image_Container bfskill3
        {
            get { return m_bfskill3; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill3qua;
        public RectTransform_Image_Container bfimg_skill3qua
        {
            get { return m_bfimg_skill3qua; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill3icon;
        public RectTransform_Image_Container bfimg_skill3icon
        {
            get { return m_bfimg_skill3icon; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill3lock;
        public RectTransform_Image_Container bfimg_skill3lock
        {
            get { return m_bfimg_skill3lock; }
        }

        [SerializeField]
        RectTransform_Image_Container m_bfimg_skill3gray;
        public RectTransform_Image_Container bfimg_skill3gray
        {
            get { return m_bfimg_skill3gray; }
        }

        /// <summary>
        /// Progress bar. It is reset to 0 in ShowInherit and set from m_CurLv and m_MaxLv on each
        /// step.
        /// </summary>
        [SerializeField]
        RectTransform_Image_Container m_lvlinkprogresslong;
        public RectTransform_Image_Container lvlinkprogresslong
        {
            get { return m_lvlinkprogresslong; }
        }

        /// <summary>
        /// Shows the truncated percentage of m_CurLv over m_MaxLv.
        /// </summary>
        [SerializeField]
        RectTransform_Text_Container m_txt_percentage;
        public RectTransform_Text_Container txt_percentage
        {
            get { return m_txt_percentage; }
        }

        /// <summary>
        /// The af-prefixed views show the receiving weapon. The level text and attack text among
        /// them are rewritten on every counter step.
        /// </summary>
        [SerializeField]
        RectTransform_Image_Container m_afWeaponBg;
        public RectTransform_Image_Container afWeaponBg
        {
            get { return m_afWeaponBg; }
        }

        [SerializeField]
        RectTransform_Container m_quaNumNodeNew;
        public RectTransform_Container quaNumNodeNew
        {
            get { return m_quaNumNodeNew; }
        }

        /// <summary>
        /// Star pool for the receiving weapon's row, rebuilt by UpdateNewStarInfo.
        /// </summary>
        [SerializeField]
        RectTransform_LvLinkWeaponUI_Newstar_Container m_Newstar;
        public RectTransform_LvLinkWeaponUI_Newstar_Container Newstar
        {
            get { return m_Newstar; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afWeaponIcon;
        public RectTransform_Image_Container afWeaponIcon
        {
            get { return m_afWeaponIcon; }
        }

        [SerializeField]
        RectTransform_Text_Container m_afWeaponNameTxt;
        public RectTransform_Text_Container afWeaponNameTxt
        {
            get { return m_afWeaponNameTxt; }
        }

        /// <summary>
        /// Written in ShowInherit with level 1 and then by every step in Update.
        /// </summary>
        [SerializeField]
        RectTransform_Text_Container m_afWeaponLvTxt;
        public RectTransform_Text_Container afWeaponLvTxt
        {
            get { return m_afWeaponLvTxt; }
        }

        [SerializeField]
        RectTransform_Text_Container m_afParam1Txt;
        public RectTransform_Text_Container afParam1Txt
        {
            get { return m_afParam1Txt; }
        }

        /// <summary>
        /// Receiving weapon's skill slots, toggled by UpdateAFSkillUiInfo.
        /// </summary>
        [SerializeField]
        RectTransform_Button_Image_Container m_afskill1;
        public RectTransform_Button_Image_Container afskill1
        {
            get { return m_afskill1; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill1qua;
        public RectTransform_Image_Container afimg_skill1qua
        {
            get { return m_afimg_skill1qua; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill1icon;
        public RectTransform_Image_Container afimg_skill1icon
        {
            get { return m_afimg_skill1icon; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill1lock;
        public RectTransform_Image_Container afimg_skill1lock
        {
            get { return m_afimg_skill1lock; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill1gray;
        public RectTransform_Image_Container afimg_skill1gray
        {
            get { return m_afimg_skill1gray; }
        }

        [SerializeField]
        RectTransform_Button_Image_Container m_afskill2;
        public RectTransform_Button_Image_Container afskill2
        {
            get { return m_afskill2; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill2qua;
        public RectTransform_Image_Container afimg_skill2qua
        {
            get { return m_afimg_skill2qua; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill2icon;
        public RectTransform_Image_Container afimg_skill2icon
        {
            get { return m_afimg_skill2icon; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill2lock;
        public RectTransform_Image_Container afimg_skill2lock
        {
            get { return m_afimg_skill2lock; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill2gray;
        public RectTransform_Image_Container afimg_skill2gray
        {
            get { return m_afimg_skill2gray; }
        }

        [SerializeField]
        RectTransform_Button_Image_Container m_afskill3;
        public RectTransform_Button_Image_Container afskill3
        {
            get { return m_afskill3; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill3qua;
        public RectTransform_Image_Container afimg_skill3qua
        {
            get { return m_afimg_skill3qua; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill3icon;
        public RectTransform_Image_Container afimg_skill3icon
        {
            get { return m_afimg_skill3icon; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill3lock;
        public RectTransform_Image_Container afimg_skill3lock
        {
            get { return m_afimg_skill3lock; }
        }

        [SerializeField]
        RectTransform_Image_Container m_afimg_skill3gray;
        public RectTransform_Image_Container afimg_skill3gray
        {
            get { return m_afimg_skill3gray; }
        }

        [SerializeField]
        RectTransform_Container m_biankuang;
        public RectTransform_Container biankuang
        {
            get { return m_biankuang; }
        }
    }
}
