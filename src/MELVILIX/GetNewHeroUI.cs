/*
 * Presents a newly obtained hero. RefreshUI takes an item config and shows the hero's name,
 * description and quality colours. It spawns the hero model with the equipped weapon and any
 * left-ring show model attached, then adds the quality effect and particle layering. Closing is
 * blocked for a short time after Init by a DelayCallBack that sets m_CanClose, and a close
 * callback passed to RefreshUI runs before the base close. The nested containers only expose
 * serialized scene references.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class GetNewHeroUI : DYBaseUI
    {
        [Serializable]
        public class RectTransform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }
        }
        [Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }
            [SerializeField]
            private Image m_image;
            public Image image { get { return m_image; } }
        }
        [Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }
            [SerializeField]
            private Text m_text;
            public Text text { get { return m_text; } }
        }
        [Serializable]
        public class Transform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }
            [SerializeField]
            private Transform m_transform;
            public Transform transform { get { return m_transform; } }
        }
        [SerializeField]
        private RectTransform_Container m_texiaoNode = default(RectTransform_Container);
        public RectTransform_Container texiaoNode { get { return m_texiaoNode; } }
        [SerializeField]
        private RectTransform_Image_Container m_title_BG = default(RectTransform_Image_Container);
        public RectTransform_Image_Container title_BG { get { return m_title_BG; } }
        [SerializeField]
        private RectTransform_Image_Container m_img_rank = default(RectTransform_Image_Container);
        public RectTransform_Image_Container img_rank { get { return m_img_rank; } }
        [SerializeField]
        private RectTransform_Text_Container m_txt_heroName = default(RectTransform_Text_Container);
        public RectTransform_Text_Container txt_heroName { get { return m_txt_heroName; } }
        [SerializeField]
        private RectTransform_Text_Container m_txt_herodesc = default(RectTransform_Text_Container);
        public RectTransform_Text_Container txt_herodesc { get { return m_txt_herodesc; } }
        [SerializeField]
        private RectTransform_Text_Container m_txt_tips = default(RectTransform_Text_Container);
        public RectTransform_Text_Container txt_tips { get { return m_txt_tips; } }
        [SerializeField]
        private RectTransform_Image_Container m_img_hero = default(RectTransform_Image_Container);
        public RectTransform_Image_Container img_hero { get { return m_img_hero; } }
        [SerializeField]
        private RectTransform_Container m_texiao_DS = default(RectTransform_Container);
        public RectTransform_Container texiao_DS { get { return m_texiao_DS; } }
        [SerializeField]
        private RectTransform_Container m_texiao_m2a1 = default(RectTransform_Container);
        public RectTransform_Container texiao_m2a1 { get { return m_texiao_m2a1; } }
        [SerializeField]
        private RectTransform_Image_Container m_img_qua = default(RectTransform_Image_Container);
        public RectTransform_Image_Container img_qua { get { return m_img_qua; } }
        [SerializeField]
        private Transform_Container m_Model_Hero = default(Transform_Container);
        public Transform_Container Model_Hero { get { return m_Model_Hero; } }
        /// <summary>
        /// Optional callback passed to RefreshUI; it runs when TouchClose is allowed to proceed.
        /// </summary>
        System.Action m_CloseAction;
        /// <summary>
        /// False from Init until the DelayCallBack fires, and TouchClose returns early while it is
        /// false.
        /// </summary>
        bool m_CanClose;
        /// <summary>
        /// The armband spawned by the latest UpdateArmbandShow call; it is destroyed before a new
        /// one is made.
        /// </summary>
        GameObject m_ArmbandObj;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            m_CanClose = false;
            // Each Init resets the flag and adds a new DelayCallBack with a delay of 2, so
            // reopening the panel starts the block again.
            gameObject.AddComponent<DelayCallBack>().SetAction(() => { m_CanClose = true; }, 2f, false);
            ChangeLanguage();
        }

        public void RefreshUI(DYItemItem itemItem,System.Action closeAction=null )
        {
            m_CloseAction = closeAction;
            // The hero id comes from the item's first param, converted with EZMath.IDFloatToInt
            // before the hero config lookup.
            var m_HeroItem = Global.gApp.gGameData.HeroDataN.Get(EZMath.IDFloatToInt(itemItem.param[0]));
            txt_heroName.text.text = Extension.GetName(itemItem);
            txt_heroName.text.color = DYColorUtil.GetQualityScheme1(itemItem.GetBaseQuality());
            txt_herodesc.text.text = UiTools.Localize(m_HeroItem.desc);
            GameObject Hero = Global.gApp.gResMgr.InstantiateObj(m_HeroItem.pathUI, Model_Hero.transform);

            // The equipped weapon's UI prefab is attached under the model's weapon_bip child and
            // moved to layer 5, Unity's built-in UI layer.
            var BackWeapon = Hero.transform.Find("weapon_bip");
            var weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            var WeaponCfg = Global.gApp.gGameData.WeaponData.Get(weapon.Id);
            var obj = Global.gApp.gResMgr.InstantiateObj(WeaponCfg.weaponPrefabUI, BackWeapon);
            obj.SetLayer(5);
            UpdateArmbandShow(Hero);
            // The rank image shows for rank 2 and above: hidden at rank 1, shown at rank 2.
            img_rank.gameObject.SetActive(itemItem.rank >= 2);
            UiTools.GetEffect(DYUIResCfg.GetHeroQualityEffectNode(itemItem.GetBaseQuality()), m_img_qua.rectTransform, 81);
            txt_tips.text.color = DYColorUtil.GetQualityScheme1(itemItem.GetBaseQuality());
            // AdaptParticlesLayer runs last on Model_Hero, after the hero, weapon and armband have
            // all been placed under it.
            UiTools.AdaptParticlesLayer(Model_Hero.gameObject, 80, true);
        }
        /// <summary>
        /// Removes any previous armband first. It then returns without spawning a new one when
        /// there is no left-ring equipment or when its ShowModel equals string.Empty.
        /// </summary>
        private void UpdateArmbandShow(GameObject heroModel)
        {
            if (m_ArmbandObj != null)
            {
                GameObject.Destroy(m_ArmbandObj);
                m_ArmbandObj = null;
            }

            EquipInfo equipInfo = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(DYEquipPos.RingLeft);
            if (equipInfo == null)
            {
                return;
            }
            if (equipInfo.GetEquipItem().ShowModel.Equals(string.Empty))
            {
                return;
            }

            // If the model has no EquipBip component, the null-conditional yields a null attach
            // point.
            Transform attachpoint = heroModel.gameObject.GetComponentInChildren<EquipBip>()?.transform;
            m_ArmbandObj = UiTools.GetArmbandForUI(equipInfo.GetEquipItem().ShowModel, attachpoint);
        }

        /// <summary>
        /// Looks up the item config by id and hands it to the DYItemItem overload.
        /// </summary>
        public void RefreshUI(int itemId, System.Action closeAction = null)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            RefreshUI(itemItem, closeAction);
        }

        /// <summary>
        /// Ignored until m_CanClose is set; after that, the close callback runs before the base
        /// close.
        /// </summary>
        public override void TouchClose()
        {
            if (!m_CanClose)
            {
                return;
            }
            m_CloseAction?.Invoke();
            base.TouchClose();
        }
    }
}
