/*
 * A top-row hero cell that shows a selection frame and an in-battle marker with an animated
 * effect. FreshUi sets the marker from IsFightHero and always switches the effect off.
 * OnHeroInBattleChange switches the effect on for the fight hero only, so calling FreshUi after it
 * stops the effect.
 */
using UnityEngine;
using UnityEngine.UI;


namespace MELVILIX
{
public class HeroUI_heroitemtop : DYBaseResUI
{
	public DYHeroItem HeroItem;
	private DataMgr.DYHeroMgr m_HeroMgr;
	private HeroUI m_HeroUI;
	//'方块拆分
	[SerializeField]	private RectTransform_Image_Container m_select;
	[SerializeField]	private RectTransform_Image_Container m_txt_inbattle;
	[SerializeField]	private RectTransform_Container m_Equiptexiao;

	public void InitUi(DYHeroItem heroItem, HeroUI heroUI)
	{
		HeroItem = heroItem;
		m_HeroUI = heroUI;
		m_HeroMgr = Global.gApp.gSystemMgr.gHeroMgr;
		gameObject.SetActive(true);
	}

	//刷新
	public void FreshUi()
	{
		m_HeroMgr.GetHeroInfoById(HeroItem.id);
		txt_inbattle.SetActive(m_HeroMgr.IsFightHero(HeroItem.id));
		DisableEquipEffect();
	}

	/// <summary>
	/// The Animator sits on the in-battle marker object; disabling it stops that animation, and the
	/// Equiptexiao node is hidden.
	/// </summary>
	public void DisableEquipEffect(){
		//禁用动效
		this.txt_inbattle.gameObject.GetComponent<Animator>().enabled = false;
		this.Equiptexiao.SetActive(false);
	}

	public void PlayEquipEffect(){
		//播放动效
		this.txt_inbattle.gameObject.GetComponent<Animator>().enabled = true;
		this.Equiptexiao.gameObject.SetActive(true);
	}

	public void BeSelected()
	{
		select.SetActive(true);
	}

	public void CancleSelect()
	{
		select.SetActive(false);
	}

	public void OnHeroInBattleChange(){
		if (m_HeroMgr.IsFightHero (HeroItem.id)) {
			PlayEquipEffect ();
		}
	}

	public DYHeroItem GetData()
	{
		return HeroItem;
	}

	public RectTransform_Image_Container select{get{return m_select;}}
	public RectTransform_Image_Container txt_inbattle{get{return m_txt_inbattle;}}
	public RectTransform_Container Equiptexiao{get{return m_Equiptexiao;}}
}
}
