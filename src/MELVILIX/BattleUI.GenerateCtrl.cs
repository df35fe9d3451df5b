/*
 * Holds BattleUI's inspector-assigned references to its on-screen nodes. Each reference is wrapped
 * in a small container type and exposed through a read-only property. Four nested pool classes sit
 * alongside them, each cloning a template component on demand. GetInstance first drains a queue of
 * parked instances and instantiates a fresh clone only when no live one is left, then places the
 * instance under the template's parent with the template's local transform. CacheInstance parks
 * instances inactive in that queue, while mCachedList records every handed-out instance so
 * CacheInstanceList can park them all and ReleaseList can destroy them. The four pools share
 * identical logic and differ only in component type.
 */
#pragma warning disable CS0169, CS0414, CS0219
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using System.Runtime.CompilerServices;

namespace MELVILIX
{
	public partial class BattleUI
	{
		/// <summary>
		/// Shown and hidden by SetVisible, PlayUIShow and SetDynamicNodeVisible. Flying props are
		/// reparented under it while they travel, and the Canvas above it supplies the rect used to
		/// place them.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_DynamicNode;
		public RectTransform_Container DynamicNode { get { return m_DynamicNode; } }

		[SerializeField]
		RectTransform_Container m_PropArrowNode;
		public RectTransform_Container PropArrowNode { get { return m_PropArrowNode; } }

		/// <summary>
		/// Pool of prop arrows; BattleUI hides the template at init and keeps one clone per tracked
		/// prop guid.
		/// </summary>
		[SerializeField]
		RectTransform_BattleUI_PropArrowPoint_Container m_PropArrowPoint;
		public RectTransform_BattleUI_PropArrowPoint_Container PropArrowPoint { get { return m_PropArrowPoint; } }

		/// <summary>
		/// Active only while at least one boss is tracked, and hidden again when the last one is
		/// removed.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_BossHpNode;
		public RectTransform_Container BossHpNode { get { return m_BossHpNode; } }

		[SerializeField]
		RectTransform_Image_Container m_redprogress_bg;
		public RectTransform_Image_Container redprogress_bg { get { return m_redprogress_bg; } }

		/// <summary>
		/// Fill amount is the HP percent of the tracked boss with the lowest percent; hit messages
		/// refresh it only for that boss.
		/// </summary>
		[SerializeField]
		RectTransform_Image_Container m_hpprogress;
		public RectTransform_Image_Container hpprogress { get { return m_hpprogress; } }

		/// <summary>
		/// Shows the localized name of that same boss.
		/// </summary>
		[SerializeField]
		RectTransform_Text_Container m_BossName;
		public RectTransform_Text_Container BossName { get { return m_BossName; } }

		[SerializeField]
		RectTransform_Container m_RightTop;
		public RectTransform_Container RightTop { get { return m_RightTop; } }

		[SerializeField]
		RectTransform_Container m_LeftTop;
		public RectTransform_Container LeftTop { get { return m_LeftTop; } }

		[SerializeField]
		RectTransform_Container m_LeftBottom;
		public RectTransform_Container LeftBottom { get { return m_LeftBottom; } }

		[SerializeField]
		RectTransform_Container m_RightBottom;
		public RectTransform_Container RightBottom { get { return m_RightBottom; } }

		[SerializeField]
		RectTransform_Container m_ArrowNode;
		public RectTransform_Container ArrowNode { get { return m_ArrowNode; } }

		[SerializeField]
		RectTransform_Image_Container m_ArrowBg;
		public RectTransform_Image_Container ArrowBg { get { return m_ArrowBg; } }

		[SerializeField]
		RectTransform_Container m_RotateNode;
		public RectTransform_Container RotateNode { get { return m_RotateNode; } }

		[SerializeField]
		RectTransform_Text_Container m_Distance;
		public RectTransform_Text_Container Distance { get { return m_Distance; } }

		[SerializeField]
		RectTransform_Image_Container m_ArrowPointBg;
		public RectTransform_Image_Container ArrowPointBg { get { return m_ArrowPointBg; } }

		[SerializeField]
		RectTransform_Image_Container m_battery;
		public RectTransform_Image_Container battery { get { return m_battery; } }

		[SerializeField]
		RectTransform_Image_Container m_capture;
		public RectTransform_Image_Container capture { get { return m_capture; } }

		[SerializeField]
		RectTransform_Image_Container m_monster;
		public RectTransform_Image_Container monster { get { return m_monster; } }

		[SerializeField]
		RectTransform_Image_Container m_property;
		public RectTransform_Image_Container property { get { return m_property; } }

		[SerializeField]
		RectTransform_Image_Container m_copter;
		public RectTransform_Image_Container copter { get { return m_copter; } }

		[SerializeField]
		RectTransform_Container m_RotateNodePoint;
		public RectTransform_Container RotateNodePoint { get { return m_RotateNodePoint; } }

		[SerializeField]
		RectTransform_Text_Container m_DistancePoint;
		public RectTransform_Text_Container DistancePoint { get { return m_DistancePoint; } }

		[SerializeField]
		RectTransform_Container m_SkillNode;
		public RectTransform_Container SkillNode { get { return m_SkillNode; } }

		[SerializeField]
		RectTransform_BattleUI_skill_Container m_skill;
		public RectTransform_BattleUI_skill_Container skill { get { return m_skill; } }

		[SerializeField]
		RectTransform_Container m_FightBuffTips;
		public RectTransform_Container FightBuffTips { get { return m_FightBuffTips; } }

		[SerializeField]
		RectTransform_Text_Container m_FightBuffTipsTitle;
		public RectTransform_Text_Container FightBuffTipsTitle { get { return m_FightBuffTipsTitle; } }

		[SerializeField]
		RectTransform_Text_Container m_FightBuffTipsDec;
		public RectTransform_Text_Container FightBuffTipsDec { get { return m_FightBuffTipsDec; } }

		/// <summary>
		/// Trial-robot button, shown with a click handler only while the robot pet is still locked
		/// and hidden once the pet joins the battle.
		/// </summary>
		[SerializeField]
		RectTransform_Button_Image_Container m_expRobot;
		public RectTransform_Button_Image_Container expRobot { get { return m_expRobot; } }

		/// <summary>
		/// Handed to other code through GetHPNode.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_HPNode;
		public RectTransform_Container HPNode { get { return m_HPNode; } }

		[SerializeField]
		RectTransform_Container m_StaticNode;
		public RectTransform_Container StaticNode { get { return m_StaticNode; } }

		/// <summary>
		/// Its local y is overwritten with the second value of every camera-position message, while
		/// x and z are kept.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_reclipNode;
		public RectTransform_Container reclipNode { get { return m_reclipNode; } }

		/// <summary>
		/// Shows only the remaining rounds, whereas txt_clipNum shows remaining/max.
		/// </summary>
		[SerializeField]
		RectTransform_Text_Container m_txt_clipNum1;
		public RectTransform_Text_Container txt_clipNum1 { get { return m_txt_clipNum1; } }

		/// <summary>
		/// Reload indicator whose fill is one minus the reload ratio, so a ratio of 1 leaves it
		/// empty.
		/// </summary>
		[SerializeField]
		RectTransform_Image_Container m_img_reclip;
		public RectTransform_Image_Container img_reclip { get { return m_img_reclip; } }

		/// <summary>
		/// Passed once to the device-adaptation helper during Init.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_topUi;
		public RectTransform_Container topUi { get { return m_topUi; } }

		[SerializeField]
		RectTransform_Button_Image_Container m_pause;
		public RectTransform_Button_Image_Container pause { get { return m_pause; } }

		/// <summary>
		/// Pool for HP hearts: one clone per point of max HP, each filled by how much of its point
		/// remains.
		/// </summary>
		[SerializeField]
		RectTransform_BattleUI_HeartItem_Container m_HeartItem;
		public RectTransform_BattleUI_HeartItem_Container HeartItem { get { return m_HeartItem; } }

		[SerializeField]
		RectTransform_Text_Container m_txt_clipNum;
		public RectTransform_Text_Container txt_clipNum { get { return m_txt_clipNum; } }

		/// <summary>
		/// Hidden at Init and shown only when debug is open, together with the CitiaoBtn handler
		/// that reads CiTiaoText.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_DebugNode;
		public RectTransform_Container DebugNode { get { return m_DebugNode; } }

		[SerializeField]
		RectTransform_Container m_AddCiTiao;
		public RectTransform_Container AddCiTiao { get { return m_AddCiTiao; } }

		[SerializeField]
		RectTransform_InputField_Image_Container m_CiTiaoText;
		public RectTransform_InputField_Image_Container CiTiaoText { get { return m_CiTiaoText; } }

		[SerializeField]
		RectTransform_Button_Image_Container m_CitiaoBtn;
		public RectTransform_Button_Image_Container CitiaoBtn { get { return m_CitiaoBtn; } }

		[SerializeField]
		RectTransform_Image_Container m_LVprogress_bg;
		public RectTransform_Image_Container LVprogress_bg { get { return m_LVprogress_bg; } }

		/// <summary>
		/// Target experience fill, set at once by each GainExp message.
		/// </summary>
		[SerializeField]
		RectTransform_Image_Container m_LvProgressadvance;
		public RectTransform_Image_Container LvProgressadvance { get { return m_LvProgressadvance; } }

		/// <summary>
		/// Displayed experience fill. Within one level it climbs toward LvProgressadvance at 0.3
		/// per second, and on a level change it is set to the target directly.
		/// </summary>
		[SerializeField]
		RectTransform_Image_Container m_LvProgress;
		public RectTransform_Image_Container LvProgress { get { return m_LvProgress; } }

		[SerializeField]
		RectTransform_Container m_texiao_tishi;
		public RectTransform_Container texiao_tishi { get { return m_texiao_tishi; } }

		[SerializeField]
		RectTransform_Text_Container m_percentage_text;
		public RectTransform_Text_Container percentage_text { get { return m_percentage_text; } }

		[SerializeField]
		RectTransform_Text_Container m_lv_text;
		public RectTransform_Text_Container lv_text { get { return m_lv_text; } }

		/// <summary>
		/// Large digit shown only in the last ten seconds; its Animator restarts each time the
		/// second count drops.
		/// </summary>
		[SerializeField]
		RectTransform_Text_Container m_txt_timeleft10;
		public RectTransform_Text_Container txt_timeleft10 { get { return m_txt_timeleft10; } }

		[SerializeField]
		RectTransform_Container m_timeNode;
		public RectTransform_Container timeNode { get { return m_timeNode; } }

		/// <summary>
		/// Minutes and seconds of the countdown are written into separate texts, each formatted by
		/// NumberString.
		/// </summary>
		[SerializeField]
		RectTransform_Text_Container m_txt_timeleft_mm;
		public RectTransform_Text_Container txt_timeleft_mm { get { return m_txt_timeleft_mm; } }

		[SerializeField]
		RectTransform_Text_Container m_txt_timeleft_colon;
		public RectTransform_Text_Container txt_timeleft_colon { get { return m_txt_timeleft_colon; } }

		[SerializeField]
		RectTransform_Text_Container m_txt_timeleft_ss;
		public RectTransform_Text_Container txt_timeleft_ss { get { return m_txt_timeleft_ss; } }

		[SerializeField]
		RectTransform_Container m_PvpTime;
		public RectTransform_Container PvpTime { get { return m_PvpTime; } }

		[SerializeField]
		RectTransform_Image_Container m_PvpTime_icon;
		public RectTransform_Image_Container PvpTime_icon { get { return m_PvpTime_icon; } }

		/// <summary>
		/// Shows the raw remaining seconds with a trailing s and quote mark; for 45 seconds the
		/// text is 45 s".
		/// </summary>
		[SerializeField]
		RectTransform_Text_Container m_Pvp_num;
		public RectTransform_Text_Container Pvp_num { get { return m_Pvp_num; } }

		[SerializeField]
		RectTransform_Image_Container m_enemy;
		public RectTransform_Image_Container enemy { get { return m_enemy; } }

		/// <summary>
		/// Killed-monster count, refreshed every half second rather than on each kill.
		/// </summary>
		[SerializeField]
		RectTransform_Text_Container m_kill_num;
		public RectTransform_Text_Container kill_num { get { return m_kill_num; } }

		[SerializeField]
		RectTransform_Container m_box;
		public RectTransform_Container box { get { return m_box; } }

		[SerializeField]
		RectTransform_Image_Container m_box_icon;
		public RectTransform_Image_Container box_icon { get { return m_box_icon; } }

		/// <summary>
		/// Item-prop count, reset to 0 at Init and refreshed on each prop-added message.
		/// </summary>
		[SerializeField]
		RectTransform_Text_Container m_box_num;
		public RectTransform_Text_Container box_num { get { return m_box_num; } }

		/// <summary>
		/// Monster-wave countdown group, visible only while at least one second remains.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_survive;
		public RectTransform_Container survive { get { return m_survive; } }

		/// <summary>
		/// Fill is 1 minus the fractional part of the remaining seconds, so it rises from near 0
		/// toward 1 as each second passes; for example, 2.9 gives 0.1 and 2.1 gives 0.9.
		/// </summary>
		[SerializeField]
		RectTransform_Image_Container m_countdownpro;
		public RectTransform_Image_Container countdownpro { get { return m_countdownpro; } }

		[SerializeField]
		RectTransform_Text_Container m_survive_remain;
		public RectTransform_Text_Container survive_remain { get { return m_survive_remain; } }

		/// <summary>
		/// Shock-mode panel, hidden at Init and shown only by InitShock.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_PvpNode;
		public RectTransform_Container PvpNode { get { return m_PvpNode; } }

		/// <summary>
		/// Both score texts receive the same distance text; runScore is shown on foot and carScore
		/// while in the car.
		/// </summary>
		[SerializeField]
		RectTransform_Text_Container m_txt_runScore;
		public RectTransform_Text_Container txt_runScore { get { return m_txt_runScore; } }

		[SerializeField]
		RectTransform_Image_Container m_runScoreBG;
		public RectTransform_Image_Container runScoreBG { get { return m_runScoreBG; } }

		[SerializeField]
		RectTransform_Text_Container m_txt_carScore;
		public RectTransform_Text_Container txt_carScore { get { return m_txt_carScore; } }

		[SerializeField]
		RectTransform_Image_Container m_carScoreBG;
		public RectTransform_Image_Container carScoreBG { get { return m_carScoreBG; } }

		/// <summary>
		/// Rank-up tip, opened by a score message that beats the shown rank and closed once the
		/// count-down animation settles.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_tipNode;
		public RectTransform_Container tipNode { get { return m_tipNode; } }

		[SerializeField]
		RectTransform_Image_Container m_img_arrow;
		public RectTransform_Image_Container img_arrow { get { return m_img_arrow; } }

		[SerializeField]
		RectTransform_Text_Container m_txt_rankUp;
		public RectTransform_Text_Container txt_rankUp { get { return m_txt_rankUp; } }

		[SerializeField]
		RectTransform_Container m_rankNum;
		public RectTransform_Container rankNum { get { return m_rankNum; } }

		/// <summary>
		/// Counts down one rank at a time toward the newly reached rank.
		/// </summary>
		[SerializeField]
		RectTransform_Text_Container m_oldRank;
		public RectTransform_Text_Container oldRank { get { return m_oldRank; } }

		[SerializeField]
		RectTransform_Text_Container m_newRank;
		public RectTransform_Text_Container newRank { get { return m_newRank; } }

		/// <summary>
		/// Exit-unlock progress group, restarted on every positive progress message.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_unLockNode;
		public RectTransform_Container unLockNode { get { return m_unLockNode; } }

		[SerializeField]
		RectTransform_Text_Container m_deciphering;
		public RectTransform_Text_Container deciphering { get { return m_deciphering; } }

		[SerializeField]
		RectTransform_Text_Container m_blastingTips;
		public RectTransform_Text_Container blastingTips { get { return m_blastingTips; } }

		[SerializeField]
		RectTransform_Image_Container m_unlockPro;
		public RectTransform_Image_Container unlockPro { get { return m_unlockPro; } }

		[SerializeField]
		RectTransform_Text_Container m_unlock;
		public RectTransform_Text_Container unlock { get { return m_unlock; } }

		[SerializeField]
		RectTransform_Container m_CarProgressNode;
		public RectTransform_Container CarProgressNode { get { return m_CarProgressNode; } }

		/// <summary>
		/// Used while car progress is below 0.75; Carprogress2 takes over from there.
		/// </summary>
		[SerializeField]
		RectTransform_Image_Container m_Carprogress;
		public RectTransform_Image_Container Carprogress { get { return m_Carprogress; } }

		[SerializeField]
		RectTransform_Image_Container m_Carprogress2;
		public RectTransform_Image_Container Carprogress2 { get { return m_Carprogress2; } }

		/// <summary>
		/// First-time rules panel; closing it resumes the battle and schedules the game guide.
		/// </summary>
		[SerializeField]
		RectTransform_Container m_img_rules;
		public RectTransform_Container img_rules { get { return m_img_rules; } }

		[SerializeField]
		RectTransform_Button_Image_Container m_pvpRulesMask;
		public RectTransform_Button_Image_Container pvpRulesMask { get { return m_pvpRulesMask; } }

		[SerializeField]
		RectTransform_Button_Image_Container m_rulesClose;
		public RectTransform_Button_Image_Container rulesClose { get { return m_rulesClose; } }

		/// <summary>
		/// Guide image, shown 0.2 s after the Shock game starts or after its rules panel closes.
		/// </summary>
		[SerializeField]
		RectTransform_Image_Container m_gameGuide;
		public RectTransform_Image_Container gameGuide { get { return m_gameGuide; } }

		[SerializeField]
		RectTransform_Container m_TipsNode;
		public RectTransform_Container TipsNode { get { return m_TipsNode; } }

		[SerializeField]
		RectTransform_Container m_DamageNode;
		public RectTransform_Container DamageNode { get { return m_DamageNode; } }

		/// <summary>
		/// Template for floating damage tips; BattleUI hides it and keeps a fixed ring of clones.
		/// </summary>
		[SerializeField]
		RectTransform_BattleUI_AIDamage_Container m_AIDamage;
		public RectTransform_BattleUI_AIDamage_Container AIDamage { get { return m_AIDamage; } }


		/// <summary>
		/// Pool of BattleUI_AIDamage clones made from m_AIDamage; the three pool classes below
		/// repeat this logic for other component types.
		/// </summary>
		[Serializable]
		public class RectTransform_BattleUI_AIDamage_Container
		{
			/// <summary>
			/// Every instance GetInstance has handed out, reused ones included. CacheInstance does
			/// not remove entries, so only CacheInstanceList() and ReleaseList empty this list.
			/// NonSerialized keeps Unity from saving it.
			/// </summary>
			[NonSerialized]
			public List<BattleUI_AIDamage> mCachedList = new List<BattleUI_AIDamage>();
			/// <summary>
			/// The container's own GameObject, which both CacheInstanceList overloads hide.
			/// </summary>
			[SerializeField]
			GameObject m_GameObject;
			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			RectTransform m_rectTransform;
			public RectTransform rectTransform { get { return m_rectTransform; } }

			/// <summary>
			/// Template that is cloned; each instance copies its parent, local transform and
			/// sibling position.
			/// </summary>
			[SerializeField]
			BattleUI_AIDamage m_AIDamage;
			public BattleUI_AIDamage AIDamage { get { return m_AIDamage; } }

			
			/// <summary>
			/// Inactive instances waiting for reuse. CacheInstance creates it lazily, so it stays
			/// null until the first instance is parked, which is why GetInstance null-checks it.
			/// </summary>
			Queue<BattleUI_AIDamage> mCachedInstances;
			public BattleUI_AIDamage GetInstance(bool ignoreSibling = false)
			{
				BattleUI_AIDamage instance = default;
				if (mCachedInstances != null)
				{
					// Skips queued entries whose GameObject has been destroyed. Unity's Object
					// equality reports a destroyed object as equal to null, hence Equals(null)
					// alongside the reference test. Skipped entries leave the queue for good.
					while((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}
				if (instance == null || instance.Equals(null))
				{
					// Reached only when the queue is absent or held no live instance, so
					// InternalInit runs once per clone and not on reuse.
					instance = UnityEngine.Object.Instantiate(m_AIDamage);
					instance.InternalInit();
				}
				// Parent and local transform are copied on every call, reuse included, so a
				// recycled instance loses wherever it was moved to.
				var srcTsf = m_AIDamage.transform;
				var insTsf = instance.transform;
				insTsf.SetParent(srcTsf.parent);
				insTsf.localPosition = srcTsf.localPosition;
				insTsf.localRotation = srcTsf.localRotation;
				insTsf.localScale = srcTsf.localScale;
				// With the template at sibling index 3, each call puts its instance at 4, so later
				// instances sit before earlier ones. With ignoreSibling the instance is placed
				// after all siblings instead.
				if (!ignoreSibling)
					insTsf.SetSiblingIndex(srcTsf.GetSiblingIndex() + 1);
				else
					insTsf.SetAsLastSibling();
				// Needed because a template is often kept inactive and a clone copies that state;
				// reused instances were also hidden by CacheInstance.
				instance.gameObject.SetActive(true);
				// Each call appends, so an instance parked and fetched again is listed again.
				mCachedList.Add(instance);
				return instance;
			}
			/// <summary>
			/// Returns false and changes nothing for a null or destroyed instance or for one
			/// already parked. Otherwise it hides the instance and queues it for the next
			/// GetInstance.
			/// </summary>
			public bool CacheInstance(BattleUI_AIDamage instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<BattleUI_AIDamage>();
				}
				// Contains scans the whole queue; the check stops one instance from being queued
				// twice and then handed to two callers.
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}
			/// <summary>
			/// Hides the container's own GameObject as well as parking every entry of the given
			/// list, then empties that list. Null, destroyed or already-queued entries are skipped
			/// by CacheInstance.
			/// </summary>
			public void CacheInstanceList(List<BattleUI_AIDamage> instanceList)
			{
				gameObject.SetActive(false);
				foreach (var item in instanceList)
				{
					CacheInstance(item);
				}
				instanceList.Clear();
			}
			/// <summary>
			/// Same as the overload above, but for all instances this pool has handed out.
			/// </summary>
			public void CacheInstanceList()
			{
				gameObject.SetActive(false);
				foreach (var item in mCachedList)
				{
					CacheInstance(item);
				}
				mCachedList.Clear();
			}

			/// <summary>
			/// Destroys each handed-out instance after calling its InternalRelease. Queue entries
			/// may then refer to destroyed objects, which the dead-entry loop in GetInstance
			/// discards.
			/// </summary>
			public void ReleaseList()
			{
				foreach (var item in mCachedList)
				{
					// Unity's overloaded null comparison also skips entries that were already
					// destroyed.
					if (item != null)
					{
						item.InternalRelease();
						UnityEngine.Object.Destroy(item.gameObject);
					}
				}
				mCachedList.Clear();
			}

		}

		/// <summary>
		/// Same pooling as the AIDamage container, for heart items cloned from m_HeartItem.
		/// </summary>
		[Serializable]
		public class RectTransform_BattleUI_HeartItem_Container
		{
			[NonSerialized]
			public List<BattleUI_HeartItem> mCachedList = new List<BattleUI_HeartItem>();
			[SerializeField]
			GameObject m_GameObject;
			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			RectTransform m_rectTransform;
			public RectTransform rectTransform { get { return m_rectTransform; } }

			[SerializeField]
			BattleUI_HeartItem m_HeartItem;
			public BattleUI_HeartItem HeartItem { get { return m_HeartItem; } }

			
			/// <summary>
			/// Parked hearts; BattleUI returns every heart here whenever the heart count changes.
			/// </summary>
			Queue<BattleUI_HeartItem> mCachedInstances;
			public BattleUI_HeartItem GetInstance(bool ignoreSibling = false)
			{
				BattleUI_HeartItem instance = default;
				if (mCachedInstances != null)
				{
					while((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}
				if (instance == null || instance.Equals(null))
				{
					instance = UnityEngine.Object.Instantiate(m_HeartItem);
					instance.InternalInit();
				}
				var srcTsf = m_HeartItem.transform;
				var insTsf = instance.transform;
				insTsf.SetParent(srcTsf.parent);
				insTsf.localPosition = srcTsf.localPosition;
				insTsf.localRotation = srcTsf.localRotation;
				insTsf.localScale = srcTsf.localScale;
				// BattleUI calls this without ignoreSibling and then moves each heart last itself,
				// which keeps hearts in creation order.
				if (!ignoreSibling)
					insTsf.SetSiblingIndex(srcTsf.GetSiblingIndex() + 1);
				else
					insTsf.SetAsLastSibling();
				instance.gameObject.SetActive(true);
				mCachedList.Add(instance);
				return instance;
			}
			public bool CacheInstance(BattleUI_HeartItem instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<BattleUI_HeartItem>();
				}
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}
			public void CacheInstanceList(List<BattleUI_HeartItem> instanceList)
			{
				gameObject.SetActive(false);
				foreach (var item in instanceList)
				{
					CacheInstance(item);
				}
				instanceList.Clear();
			}
			public void CacheInstanceList()
			{
				gameObject.SetActive(false);
				foreach (var item in mCachedList)
				{
					CacheInstance(item);
				}
				mCachedList.Clear();
			}

			public void ReleaseList()
			{
				foreach (var item in mCachedList)
				{
					if (item != null)
					{
						item.InternalRelease();
						UnityEngine.Object.Destroy(item.gameObject);
					}
				}
				mCachedList.Clear();
			}

		}

		/// <summary>
		/// Same pooling as the AIDamage container, for prop arrow points cloned from
		/// m_PropArrowPoint.
		/// </summary>
		[Serializable]
		public class RectTransform_BattleUI_PropArrowPoint_Container
		{
			[NonSerialized]
			public List<BattleUI_PropArrowPoint> mCachedList = new List<BattleUI_PropArrowPoint>();
			[SerializeField]
			GameObject m_GameObject;
			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			RectTransform m_rectTransform;
			public RectTransform rectTransform { get { return m_rectTransform; } }

			[SerializeField]
			BattleUI_PropArrowPoint m_PropArrowPoint;
			public BattleUI_PropArrowPoint PropArrowPoint { get { return m_PropArrowPoint; } }

			
			/// <summary>
			/// Arrows for props that stopped being tracked wait here until the next create message.
			/// </summary>
			Queue<BattleUI_PropArrowPoint> mCachedInstances;
			public BattleUI_PropArrowPoint GetInstance(bool ignoreSibling = false)
			{
				BattleUI_PropArrowPoint instance = default;
				if (mCachedInstances != null)
				{
					while((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}
				if (instance == null || instance.Equals(null))
				{
					instance = UnityEngine.Object.Instantiate(m_PropArrowPoint);
					instance.InternalInit();
				}
				var srcTsf = m_PropArrowPoint.transform;
				var insTsf = instance.transform;
				insTsf.SetParent(srcTsf.parent);
				insTsf.localPosition = srcTsf.localPosition;
				insTsf.localRotation = srcTsf.localRotation;
				insTsf.localScale = srcTsf.localScale;
				if (!ignoreSibling)
					insTsf.SetSiblingIndex(srcTsf.GetSiblingIndex() + 1);
				else
					insTsf.SetAsLastSibling();
				instance.gameObject.SetActive(true);
				mCachedList.Add(instance);
				return instance;
			}
			public bool CacheInstance(BattleUI_PropArrowPoint instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<BattleUI_PropArrowPoint>();
				}
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}
			public void CacheInstanceList(List<BattleUI_PropArrowPoint> instanceList)
			{
				gameObject.SetActive(false);
				foreach (var item in instanceList)
				{
					CacheInstance(item);
				}
				instanceList.Clear();
			}
			public void CacheInstanceList()
			{
				gameObject.SetActive(false);
				foreach (var item in mCachedList)
				{
					CacheInstance(item);
				}
				mCachedList.Clear();
			}

			public void ReleaseList()
			{
				foreach (var item in mCachedList)
				{
					if (item != null)
					{
						item.InternalRelease();
						UnityEngine.Object.Destroy(item.gameObject);
					}
				}
				mCachedList.Clear();
			}

		}

		/// <summary>
		/// Same pooling as the AIDamage container, for skill items cloned from m_skill.
		/// </summary>
		[Serializable]
		public class RectTransform_BattleUI_skill_Container
		{
			[NonSerialized]
			public List<BattleUI_skill> mCachedList = new List<BattleUI_skill>();
			[SerializeField]
			GameObject m_GameObject;
			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			RectTransform m_rectTransform;
			public RectTransform rectTransform { get { return m_rectTransform; } }

			[SerializeField]
			BattleUI_skill m_skill;
			public BattleUI_skill skill { get { return m_skill; } }

			
			Queue<BattleUI_skill> mCachedInstances;
			public BattleUI_skill GetInstance(bool ignoreSibling = false)
			{
				BattleUI_skill instance = default;
				if (mCachedInstances != null)
				{
					while((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}
				if (instance == null || instance.Equals(null))
				{
					instance = UnityEngine.Object.Instantiate(m_skill);
					instance.InternalInit();
				}
				var srcTsf = m_skill.transform;
				var insTsf = instance.transform;
				insTsf.SetParent(srcTsf.parent);
				insTsf.localPosition = srcTsf.localPosition;
				insTsf.localRotation = srcTsf.localRotation;
				insTsf.localScale = srcTsf.localScale;
				if (!ignoreSibling)
					insTsf.SetSiblingIndex(srcTsf.GetSiblingIndex() + 1);
				else
					insTsf.SetAsLastSibling();
				instance.gameObject.SetActive(true);
				mCachedList.Add(instance);
				return instance;
			}
			public bool CacheInstance(BattleUI_skill instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<BattleUI_skill>();
				}
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}
			public void CacheInstanceList(List<BattleUI_skill> instanceList)
			{
				gameObject.SetActive(false);
				foreach (var item in instanceList)
				{
					CacheInstance(item);
				}
				instanceList.Clear();
			}
			public void CacheInstanceList()
			{
				gameObject.SetActive(false);
				foreach (var item in mCachedList)
				{
					CacheInstance(item);
				}
				mCachedList.Clear();
			}

			public void ReleaseList()
			{
				foreach (var item in mCachedList)
				{
					if (item != null)
					{
						item.InternalRelease();
						UnityEngine.Object.Destroy(item.gameObject);
					}
				}
				mCachedList.Clear();
			}

		}
	}
}
#pragma warning restore CS0169, CS0414, CS0219
