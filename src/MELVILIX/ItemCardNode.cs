/*
 * Fills one item card from an item record and plays its scale animations. RefreshItemUI picks one
 * of three icon slots by the record's show type, and for robot chips also shows a chip marker. It
 * then sets the count text, a rank badge, a quality background and the localized name. Each
 * animation method stores a callback, plays an Animator state by name, and lets an added
 * DelayCallBack component call AniPlayOver after a fixed delay.
 */
using System;
using MELVILIX;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace MELVILIX
{
    public class ItemCardNode : DYBaseResUI
    {

        /// <summary>
        /// Callback for the current animation. It is read only when the delay fires, so a second
        /// animation call before then changes which callback runs.
        /// </summary>
        private Action m_AniAction = null;

        [SerializeField] private RectTransform_Image_Container m_BG;
        [SerializeField] private RectTransform_Text_Container m_ItemName;
        [SerializeField] private RectTransform_Image_Container m_ItemIcon;
        [SerializeField] private RectTransform_Image_Container m_RobotIcon;
        [SerializeField] private RectTransform_Image_Container m_weaponIcon;
        [SerializeField] private RectTransform_Image_Container m_img_chip;
        [SerializeField] private RectTransform_Text_Container m_ItemNum;
        [SerializeField] private RectTransform_Image_Container m_Rank;


        /// <summary>
        /// Looks up the record by ID in the item table and forwards it to the record overload.
        /// </summary>
        public void RefreshItemUI(int itemID, double itemNum)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemID);
            RefreshItemUI(itemItem, itemNum);
        }

        public void RefreshItemUI(DYItemItem itemItem, double itemNum)
        {
            // Hides all three icon slots and the chip marker first, so a reused card shows only
            // the slot chosen below.
            m_weaponIcon.gameObject.SetActive(false);
            m_RobotIcon.gameObject.SetActive(false);
            m_ItemIcon.gameObject.SetActive(false);
            m_img_chip.SetActive(false);
            if (itemItem.showtype == (int)ItemShowType.Weapon)
            {
                m_weaponIcon.gameObject.SetActive(true);
                // Weapon art uses the record's image name plus "_i". Robot and robot-chip art use
                // the same name plus "_b". Other types use the name unchanged.
                m_weaponIcon.image.sprite = LoadSprite($"{itemItem.image_grow}_i");

            }
            else if (itemItem.showtype == (int)ItemShowType.Robot || itemItem.showtype == (int)ItemShowType.RobotChip)
            {
                m_RobotIcon.gameObject.SetActive(true);
                m_RobotIcon.image.sprite = LoadSprite($"{itemItem.image_grow}_b");
                if (itemItem.showtype == (int)ItemShowType.RobotChip)
                {
                    m_img_chip.SetActive(true);
                }
                else
                {
                    m_img_chip.SetActive(false);
                }
            }
            else
            {
                m_ItemIcon.gameObject.SetActive(true);
                m_ItemIcon.image.sprite = LoadSprite(itemItem.image_grow);
            }

            RefreshNum(itemNum);
            // The badge shows only from rank 2 up. Rank 3 loads the sprite named by
            // GetItemIconNodeRank(3); rank 1 or 0 hides it.
            if (itemItem.rank >= 2)
            {
                m_Rank.gameObject.SetActive(true);
                m_Rank.image.sprite = LoadSprite(DYUIResCfg.GetItemIconNodeRank(itemItem.rank));
            }
            else
            {
                m_Rank.gameObject.SetActive(false);
            }
            // The background sprite follows the item's base quality.
            m_BG.image.sprite = LoadSprite(DYUIResCfg.GetShopBoxBG(itemItem.GetBaseQuality()));
            m_ItemName.text.text = UiTools.Localize(itemItem.name);

            ChangeLanguage();
        }

        public void RefreshNum(double num)
        {
            m_ItemNum.text.text = UiTools.FormateMoney(num).ToString();
        }

        public void PLayAniMagnify(System.Action action)
        {
            m_AniAction = action;
            PlayAni("ItemCardNode");
            // Adds a new DelayCallBack component on every call, running AniPlayOver after 0.5 s
            // even when action is null. AniPlayOver then does nothing.
            gameObject.AddComponent<DelayCallBack>().SetAction(AniPlayOver, 0.5f);
        }

        public void PLayAniLessen(System.Action action)
        {
            m_AniAction = action;
            PlayAni("ItemCardNode_2");

            // The 0.3 s timer is added only when a callback was given.
            if (null != m_AniAction)
            {
                gameObject.AddComponent<DelayCallBack>().SetAction(AniPlayOver, 0.3f);
            }
        }


        private void PlayAni(string clipName)
        {
            // With no Animator on the object the clip is skipped, but a delayed callback the
            // caller scheduled still fires.
            Animator ani = GetComponent<Animator>();
            if (ani != null)
            {
                // Enables the Animator before playing, so Play runs even if the Animator was
                // disabled.
                ani.enabled = true;
                ani.Play(clipName);
            }
        }

        private void AniPlayOver()
        {
            m_AniAction?.Invoke();
        }

        #region properties
        public RectTransform_Image_Container BG
        {
            get { return m_BG; }
        }
        public RectTransform_Text_Container ItemName
        {
            get { return m_ItemName; }
        }
        public RectTransform_Image_Container ItemIcon
        {
            get { return m_ItemIcon; }
        }
        public RectTransform_Image_Container RobotIcon
        {
            get { return m_RobotIcon; }
        }
        public RectTransform_Image_Container weaponIcon
        {
            get { return m_weaponIcon; }
        }
        public RectTransform_Image_Container img_chip
        {
            get { return m_img_chip; }
        }
        public RectTransform_Text_Container ItemNum
        {
            get { return m_ItemNum; }
        }
        public RectTransform_Image_Container Rank
        {
            get { return m_Rank; }
        }
        #endregion

    }
}
