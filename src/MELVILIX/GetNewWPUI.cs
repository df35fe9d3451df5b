/*
 * Shows a newly obtained weapon one item at a time, and closes only after a delay and once every
 * queued item has been shown. Init locks closing and attaches a DelayCallBack that unlocks it.
 * RefreshUI fills the panel from the item and weapon data, and NextShowItem queues further item
 * ids. TouchClose either shows the next queued id or runs the close action and closes.
 */
using System;
using System.Collections.Generic;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class GetNewWPUI : DYBaseUI
    {
        /// <summary>
        /// Runs once, when the window finally closes. RefreshUI and NextShowItem both replace it,
        /// so the last one set wins.
        /// </summary>
        private Action m_CloseAction = null;
        private List<int> ItemIds;
        private bool m_CanClose;

        //条目结构
        #region RectTransform Fromat
		[System.Serializable]
		public class RectTransform_Container
		{
			public GameObject gameObject
			{
				get{ return m_GameObject;}
			}
			[SerializeField] GameObject m_GameObject;
			public RectTransform rectTransform
			{
				get{ return m_rectTransform;}
			}
			[SerializeField] RectTransform m_rectTransform;
		}
		[System.Serializable]
		public class RectTransform_Image_Container
		{
			public GameObject gameObject
			{
				get{ return m_GameObject;}
			}
			[SerializeField] GameObject m_GameObject;
			public RectTransform rectTransform
			{
				get{ return m_rectTransform;}
			}
			[SerializeField] RectTransform m_rectTransform;
			public UnityEngine.UI.Image image
			{
				get{ return m_image;}
			}
			[SerializeField] UnityEngine.UI.Image m_image;
		}
		[System.Serializable]
		public class RectTransform_Text_Container
		{
			public GameObject gameObject
			{
				get{ return m_GameObject;}
			}
			[SerializeField] GameObject m_GameObject;
			public RectTransform rectTransform
			{
				get{ return m_rectTransform;}
			}
			[SerializeField] RectTransform m_rectTransform;
			public UnityEngine.UI.Text text
			{
				get{ return m_text;}
			}
			[SerializeField] UnityEngine.UI.Text m_text;
		}
		#endregion

		#region RectTransform
		[SerializeField] RectTransform_Container m_texiaoNode;
		[SerializeField] RectTransform_Image_Container m_title_BG;
		[SerializeField] RectTransform_Image_Container m_img_rank;
		[SerializeField] RectTransform_Text_Container m_txt_wpName;
		[SerializeField] RectTransform_Text_Container m_txt_wpdesc;
		[SerializeField] RectTransform_Text_Container m_txt_tips;
		[SerializeField] RectTransform_Image_Container m_img_weapon;
		[SerializeField] RectTransform_Container m_texiao_DS;
		[SerializeField] RectTransform_Container m_texiao_m2a1;
		[SerializeField] RectTransform_Image_Container m_img_qua;
		/*
		 * GetNewWPUI
		 *     texiaoNode
		 *     Title_BG
		 *     img_rank
		 *     txt_wpName
		 *     DescBg
		 *         Desc_bg_1
		 *             Text
		 *     txt_wpdesc
		 *     txt_tips
		 *     img_weapon
		 *     texiao_DS
		 *     texiao_m2a1
		 *     img_qua
		 */
		#endregion

		public override void Init(string name, WndUICfg info)
		{            
            base.Init(name, info);
            // Closing stays locked until the callback given to DelayCallBack with 2f sets this
            // flag. Nothing locks it again, so after that queued items can be tapped through
            // without waiting.
            m_CanClose = false;
            ItemIds = new List<int>();
            this.gameObject.AddComponent<DelayCallBack>().SetAction(() => { m_CanClose = true; }, 2f);

            ChangeLanguage();
        }
        /// <summary>
        /// 展示
        /// </summary>
        public void RefreshUI(DYItemItem itemItem, Action closeAction = null)
        {
			m_CloseAction = closeAction;
			// The same id keys both the item record and the weapon config. The description and
			// first-get icon come from this config.
			var config = Global.gApp.gGameData.WeaponData.Get(itemItem.id);
            txt_wpName.text.text = itemItem.GetName();
			// The name color uses the raw qua, while the effect, tips color and img_qua sprite
			// below use GetUIShowQuality, so the two can differ.
			txt_wpName.text.color = DYColorUtil.GetQualityScheme1(itemItem.qua);
            txt_wpdesc.text.text = config.desc.Localize();
            img_weapon.image.sprite = LoadSprite(config.firstgeticon);
            // The rank badge shows only for rank 2 or higher; rank 0 or 1 hides it.
            img_rank.gameObject.SetActive(itemItem.rank >= 2);
            // Places the quality effect under img_qua, passing the FX layer.
            UiTools.GetEffect(DYUIResCfg.GetQualityEffectNode(itemItem.GetUIShowQuality()), m_img_qua.rectTransform, (int)EDYLayer.FX);
            txt_tips.text.color = DYColorUtil.GetQualityScheme1(itemItem.GetUIShowQuality());

            img_qua.image.SetSprite(LoadSprite(DYUIResCfg.GetWeaponRankLightGetNew(itemItem.GetUIShowQuality())));
		}

		public void RefreshUI(int itemId, Action closeAction = null)
		{
			// Looks up the item record by id in ItemDataN and hands it to the DYItemItem overload.
			var item = Global.gApp.gGameData.ItemDataN.Get(itemId);
			RefreshUI(item, closeAction);
		}

        public void NextShowItem(int itemId, Action closeAction = null)
        {
            // Queues the id to be shown on a later TouchClose; nothing on screen changes now.
            ItemIds.Add(itemId);
            m_CloseAction = closeAction;
        }

        public override void TouchClose()
        {
            // Taps before the delay has unlocked closing are ignored entirely.
            if (!m_CanClose)
            {
                return;
            }
            // Queued ids are shown in the order added, and each tap takes the first one. Example:
            // after NextShowItem(7) and NextShowItem(9), the first tap shows 7, the second shows
            // 9, and the third runs m_CloseAction and closes.
            if (ItemIds.Count > 0)
            {
                RefreshUI(ItemIds[0], m_CloseAction);
                ItemIds.RemoveAt(0);
                return;
            }
            // The action may be null, and it runs before base.TouchClose.
            m_CloseAction?.Invoke();
            base.TouchClose();
        }

        #region 属性获取
        /// <summary>
        /// 脚本对象 GetNewWPUI/texiaoNode
        /// </summary>
        public RectTransform_Container texiaoNode
        {
            get
            {
                return m_texiaoNode;
            }
        }
        /// <summary>
        /// 脚本对象 GetNewWPUI/Title_BG
        /// </summary>
        public RectTransform_Image_Container title_BG
        {
            get
            {
                return m_title_BG;
            }
        }
        /// <summary>
        /// 脚本对象 GetNewWPUI/img_rank
        /// </summary>
        public RectTransform_Image_Container img_rank
        {
            get
            {
                return m_img_rank;
            }
        }
        /// <summary>
        /// 脚本对象 GetNewWPUI/txt_wpName
        /// </summary>
        public RectTransform_Text_Container txt_wpName
        {
            get
            {
                return m_txt_wpName;
            }
        }
        /// <summary>
        /// 脚本对象 GetNewWPUI/DescBg/Desc_bg_1/Text
        /// </summary>
        public RectTransform_Text_Container txt_wpdesc
        {
            get
            {
                return m_txt_wpdesc;
            }
        }
        /// <summary>
        /// 脚本对象 GetNewWPUI/txt_tips
        /// </summary>
        public RectTransform_Text_Container txt_tips
        {
            get
            {
                return m_txt_tips;
            }
        }
        /// <summary>
        /// 脚本对象 GetNewWPUI/img_weapon
        /// </summary>
        public RectTransform_Image_Container img_weapon
        {
            get
            {
                return m_img_weapon;
            }
        }
        /// <summary>
        /// 脚本对象 GetNewWPUI/texiao_DS
        /// </summary>
        public RectTransform_Container texiao_DS
        {
            get
            {
                return m_texiao_DS;
            }
        }
        /// <summary>
        /// 脚本对象 GetNewWPUI/texiao_m2a1
        /// </summary>
        public RectTransform_Container texiao_m2a1
        {
            get
            {
                return m_texiao_m2a1;
            }
        }
        /// <summary>
        /// 脚本对象 GetNewWPUI/img_qua
        /// </summary>
        public RectTransform_Image_Container img_qua
        {
            get
            {
                return m_img_qua;
            }
        }
        #endregion
    }
}
