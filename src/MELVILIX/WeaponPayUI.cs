/*
 * Runs a purchase window for one weapon pay offer. InitUI looks up the offer by id, fills the
 * weapon sprite, name, tips and price, then builds one clickable reward node per id and amount
 * pair in the offer's reward list. The pay button, wired in InitOnceInfo, starts a store purchase
 * for the offer's payId. RegEvent ties the BuyWeaponPay and WeaponPayTimeOver messages to handlers
 * that show granted rewards or close the window. Update rewrites the countdown each frame. Reward
 * nodes come from a nested container that reuses a queued instance or clones a template and places
 * it beside the template.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using MELVILIX;
using MELVILIX.DataMgr;

namespace MELVILIX
{
	public class WeaponPayUI : DYBaseUI
	{
	    /// <summary>
	    /// Config row for the offer on show. It is assigned only in InitUI, and Buy, InitItemNode
	    /// and CheckOver all read it, so InitUI must run before any of them.
	    /// </summary>
	    private DYFF_WeaponPayItem m_WeaponPayItem;
	    [UnityEngine.SerializeField]
	    private WeaponPayUI.RectTransform_Container m_quaNode1;
	    [UnityEngine.SerializeField]
	    private WeaponPayUI.RectTransform_Text_Container m_time;
	    [UnityEngine.SerializeField]
	    private WeaponPayUI.RectTransform_WeaponPayUI_reward_Container m_reward;
	    [UnityEngine.SerializeField]
	    private WeaponPayUI.RectTransform_Button_Image_Container m_payBtn;
	    [UnityEngine.SerializeField]
	    private WeaponPayUI.RectTransform_Text_Container m_payText;
	    [UnityEngine.SerializeField]
	    private WeaponPayUI.RectTransform_Image_Container m_showweapon;
	    [UnityEngine.SerializeField]
	    private WeaponPayUI.RectTransform_Text_Container m_nameTxt;
	    [UnityEngine.SerializeField]
	    private WeaponPayUI.RectTransform_Text_Container m_tips;
	    public override void Init(string name, WndUICfg info)
	    {
	        base.Init(name, info);

	        ChangeLanguage();
	    }

	    protected override void InitOnceInfo()
	    {
	        base.InitOnceInfo();

	        // If this ran more than once the listener would be added again, because AddListener
	        // keeps duplicates, and one click would call Buy several times.
	        m_payBtn.button.onClick.AddListener(Buy);
	    }

	    private void Buy()
	    {
	        // Any return value is ignored. This class reacts to a purchase only through
	        // BuySucceed, registered for MsgIds.BuyWeaponPay in RegEvent.
	        Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(m_WeaponPayItem.payId);
	    }

	    public void InitUI(int weaponPayID)
	    {
	        m_WeaponPayItem = Global.gApp.gGameData.WeaponPay.Get(weaponPayID);
	        m_showweapon.image.sprite = LoadSprite(m_WeaponPayItem.weaponPrefabUI);
	        // The name text shows the first reward entry's item, since reward[0] holds the first
	        // item id.
	        m_nameTxt.text.text = Extension.GetName(Global.gApp.gGameData.ItemDataN.Get(m_WeaponPayItem.reward[0]));
	        m_tips.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(m_WeaponPayItem.tips);
	       
	        // Price text comes from the charge SDK manager by payId, not from the config row.
	        m_payText.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(m_WeaponPayItem.payId);

	        InitItemNode();
	    }

	    private void InitItemNode()
	    {
	        // reward is read as id and amount pairs. For example, {1001, 5, 2002, 300} gives two
	        // nodes: item 1001 with amount 5 and item 2002 with amount 300. An odd length would
	        // make reward[index + 1] throw on the last step.
	        for (int index = 0; index < m_WeaponPayItem.reward.Length; index += 2)
	        {
	            // Returns a reused or newly cloned node that is already parented and placed just
	            // after the template.
	            WeaponPayUI_reward rewardItem = m_reward.GetInstance();
	            var rewardNode = rewardItem.transform.GetItemIconNode();

	            var itemItem = Global.gApp.gGameData.ItemDataN.Get(m_WeaponPayItem.reward[index]);
	            // The amount shown and later passed to ItemDescUI is the DropGoldCount result, not
	            // the raw config value.
	            var count = DYDropMgr.DropGoldCount(itemItem.id, m_WeaponPayItem.reward[index + 1]);

	            rewardNode.Init(itemItem.id, count);

	            // itemItem and count are declared inside the loop body, so each listener captures
	            // its own pair rather than the last iteration's values.
	            rewardItem.Btn.button.onClick.AddListener(() =>
	            {
	                // Weapon items open InfoWeaponUI instead of the generic description window.
	                if (itemItem.showtype == DYItemTypeConstVal.Weapon)
	                {
	                    var weaponItem = Global.gApp.gGameData.WeaponData.Get(itemItem.id);
	                    var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.InfoWeaponUI) as InfoWeaponUI;
	                    ui.ShowWeaponInfo(weaponItem);

                        ui.CloseActionNode();
                        // Returns so the ItemDescUI branch below does not also open for a weapon.
                        return;
	                }

	                var itemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
	                itemUI.ShowDes(itemItem.id, count);
	            });

	            // GetInstance inserts each node right after the template, so without this later
	            // nodes would come first. With the template at index 0, A lands at 1. B then lands
	            // at 1 and pushes A to 2, and moving B last restores the order template, A, B.
	            rewardItem.transform.SetAsLastSibling();
	        }

	        // Runs once the loop has produced every reward node.
	        m_reward.gameObject.SetActive(false);
	    }

	    private void BuySucceed(int payId)
	    {
	        // Null is checked before Count, so an unset list skips the popup instead of throwing.
	        if (Global.gApp.gSystemMgr.gWeaponPayMgr.AllRewards != null)
	        {
	            if (Global.gApp.gSystemMgr.gWeaponPayMgr.AllRewards.Count > 0)
	            {
	                var rewardUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;

	                rewardUI.ShowReward(Global.gApp.gSystemMgr.gWeaponPayMgr.AllRewards, null,
	                    DYBehaviorTypeConstVal.WeaponPay);
	            }
	        }

	        // Closes the window whether or not a reward popup was opened.
	        TouchClose();
	    }


	    /// <summary>
	    /// Handler for MsgIds.WeaponPayTimeOver. It closes the window when CheckNoOver returns
	    /// false for this offer's id.
	    /// </summary>
	    private void CheckOver()
	    {
	        if (!Global.gApp.gSystemMgr.gWeaponPayMgr.CheckNoOver(m_WeaponPayItem.id))
	        {
	            TouchClose();
	        }
	    }

	    /// <summary>
	    /// The same flag both adds and removes the handlers, so registration and removal stay
	    /// symmetric. Base handlers go first.
	    /// </summary>
	    protected override void RegEvent(bool addListener)
	    {
	        base.RegEvent(addListener);

	        Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyWeaponPay, BuySucceed, addListener);

	        Global.gApp.gMsgDispatcher.RegEvent(MsgIds.WeaponPayTimeOver, CheckOver, addListener);
	      
	    }

	    /// <summary>
	    /// Rewritten every frame, so the countdown needs no timer. The text depends only on the
	    /// BlasterWeaponPay refresh type, not on which offer is shown.
	    /// </summary>
	    void Update()
	    {
	        m_time.text.text =
	           Global.gApp.gSystemMgr.gWeaponPayMgr.GetCountDownDt(TimeRefreshActiveTypeConstVal.BlasterWeaponPay);
	    }

	
	    /// <summary>
	    /// These properties give read-only access to the serialized fields above.
	    /// </summary>
	    public WeaponPayUI.RectTransform_Container quaNode1
	    {
	        get
	        {
	            return m_quaNode1;
	        }
	    }

	    public WeaponPayUI.RectTransform_Text_Container time
	    {
	        get
	        {
	            return m_time;
	        }
	    }

	    public WeaponPayUI.RectTransform_WeaponPayUI_reward_Container reward
	    {
	        get
	        {
	            return m_reward;
	        }
	    }

	    public WeaponPayUI.RectTransform_Button_Image_Container payBtn
	    {
	        get
	        {
	            return m_payBtn;
	        }
	    }

	    public WeaponPayUI.RectTransform_Text_Container payText
	    {
	        get
	        {
	            return m_payText;
	        }
	    }

	    public WeaponPayUI.RectTransform_Image_Container showweapon
	    {
	        get
	        {
	            return m_showweapon;
	        }
	    }

	    public WeaponPayUI.RectTransform_Text_Container nameTxt
	    {
	        get
	        {
	            return m_nameTxt;
	        }
	    }

	    public WeaponPayUI.RectTransform_Text_Container tips
	    {
	        get
	        {
	            return m_tips;
	        }
	    }

	    /// <summary>
	    /// Adds a Button and an Image to the GameObject and RectTransform pair; used by the pay
	    /// button, whose onClick carries Buy.
	    /// </summary>
	    [System.Serializable]
		public class RectTransform_Button_Image_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			 private RectTransform m_rectTransform;

			public RectTransform rectTransform { get { return m_rectTransform; } }

			[SerializeField]
			 private UnityEngine.UI.Button m_button;

			public UnityEngine.UI.Button button { get { return m_button; } }

			[SerializeField]
			 private UnityEngine.UI.Image m_image;

			public UnityEngine.UI.Image image { get { return m_image; } }
		}

		[System.Serializable]
		public class RectTransform_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			 private RectTransform m_rectTransform;

			public RectTransform rectTransform { get { return m_rectTransform; } }
		}

		[System.Serializable]
		public class RectTransform_Image_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			 private RectTransform m_rectTransform;

			public RectTransform rectTransform { get { return m_rectTransform; } }

			[SerializeField]
			 private UnityEngine.UI.Image m_image;

			public UnityEngine.UI.Image image { get { return m_image; } }
		}

		[System.Serializable]
		public class RectTransform_Text_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			 private RectTransform m_rectTransform;

			public RectTransform rectTransform { get { return m_rectTransform; } }

			[SerializeField]
			 private UnityEngine.UI.Text m_text;

			public UnityEngine.UI.Text text { get { return m_text; } }
		}

		/// <summary>
		/// Holds the reward template plus a queue of spare instances, and hands out positioned
		/// copies of the template.
		/// </summary>
		[System.Serializable]
		public class RectTransform_WeaponPayUI_reward_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			 private RectTransform m_rectTransform;

			public RectTransform rectTransform { get { return m_rectTransform; } }

			[SerializeField]
			 private MELVILIX.WeaponPayUI_reward m_reward;

			public MELVILIX.WeaponPayUI_reward reward { get { return m_reward; } }


	        /// <summary>
	        /// Null until CacheInstance first creates it. GetInstance handles the null case by
	        /// skipping straight to cloning.
	        /// </summary>
	        private System.Collections.Generic.Queue<WeaponPayUI_reward> mCachedInstances;

			public MELVILIX.WeaponPayUI_reward GetInstance()
			{
				MELVILIX.WeaponPayUI_reward instance = null;

				if (mCachedInstances != null)
				{

					// Unity's overloaded null check and Equals(null) both treat a destroyed object
					// as missing. Dead entries are dropped, and dequeuing continues until a live
					// one turns up or the queue empties.
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}

				if (instance == null || instance.Equals(null))
				{
					// Falls back to a fresh clone of the template when the queue has nothing
					// usable.
					instance = GameObject.Instantiate<MELVILIX.WeaponPayUI_reward>(m_reward);
				}

				Transform tf = reward.transform;
				Transform itemTran = instance.transform;

				// SetParent keeps world position by default, so the local position, rotation and
				// scale are copied afterwards to make the instance sit where the template does.
				itemTran.SetParent(tf.parent);
				itemTran.localPosition = tf.localPosition;
				itemTran.localRotation = tf.localRotation;
				itemTran.localScale = tf.localScale;

				// Places the instance directly after the template. With the template at sibling 2
				// the instance goes to 3, shifting any later siblings down.
				itemTran.SetSiblingIndex(tf.GetSiblingIndex()+1);

				return instance;
			}

			/// <summary>
			/// Returns false for a null or destroyed instance, or for one already queued, so no
			/// instance is queued twice. Otherwise it hides the instance, queues it and returns
			/// true.
			/// </summary>
			public bool CacheInstance(MELVILIX.WeaponPayUI_reward instance)
			{
				if (instance == null || instance.Equals(null))
					return false;

				if (mCachedInstances == null)
				{
					// Created lazily here, the first time an instance is cached.
					mCachedInstances = new System.Collections.Generic.Queue<WeaponPayUI_reward>();
				}

				if (mCachedInstances.Contains(instance))
					return false;

				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);

				return true;
			}

            /// <summary>
            /// Hides the container's GameObject and tries to cache every listed instance. Rejected
            /// entries are skipped silently, and the list is cleared either way so the caller no
            /// longer holds the pooled nodes.
            /// </summary>
            public void CacheInstanceList(System.Collections.Generic.List<MELVILIX.WeaponPayUI_reward> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var inst in instanceList)
                {
                    CacheInstance(inst);
                }
                instanceList.Clear();
            }
        }
	}
}
