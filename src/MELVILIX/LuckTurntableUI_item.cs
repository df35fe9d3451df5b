/*
 * Displays one slot of the luck turntable, laid out by the configured Type: 1 is a jackpot icon
 * with a quality effect, 2 is an ordinary icon with a copies label, and 3 is a custom sprite and
 * effect with the item's name. Init picks the layout and records the effect node and button that
 * ShowEffect and Click later toggle. Progress places the slot around the wheel by rotating it, and
 * SetItemRotate counter-rotates its content to the given angle. RefreshNum and DynamicRefreshNum
 * keep NowNum and its label in step.
 */
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class LuckTurntableUI_item : DYBaseResUI
    {
        private float m_LastProgress;
        private float m_Progress;
        public int NowNum = 0;//当前次数
        private float m_ItemAngleZ;     //配置的角度
        private Transform m_EffectNode; //特效物体

        private DYItemItem m_ItemItem;
        private Button m_button;

        [SerializeField]
        private RectTransform_Container m_ordinaryitem;
        public RectTransform_Container ordinaryitem { get { return m_ordinaryitem; } }

        [SerializeField]
        private RectTransform_Container m_ordinaryitemEffect;
        public RectTransform_Container ordinaryitemEffect { get { return m_ordinaryitemEffect; } }

        [SerializeField]
        private RectTransform_Container m_jackpotitem;
        public RectTransform_Container jackpotitem { get { return m_jackpotitem; } }
		[SerializeField]
		private RectTransform_Image_Container m_jackpotitemNode;
		public RectTransform_Image_Container jackpotitemNode { get { return m_jackpotitemNode; } }

		[SerializeField]
        private RectTransform_Container m_jackpotitemEffect;
        public RectTransform_Container jackpotitemEffect { get { return m_jackpotitemEffect; } }

        [SerializeField]
        private RectTransform_Container m_wpitem;
        public RectTransform_Container wpitem { get { return m_wpitem; } }
		[SerializeField]
		private RectTransform_Button_Image_Container m_wpbg_btn;
		public RectTransform_Button_Image_Container wpbg_btn { get { return m_wpbg_btn; } }
		[SerializeField]
		private RectTransform_Image_Container m_icon_wp;
		public RectTransform_Image_Container icon_wp { get { return m_icon_wp; } }
		[SerializeField]
		private RectTransform_Text_Container m_wpName;
		public RectTransform_Text_Container wpName { get { return m_wpName; } }
		[SerializeField]
		private RectTransform_Container m_wpitemEffect;
        public RectTransform_Container wpitemEffect { get { return m_wpitemEffect; } }

        [SerializeField]
        private RectTransform_Container m_numbercopies;
        public RectTransform_Container numbercopies { get { return m_numbercopies; } }
		[SerializeField]
		private RectTransform_Text_Container m_copieNum;
		public RectTransform_Text_Container copieNum { get { return m_copieNum; } }

		public DYEvent_TurntableItemItem TurntableItemItem { get; private set; }

        public void Init(DYEvent_TurntableItemItem turntableItemItem)
        {
            TurntableItemItem = turntableItemItem;
            // Reward[0] is the item id used for the name, quality and details lookups, and
            // Reward[1] is the amount passed on to the icon and the details view.
            m_ItemItem = Global.gApp.gGameData.ItemDataN.Get(TurntableItemItem.Reward[0]);

			m_jackpotitem.SetActive(TurntableItemItem.Type == 1);
			// Type 2 shows both the copies label and the ordinary icon. A Type outside 1 to 3
			// leaves every layout hidden and assigns neither m_EffectNode nor m_button, which
			// ShowEffect and Click read.
			m_numbercopies.SetActive(TurntableItemItem.Type == 2);
			m_ordinaryitem.SetActive(TurntableItemItem.Type == 2);
			m_wpitem.SetActive(TurntableItemItem.Type == 3);
			if (TurntableItemItem.Type == 3)
            {
				m_wpbg_btn.SetOnClick(ShowDes);

				m_icon_wp.SetSprite(LoadSprite(TurntableItemItem.RewardIcon, false), false);
				// Sizes the icon to the sprite's own pixel rect, so reward sprites of different
				// sizes keep their proportions.
				m_icon_wp.rectTransform.sizeDelta = new Vector2(m_icon_wp.image.sprite.rect.width, m_icon_wp.image.sprite.rect.height);
				var effect = UiTools.GetEffect(TurntableItemItem.RewardEffect, m_wpitem.rectTransform);
                // Moving the effect to the first sibling draws it first, and so under the other
                // children of the item node.
                effect.transform.SetAsFirstSibling();
                m_EffectNode = m_wpitemEffect.rectTransform;

				m_wpName.SetText(m_ItemItem.GetName());
                m_button = m_wpbg_btn.button;
            }
            else if (TurntableItemItem.Type == 1)
            {
                InitItemIcon(m_jackpotitemNode.rectTransform);
                m_EffectNode = m_jackpotitemEffect.rectTransform;

				int quality = m_ItemItem.GetBaseQuality();
                var effect = UiTools.GetEffect("PrefabsN/Effect/UI/UI_tubiao_pinzhi" + quality, m_jackpotitemNode.rectTransform, 39);
                effect.transform.localScale = Vector3.one * 0.9f;
            }
            else if (TurntableItemItem.Type == 2)
            {
                InitItemIcon(m_ordinaryitem.rectTransform);
                m_EffectNode = m_ordinaryitemEffect.rectTransform;
            }
		}

        private void ShowDes()
        {
            Global.gApp.gUiMgr.ShowItemDetails(m_ItemItem.id, TurntableItemItem.Reward[1]);
        }

        private void InitItemIcon(Transform parent)
        {
            var itemIcon = DYUIResCfg.GetItemIconNode(parent);
            // The count shown is what DYDropMgr.DropGoldCount returns for the id and Reward[1],
            // not Reward[1] itself.
            itemIcon.Init(TurntableItemItem.Reward[0], DYDropMgr.DropGoldCount(TurntableItemItem.Reward[0], TurntableItemItem.Reward[1]));
            itemIcon.transform.SetAsFirstSibling();
            itemIcon.SetShowDetails(true); // 显示物品详情
            m_button = itemIcon.BtnNode.button;
        }

        /// <summary>
        /// 进度条显示时执行
        /// </summary>
        public void Progress(float progress, float lastProgress, float trunAngle)
        {
            m_LastProgress = lastProgress;
            m_Progress = progress;
            // Turns the slot to the midpoint of its arc. With lastProgress 0.25 and progress 0.5,
            // the angle is 0.25*360/2 + 0.25*360 = 135 degrees about the back axis.
            // Transform.Rotate adds to the current rotation, so the result assumes the slot starts
            // unrotated.
            Vector3 rotateDir = ((m_Progress - m_LastProgress) * 360 / 2.0f + m_LastProgress * 360) * Vector3.back;
            transform.Rotate(rotateDir);
            // Stored as positive 135 in that example, so SetItemRotate can undo the slot's own
            // turn.
            m_ItemAngleZ = -rotateDir.z;
            SetItemRotate(trunAngle);
        }

        public void SetItemRotate(float trunAngle)
        {
            // Adding m_ItemAngleZ cancels the slot's rotation, so relative to the slot's parent
            // each content node ends at trunAngle: 135 + trunAngle on the content against -135 on
            // the slot.
            var vector3 = Vector3.forward * (trunAngle + m_ItemAngleZ);
            m_ordinaryitem.rectTransform.localEulerAngles = vector3;
            m_jackpotitem.rectTransform.localEulerAngles = vector3;
            m_wpitem.rectTransform.localEulerAngles = vector3;
            m_numbercopies.rectTransform.localEulerAngles = vector3;
        }

        public void RefreshNum(int num)
        {
            NowNum = num;
			m_copieNum.SetText(NowNum);
        }

        //动态次数显示
        public void DynamicRefreshNum()
        {
            // Decrements by one on each call and shows the new value, without checking it against
            // zero.
            NowNum--;
			m_copieNum.SetText(NowNum);
        }

        /// <summary>
        /// 显示或隐藏特效节点
        /// </summary>
        public void ShowEffect(bool isShow)
        {
            m_EffectNode.gameObject.SetActive(isShow);
        }

        public void Click(bool enabled)
        {
            // Toggles only the Button component, so the icon stays visible but ignores clicks
            // while disabled.
            m_button.enabled = enabled;
        }
    }
}
