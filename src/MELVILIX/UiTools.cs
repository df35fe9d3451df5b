using System;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Helpers the panels share: texts (Localize, money formats, language), effects and their
    /// sorting orders, DOTween animations on a node, tip nodes, position conversions and the
    /// models shown in panels.
    /// </summary>
    public static class UiTools
    {
        private static readonly string[] m_MoneyUnits = { "", "K", "M", "B", "T" };

        /// <summary>
        /// The tip text of id in the current language, formatted with args when there are any.
        /// </summary>
        public static string Localize(this int id, params object[] args)
        {
            string tips = Global.gApp.gGameData.GetTipsInCurLanguage(id);
            if (args == null || args.Length == 0)
            {
                return tips;
            }
            return string.Format(tips, args);
        }

        /// <summary>
        /// A tip id kept as text in a table; text that is not a number is shown as it is.
        /// </summary>
        public static string Localize(string id, params object[] args)
        {
            int tipsId;
            if (int.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out tipsId))
            {
                return Localize(tipsId, args);
            }
            return id;
        }

        public static void Tips(int id)
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, id);
        }

        /// <summary>
        /// The device language as a column of the tips table: zh, zh_tw, ja, ko, vi, th, de, fr,
        /// es, pt, else en.
        /// </summary>
        public static string GetLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            string name = culture.Name.ToLowerInvariant();
            string lang = culture.TwoLetterISOLanguageName.ToLowerInvariant();
            if (lang == "zh")
            {
                if (name.Contains("tw") || name.Contains("hk") || name.Contains("mo") || name.Contains("hant"))
                {
                    return "zh_tw";
                }
                return "zh";
            }
            switch (lang)
            {
                case "ja":
                case "ko":
                case "vi":
                case "th":
                case "de":
                case "fr":
                case "es":
                case "pt":
                    return lang;
            }
            return "en";
        }

        /// <summary>
        /// Below 10000 the number with at most two decimals (1000 gives "1000", 12.5 gives
        /// "12.5"); larger ones in K, M, B, T with two decimals cut, e.g. 12345 gives "12.34K".
        /// </summary>
        public static string FormateMoney(this double money)
        {
            bool negative = money < 0;
            double val = negative ? -money : money;
            string result;
            if (val < 10000)
            {
                result = val.ToString("0.##", CultureInfo.InvariantCulture);
            }
            else
            {
                int unit = 0;
                while (val >= 1000 && unit < m_MoneyUnits.Length - 1)
                {
                    val /= 1000;
                    unit++;
                }
                val = Math.Floor(val * 100 + 0.000001) / 100;
                result = val.ToString("0.##", CultureInfo.InvariantCulture) + m_MoneyUnits[unit];
            }
            return negative && result != "0" ? "-" + result : result;
        }

        public static string FormateMoney(this int money)
        {
            return FormateMoney((double)money);
        }

        /// <summary>
        /// Like FormateMoney but rounds up first, so a hit of 0.3 shows as 1.
        /// </summary>
        public static string FormateMoneyUP(double money)
        {
            return FormateMoney(Math.Ceiling(money));
        }

        public static string GetPriceDiamondFormat(double price)
        {
            return FormateMoney(price);
        }

        /// <summary>
        /// name with the star count of the rank after it (the stars above the rank's tier base,
        /// RankId.GetStarNum), e.g. rank 6 (purple) gives "Rifle+2"; no postfix below one star.
        /// </summary>
        public static string GetNameStarPostfix(string name, int rank)
        {
            int star = RankId.GetStarNum(rank);
            if (star <= 0)
            {
                return name;
            }
            return name + "+" + star;
        }

        /// <summary>
        /// The text turns red when the player holds less of itemId than needCount.
        /// </summary>
        public static void CalcTextColor(Text text, int itemId, double needCount, Color normalColor)
        {
            double have = Global.gApp.gGameItemFactory.GetItemCount(itemId);
            text.color = have >= needCount ? normalColor : Color.red;
        }

        /// <summary>
        /// package is "itemId|price": the price to show on the buy button.
        /// </summary>
        public static string GetCurrencyIconText(string package)
        {
            string[] items = package.Split('|');
            return items.Length > 1 ? FormateMoney(double.Parse(items[1], CultureInfo.InvariantCulture)) : package;
        }

        /// <summary>
        /// The confirm text for buying with package "itemId|price".
        /// </summary>
        public static string GetDailyShopTipsStr(string package)
        {
            return Localize(3091) + " " + GetCurrencyIconText(package);
        }

        /// <summary>
        /// Asks with the common confirm panel; action gets true on confirm, false on cancel.
        /// </summary>
        public static void BuyItemTips(string tips, Action<bool> action, GameObject node)
        {
            ConfirmCommonUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ConfirmCommonUI) as ConfirmCommonUI;
            if (ui == null)
            {
                return;
            }
            ui.Init(() => action?.Invoke(true), () => action?.Invoke(false), 0);
            ui.ConText.text.text = tips;
        }

        public static void Confirm(Action confirmAct, Action cancelAct, int tipsId)
        {
            ConfirmCommonUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ConfirmCommonUI) as ConfirmCommonUI;
            if (ui != null)
            {
                ui.Init(confirmAct, cancelAct, tipsId);
            }
        }

        public static void ShowItemDetail(int itemId, double count)
        {
            Global.gApp.gUiMgr.ShowItemDetails(itemId, count);
        }

        public static void LayoutRebuild(RectTransform rectTransform)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        }

        /// <summary>
        /// Counts from `from` to `to` in duration seconds, calling onUpdate with each value.
        /// </summary>
        public static void TweenFromTo(int from, int to, float duration, Action<int> onUpdate)
        {
            int cur = from;
            DOTween.To(() => cur, x =>
            {
                cur = x;
                onUpdate?.Invoke(x);
            }, to, duration);
        }

        public static void PlayDOTweenAnim(GameObject node, float delay = 0f)
        {
            foreach (var anim in node.GetComponentsInChildren<DOTweenAnimation>(true))
            {
                anim.delay = delay;
                anim.DORestart();
            }
        }

        public static void RestartDOTweenAnim(GameObject node)
        {
            foreach (var anim in node.GetComponentsInChildren<DOTweenAnimation>(true))
            {
                anim.DORestart();
            }
        }

        public static void StopDOTweenAnim(GameObject node)
        {
            foreach (var anim in node.GetComponentsInChildren<DOTweenAnimation>(true))
            {
                anim.DOPause();
            }
        }

        /// <summary>
        /// The sorting order of the canvas above node, 0 without one.
        /// </summary>
        private static int GetCanvasOrder(Transform node)
        {
            Canvas canvas = node != null ? node.GetComponentInParent<Canvas>() : null;
            return canvas != null ? canvas.sortingOrder : 0;
        }

        /// <summary>
        /// Puts every renderer (particles, trails, models) of obj at sorting order `order`, so it
        /// draws above the panel at order - 1. Without an order it goes one above its canvas.
        /// With includeInactive the hidden parts are set too.
        /// </summary>
        public static void AdaptParticlesLayer(GameObject obj, int order = -1, bool includeInactive = true)
        {
            if (obj == null)
            {
                return;
            }
            if (order < 0)
            {
                order = GetCanvasOrder(obj.transform.parent) + 1;
            }
            foreach (var renderer in obj.GetComponentsInChildren<Renderer>(includeInactive))
            {
                renderer.sortingOrder = order;
            }
        }

        /// <summary>
        /// One above the canvas the effect sits in.
        /// </summary>
        public static void AdaptEffectOrder(GameObject effect)
        {
            AdaptParticlesLayer(effect);
        }

        /// <summary>
        /// Shows the effect and plays its particles from the start.
        /// </summary>
        public static void PlayEffect(GameObject effect)
        {
            if (effect == null)
            {
                return;
            }
            effect.SetActive(true);
            foreach (var ps in effect.GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.Simulate(0);
                ps.Play();
            }
        }

        /// <summary>
        /// A UI effect under parent, drawn at sorting order `order` (one above parent's canvas when
        /// not given).
        /// </summary>
        public static GameObject GetEffect(string path, Transform parent, int order = -1)
        {
            GameObject effect = Global.gApp.gResMgr.InstantiateObj(path, parent);
            AdaptParticlesLayer(effect, order);
            return effect;
        }

        /// <summary>
        /// As GetEffect, placed at localPosition under parent.
        /// </summary>
        public static GameObject GetEffect(string path, Transform parent, int order, Vector3 localPosition)
        {
            GameObject effect = GetEffect(path, parent, order);
            if (effect != null)
            {
                effect.transform.localPosition = localPosition;
            }
            return effect;
        }

        /// <summary>
        /// An effect in the scene, under parent, keeping its own sorting.
        /// </summary>
        public static GameObject GetEffectNoUi(string path, Transform parent)
        {
            return Global.gApp.gResMgr.InstantiateObj(path, parent);
        }

        /// <summary>
        /// Keeps an effect inside a scroll view: its renderers follow the mask of maskNode's
        /// canvas, one above it.
        /// </summary>
        public static void AdapterMask(Transform maskNode, GameObject effect)
        {
            if (effect == null)
            {
                return;
            }
            AdaptParticlesLayer(effect, GetCanvasOrder(maskNode) + 1);
        }

        /// <summary>
        /// The effect goes above the top canvas.
        /// </summary>
        public static void AdapterMaskWithTopMask(GameObject effect)
        {
            if (effect == null)
            {
                return;
            }
            AdaptParticlesLayer(effect, GetCanvasOrder(Global.gApp.gUiMgr.GetTopCanvasTsf()) + 1);
        }

        /// <summary>
        /// Shows a tip node until the next touch anywhere, which hides it. With bIgnore a touch on
        /// the tip itself hides it too; without it the tip stays while it is touched.
        /// </summary>
        public static void ShowTipNode(GameObject tipNode, bool bIgnore = true)
        {
            if (tipNode == null)
            {
                return;
            }
            tipNode.SetActive(true);
            UiTipNodeMask mask = tipNode.GetComponent<UiTipNodeMask>();
            if (mask == null)
            {
                mask = tipNode.AddComponent<UiTipNodeMask>();
            }
            mask.Show(bIgnore);
        }

        /// <summary>
        /// The position in the parent rect (parentRect, else the object's parent) of the screen
        /// point where the scene shows worldPos.
        /// </summary>
        public static Vector2 WorldToRectPos(GameObject obj, Vector3 worldPos, RectTransform parentRect = null)
        {
            Camera sceneCamera = null;
            if (Global.gApp.CurScene != null)
            {
                sceneCamera = Global.gApp.CurScene.MainCameraCmpt;
            }
            if (sceneCamera == null)
            {
                sceneCamera = Camera.main;
            }
            RectTransform rect = parentRect != null ? parentRect : obj.transform.parent as RectTransform;
            if (sceneCamera == null || rect == null)
            {
                return worldPos;
            }
            Vector3 screenPos = sceneCamera.WorldToScreenPoint(worldPos);
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPos, Global.gApp.gUICameraCmpt, out localPos);
            return localPos;
        }

        /// <summary>
        /// A UI world position in the local space of rect.
        /// </summary>
        public static Vector2 WorldToLocalPointInRectangle(Vector3 worldPos, RectTransform rect)
        {
            return rect.InverseTransformPoint(worldPos);
        }

        /// <summary>
        /// The hero's panel model under parent.
        /// </summary>
        public static GameObject GetHeroForUI(int heroId, Transform parent)
        {
            var heroItem = Global.gApp.gGameData.HeroDataN.Get(heroId);
            if (heroItem == null)
            {
                return null;
            }
            return Global.gApp.gResMgr.InstantiateObj(heroItem.pathUI, parent);
        }

        /// <summary>
        /// The weapon's panel model under parent.
        /// </summary>
        public static GameObject GetWeaponForUI(int weaponId, Transform parent)
        {
            var weaponCfg = Global.gApp.gGameData.WeaponData.Get(weaponId);
            if (weaponCfg == null)
            {
                return null;
            }
            return Global.gApp.gResMgr.InstantiateObj(weaponCfg.weaponPrefabUI, parent);
        }

        /// <summary>
        /// The armband model (its prefab path) on a panel's model, at the origin of parent.
        /// </summary>
        public static GameObject GetArmbandForUI(string modelPath, Transform parent)
        {
            if (string.IsNullOrEmpty(modelPath) || parent == null)
            {
                return null;
            }
            GameObject armband = Global.gApp.gResMgr.InstantiateObj(modelPath, parent);
            if (armband != null)
            {
                armband.transform.localPosition = Vector3.zero;
                armband.transform.localRotation = Quaternion.identity;
            }
            return armband;
        }

        /// <summary>
        /// The armband on the hero in battle, drawn at sorting order `order`.
        /// </summary>
        public static GameObject GetArmband(string modelPath, int order, Transform parent)
        {
            GameObject armband = GetArmbandForUI(modelPath, parent);
            AdaptParticlesLayer(armband, order);
            return armband;
        }
    }

    /// <summary>
    /// The invisible full-screen catcher of a tip node: the next touch outside (or, with
    /// closeOnSelf, on) the tip hides it.
    /// </summary>
    public class UiTipNodeMask : MonoBehaviour, IPointerClickHandler
    {
        private GameObject m_Mask;
        private bool m_CloseOnSelf;

        public void Show(bool closeOnSelf)
        {
            m_CloseOnSelf = closeOnSelf;
            if (m_Mask == null)
            {
                m_Mask = new GameObject("TipNodeMask");
                RectTransform rect = m_Mask.AddComponent<RectTransform>();
                m_Mask.transform.SetParent(transform.parent, false);
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;
                rect.sizeDelta = Vector2.zero;
                Image image = m_Mask.AddComponent<Image>();
                image.color = new Color(0, 0, 0, 0);
                m_Mask.AddComponent<UiTipNodeMaskCatcher>().Owner = this;
            }
            m_Mask.transform.SetParent(transform.parent, false);
            m_Mask.transform.SetSiblingIndex(transform.GetSiblingIndex());
            m_Mask.SetActive(true);
        }

        public void Hide()
        {
            if (m_Mask != null)
            {
                m_Mask.SetActive(false);
            }
            gameObject.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_CloseOnSelf)
            {
                Hide();
            }
        }

        private void OnDestroy()
        {
            if (m_Mask != null)
            {
                Destroy(m_Mask);
            }
        }
    }

    public class UiTipNodeMaskCatcher : MonoBehaviour, IPointerClickHandler
    {
        public UiTipNodeMask Owner;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Owner != null)
            {
                Owner.Hide();
            }
        }
    }
}
