/*
 * Gathers extension helpers for Unity UI text, buttons and images, component lookup, layer
 * assignment, and localized names and quality levels of weapon and item config entries. Extend
 * must run before SetGray, because it loads the gray material into the static field that SetGray
 * assigns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public static class Extension
    {
        static Material matGrayUI;
        public static void Extend()
        {
            matGrayUI = Resources.Load<Material>("Material/UiGray");
        }

        /// <summary>
        /// A null text is skipped here, while the SetText overloads expect a non-null target.
        /// </summary>
        public static void SetTips(this Text text, int tipsId, params object[] args)
        {
            if (text == null)
            {
                return;
            }
            text.text = UiTools.Localize(tipsId, args);
        }

        public static void SetText(this Text text, int val)
        {
            text.text = val.ToString();
        }

        /// <summary>
        /// float.ToString uses the current culture, so the decimal separator can differ between
        /// devices.
        /// </summary>
        public static void SetText(this Text text, float val)
        {
            text.text = val.ToString();
        }

        public static void SetText(this Text text, string val)
        {
            text.text = val;
        }

        /// <summary>
        /// Clears the listeners added from script before adding this one, so repeated calls leave a
        /// single runtime callback instead of stacking them.
        /// </summary>
        public static void AddOnClick(this Button btn, UnityEngine.Events.UnityAction action)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(action);
        }

        /// <summary>
        /// The image is shown only while it has a sprite; with withActive, the GameObject is turned
        /// on or off the same way.
        /// </summary>
        public static void SetSprite(this Image image, Sprite sprite, bool withActive = false)
        {
            image.sprite = sprite;
            image.enabled = sprite != null;
            if (withActive)
            {
                image.gameObject.SetActive(image.enabled);
            }
        }

        public static void SetFillAmount(this Image image, double val, double max)
        {
            // Takes the ratio of val to max, or 0 when max is zero or nearly zero; for example,
            // val 30 and max 120 give 0.25.
            image.fillAmount = (float)(Math.Abs(max) > double.Epsilon ? (val / max) : 0d);
        }

        public static void SetGray(this Image image, bool isGray = true)
        {
            image.material = isGray ? matGrayUI : null;
        }

        /// <summary>
        /// Returns the existing component of type T when there is one, so repeated calls never add
        /// duplicates.
        /// </summary>
        public static T TryAddComponent<T>(this GameObject go) where T : Component
        {
            var comp = go.GetComponent<T>();
            if (comp == null)
            {
                comp = go.AddComponent<T>();
            }
            return comp;
        }

        public static T TryAddComponent<T>(this MonoBehaviour go) where T : Component
        {
            var comp = go.GetComponent<T>();
            if (comp == null && go.gameObject != null)
            {
                comp = go.gameObject.AddComponent<T>();
            }
            return comp;
        }

        public static void SetLayer(this GameObject t, int layer)
        {
            t.transform.SetLayer(layer);
        }

        /// <summary>
        /// Recurses depth-first through every descendant, so the whole hierarchy below gets the
        /// layer.
        /// </summary>
        static void SetLayer(this Transform t, int layer)
        {
            t.gameObject.layer = layer;
            foreach (Transform i in t)
            {
                i.SetLayer(layer);
            }
        }

        public static string GetName(this DYWeaponCfgItem item)
        {
            return UiTools.Localize(item.name);
        }

        /// <summary>
        /// The quality comes from the item table entry with the same id, raised by addQua; an id
        /// missing from that table yields an empty string.
        /// </summary>
        public static string GetStarName(this DYWeaponCfgItem item, int addQua = 0)
        {
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(item.id);
            if (itemItem == null)
            {
                return string.Empty;
            }
            return UiTools.GetNameStarPostfix(UiTools.Localize(item.name), itemItem.qua + addQua);
        }

        public static string GetStarName(this DYWeaponItemDTO weaponDto, int addQua = 0)
        {
            var itemItem = Global.gApp.gGameData.WeaponData.Get(weaponDto.Id);
            if (itemItem == null)
            {
                return string.Empty;
            }
            return UiTools.GetNameStarPostfix(UiTools.Localize(itemItem.name), weaponDto.GetQuality() + addQua);
        }

        public static int GetUIShowQuality(this DYItemItem item, int addQua = 0)
        {
            // addQua is added to the level before RankId.ToQuality converts it.
            return RankId.ToQuality(item.qua + addQua);
        }

        public static int GetUIShowQuality(this DYWeaponCfgItem item, int addQua = 0)
        {
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(item.id);
            if (itemItem == null)
            {
                // Falls back to quality 1 when the item table lacks this id.
                return 1;
            }
            return RankId.ToQuality(itemItem.qua + addQua);
        }

        public static int GetUIShowQuality(this DYWeaponItemDTO weaponDto, int addQua = 0)
        {
            return RankId.ToQuality(weaponDto.GetQuality() + addQua);
        }

        public static string GetName(this DYItemItem item)
        {
            return UiTools.Localize(item.name);
        }

        public static int GetBaseQuality(this DYItemItem item)
        {
            return RankId.ToQuality(item.qua);
        }

        public static string GetDesc(this DYCitiaoItem cfg)
        {
            return DYDataReplaceUtils.GetReplaceTips(cfg.citiaoDesc);
        }

    }
}
