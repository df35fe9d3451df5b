/*
 * Picks a box-opening presentation from the best reward in an equipment draw and then hands the
 * rewards to a shared item-get window. ShowReward stores the reward list and draw type, finds the
 * highest item quality through the item table, and switches on exactly one closed box and one
 * matching opened box for that quality. It then plays an Animator clip chosen by draw type and
 * schedules PlayOpenBoxAniCallBack on an added DelayCallBack. The callback opens CommonGetItemUI
 * with the stored list, and closing that window closes this one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DrawEquipResultUI : DYBaseUI
    {

        /// <summary>
        /// Kept so the delayed callback can pass the same list that ShowReward received to the
        /// item-get window.
        /// </summary>
        private List<DYItemDTO> m_AllReward;
        private int m_DrawType;

        [SerializeField] private RectTransform_Container m_closeNode;
        
        [SerializeField] private Transform_Container m_boxquality1;
        
        [SerializeField] private Transform_Container m_boxquality2;
        
        [SerializeField] private Transform_Container m_boxquality3;
        
        [SerializeField] private Transform_Container m_boxquality4;
        
        [SerializeField] private Transform_Container m_boxquality4s;
        
        [SerializeField] private RectTransform_Container m_openNode;
        
        [SerializeField] private RectTransform_Image_Container m_equipBox_open;
        
        [SerializeField] private RectTransform_Image_Container m_equipBox_openDia;
        
        [SerializeField] private Transform_Container m_boxopnequality1;
        
        [SerializeField] private Transform_Container m_boxopnequality2;
        
        [SerializeField] private Transform_Container m_boxopnequality3;
        
        [SerializeField] private Transform_Container m_boxopnequality4;
        
        [SerializeField] private Transform_Container m_boxopnequality4s;
        /// <summary>
        /// Runs ChangeLanguage only after the base setup has finished.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
        }
        
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
        }

        /// <summary>
        /// itemDTOs must not be null, because its Count is read directly. An empty list leaves
        /// quality at 1 and rank at 1 before the mapping.
        /// </summary>
        public void ShowReward(List<DYItemDTO> itemDTOs, int drawType)
        {
            m_DrawType = drawType;
            m_AllReward = itemDTOs;
            // Starting at 1 means items with qua of 1 or lower never change quality or rank.
            int quality = 1;
            int rank = 1;

            for (int i = 0; i < itemDTOs.Count; i++)
            {
                DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemDTOs[i].itemId);
                // The strict greater-than keeps the rank of the first item that reaches the top
                // quality. For items with (qua 2, rank 1), (qua 4, rank 3) and (qua 4, rank 1),
                // the result is quality 4 and rank 3.
                if (itemItem != null && itemItem.qua > quality)
                {
                    quality = itemItem.qua;
                    rank = itemItem.rank;
                }
            }

            // The box choice below uses the value mapped by RankId.ToQuality, not the raw qua.
            quality = RankId.ToQuality(quality);
            
            m_boxquality1.SetActive(quality == 1);
            m_boxquality2.SetActive(quality == 2);
            m_boxquality3.SetActive(quality == 3);
            // Quality 4 splits on rank: a rank of 1 or less shows the plain box and a higher rank
            // shows the 4s variant. A mapped quality outside 1 to 4 leaves every box hidden.
            m_boxquality4.SetActive(quality == 4 && rank <= 1);
            m_boxquality4s.SetActive(quality == 4 && rank > 1);

            // The opened-box set mirrors the closed-box conditions so both stages show the same
            // tier.
            m_boxopnequality1.SetActive(quality == 1);
            m_boxopnequality2.SetActive(quality == 2);
            m_boxopnequality3.SetActive(quality == 3);
            m_boxopnequality4.SetActive(quality == 4 && rank <= 1);
            m_boxopnequality4s.SetActive(quality == 4 && rank > 1);
            // Draw type 4 selects the second equipment clip and any other value selects the first.
            gameObject.GetComponent<Animator>()?.Play(m_DrawType == 4 ? "DrawOnceChipUI_equip_2" : "DrawOnceChipUI_equip_1");
            // The reward window is deferred by the 3.6330f value given to DelayCallBack, so it
            // appears only after that wait.
            gameObject.AddComponent<DelayCallBack>().SetAction(PlayOpenBoxAniCallBack, 3.6330f, true);
        }

        
        void PlayOpenBoxAniCallBack()
        {
            CommonGetItemUI ui = (CommonGetItemUI)Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null);
            ui.ShowReward(m_AllReward, null,2006);
            // Closing the reward window closes this result window as well.
            ui.SetCloseCallback(() =>
            {
                TouchClose();
            });
        }

        /// <summary>
        /// Read-only accessors to the serialized node references.
        /// </summary>
        public RectTransform_Container closeNode
        {
            get { return m_closeNode; }
        }

        public Transform_Container boxquality1
        {
            get { return m_boxquality1; }
        }

        public Transform_Container boxquality2
        {
            get { return m_boxquality2; }
        }

        public Transform_Container boxquality3
        {
            get { return m_boxquality3; }
        }

        public Transform_Container boxquality4
        {
            get { return m_boxquality4; }
        }

        public Transform_Container boxquality4s
        {
            get { return m_boxquality4s; }
        }

        public RectTransform_Container openNode
        {
            get { return m_openNode; }
        }

        public RectTransform_Image_Container equipBox_open
        {
            get { return m_equipBox_open; }
        }

        public RectTransform_Image_Container equipBox_openDia
        {
            get { return m_equipBox_openDia; }
        }

        public Transform_Container boxopnequality1
        {
            get { return m_boxopnequality1; }
        }

        public Transform_Container boxopnequality2
        {
            get { return m_boxopnequality2; }
        }

        public Transform_Container boxopnequality3
        {
            get { return m_boxopnequality3; }
        }

        public Transform_Container boxopnequality4
        {
            get { return m_boxopnequality4; }
        }

        public Transform_Container boxopnequality4s
        {
            get { return m_boxopnequality4s; }
        }

        protected override void OnReleaseList()
        {
        }
    }
}
