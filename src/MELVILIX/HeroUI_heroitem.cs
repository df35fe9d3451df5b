/*
 * Renders one hero cell in the HeroUI list: a quality background, an icon, a rank badge, a lock
 * overlay, unlock text and a red dot. InitUi must run first, because it sets the HeroUI reference
 * and the hero manager that FreshUi and the selection methods use. Clicking the cell hands it back
 * to HeroUI.OnSelectHero. Selecting the cell, or refreshing it while it is selected, updates the
 * hero's new-state only when the hero is owned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class HeroUI_heroitem : DYBaseResUI
	{
		public DYHeroItem HeroItem;
		private DataMgr.DYHeroMgr m_HeroMgr;
		private HeroUI m_HeroUI;
		//'方块拆分
		[SerializeField]	private RectTransform_Image_Container m_hero_quaBG;
		[SerializeField]	private RectTransform_Image_Container m_hero_icon;
		[SerializeField]	private RectTransform_Image_Container m_img_rank;
		[SerializeField]	private RectTransform_Image_Container m_img_lock;
		[SerializeField]	private RectTransform_Text_Container m_txt_lock;
		[SerializeField]	private RectTransform_Container m_img_red;
		[SerializeField]	private RectTransform_Button_Image_Container m_btn;
		[SerializeField]	private RectTransform_Button_Image_Container m_btn_buy;
		[SerializeField]	private RectTransform_Container m_diamond;
		[SerializeField]	private RectTransform_Text_Container m_txt_diamondnum;

		public void InitUi(DYHeroItem heroItem, HeroUI heroUI)
		{
			HeroItem = heroItem;
			m_HeroUI = heroUI;
			m_HeroMgr = Global.gApp.gSystemMgr.gHeroMgr;
			gameObject.SetActive(true);

			btn.SetOnClick(OnSelect);
			string quaBg = DYUIResCfg.GetHeroQualityBg(HeroItem.qua);
			hero_quaBG.SetSprite(LoadSprite(quaBg));
			hero_icon.SetSprite(LoadSprite(HeroItem.iconB));
			m_img_rank.SetActive(HeroItem.rank >= 2); //英雄大于等于2阶显示阶级
			{//解锁提示
				bool unloks=false;
				// The out flag must also be true. The text then depends on how the hero is
				// obtained, with price checked before payId. If neither is positive, txt_lock
				// keeps its previous text.
				if (m_HeroMgr.IsEventUnlock(HeroItem, out unloks)&&unloks) {//处理时间顺序问题（成就未完成但后面的事件解锁了）；
					if(HeroItem.price>0){//金币解锁
						this.txt_lock.SetText (UiTools.Localize (5018));
					}else if(HeroItem.payId>0){//充值解锁
						this.txt_lock.SetText (UiTools.Localize (5020));
					}
				} else {
					this.txt_lock.SetText (m_HeroUI.GetUnFinishTips (HeroItem));
				}
			}
		}

		//刷新
		public void FreshUi()
		{
			// A hero counts as owned when the manager has a hero info entry for it; unowned cells
			// show the lock.
			bool isOwnedHero = m_HeroMgr.GetHeroInfoById(HeroItem.id) != null;
			img_lock.SetActive(!isOwnedHero);
			img_red.SetActive(m_HeroMgr.IsNewHero(HeroItem.id));

			if (m_HeroUI.IsCurSelectHero(HeroItem.id))
			{
				UpdateHeroNewState();
			}
		}

		public void BeSelected()
		{
			UpdateHeroNewState();
		}

		public void CancleSelect()
		{
		}

		private void OnSelect()
		{
			m_HeroUI.OnSelectHero(this);
		}

		public void OnHeroInBattleChangee()
		{
		}

		public DYHeroItem GetData()
		{
			return HeroItem;
		}

		/// <summary>
		/// The new-state is updated only for owned heroes, so selecting a locked hero leaves its
		/// state as it is.
		/// </summary>
		private void UpdateHeroNewState()
		{
			if (m_HeroMgr.IsOwnedHero(HeroItem.id))
			{
				m_HeroMgr.UpdateHeroNewStateById(HeroItem.id);
			}
		}

		public RectTransform_Image_Container hero_quaBG{get{return m_hero_quaBG;}}
		public RectTransform_Image_Container hero_icon{get{return m_hero_icon;}}
		public RectTransform_Image_Container img_rank{get{return m_img_rank;}}
		public RectTransform_Image_Container img_lock{get{return m_img_lock;}}
		public RectTransform_Text_Container txt_lock{get{return m_txt_lock;}}
		public RectTransform_Container img_red{get{return m_img_red;}}
		public RectTransform_Button_Image_Container btn{get{return m_btn;}}
		public RectTransform_Button_Image_Container btn_buy{get{return m_btn_buy;}}
		public RectTransform_Container diamond{get{return m_diamond;}}
		public RectTransform_Text_Container txt_diamondnum{get{return m_txt_diamondnum;}}
	}
}
