/*
 * Shows a reward window for a newly obtained robot item. RefreshUI reads the item's first param as
 * a pet config id, then fills in the name and description. It also instantiates the pet's UI model
 * under Model_Robot and applies quality-based colors, an effect and a sprite. Init clears
 * m_CanClose and schedules a DelayCallBack that sets it, so TouchClose ignores touches until then.
 * Once closing is allowed, the close action passed to RefreshUI runs before the base close.
 */
using MELVILIX.DataMgr;
using System;
using UnityEngine;

namespace MELVILIX
{
    public class GetNewRobotUI : DYBaseUI
    {
        /// <summary>
        /// Inspector-serialized holder that exposes a GameObject and its RectTransform as read-only
        /// properties. The sibling container classes follow the same pattern, adding an Image, Text
        /// or plain Transform reference.
        /// </summary>
        [Serializable]
        public class RectTransform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }
        }

        [Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private UnityEngine.UI.Image m_image;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public UnityEngine.UI.Image image { get { return m_image; } }
        }

        [Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private UnityEngine.UI.Text m_text;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public UnityEngine.UI.Text text { get { return m_text; } }
        }

        [Serializable]
        public class Transform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private Transform m_transform;

            public GameObject gameObject { get { return m_GameObject; } }

            public Transform transform { get { return m_transform; } }
        }

        /// <summary>
        /// Set by RefreshUI and invoked by TouchClose once closing is allowed; when it is null,
        /// closing runs only the base behavior.
        /// </summary>
        private System.Action m_CloseAction;

        /// <summary>
        /// False from Init until the DelayCallBack fires; TouchClose returns early while it is
        /// false.
        /// </summary>
        private bool m_CanClose;

        [SerializeField]
        private RectTransform_Container m_texiaoNode;
        public RectTransform_Container texiaoNode { get { return m_texiaoNode; } }

        [SerializeField]
        private RectTransform_Image_Container m_title_BG;
        public RectTransform_Image_Container title_BG { get { return m_title_BG; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_rank;
        public RectTransform_Image_Container img_rank { get { return m_img_rank; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_robotName;
        public RectTransform_Text_Container txt_robotName { get { return m_txt_robotName; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_robotdesc;
        public RectTransform_Text_Container txt_robotdesc { get { return m_txt_robotdesc; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_tips;
        public RectTransform_Text_Container txt_tips { get { return m_txt_tips; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_robot;
        public RectTransform_Image_Container img_robot { get { return m_img_robot; } }

        [SerializeField]
        private RectTransform_Container m_texiao_DS;
        public RectTransform_Container texiao_DS { get { return m_texiao_DS; } }

        [SerializeField]
        private RectTransform_Container m_texiao_m2a1;
        public RectTransform_Container texiao_m2a1 { get { return m_texiao_m2a1; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_qua;
        public RectTransform_Image_Container img_qua { get { return m_img_qua; } }

        [SerializeField]
        private Transform_Container m_Model_Robot;
        public Transform_Container Model_Robot { get { return m_Model_Robot; } }

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            // Reset before scheduling so each Init starts locked; the callback registered on the
            // next line is the only code shown that sets this flag to true.
            m_CanClose = false;
            gameObject.AddComponent<DelayCallBack>().SetAction(() => { m_CanClose = true; }, 2);
            ChangeLanguage();
        }

        public void RefreshUI(DYItemItem itemItem, System.Action closeAction = null)
        {
            Global.Log($"GetNewRobotUI : item id = {itemItem.id}");
            m_CloseAction = closeAction;
            // param[0] is converted by EZMath.IDFloatToInt and used as the key into PetDataN;
            // petItem then supplies the description, model path, scale and position used below.
            int id = EZMath.IDFloatToInt(itemItem.param[0]);
            DYPetCfgItem petItem = Global.gApp.gGameData.PetDataN.Get(id);
            txt_robotName.text.text = itemItem.GetName();
            txt_robotName.text.color = DYColorUtil.GetQualityScheme1(itemItem.GetBaseQuality());
            txt_robotdesc.text.text = UiTools.Localize(petItem.desc);
            GameObject robotPrefab = Global.gApp.gResMgr.InstantiateObj(petItem.uipath, Model_Robot.transform);
            // Layer 5 is Unity's built-in UI layer.
            robotPrefab.SetLayer(5);
            // A getnewscale of zero or below leaves the prefab's own scale; for example, 1.5 gives
            // a uniform localScale of (1.5, 1.5, 1.5).
            if(petItem.getnewscale>0) { robotPrefab.transform.localScale = Vector3.one * petItem.getnewscale; }
            // Only the first two entries are used, as x and y, with z fixed at 0; an array of
            // fewer than two entries leaves the prefab's position untouched.
            if(petItem.getnewposition.Length >= 2) { robotPrefab.transform.localPosition = new Vector3(petItem.getnewposition[0], petItem.getnewposition[1], 0); }
            UiTools.AdaptParticlesLayer(robotPrefab, 81, true);

            // The rank image shows only for rank 2 and above, so a rank 1 item hides it.
            img_rank.gameObject.SetActive(itemItem.rank >= 2);
            // Base quality drives the effect spawned under img_qua, the tips color (the same
            // scheme as the name) and the img_qua sprite, so all quality visuals stay in step.
            UiTools.GetEffect(DYUIResCfg.GetQualityEffectNode(itemItem.GetBaseQuality()), img_qua.rectTransform, 81);
            txt_tips.text.color = DYColorUtil.GetQualityScheme1(itemItem.GetBaseQuality());
            img_qua.image.SetSprite(LoadSprite(DYUIResCfg.GetWeaponRankLightGetNew(itemItem.GetBaseQuality())));
        }

        public void RefreshUI(int itemId, Action closeAction = null)
        {
            // Overload for callers holding only an item id: the item is fetched from ItemDataN and
            // passed to the DYItemItem overload.
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            RefreshUI(itemItem, closeAction);
        }

        public override void TouchClose()
        {
            // Touches before the delayed unlock are ignored entirely, so neither the close action
            // nor the base close runs.
            if(!m_CanClose) { return; }
            // The close action runs before base.TouchClose, while the window is still open.
            m_CloseAction?.Invoke();
            base.TouchClose();
        }
    }
}
