/*
 * Drives a two-tab recharge-reward window. Tab 1 shows a seven-day continuous-recharge activity,
 * and tab 2 shows a cumulative-recharge ladder of reward items inside a scroll view. Init gets the
 * two activity managers, builds the per-day helpers and the scroll listener, and then picks the
 * starting tab by which activity is running. UpdateTab switches the visuals and redraws the chosen
 * tab. Update refreshes the current tab's time label about once a second, and a data-change event
 * either closes the window or picks a tab again. A nested container pools the reward items,
 * reusing hidden ones before it clones a template.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class RechargeWelfareUI : DYBaseUI
    {
        /// <summary>
        /// Tab 1 is the daily (continuous) tab and tab 2 is the cumulative tab. Every branch in
        /// this class treats any value other than 1 as tab 2.
        /// </summary>
        private int m_CurSelectTab = 1;

        /// <summary>
        /// Holds one helper per day node, added in order Day1..Day7. Helper i is paired with entry
        /// i of the DailyRecharge table.
        /// </summary>
        private System.Collections.Generic.List<DailyRechargeDayUi> m_DailyRechargeDayUi;

        private MELVILIX.DataMgr.DYContinuousRechargeMgr m_ContinuousRechargeMgr;

        private MELVILIX.DataMgr.DYCumulativeRechargeMgr m_CumulativeRechargeMgr;

        /// <summary>
        /// Counts down in seconds to the next time-label refresh. Init sets it to 1, and Update
        /// sets it back to 1 each time it reaches zero.
        /// </summary>
        private float m_LastUpdateTime;

        /// <summary>
        /// Update adds deltaTime to this only while it is at most 1, so the per-tab effect update
        /// runs each frame until about one second has built up.
        /// </summary>
        private float m_AniTime;

        /// <summary>
        /// Pools reward items cloned from a serialized template item. GetInstance hands items out
        /// and records them in mCachedList, CacheInstanceList hides them and queues them for reuse,
        /// and ReleaseList destroys the handed-out ones.
        /// </summary>
        [System.Serializable] public class RectTransform_RechargeWelfareUI_TotalRechargeRewardItem_Container
        {
            [UnityEngine.SerializeField]
		    private UnityEngine.GameObject m_GameObject;
		    [UnityEngine.SerializeField]
		    private UnityEngine.RectTransform m_rectTransform;
		    [UnityEngine.SerializeField]
		    private MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem m_TotalRechargeRewardItem;
		    /// <summary>
		    /// Queue of hidden items waiting for reuse. It stays null until the first CacheInstance
		    /// call creates it.
		    /// </summary>
		    private System.Collections.Generic.Queue<MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem> mCachedInstances;
		    /// <summary>
		    /// Every item handed out since the last CacheInstanceList or ReleaseList. It is public
		    /// because the window loops over it to run item effects.
		    /// </summary>
		    [System.NonSerialized]
		    public System.Collections.Generic.List<MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem> mCachedList = new System.Collections.Generic.List<MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem>();
		    public UnityEngine.GameObject gameObject {
		    	get {
		     		return m_GameObject; 
		    	}
		    }
		    public UnityEngine.RectTransform rectTransform {
		    	get {
		     		return m_rectTransform; 
		    	}
		    }
		    public MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem TotalRechargeRewardItem {
		    	get {
		     		return m_TotalRechargeRewardItem; 
		    	}
		    }
		    /// <summary>
		    /// Reuses a queued item if one is left, otherwise clones the template and calls
		    /// InternalInit once on the new copy. The item takes the template's parent and local
		    /// position, rotation and scale. Each new item is placed right after the template, so
		    /// later items push earlier ones down. For example, with the template at index 0, the
		    /// first item goes to 1; the second item also goes to 1 and moves the first to 2.
		    /// </summary>
		    public MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem GetInstance(bool ignoreSibling = false)
		    {
		    	MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem instance = null;
		    	if(mCachedInstances != null)
		    	{
		    		// Skips queued entries that compare equal to null, which Unity does for
		    		// destroyed objects, so a destroyed item is never handed out.
		    		while(instance == null && mCachedInstances.Count > 0)
		    		{
		    			instance = mCachedInstances.Dequeue();
		    		}
		    	}
		    	if(instance == null)
		    	{
		    		instance = UnityEngine.Object.Instantiate(m_TotalRechargeRewardItem) as MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem;
					instance.InternalInit();
		    	}
		    	if(instance != null)
		    	{
		    		// The template's transform is the reference point for placing the new item.
		    		UnityEngine.Transform sibling = TotalRechargeRewardItem.transform;
		       		Transform transform = instance.transform;
		       		transform.SetParent(sibling.parent);
		       		transform.localPosition = sibling.localPosition;
		       		transform.localRotation = sibling.localRotation;
		       		transform.localScale = sibling.localScale;
		       		if(!ignoreSibling)
		       		{
		       			transform.SetSiblingIndex(sibling.GetSiblingIndex() + 1);
		       		}
		       		else
		       		{
		       			transform.SetAsLastSibling();
		       		}               
		    		// Reused items were hidden by CacheInstance, so the item is made active again
		    		// before it is recorded.
		    		instance.gameObject.SetActive(true);
		    		mCachedList.Add(instance);
		    	}
		    	return instance;
		    }
		    /// <summary>
		    /// Returns false for a null item or one already in the queue, so an item is never
		    /// queued twice. Otherwise it hides the item, queues it and returns true.
		    /// </summary>
		    public bool CacheInstance(MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem instance)
		    {
		        if(instance == null)
		        {
		            return false;
		        }
		        if(mCachedInstances == null)
		        {
		        	mCachedInstances = new System.Collections.Generic.Queue<MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem>();
		        }
		        if(mCachedInstances.Contains(instance))
		        {
		            return false;
		        }   
		        instance.gameObject.SetActive(false);
		        mCachedInstances.Enqueue(instance);
		        return true;
		    }
		    /// <summary>
		    /// Hides the container's own m_GameObject, pools each item in the given list, and then
		    /// empties that list.
		    /// </summary>
		    public void CacheInstanceList(System.Collections.Generic.List<MELVILIX.RechargeWelfareUI_TotalRechargeRewardItem> instanceList)
		    {
		    	gameObject.SetActive(false);
		        foreach (var instance in instanceList)
		        {
					CacheInstance(instance);	
		        }
		        instanceList.Clear();
		    }
		    /// <summary>
		    /// Does the same for every handed-out item in mCachedList. GetInstance reactivates only
		    /// the item, not m_GameObject.
		    /// </summary>
		    public void CacheInstanceList()
		    {
		    	gameObject.SetActive(false);
		        foreach (var instance in mCachedList)
		        {
					CacheInstance(instance);	
		        }
		        mCachedList.Clear();
		    }
		    /// <summary>
		    /// Calls InternalRelease on each handed-out item and then destroys it. Items already
		    /// moved into the queue are not in mCachedList, so they are left as they are.
		    /// </summary>
		    public void ReleaseList()
		    {
		    	foreach (var instance in mCachedList)
		        {
		            if(instance != null)
		            {
		            	instance.InternalRelease();
		            	GameObject.Destroy(instance.gameObject);
		            }
		        }
		        mCachedList.Clear();
		    }
        }
		/// <summary>
		/// Scene references set in the inspector, each wrapped in a container type. Read-only
		/// properties for them follow further down.
		/// </summary>
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_DailyRechargebg;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_TotalRechargebg;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_DailyRechargeNode;
		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_DailyRechargeTime;
		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_DailyRechargeTips;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_DailyRechargeDay1;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_DailyRechargeDay2;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_DailyRechargeDay3;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_DailyRechargeDay4;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_DailyRechargeDay5;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_DailyRechargeDay6;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_DailyRechargeDay7;
		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_DailyRechargeGrandTotalDay;
		[UnityEngine.SerializeField]
		private RectTransform_Button_Image_Container m_DailyRechargeGoRechargeBtn;
		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_DailyRechargeTodayPay;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_TotalRechargeNode;
		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_TotalRechargeTime;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_TotalRechargeScrollView;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_TotalRechargeViewport;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_TotalRechargeRroNode;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_TotalRechargePro;
		[UnityEngine.SerializeField]
		private RectTransform_Container m_TotalRechargeContent;
		[UnityEngine.SerializeField]
		private RectTransform_RechargeWelfareUI_TotalRechargeRewardItem_Container m_TotalRechargeRewardItem;
		/// <summary>
		/// Reward items in the order UpdateTotalRechargeNode creates them. That method reads
		/// positions from it using showIndex.
		/// </summary>
		private System.Collections.Generic.List<RechargeWelfareUI_TotalRechargeRewardItem> m_TotalRechargeRewardItems = new System.Collections.Generic.List<RechargeWelfareUI_TotalRechargeRewardItem>();
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_TotalRechargeTop;
		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_TotalRechargeGrandTotal;
		[UnityEngine.SerializeField]
		private RectTransform_Button_Image_Container m_TotalRechargeGoRechargeBtn;
		[UnityEngine.SerializeField]
		private RectTransform_Button_Image_Container m_Back;
		[UnityEngine.SerializeField]
		private RectTransform_Button_Container m_tap_1;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_tap1_unselect;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_tap1_select;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_tap_1_red;
		[UnityEngine.SerializeField]
		private RectTransform_Button_Container m_tap_2;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_tap2_unselect;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_tap2_select;
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_tap_2_red;

        /// <summary>
        /// The order matters because UpdateDailyRechargeNode pairs helper i with
        /// DailyRecharge.items[i].
        /// </summary>
        private void InitDailyRechargeNode(){
            m_DailyRechargeDayUi = new System.Collections.Generic.List<DailyRechargeDayUi>();
            m_DailyRechargeDayUi.Add(new DailyRechargeDayUi(DailyRechargeDay1.rectTransform));
            m_DailyRechargeDayUi.Add(new DailyRechargeDayUi(DailyRechargeDay2.rectTransform));
            m_DailyRechargeDayUi.Add(new DailyRechargeDayUi(DailyRechargeDay3.rectTransform));
            m_DailyRechargeDayUi.Add(new DailyRechargeDayUi(DailyRechargeDay4.rectTransform));
            m_DailyRechargeDayUi.Add(new DailyRechargeDayUi(DailyRechargeDay5.rectTransform));
            m_DailyRechargeDayUi.Add(new DailyRechargeDayUi(DailyRechargeDay6.rectTransform));
            m_DailyRechargeDayUi.Add(new DailyRechargeDayUi(DailyRechargeDay7.rectTransform));
        }

        /// <summary>
        /// If the continuous manager has no current activity dto, the daily background and node are
        /// hidden and nothing else is drawn. Otherwise it fills the tips, today's pay and streak
        /// texts from localized formats, then the time label, then each day. Today's pay uses two
        /// decimals, so 5 becomes "5.00".
        /// </summary>
        private void UpdateDailyRechargeNode(){
            var dto = m_ContinuousRechargeMgr.CurActivityDto();
            if(dto == null)
            {
                DailyRechargebg.SetActive(false);
                DailyRechargeNode.SetActive(false);
                return;
            }

            var maxRecharge = m_ContinuousRechargeMgr.GetDayMaxRecharge();
            DailyRechargeTips.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9104), maxRecharge));
            DailyRechargeTodayPay.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9105), dto.DayRechargeCount.ToString("0.00"), maxRecharge));
            DailyRechargeGrandTotalDay.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9106), dto.ContinuousDay));

            UpdateDailyRechargeDt();
            // The loop runs over the table's length but checks the helper count. Table entries
            // past the seventh are ignored, and a day with no table entry keeps whatever it showed
            // before.
            for (int i = 0; i < Global.gApp.gGameData.DailyRecharge.items.Length; i++)
            {
                if (i < m_DailyRechargeDayUi.Count)
                {
                    m_DailyRechargeDayUi[i].UpdateUi(m_ContinuousRechargeMgr, dto, Global.gApp.gGameData.DailyRecharge.items[i]);
                }
            }
        }

        /// <summary>
        /// With no active activity the label shows tip 3145. Otherwise it shows the time left until
        /// the activity closes, formatted as days-and-hours or hours-and-minutes. Update calls this
        /// about once a second while tab 1 is selected.
        /// </summary>
        private void UpdateDailyRechargeDt(){
            var active = m_ContinuousRechargeMgr.NowActive;
            if(active == null)
            {
                DailyRechargeTime.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(3145));
                return;
            }
            var timeLeft = Global.gApp.gSystemMgr.gActivityMgr.GetCloseDayTimeLeft(active);
            DailyRechargeTime.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(timeLeft));
        }
        

        private void UpdateDailyRechargeEffect(){
            
        }

        
		public RectTransform_Image_Container DailyRechargebg{
			get{
				return m_DailyRechargebg;
			}
		}
		public RectTransform_Image_Container TotalRechargebg{
			get{
				return m_TotalRechargebg;
			}
		}
		public RectTransform_Container DailyRechargeNode{
			get{
				return m_DailyRechargeNode;
			}
		}
		public RectTransform_Text_Container DailyRechargeTime{
			get{
				return m_DailyRechargeTime;
			}
		}
		public RectTransform_Text_Container DailyRechargeTips{
			get{
				return m_DailyRechargeTips;
			}
		}
		public RectTransform_Container DailyRechargeDay1{
			get{
				return m_DailyRechargeDay1;
			}
		}
		public RectTransform_Container DailyRechargeDay2{
			get{
				return m_DailyRechargeDay2;
			}
		}
		public RectTransform_Container DailyRechargeDay3{
			get{
				return m_DailyRechargeDay3;
			}
		}
		public RectTransform_Container DailyRechargeDay4{
			get{
				return m_DailyRechargeDay4;
			}
		}
		public RectTransform_Container DailyRechargeDay5{
			get{
				return m_DailyRechargeDay5;
			}
		}
		public RectTransform_Container DailyRechargeDay6{
			get{
				return m_DailyRechargeDay6;
			}
		}
		public RectTransform_Container DailyRechargeDay7{
			get{
				return m_DailyRechargeDay7;
			}
		}
		public RectTransform_Text_Container DailyRechargeGrandTotalDay{
			get{
				return m_DailyRechargeGrandTotalDay;
			}
		}
		public RectTransform_Button_Image_Container DailyRechargeGoRechargeBtn{
			get{
				return m_DailyRechargeGoRechargeBtn;
			}
		}
		public RectTransform_Text_Container DailyRechargeTodayPay{
			get{
				return m_DailyRechargeTodayPay;
			}
		}
		public RectTransform_Container TotalRechargeNode{
			get{
				return m_TotalRechargeNode;
			}
		}
		public RectTransform_Text_Container TotalRechargeTime{
			get{
				return m_TotalRechargeTime;
			}
		}
		public RectTransform_Image_Container TotalRechargeScrollView{
			get{
				return m_TotalRechargeScrollView;
			}
		}
		public RectTransform_Image_Container TotalRechargeViewport{
			get{
				return m_TotalRechargeViewport;
			}
		}
		public RectTransform_Container TotalRechargeRroNode{
			get{
				return m_TotalRechargeRroNode;
			}
		}
		public RectTransform_Image_Container TotalRechargePro{
			get{
				return m_TotalRechargePro;
			}
		}
		public RectTransform_Container TotalRechargeContent{
			get{
				return m_TotalRechargeContent;
			}
		}
		public RectTransform_RechargeWelfareUI_TotalRechargeRewardItem_Container TotalRechargeRewardItem{
			get{
				return m_TotalRechargeRewardItem;
			}
		}
		public RectTransform_Image_Container TotalRechargeTop{
			get{
				return m_TotalRechargeTop;
			}
		}
		public RectTransform_Text_Container TotalRechargeGrandTotal{
			get{
				return m_TotalRechargeGrandTotal;
			}
		}
		public RectTransform_Button_Image_Container TotalRechargeGoRechargeBtn{
			get{
				return m_TotalRechargeGoRechargeBtn;
			}
		}
		public RectTransform_Button_Image_Container Back{
			get{
				return m_Back;
			}
		}
		public RectTransform_Button_Container tap_1{
			get{
				return m_tap_1;
			}
		}
		public RectTransform_Image_Container tap1_unselect{
			get{
				return m_tap1_unselect;
			}
		}
		public RectTransform_Image_Container tap1_select{
			get{
				return m_tap1_select;
			}
		}
		public RectTransform_Image_Container tap_1_red{
			get{
				return m_tap_1_red;
			}
		}
		public RectTransform_Button_Container tap_2{
			get{
				return m_tap_2;
			}
		}
		public RectTransform_Image_Container tap2_unselect{
			get{
				return m_tap2_unselect;
			}
		}
		public RectTransform_Image_Container tap2_select{
			get{
				return m_tap2_select;
			}
		}
		public RectTransform_Image_Container tap_2_red{
			get{
				return m_tap_2_red;
			}
		}

		/// <summary>
		/// The base window calls this to free the pool: every handed-out reward item is released
		/// and destroyed.
		/// </summary>
		protected override void OnReleaseList()
		{
		    TotalRechargeRewardItem.ReleaseList();
        }

		/// <summary>
		/// The managers and the day helpers must be set before UpdateTab, because UpdateTab reads
		/// both and redraws a tab. The window opens on tab 1 when the continuous activity id is not
		/// -1, and on tab 2 otherwise.
		/// </summary>
		public override void Init(string name, WndUICfg info)
        {
            // The first timed refresh happens about a second after Init. UpdateTab has already
            // filled the label by then.
            m_LastUpdateTime = 1f;
            m_CurSelectTab = 1;
            base.Init(name, info);
            ChangeLanguage();
            m_ContinuousRechargeMgr = Global.gApp.gSystemMgr.gContinuousRechargeMgr;
            m_CumulativeRechargeMgr = Global.gApp.gSystemMgr.gCumulativeRechargeMgr;
            InitDailyRechargeNode();
            InitTotalRechargeNode();

            InitTabUi();
            UpdateTab(m_ContinuousRechargeMgr.NowActiveId != -1 ? 1 : 2);
            SetMenuTab(13);
        }

        /// <summary>
        /// Runs once per window. Both go-recharge buttons share the same handler.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            Back.SetOnClick(TouchClose);
            DailyRechargeGoRechargeBtn.SetOnClick(OnDailyRechargeGoRechargeBtn);
            TotalRechargeGoRechargeBtn.SetOnClick(OnDailyRechargeGoRechargeBtn);
            
        }

        

        /// <summary>
        /// Each time the countdown runs out, the time label of the selected tab is refreshed. At 60
        /// frames per second with a deltaTime of about 0.0167, that is roughly every 60 frames.
        /// </summary>
        private void Update()
        {
            m_LastUpdateTime -= Time.deltaTime;
            if(m_LastUpdateTime <= 0){
                m_LastUpdateTime = 1f;
                if(m_CurSelectTab == 1)
                {
                    UpdateDailyRechargeDt();
                }
                else
                {
                    UpdateTotalRechargeDt();
                }
            }
            // The effect branch keeps running each frame until m_AniTime passes 1.
            if(m_AniTime <= 1f)
            {
                m_AniTime += Time.deltaTime;
                if(m_CurSelectTab == 1)
                {
                    UpdateDailyRechargeEffect();
                }
                else
                {
                    UpdateTotalRechargeEffect();
                }
            }
        }
        
        private void OnDailyRechargeGoRechargeBtn()
        {
            Global.gApp.gSystemMgr.DirectTo(10012, false);
        }

        /// <summary>
        /// If neither activity is running, the window closes and broadcasts tip 3145. Otherwise the
        /// tab is chosen again: tab 2 if the continuous id is -1, tab 1 if the cumulative id is -1,
        /// and the current tab if both are running.
        /// </summary>
        private void OnProductActivitDataChange()
        {
            if(m_ContinuousRechargeMgr.NowActiveId == -1 && m_CumulativeRechargeMgr.NowActiveId == -1)
            {
                TouchClose();
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 3145);
            }
            else
            {
                UpdateTab(m_ContinuousRechargeMgr.NowActiveId == -1 ? 2 : (m_CumulativeRechargeMgr.NowActiveId == -1 ? 1 : m_CurSelectTab));
                if(m_CurSelectTab == 1)
                {
                    UpdateDailyRechargeNode();
                }
                else
                {
                    UpdateTotalRechargeNode();
                }
            }
        }

        /// <summary>
        /// Passing isReg as true subscribes to the activity-data event and passing false
        /// unsubscribes, so the handler is only live between the two calls.
        /// </summary>
        protected override void OnRegEvent(bool isReg)
        {
            base.OnRegEvent(isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ProductActivitDataChange, OnProductActivitDataChange, isReg);
        }

        private void InitTabUi()
        {
            tap_1.SetOnClick(OnTabClick1);
            tap_2.SetOnClick(OnTabClick2);
        }

        /// <summary>
        /// Sets the select and unselect images for the given tab. Both tab buttons are shown only
        /// when both activities are running; with just one running, the buttons are hidden and the
        /// user cannot switch. For example, with a continuous id of 5 and a cumulative id of -1,
        /// allNotOpen is false and both buttons are hidden. The red dots follow each manager's
        /// IsRed, and the node and background of the chosen tab are shown before it is redrawn.
        /// </summary>
        private void UpdateTab(int tab)
        {
            m_CurSelectTab = tab;
            tap1_select.SetActive(tab == 1);
            tap1_unselect.SetActive(tab != 1);
            tap2_select.SetActive(tab == 2);
            tap2_unselect.SetActive(tab != 2);

            var allNotOpen = (m_ContinuousRechargeMgr.NowActiveId != -1) && (m_CumulativeRechargeMgr.NowActiveId != -1);
            tap_1.SetActive(allNotOpen && m_ContinuousRechargeMgr.NowActiveId != -1);
            tap_2.SetActive(allNotOpen && m_CumulativeRechargeMgr.NowActiveId != -1);

            m_tap_1_red.SetActive(m_ContinuousRechargeMgr.IsRed());
            m_tap_2_red.SetActive(m_CumulativeRechargeMgr.IsRed());

            DailyRechargeNode.SetActive(tab == 1);
            DailyRechargebg.SetActive(tab == 1);
            TotalRechargeNode.SetActive(tab == 2);
            TotalRechargebg.SetActive(tab == 2);
            if(tab == 1)
            {
                UpdateDailyRechargeNode();
            }
            else
            {
                UpdateTotalRechargeNode();
            }
        }

        private void OnTabClick1()
        {
            UpdateTab(1);
        }

        private void OnTabClick2()
        {
            UpdateTab(2);
        }


        /// <summary>
        /// Every scroll movement moves the progress node to the content's position, so the bar
        /// scrolls with the items.
        /// </summary>
        private void InitTotalRechargeNode(){
            m_TotalRechargeScrollView.gameObject.GetComponent<UnityEngine.UI.ScrollRect>().onValueChanged.AddListener(OnPassScrolListenerMethod);
        }

        /// <summary>
        /// If the cumulative manager has no dto, the tab's background and node are hidden.
        /// Otherwise it shows the total with two decimals, puts all items back in the pool, and
        /// takes one item per table row, reusing pooled items first. It then sizes the progress
        /// bar, fills it and scrolls to the next reward tier.
        /// </summary>
        private void UpdateTotalRechargeNode(){
            var dto = m_CumulativeRechargeMgr.CurActivityDto();
            if(dto == null)
            {
                TotalRechargebg.SetActive(false);
                TotalRechargeNode.SetActive(false);
                return;
            }

            TotalRechargeGrandTotal.SetText(dto.CumulativeRecharge.ToString("0.00"));
            UpdateTotalRechargeDt();

            TotalRechargeRewardItem.CacheInstanceList();
            int showIndex = -1;
            float indexPrice = 0f;
            // showIndex becomes the first row whose product price times PayMultiple is strictly
            // greater than the total rounded to 2 decimals. For example, with prices 6, 30 and 98
            // and a total of 30.00, the result is showIndex 2 with indexPrice 98. Reaching a price
            // exactly counts as reached. If no row qualifies, showIndex stays at -1.
            for (int i = 0; i < Global.gApp.gGameData.GrandTotalRecharge.items.Length; i++)
            {
                var item = TotalRechargeRewardItem.GetInstance();
                m_TotalRechargeRewardItems.Add(item);
                var data = Global.gApp.gGameData.GrandTotalRecharge.items[i];
                item.InitUi(m_CumulativeRechargeMgr, data, i);
                if(showIndex == -1){
                    var productPrice = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPrice(data.PayId) * data.PayMultiple;
                    if(productPrice > System.Math.Round(dto.CumulativeRecharge, 2))
                    {
                        showIndex = i;
                        indexPrice = productPrice;
                    }
                }
            }
            // Makes the top element the last sibling so it is drawn above the reward items.
            TotalRechargeTop.rectTransform.SetAsLastSibling();

            // Forces the layout to rebuild now, so the content size and item positions read below
            // include the items just added.
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(m_TotalRechargeContent.rectTransform);
            // The progress node is as wide as the content and as tall as the content minus half an
            // item height.
            m_TotalRechargeRroNode.rectTransform.sizeDelta = new Vector2(m_TotalRechargeContent.rectTransform.sizeDelta.x, m_TotalRechargeContent.rectTransform.sizeDelta.y - TotalRechargeRewardItem.rectTransform.sizeDelta.y / 2f);
            // When every tier is reached, the bar is full and the content is placed at the view
            // height minus the content height. For example, a 600 view and 1500 content give y =
            // -900.
            if(showIndex == -1)
            {
                m_TotalRechargePro.SetFillAmount(1, 1);
                m_TotalRechargeContent.rectTransform.localPosition = new Vector3(m_TotalRechargeContent.rectTransform.localPosition.x, m_TotalRechargeScrollView.rectTransform.sizeDelta.y - m_TotalRechargeContent.rectTransform.sizeDelta.y, m_TotalRechargeContent.rectTransform.localPosition.z);
            }
            else
            {
                // The progress node's height is passed as the second fill argument, and the fill
                // value is computed in the same units.
                var width = m_TotalRechargeRroNode.rectTransform.sizeDelta.y;
                var golodFrom = 0f;
                if(showIndex > 0){
                    // The bar starts from the previous item's y plus half an item height. For the
                    // first tier it starts from 0.
                    golodFrom = m_TotalRechargeRewardItems[showIndex - 1].transform.localPosition.y + TotalRechargeRewardItem.rectTransform.sizeDelta.y / 2f;
                }
                var golodTo = m_TotalRechargeRewardItems[showIndex].transform.localPosition.y + TotalRechargeRewardItem.rectTransform.sizeDelta.y / 2f;
                var preprice = 0f;
                double recharge = dto.CumulativeRecharge;
                if(showIndex > 0){
                    var previtem = Global.gApp.gGameData.GrandTotalRecharge.items[showIndex - 1];
                    preprice = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPrice(previtem.PayId) * previtem.PayMultiple;
                }
                // Fills the bar in proportion to progress between the previous tier and the next
                // one. For example, with preprice 30, indexPrice 98 and a total of 64, the
                // fraction is 0.5; with from = 100 and to = 300, the fill is 200.
                m_TotalRechargePro.SetFillAmount(golodFrom + (golodTo - golodFrom) * ((recharge - preprice) / (indexPrice - preprice)), width);
                // The target item is scrolled toward the middle of the view, with y clamped
                // between minus the content height and minus the view height. For example, with a
                // view height of 600, an item y of 900 and a content height of 1500, revertY =
                // -600 - (900 - 300) = -1200, which lies inside [-1500, -600] and is kept.
                var maxY = -m_TotalRechargeScrollView.rectTransform.rect.height;
                var minY = -m_TotalRechargeContent.rectTransform.rect.height;
                var revertY = -m_TotalRechargeScrollView.rectTransform.rect.height - (m_TotalRechargeRewardItems[showIndex].transform.localPosition.y - m_TotalRechargeScrollView.rectTransform.rect.height / 2f);
                if(revertY > maxY)
                {
                    revertY = maxY;
                }else if(revertY < minY){
                    revertY = minY;
                }
                m_TotalRechargeContent.rectTransform.localPosition = new Vector3(m_TotalRechargeContent.rectTransform.localPosition.x, revertY, m_TotalRechargeContent.rectTransform.localPosition.z);
                // The progress node is moved to match the content, just as the scroll listener
                // does.
                m_TotalRechargeRroNode.rectTransform.localPosition = m_TotalRechargeContent.rectTransform.localPosition;
                
                
            }
        }

        /// <summary>
        /// Works like UpdateDailyRechargeDt but uses the cumulative manager's active activity.
        /// Update calls it about once a second while tab 2 is selected.
        /// </summary>
        private void UpdateTotalRechargeDt(){
            var active = m_CumulativeRechargeMgr.NowActive;
            if(active == null)
            {
                TotalRechargeTime.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(3145));
                return;
            }
            var timeLeft = Global.gApp.gSystemMgr.gActivityMgr.GetCloseDayTimeLeft(active);
            TotalRechargeTime.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(timeLeft));
        }

        /// <summary>
        /// Runs UpdateEffect on every item currently handed out by the pool, each frame while
        /// m_AniTime is at most 1.
        /// </summary>
        private void UpdateTotalRechargeEffect(){
            for (int i = 0; i < TotalRechargeRewardItem.mCachedList.Count; i++)
            {
                TotalRechargeRewardItem.mCachedList[i].UpdateEffect();
            }
        }

        /// <summary>
        /// The scroll value is not used; only the content's current local position is copied.
        /// </summary>
        private void OnPassScrolListenerMethod(UnityEngine.Vector2 value)
        {
            m_TotalRechargeRroNode.rectTransform.localPosition = m_TotalRechargeContent.rectTransform.localPosition;
        }
    }
}
