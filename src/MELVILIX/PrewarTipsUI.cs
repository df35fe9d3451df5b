/*
 * Builds the pre-battle tips panel, which compares the player's attack with a stage's standard
 * attack, lists attack breakdown rows and per-system power-up rows, and starts the battle through
 * a stored callback. The two nested container classes pool row instances cloned from a template
 * object in the layout. UpdatePreWarInfos is the entry point: it stores the confirm callback,
 * fills the attack summary, rebuilds the breakdown rows in the incoming order, then sorts the same
 * list and rebuilds the power-up rows in sorted order. OnReleaseList destroys the rows that are
 * currently shown.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace MELVILIX
{
    public class PrewarTipsUI : DYBaseUI
    {
        private int mCondition;
        /// <summary>
        /// Set on every UpdatePreWarInfos call and run only from OnClickStartBattle, after the
        /// panel has closed.
        /// </summary>
        private Action OnStartBattleCallBack;

        #region UI Auto Generate

		#pragma warning disable 0414, 0169, 0649
		#region SerializeField Variables
		[SerializeField] private RectTransform_Image_Container m_passicon;
		[SerializeField] private RectTransform_Image_Container m_itemNode;
		[SerializeField] private RectTransform_Button_Image_Container m_btn_back;
		[SerializeField] private RectTransform_Image_Container m_AtkPro;
		[SerializeField] private RectTransform_Text_Container m_RecommendAtk;
		[SerializeField] private RectTransform_Button_Image_Container m_Atktips;
		[SerializeField] private RectTransform_PrewarTipsUI_PowerUp_Container m_PowerUp;
		[SerializeField] private RectTransform_Container m_btn;
		[SerializeField] private RectTransform_Button_Image_Container m_btn_start;
		[SerializeField] private RectTransform_Text_Container m_txt_energyNum;
		[SerializeField] private RectTransform_Image_Container m_directionsBox;
		[SerializeField] private RectTransform_Container m_atklist;
		[SerializeField] private RectTransform_PrewarTipsUI_atk_Container m_atk;
		#pragma warning restore 0414, 0169, 0649
		#endregion

		#region UI Container Classes
		[Serializable]
        public class RectTransform_PrewarTipsUI_atk_Container
        {
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public PrewarTipsUI_atk atk { get { return m_atk; } }

            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private PrewarTipsUI_atk m_atk;

            #region Instancing And Caching Functions
            /// <summary>
            /// Created lazily on the first CacheInstance call, so it stays null until some row has
            /// been recycled.
            /// </summary>
            private Queue<PrewarTipsUI_atk> mCachedInstances;
            [NonSerialized] public List<PrewarTipsUI_atk> mCachedList = new List<PrewarTipsUI_atk>();
            /// <summary>
            /// Reuses a queued row when one is available and otherwise instantiates a new one from
            /// the template. Instantiated rows get InternalInit once, and reused rows skip it. The
            /// row copies the template's parent and local transform, so it lands where the template
            /// sits. It is then placed right after the template, or at the end of the parent's
            /// children when ignoreSibling is true, which keeps repeated calls in call order.
            /// </summary>
            public PrewarTipsUI_atk GetInstance(bool ignoreSibling = false)
            {
                PrewarTipsUI_atk instance = null;
                if (mCachedInstances != null)
                {
                    // Destroyed Unity objects compare equal to null, so dead queue entries are
                    // dropped here instead of being returned.
                    while (instance == null && mCachedInstances.Count > 0)
                        instance = mCachedInstances.Dequeue();
                }
                if (instance == null)
                {
                    instance = GameObject.Instantiate(atk);
                    instance.InternalInit();
                }

                var clone_t = this.m_atk.transform;
                var instance_t = instance.transform;
                instance_t.SetParent(clone_t.parent);
                instance_t.localPosition = clone_t.localPosition;
                instance_t.localRotation = clone_t.localRotation;
                instance_t.localScale = clone_t.localScale;
                if (!ignoreSibling)
                    instance_t.SetSiblingIndex(clone_t.GetSiblingIndex() + 1);
                else
                    instance_t.SetAsLastSibling();
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }
            /// <summary>
            /// Returns false and changes nothing for a null row or one already queued. This stops
            /// the same row from being handed out twice by later GetInstance calls. Contains is a
            /// linear scan of the queue.
            /// </summary>
            public bool CacheInstance(PrewarTipsUI_atk instance)
            {
                if (instance == null)
                    return false;
                if (mCachedInstances == null)
                    mCachedInstances = new Queue<PrewarTipsUI_atk>();
                if (mCachedInstances.Contains(instance))
                    return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            /// <summary>
            /// Hides the container's own object, then parks every row of the given list and empties
            /// that list.
            /// </summary>
            public void CacheInstanceList(List<PrewarTipsUI_atk> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                    CacheInstance(instance);
                instanceList.Clear();
            }
            /// <summary>
            /// Same as the overload above but recycles the rows this container itself handed out.
            /// Callers run it before rebuilding so that old rows are reused rather than piled up.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                    CacheInstance(instance);
                mCachedList.Clear();
            }
            /// <summary>
            /// Destroys only the rows in mCachedList, calling InternalRelease before Destroy. Rows
            /// already parked in the queue are not destroyed by this call.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
            #endregion
        }

        [Serializable]
        public class RectTransform_PrewarTipsUI_PowerUp_Container
        {
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public PrewarTipsUI_PowerUp PowerUp { get { return m_PowerUp; } }

            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private PrewarTipsUI_PowerUp m_PowerUp;

            #region Instancing And Caching Functions
            private Queue<PrewarTipsUI_PowerUp> mCachedInstances;
            [NonSerialized] public List<PrewarTipsUI_PowerUp> mCachedList = new List<PrewarTipsUI_PowerUp>();
            public PrewarTipsUI_PowerUp GetInstance(bool ignoreSibling = false)
            {
                PrewarTipsUI_PowerUp instance = null;
                if (mCachedInstances != null)
                {
                    while (instance == null && mCachedInstances.Count > 0)
                        instance = mCachedInstances.Dequeue();
                }
                if (instance == null)
                {
                    instance = GameObject.Instantiate(PowerUp);
                    instance.InternalInit();
                }

                var clone_t = this.m_PowerUp.transform;
                var instance_t = instance.transform;
                instance_t.SetParent(clone_t.parent);
                instance_t.localPosition = clone_t.localPosition;
                instance_t.localRotation = clone_t.localRotation;
                instance_t.localScale = clone_t.localScale;
                if (!ignoreSibling)
                    instance_t.SetSiblingIndex(clone_t.GetSiblingIndex() + 1);
                else
                    instance_t.SetAsLastSibling();
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }
            public bool CacheInstance(PrewarTipsUI_PowerUp instance)
            {
                if (instance == null)
                    return false;
                if (mCachedInstances == null)
                    mCachedInstances = new Queue<PrewarTipsUI_PowerUp>();
                if (mCachedInstances.Contains(instance))
                    return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            public void CacheInstanceList(List<PrewarTipsUI_PowerUp> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                    CacheInstance(instance);
                instanceList.Clear();
            }
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                    CacheInstance(instance);
                mCachedList.Clear();
            }
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
            #endregion
        }
		#endregion

		#region UI Getter Functions
		public RectTransform_Image_Container passicon { get { return m_passicon; } }
		public RectTransform_Image_Container itemNode { get { return m_itemNode; } }
		public RectTransform_Button_Image_Container btn_back { get { return m_btn_back; } }
		public RectTransform_Image_Container AtkPro { get { return m_AtkPro; } }
		public RectTransform_Text_Container RecommendAtk { get { return m_RecommendAtk; } }
		public RectTransform_Button_Image_Container Atktips { get { return m_Atktips; } }
		public RectTransform_PrewarTipsUI_PowerUp_Container PowerUp { get { return m_PowerUp; } }
		public RectTransform_Container btn { get { return m_btn; } }
		public RectTransform_Button_Image_Container btn_start { get { return m_btn_start; } }
		public RectTransform_Text_Container txt_energyNum { get { return m_txt_energyNum; } }
		public RectTransform_Image_Container directionsBox { get { return m_directionsBox; } }
		public RectTransform_Container atklist { get { return m_atklist; } }
		public RectTransform_PrewarTipsUI_atk_Container atk { get { return m_atk; } }
		#endregion

		#endregion

		#region UI Function

		/// <summary>
		/// Wires the three buttons and starts with the directions box hidden. The tips button later
		/// toggles it through OnClickTipsNode.
		/// </summary>
		protected override void OnInit()
        {
            m_btn_back.SetOnClick(TouchClose);
            m_btn_start.SetOnClick(OnClickStartBattle);
            m_Atktips.SetOnClick(OnClickTipsNode);

            m_directionsBox.SetActive(false);
        }

        /// <summary>
        /// The infos list is sorted in place, so the caller's list order changes after this call.
        /// pass supplies the standard attack and the reward page sprite, and onConfirm replaces any
        /// previously stored callback.
        /// </summary>
        public void UpdatePreWarInfos(List<PreWarInfo> infos, DYPassItem pass, Action onConfirm)
        {
            OnStartBattleCallBack = onConfirm;
            var pro = Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(DataMgr.AttrType.Attack);
            var total = pass.StandardAtt;
            // Passes text id 3190 the player's current attack and the stage's StandardAtt, both
            // formatted through FormateMoney.
            m_RecommendAtk.SetTips(3190,UiTools.FormateMoney(pro), UiTools.FormateMoney(total));
            // The bar fill is the player's attack divided by StandardAtt, so an attack of half the
            // standard shows a half-filled bar.
            m_AtkPro.SetFillAmount(pro / total, 1);
            m_passicon.SetSprite(LoadSprite(pass.rewardsPage));
            // Runs before the sort below, so breakdown rows keep the caller's order while power-up
            // rows use the sorted order.
            UpdateTipsContent(infos);
            infos.Sort(SortFunc.PreWarDefault);
            // Recycles the previous power-up rows first, so calling this again with a shorter list
            // leaves no stale rows visible.
            PowerUp.CacheInstanceList();
            foreach (var item in infos)
            {
                // ignoreSibling true appends each row as the last child, so rows appear in the
                // sorted order.
                PowerUp.GetInstance(true).OnShow(item);
            }
        }

        /// <summary>
        /// Writes one row per info with its title and current attack text, then one final row
        /// showing the attack addition rate. An empty list still yields that final row.
        /// </summary>
        private void UpdateTipsContent(List<PreWarInfo> infos)
        {
            atk.CacheInstanceList();
            foreach (var item in infos)
            {
                atk.GetInstance(true).OnShow(item.GetDescTitle(), item.GetAtkNowFormat(), DYColorUtil.CFFE341);
            }
            // The rate is converted with EZMath.IDDoubleToInt before being passed to text id 1178.
            // The row uses a different color from the per-info rows.
            var rate = Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAtkAdditionRate();
            atk.GetInstance(true).OnShow(UiTools.Localize(3193),UiTools.Localize(1178, EZMath.IDDoubleToInt(rate)), DYColorUtil.C47D8FF);
        }

        /// <summary>
        /// Closes the panel before invoking the callback, so the callback runs with this panel
        /// already closed. A null callback is ignored.
        /// </summary>
        private void OnClickStartBattle()
        {
            TouchClose();
            if(OnStartBattleCallBack != null)
            {
                OnStartBattleCallBack();
            }
        }

        private void OnClickTipsNode()
        {
            UiTools.ShowTipNode(m_directionsBox.gameObject,false);
        }

        /// <summary>
        /// Destroys shown rows of both pools when the base UI releases its lists.
        /// </summary>
        protected override void OnReleaseList()
        {
            atk.ReleaseList();
            PowerUp.ReleaseList();
        }
        #endregion
    }

    /// <summary>
    /// One row per PreWarInfo. It shows the icon for the info's system, progress as a bar or a full
    /// marker, and a description, plus a badge hinting that the matching system has an available
    /// upgrade. Its button forwards to the info's HandleGoTo.
    /// </summary>
    public class PrewarTipsUI_PowerUp : DYBaseResUI
    {
        /// <summary>
        /// Kept from the last OnShow so the button and the badges can act on the same info.
        /// </summary>
        PreWarInfo _info;
        #region UI Auto Generate

		#pragma warning disable 0414, 0169, 0649
		#region SerializeField Variables
		[SerializeField] private RectTransform_Image_Container m_wpicon;
		[SerializeField] private RectTransform_Image_Container m_eqicon;
		[SerializeField] private RectTransform_Image_Container m_rbicon;
		[SerializeField] private RectTransform_Image_Container m_txtpro;
		[SerializeField] private RectTransform_Image_Container m_txtproFull;
		[SerializeField] private RectTransform_Text_Container m_descNum;
		[SerializeField] private RectTransform_Text_Container m_descTxt;
		[SerializeField] private RectTransform_Button_Image_Container m_btnNode;
		[SerializeField] private RectTransform_Image_Container m_wqlvup;
		[SerializeField] private RectTransform_Image_Container m_rblvup;
		[SerializeField] private RectTransform_Image_Container m_eqwear;
		#pragma warning restore 0414, 0169, 0649
		#endregion

		#region UI Getter Functions
		public RectTransform_Image_Container wpicon { get { return m_wpicon; } }
		public RectTransform_Image_Container eqicon { get { return m_eqicon; } }
		public RectTransform_Image_Container rbicon { get { return m_rbicon; } }
		public RectTransform_Image_Container txtpro { get { return m_txtpro; } }
		public RectTransform_Image_Container txtproFull { get { return m_txtproFull; } }
		public RectTransform_Text_Container descNum { get { return m_descNum; } }
		public RectTransform_Text_Container descTxt { get { return m_descTxt; } }
		public RectTransform_Button_Image_Container btnNode { get { return m_btnNode; } }
		public RectTransform_Image_Container wqlvup { get { return m_wqlvup; } }
		public RectTransform_Image_Container rblvup { get { return m_rblvup; } }
		public RectTransform_Image_Container eqwear { get { return m_eqwear; } }
		#endregion

		#endregion

		#region UI Function

		protected override void OnInit()
        {
            m_btnNode.SetOnClick(OnClickGoTo);
        }

        /// <summary>
        /// Each of the three icons is shown only when the system id equals its value, 100, 200 or
        /// 300. An info with any other id shows none of them. Stores the info before UpdateTips,
        /// which reads it.
        /// </summary>
        public void OnShow(PreWarInfo info)
        {
            _info = info;
            m_wpicon.SetActive(info.GetSystemId() == 100);
            m_eqicon.SetActive(info.GetSystemId() == 200);
            m_rbicon.SetActive(info.GetSystemId() == 300);
            // Progress at or above 1 shows the full marker and hides the bar. Otherwise the bar
            // fills to the progress, so 0.4 fills 40 percent.
            if(info.GetProgress() >= 1)
            {
                m_txtproFull.SetActive(true);
                m_txtpro.SetActive(false);
            }
            else
            {
                m_txtproFull.SetActive(false);
                m_txtpro.SetActive(true);
                m_txtpro.SetFillAmount(info.GetProgress());
            }
            m_descTxt.SetText(info.GetDesc());
            m_descNum.SetText(info.GetProgressFormat());

            
            UpdateTips();
        }

        /// <summary>
        /// Relies on OnShow having run first, since _info is only set there.
        /// </summary>
        void OnClickGoTo()
        {
            _info.HandleGoTo();
        }

        /// <summary>
        /// Each badge needs both a matching system id and its manager's check. A weapon that can
        /// level up drives the 100 badge, robot promote tips drive the 300 badge, and a non-null
        /// recommended equip for slot 0 drives the 200 badge. At most one badge can be active,
        /// because the ids are distinct.
        /// </summary>
        void UpdateTips()
        {
            var sys = Global.gApp.gSystemMgr;
            m_wqlvup.SetActive(_info.GetSystemId() == 100 && sys.gWeaponMgr.CheckWhetherThereWeaponCanLvlUp());
            m_rblvup.SetActive(_info.GetSystemId() == 300 && sys.gRobotMgr.HasPromoteTips());
            m_eqwear.SetActive(_info.GetSystemId() == 200 && sys.gEquipMgr.GetRecommendEquip(0) != null);
        }
        #endregion
    }

    /// <summary>
    /// A two-text breakdown row filled by UpdateTipsContent.
    /// </summary>
    public class PrewarTipsUI_atk : DYBaseResUI
    {
        #region UI Auto Generate

		#pragma warning disable 0414, 0169, 0649
		#region SerializeField Variables
		[SerializeField] private RectTransform_Text_Container m_txt_Atk;
		[SerializeField] private RectTransform_Text_Container m_AtkNum;
		#pragma warning restore 0414, 0169, 0649
		#endregion

		#region UI Getter Functions
		public RectTransform_Text_Container txt_Atk { get { return m_txt_Atk; } }
		public RectTransform_Text_Container AtkNum { get { return m_AtkNum; } }
		#endregion

		#endregion



		#region UI Function

		
        /// <summary>
        /// The color applies only to the value text, and the name text keeps its own color.
        /// </summary>
        public void OnShow(string atkName,string atk,Color col)
        {
            m_txt_Atk.SetText(atkName);
            m_AtkNum.SetText(atk);
            m_AtkNum.SetTextColor(col);
        }

        #endregion
    }
}
