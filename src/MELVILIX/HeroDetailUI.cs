/*
 * Shows the detail panel for one hero: its localized name in its quality color, a 3D model with
 * the equipped weapon and armband attached, an attack bonus line, and either a row of skill icons
 * or a text description. OpenUi is the entry point. It stores HeroItem, which FreshUi and the
 * button handlers read later, so it must run before any of them. Ownership decides the footer: an
 * owned hero gets the fight button, and an unowned one gets either lock text or a diamond purchase
 * button. OnBuyHero deducts diamonds, adds the hero and calls FreshUi to swap the footer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class HeroDetailUI : DYBaseUI
	{

		/// <summary>
		/// Set in Init before the base initialisation runs; FreshUi and OnChangeFightHero read it.
		/// </summary>
		private DataMgr.DYHeroMgr m_HeroMgr;
		/// <summary>
		/// The hero being shown; OpenUi sets it, and every later refresh and button handler reads
		/// it.
		/// </summary>
		public DYHeroItem HeroItem;

		/// <summary>
		/// The child of the instantiated model found by the name weapon_bip; the weapon preview is
		/// parented here.
		/// </summary>
		private Transform m_WeaponBip;
		/// <summary>
		/// The weapon preview instance; each UpdateHeroInfoUi call destroys it and creates a new
		/// one.
		/// </summary>
		private GameObject m_ShowWeapon;
		/// <summary>
		/// The armband instance; UpdateArmbandShow destroys it before deciding whether to create a
		/// new one.
		/// </summary>
		private GameObject m_ArmbandObj;
		/// <summary>
		/// The model instance created under m_heroNode by OpenUi.
		/// </summary>
		private GameObject m_Hero;

		//'方块拆分
		[SerializeField]	private RectTransform_Button_Image_Container m_MaskBg;
		[SerializeField]	private RectTransform_Button_Image_Container m_btn_close;
		[SerializeField]	private RectTransform_Image_Container m_img_rank;
		[SerializeField]	private RectTransform_Text_Container m_txt_itemName;
		[SerializeField]	private RectTransform_Container m_heroNode;
		[SerializeField]	private RectTransform_Container m_buffNode1;
		[SerializeField]	private RectTransform_Text_Container m_bufftxt1;
		[SerializeField]	private RectTransform_Container m_buffNode2;
		[SerializeField]	private RectTransform_Text_Container m_bufftxt2;
		[SerializeField]	private RectTransform_Container m_fight_Node;
		[SerializeField]	private RectTransform_Text_Container m_txt_lock;
		[SerializeField]	private RectTransform_Button_Image_Container m_btn_fight;
		[SerializeField]	private RectTransform_Button_Image_Container m_btn_fightgrey;
		[SerializeField]	private RectTransform_Button_Image_Container m_btn_purchas;
		[SerializeField]	private RectTransform_Text_Container m_PurchasNum;
		[SerializeField]	private RectTransform_Image_Container m_skillnode;
		[SerializeField]	private RectTransform_Container m_skill;
		[SerializeField]	private RectTransform_Image_Container m_buffNode;
		[SerializeField]	private RectTransform_Container m_buffgroup;
		[SerializeField]	private RectTransform_Image_Container m_BuffGroup1;
		[SerializeField]	private RectTransform_Button_Image_Container m_BuffGroupIcon1;
		[SerializeField]	private RectTransform_Image_Container m_BuffGroup2;
		[SerializeField]	private RectTransform_Button_Image_Container m_BuffGroupIcon2;
		[SerializeField]	private RectTransform_Image_Container m_BuffGroup3;
		[SerializeField]	private RectTransform_Button_Image_Container m_BuffGroupIcon3;
		[SerializeField]	private RectTransform_Image_Container m_BuffGroup4;
		[SerializeField]	private RectTransform_Button_Image_Container m_BuffGroupIcon4;
		[SerializeField]	private RectTransform_Image_Container m_buff5;
		[SerializeField]	private RectTransform_Image_Container m_BuffGroup5;
		[SerializeField]	private RectTransform_Button_Image_Container m_BuffGroupIcon5;
		[SerializeField]	private RectTransform_Container m_desc;
		[SerializeField]	private RectTransform_Text_Container m_herodesc;
		[SerializeField]	private RectTransform_Container m_SkillTipsNode;
		[SerializeField]	private RectTransform_Image_Container m_SkillTipsLockNode;
		[SerializeField]	private RectTransform_Text_Container m_BuffTipsTitle;
		[SerializeField]	private RectTransform_Text_Container m_BuffTipsDec;

		/// <summary>
		/// Caches the hero manager, runs the base initialisation, then applies the current
		/// language.
		/// </summary>
		public override void Init(string name, WndUICfg info){
			 m_HeroMgr = Global.gApp.gSystemMgr.gHeroMgr;

			 base.Init(name, info);
			 ChangeLanguage();
		}

		/// <summary>
		/// Attaches the close, fight and purchase handlers; each one reads HeroItem when clicked,
		/// so it acts on the hero OpenUi last set.
		/// </summary>
		protected override void InitOnceInfo()
		{
			base.InitOnceInfo();

			m_btn_close.button.onClick.AddListener(TouchClose);
			m_btn_fight.button.onClick.AddListener(OnChangeFightHero);
			m_btn_purchas.button.onClick.AddListener(OnBuyHero);
		}

		public void OpenUi(DYHeroItem heroItem)
		{
			HeroItem = heroItem;

			m_img_rank.gameObject.SetActive(HeroItem.rank >= 2); //英雄大于等于2阶显示阶级

			m_txt_itemName.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(HeroItem.name);
			m_txt_itemName.text.color = DYColorUtil.GetQualityColor(HeroItem.qua);

			Global.gApp.gSystemMgr.gHeroMgr.UpdateHeroNewStateById(heroItem.id); //红点

			// The model is created under m_heroNode and turned 180 degrees around Y. If creation
			// fails, m_WeaponBip keeps whatever value it had before.
			m_Hero = Global.gApp.gResMgr.InstantiateObj(HeroItem.pathUI, m_heroNode.rectTransform);
			if (m_Hero)
			{
				m_Hero.transform.localRotation = Quaternion.Euler(0, 180, 0);
				//主角武器
				m_WeaponBip = m_Hero.transform.Find("weapon_bip");
			}

			//解锁提示
			if (HeroItem.getCondition.Length > 0)
			{
				// The lock text is built from the item's conditions and their tips; FreshUi
				// decides whether it is visible.
				m_txt_lock.text.text = Global.gApp.gFilterFactory.GetUnFinishTips(HeroItem.getCondition, HeroItem.getConditiontips);
			}
			else
			{
				m_txt_lock.text.text = string.Empty;
			}

			//英雄buff
			m_buffNode1.gameObject.SetActive(HeroItem.getAtk.Length > 0);
			// The line is shown when getAtk has any entry, but text is written only when it has at
			// least two. If getAtk[0] is 0, tip 4004 is formatted with the raw second entry; any
			// other value uses tip 4005 with the entry times 100, so a second entry of 2 shows as
			// 200.
			if (HeroItem.getAtk.Length >= 2)
			{
				if (HeroItem.getAtk[0] == 0)
				{
					m_bufftxt1.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(4004), HeroItem.getAtk[1]);
				}
				else
				{
					m_bufftxt1.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(4005), HeroItem.getAtk[1] * 100);
				}
			}
			// The second buff line is always hidden here.
			m_buffNode2.gameObject.SetActive(false);

			// Attaches the weapon and armband to the model created above, so it needs the
			// m_WeaponBip found in that step.
			UpdateHeroInfoUi();

			FreshUi();

			UiTools.AdaptParticlesLayer(m_Hero.gameObject, 93, true);

			// The skill row and the description are exclusive: a non-zero group shows the skill
			// icons and returns early; otherwise the description text is shown.
			if (heroItem.fightCiTiaoGroup != 0) {//战斗词条组
				OpenSkill (heroItem);
				return;
			}
			OpenDes (heroItem);
		}

		private void OpenDes(DYHeroItem heroItem){
			m_desc.SetActive (true);
			m_herodesc.SetText (Global.gApp.gGameData.GetTipsInCurLanguage(heroItem.desc));
		}

		/// <summary>
		/// Fills skill slots from the configured group's item list. A group with exactly one item
		/// uses only the fifth slot; otherwise item i goes into slot i+1 in order. Each icon shows
		/// the tooltip while pressed and hides it on release.
		/// </summary>
		private void OpenSkill(DYHeroItem heroItem){
			m_skillnode.gameObject.SetActive (true);

			int citiaoGroupID = heroItem.fightCiTiaoGroup;
			int[] citiaoGroups = Global.gApp.gGameData.CitiaoGroupDataN.Get (citiaoGroupID).citiaoitems;
			// Parallel lists, so index i pairs a group container with its icon button.
			List<RectTransform_Image_Container> buffGroups = new List<RectTransform_Image_Container>{ m_BuffGroup1, m_BuffGroup2, m_BuffGroup3, m_BuffGroup4, m_BuffGroup5 };
			List<RectTransform_Button_Image_Container> buffIcons = new List<RectTransform_Button_Image_Container> {m_BuffGroupIcon1,m_BuffGroupIcon2,m_BuffGroupIcon3,m_BuffGroupIcon4,m_BuffGroupIcon5};
			if (citiaoGroups.Length == 1) {
				BuffGroup5.SetActive (true);
				DYCitiaoItem citiaoItem5 = Global.gApp.gGameData.CitiaoDataN.Get (citiaoGroups [0]);
				BuffGroupIcon5.image.SetSprite (LoadSprite (citiaoItem5.citiaoIcon));
				BuffGroupIcon5.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = delegate {
					OnPressedDownSkillIcon(citiaoItem5,BuffGroup5.rectTransform);
				};
				BuffGroupIcon5.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = delegate {
					OnPressedUpSkillIcon();
				};
				return;
			}
			// citiaoItem, buffGroup and buffIcon are declared inside the loop, so each delegate
			// captures its own slot's values and not those of the last iteration.
			for (int i = 0; i < citiaoGroups.Length; i++) {
				DYCitiaoItem citiaoItem = Global.gApp.gGameData.CitiaoDataN.Get (citiaoGroups [i]);
				RectTransform_Image_Container buffGroup = buffGroups [i];
				RectTransform_Button_Image_Container buffIcon = buffIcons [i];
				buffGroup.SetActive (true);
				buffIcon.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = delegate {
					OnPressedDownSkillIcon(citiaoItem,buffGroup.rectTransform);
				};
				buffIcon.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = delegate {
					OnPressedUpSkillIcon();
				};
				buffIcon.image.SetSprite (LoadSprite (citiaoItem.citiaoIcon));
			}
		}


		/// <summary>
		/// Fills the tooltip with the item's localized title and its substituted description. It
		/// then converts the pressed group's world position into the local space of the tooltip's
		/// parent and places the tooltip 50 units above it; a group at local (120, -300) puts the
		/// tooltip at (120, -250).
		/// </summary>
		void OnPressedDownSkillIcon(DYCitiaoItem citiaoItem,RectTransform citiaoUI){
			m_SkillTipsNode.SetActive (true);
			m_BuffTipsTitle.SetText(UiTools.Localize(citiaoItem.citiaoTips));
			m_BuffTipsDec.SetText(DYDataReplaceUtils.GetReplaceTips(citiaoItem.citiaoDesc));
			RectTransform parentRect = m_SkillTipsNode.rectTransform.parent.rectTransform ();
			Vector2 pos = UiTools.WorldToLocalPointInRectangle (citiaoUI.position, parentRect);
			m_SkillTipsNode.rectTransform.localPosition = new Vector3 (pos.x, pos.y + 50f, 0f);

		}
		/// <summary>
		/// Hides the single shared tooltip; pressing another icon moves that same node and refills
		/// it.
		/// </summary>
		void OnPressedUpSkillIcon(){
			m_SkillTipsNode.SetActive (false);
		} 

		/// <summary>
		/// Rebuilds the footer from ownership. The fight and purchase buttons are hidden first,
		/// then the branch that applies turns its own elements back on.
		/// </summary>
		public void FreshUi()
		{
			DYHeroInfo heroinfo = m_HeroMgr.GetHeroInfoById(HeroItem.id);
			// The lock text is visible only for unowned heroes; the diamond-purchase branch below
			// hides it again.
			m_txt_lock.gameObject.SetActive(heroinfo == null);
			m_btn_fight.gameObject.SetActive(false);
			m_btn_purchas.gameObject.SetActive(false);

			if (heroinfo == null)
			{
				if(HeroItem.getCondition.Length>0){
					bool canbuy = false;
					int cost=0;
					//钻石
					if(HeroItem.getCondition[0]==DYFilterTypeConstVal.DIAMONDBUY){
						canbuy = true;
						cost = EZMath.IDFloatToInt(HeroItem.getCondition[1]);
					}
					if(canbuy){
						m_txt_lock.gameObject.SetActive(false);
						m_btn_purchas.gameObject.SetActive(true);
						DYItemDTO itemdto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, cost, 41);
						m_PurchasNum.text.text=cost.FormateMoney ();
						// The price turns red when the player cannot pay; OnBuyHero uses the same
						// affordability check.
						m_PurchasNum.text.color= Global.gApp.gGameItemFactory.CanReduceItem(itemdto)?DYColorUtil.CommonBtnColor:DYColorUtil.RedColor;
					}
				}
			}
			else
			{
				m_btn_fight.gameObject.SetActive(true);
				// The grey overlay shows when this hero is already the current fight hero.
				m_btn_fightgrey.gameObject.SetActive(m_HeroMgr.GetCurFightHero() == HeroItem.id);
			}
		}

		/// <summary>
		/// Replaces the weapon preview with the UI prefab of the currently equipped weapon, then
		/// refreshes the armband.
		/// </summary>
		private void UpdateHeroInfoUi()
		{
			if (m_ShowWeapon != null)
			{
				GameObject.Destroy(m_ShowWeapon);
			}
			//武器
			var Weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
			var weaponCfgItem = Global.gApp.gGameData.WeaponData.Get(Weapon.Id);
			var weaponObj = Global.gApp.gResMgr.InstantiateObj(weaponCfgItem.weaponPrefabUI, m_WeaponBip);
			// Layer 5 is Unity's built-in UI layer.
			weaponObj.SetLayer(5);//第五层
			m_ShowWeapon = weaponObj;
			//臂环
            UpdateArmbandShow(m_Hero);
		}

		/// <summary>
		/// 更新臂环显示
		/// </summary>
		private void UpdateArmbandShow(GameObject heroModel){
			// Without a model there is nothing to attach the armband to.
			if (heroModel == null) {
				return;
			}
			//销毁原有臂环
			if (m_ArmbandObj != null) {
				// Destroying first means that an empty slot 5 or an empty ShowModel leaves the
				// model with no armband, not a stale one.
				GameObject.Destroy (m_ArmbandObj);
				m_ArmbandObj = null;
			}
			// The armband comes from the equipment at position 5.
			EquipInfo retEquipInfo1 = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(5);
			if (retEquipInfo1 == null)
			{
				return;
			}
			if (retEquipInfo1.GetEquipItem().ShowModel.Equals (string.Empty))
				return;
			//创建臂环
			Transform bip = heroModel.gameObject.GetComponentInChildren<EquipBip> ()?.transform;
			string modelName = retEquipInfo1.GetEquipItem ().ShowModel;
			m_ArmbandObj = UiTools.GetArmbandForUI(modelName, bip);
		}

		/// <summary>
		/// Makes this hero the fight hero and closes the panel at once.
		/// </summary>
		private void OnChangeFightHero()
		{
			m_HeroMgr.SetFightHeroByID(HeroItem.id);
			TouchClose();
		}

		/// <summary>
		/// Repeats the DIAMONDBUY parse from FreshUi. If the player is short of diamonds, it opens
		/// the buy-diamonds tip with BuyDiamondsSucceed as its callback. Otherwise it deducts the
		/// cost first, then adds the hero, updates its new-state and refreshes, which swaps the
		/// purchase button for the fight button.
		/// </summary>
		private void OnBuyHero(){
			if(HeroItem.getCondition.Length>0){
				bool canbuy = false;
				int cost=0;
				//钻石
				if(HeroItem.getCondition[0]==DYFilterTypeConstVal.DIAMONDBUY){
					canbuy = true;
					cost = EZMath.IDFloatToInt(HeroItem.getCondition[1]);
				}
				if(canbuy){
					DYItemDTO itemdto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, cost, 41);
					if(!Global.gApp.gGameItemFactory.CanReduceItem(itemdto)){
						(Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI, null) as BuyDiamondsTipsUI).SetAction(BuyDiamondsSucceed);
						return;
					}
					Global.gApp.gGameItemFactory.ReduceItem(itemdto);
					//购买成功
					Global.gApp.gSystemMgr.gHeroMgr.AddHero(HeroItem.id);
					Global.gApp.gSystemMgr.gHeroMgr.UpdateHeroNewStateById(HeroItem.id);
					FreshUi();
				}
			}
		}

		/// <summary>
		/// Only refreshes the footer, so the price color reflects the new balance; the player still
		/// has to press buy again.
		/// </summary>
		void BuyDiamondsSucceed(){
			FreshUi ();
		}

		/// <summary>
		/// Read-only accessors for the serialized containers; OpenSkill reaches the fifth slot
		/// through BuffGroup5 and BuffGroupIcon5.
		/// </summary>
		public RectTransform_Button_Image_Container MaskBg{get{return m_MaskBg;}}
		public RectTransform_Button_Image_Container btn_close{get{return m_btn_close;}}
		public RectTransform_Image_Container img_rank{get{return m_img_rank;}}
		public RectTransform_Text_Container txt_itemName{get{return m_txt_itemName;}}
		public RectTransform_Container heroNode{get{return m_heroNode;}}
		public RectTransform_Container buffNode1{get{return m_buffNode1;}}
		public RectTransform_Text_Container bufftxt1{get{return m_bufftxt1;}}
		public RectTransform_Container buffNode2{get{return m_buffNode2;}}
		public RectTransform_Text_Container bufftxt2{get{return m_bufftxt2;}}
		public RectTransform_Container fight_Node{get{return m_fight_Node;}}
		public RectTransform_Text_Container txt_lock{get{return m_txt_lock;}}
		public RectTransform_Button_Image_Container btn_fight{get{return m_btn_fight;}}
		public RectTransform_Button_Image_Container btn_fightgrey{get{return m_btn_fightgrey;}}
		public RectTransform_Button_Image_Container btn_purchas{get{return m_btn_purchas;}}
		public RectTransform_Text_Container PurchasNum{get{return m_PurchasNum;}}
		public RectTransform_Image_Container skillnode{get{return m_skillnode;}}
		public RectTransform_Container skill{get{return m_skill;}}
		public RectTransform_Image_Container buffNode{get{return m_buffNode;}}
		public RectTransform_Container buffgroup{get{return m_buffgroup;}}
		public RectTransform_Image_Container BuffGroup1{get{return m_BuffGroup1;}}
		public RectTransform_Button_Image_Container BuffGroupIcon1{get{return m_BuffGroupIcon1;}}
		public RectTransform_Image_Container BuffGroup2{get{return m_BuffGroup2;}}
		public RectTransform_Button_Image_Container BuffGroupIcon2{get{return m_BuffGroupIcon2;}}
		public RectTransform_Image_Container BuffGroup3{get{return m_BuffGroup3;}}
		public RectTransform_Button_Image_Container BuffGroupIcon3{get{return m_BuffGroupIcon3;}}
		public RectTransform_Image_Container BuffGroup4{get{return m_BuffGroup4;}}
		public RectTransform_Button_Image_Container BuffGroupIcon4{get{return m_BuffGroupIcon4;}}
		public RectTransform_Image_Container buff5{get{return m_buff5;}}
		public RectTransform_Image_Container BuffGroup5{get{return m_BuffGroup5;}}
		public RectTransform_Button_Image_Container BuffGroupIcon5{get{return m_BuffGroupIcon5;}}
		public RectTransform_Container desc{get{return m_desc;}}
		public RectTransform_Text_Container herodesc{get{return m_herodesc;}}
		public RectTransform_Container SkillTipsNode{get{return m_SkillTipsNode;}}
		public RectTransform_Image_Container SkillTipsLockNode{get{return m_SkillTipsLockNode;}}
		public RectTransform_Text_Container BuffTipsTitle{get{return m_BuffTipsTitle;}}
		public RectTransform_Text_Container BuffTipsDec{get{return m_BuffTipsDec;}}
		protected override void OnReleaseList()
		{
		}
	}
}
