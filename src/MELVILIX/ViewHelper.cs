/*
 * Static helpers that fill icon and info widgets from game data and keep no state of their own.
 * UpdateProp sends a prop down either the equipment path or the common-item path. The weapon,
 * robot and equipment variants each switch the icon node's sub-nodes on or off, load the icon and
 * quality background sprites, and then call UpdateIconStar to show the star row. Other helpers
 * fill a CiTiao group of four fixed slots plus an optional fifth, animate a single star slot, and
 * build a stage name with an optional number. The rest switch camera culling layers on or off and
 * instantiate the robot UI prefab with random tween delays.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;

namespace MELVILIX
{
    public static class ViewHelper
    {
        public static void UpdateProp(ItemIconNode ui, PropInfo prop)
        {
            if (prop.IsEquip())
            {
                // An equipment prop is rebuilt as an EquipInfo from its group id and rank, not
                // from its item id or count.
                UpdateEquipIcon(ui, new EquipInfo(prop.GetEquipGroupId(), prop.GetEquipRank()));
            }
            else
            {
                UpdateCommonItem(ui, prop.GetItemId(), prop.GetCount());
            }
        }

        public static void UpdateWeapon(ItemIconNode ui, DYWeaponItemDTO weapon)
        {
            ui.SetEquipNodeActive(false);
            ui.SetRobotNodeActive(false);
            ui.ItemNum.SetActive(false);
            DYWeaponCfgItem weaponItem = Global.gApp.gGameData.WeaponData.Get(weapon.Id);
            // A weapon is drawn as its sameItem item with count 1 in weapon mode. The next line
            // then replaces the base-quality background with the weapon's UI quality background.
            UpdateCommonItem(ui, weaponItem.sameItem, 1, true);
            ui.ItemBg.SetSprite(ui.LoadSprite(DYUIResCfg.GetItemIconNodeBg(weapon.GetUIShowQuality())));
        }

        public static void UpdateCommonItem(ItemIconNode ui, int itemId, double count, bool isWeapon = false)
        {
            ui.SetEquipNodeActive(false);
            ui.SetRobotNodeActive(false);
            ui.ItemNum.SetActive(!isWeapon);
            var info = Global.gApp.gGameData.ItemDataN.Get(itemId);
            // The resolved config is stored on the node, so later code that uses this node sees
            // the item shown.
            ui.m_ItemItem = info;
            // Weapon icons use the "_i" variant of the item image and show no count.
            if(isWeapon)
                ui.ItemIcon.SetSprite(ui.LoadSprite(Global.gApp.gGameData.ItemDataN.Get(itemId).image_grow + "_i"));
            else
            {
                ui.ItemIcon.SetSprite(ui.LoadSprite(info.image_grow));
                // A count of zero or less shows empty text; any other count is formatted by
                // FormateMoney.
                ui.ItemNum.SetText(count <= 0 ? string.Empty : UiTools.FormateMoney(count));
            }
            
            ui.ItemBg.SetSprite(ui.LoadSprite(DYUIResCfg.GetItemIconNodeBg(info.GetBaseQuality())));
            // The rank marker shows only for rank above 1.
            ui.ItemRank.gameObject.SetActive(info.rank > 1);
            // Only Star-type items can show stars, and only when their qua gives at least one
            // star. Star-type items use RankMaxNormal, while every other type hides the star node.
            switch (info.showtype)
            {
                case eBagType.Star:
                    if (RankId.GetStarNum(info.qua) > 0)
                    {
                        ui.SetStarNodeActive(true);
                        UpdateIconStar(ui.StarNode, info.qua, RankId.RankMaxNormal);
                    }
                    else
                    {
                        ui.SetStarNodeActive(false);
                    }
                    break;
               default:
                   ui.SetStarNodeActive(false);
                    break;
            }
            ui.ChangeLanguage();
        }

        public static void UpdateIconStar(ItemStar ui, int rank, int rankMax, bool isShowBG = false)
        {
            int starNum = RankId.GetStarNum(rank);
            int quality = RankId.ToQuality(rank);
            // Without background stars, the background count equals the filled count, so the bg
            // row simply mirrors the filled stars.
            int starMaxNum = isShowBG ? RankId.GetStarMax(rank, rankMax) : starNum;

            // Both sprite paths depend only on the quality from RankId.ToQuality, so every star in
            // the row uses the same sprite.
            var spriteResStar = $"UI/Icon/itemRank/quaplus{quality}";
            var spriteResStarBg = $"UI/Icon/itemRank/quaplusbg{quality}";

            // The row has five fixed slots, and slot k shows when starNum exceeds k-1. For
            // example, starNum 3 shows stars 1 to 3 and hides 4 and 5, which still get a sprite.
            ui.star1.SetActive(starNum > 0);
            ui.SetSpriteLookEnable(ui.star1, spriteResStar);

            ui.star2.SetActive(starNum > 1);
            ui.SetSpriteLookEnable(ui.star2, spriteResStar);

            ui.star3.SetActive(starNum > 2);
            ui.SetSpriteLookEnable(ui.star3, spriteResStar);

            ui.star4.SetActive(starNum > 3);
            ui.SetSpriteLookEnable(ui.star4, spriteResStar);

            ui.star5.SetActive(starNum > 4);
            ui.SetSpriteLookEnable(ui.star5, spriteResStar);


            ui.star1_bg.SetActive(starMaxNum > 0);
            ui.SetSpriteLookEnable(ui.star1_bg, spriteResStarBg);

            ui.star2_bg.SetActive(starMaxNum > 1);
            ui.SetSpriteLookEnable(ui.star2_bg, spriteResStarBg);

            ui.star3_bg.SetActive(starMaxNum > 2);
            ui.SetSpriteLookEnable(ui.star3_bg, spriteResStarBg);

            ui.star4_bg.SetActive(starMaxNum > 3);
            ui.SetSpriteLookEnable(ui.star4_bg, spriteResStarBg);

            ui.star5_bg.SetActive(starMaxNum > 4);
            ui.SetSpriteLookEnable(ui.star5_bg, spriteResStarBg);
        }

        public static void PlayIconStarAnim(ItemStar ui, int rank)
        {
            // The star count comes from rank + 1 while the quality comes from rank, so the slot
            // animated is the one that rank + 1 fills.
            var starNum = RankId.GetStarNum(rank + 1);
            var qualityId = RankId.ToQuality(rank);
            var spriteResStar = $"UI/Icon/itemRank/quaplus{qualityId}";

            // All five tweens are stopped first, so only the chosen slot animates. A starNum
            // outside 1 to 5 only stops the tweens.
            UiTools.StopDOTweenAnim(ui.star1.gameObject);
            UiTools.StopDOTweenAnim(ui.star2.gameObject);
            UiTools.StopDOTweenAnim(ui.star3.gameObject);
            UiTools.StopDOTweenAnim(ui.star4.gameObject);
            UiTools.StopDOTweenAnim(ui.star5.gameObject);

            switch (starNum)
            {
                case 1:
                    {
                        ui.star1.SetActive(true);
                        ui.SetSpriteLookEnable(ui.star1, spriteResStar);
                        UiTools.PlayDOTweenAnim(ui.star1.gameObject);
                        break;
                    }
                case 2:
                    {
                        ui.star2.SetActive(true);
                        ui.SetSpriteLookEnable(ui.star2, spriteResStar);
                        UiTools.PlayDOTweenAnim(ui.star2.gameObject);
                        break;
                    }
                case 3:
                    {
                        ui.star3.SetActive(true);
                        ui.SetSpriteLookEnable(ui.star3, spriteResStar);
                        UiTools.PlayDOTweenAnim(ui.star3.gameObject);
                        break;
                    }
                case 4:
                    {
                        ui.star4.SetActive(true);
                        ui.SetSpriteLookEnable(ui.star4, spriteResStar);
                        UiTools.PlayDOTweenAnim(ui.star4.gameObject);
                        break;
                    }
                case 5:
                    {
                        ui.star5.SetActive(true);
                        ui.SetSpriteLookEnable(ui.star5, spriteResStar);
                        UiTools.PlayDOTweenAnim(ui.star5.gameObject);
                        break;
                    }
            }
        }

        /// <summary>
        /// This overload only hides the flag, red and equipment sub-objects; equipInfo is not read.
        /// </summary>
        static void UpdateEquipIcon(EquipIconNode ui, EquipInfo equipInfo)
        {
            ui.eq_apparel_flag.SetActive(false);
            ui.red.SetActive(false);
            ui.equipment.SetActive(false);
            ui.ChangeLanguage();
        }

        public static void UpdateRobot(ItemIconNode ui, RobotInfo robotInfo)
        {
            ui.SetEquipNodeActive(false);
            ui.SetRobotNodeActive(true);
            // Item id with a second argument of 0; the lines after it overwrite the background,
            // rank marker and corner sprites.
            ui.Init(robotInfo.GetItemId(), 0);

            ui.ItemBg.image.sprite = ui.LoadSprite(robotInfo.GetIconBG());
            // The rank marker shows only when GetNatural returns exactly 2, whereas equipment uses
            // greater than 1.
            ui.ItemRank.SetActive(robotInfo.GetNatural() == 2);
            ui.RobotIconNode.txt_level.SetTips(2009, robotInfo.GetLevel());
            ui.RobotIconNode.corner_icon.SetSprite(ui.LoadSprite(robotInfo.GetCornerIcon()));
            ui.RobotIconNode.corner_iconbg.SetSprite(ui.LoadSprite(robotInfo.GetCornerIconBG()));

            // Robots pass isShowBG true, so empty background stars fill up to GetStarMax.
            UpdateIconStar(ui.StarNode, robotInfo.GetRank(), robotInfo.GetRankMax(), true);
        }

        public static void UpdateEquipIcon(ItemIconNode ui, EquipInfo equipInfo)
        {
            ui.SetEquipNodeActive(true);
            ui.SetRobotNodeActive(false);
            // Calls the EquipIconNode overload above to reset the equipment sub-node after it is
            // switched on.
            UpdateEquipIcon(ui.EquipNode, equipInfo);
            ui.ItemNum.SetActive(false);
            ui.ItemIcon.SetSprite(ui.LoadSprite(equipInfo.GetIcon()));
            ui.ItemBg.image.sprite = ui.LoadSprite(equipInfo.GetQualityBG());
            ui.ItemRank.gameObject.SetActive(equipInfo.GetNatural() > 1);

            // The star node shows only when the equipment has at least one star.
            if (equipInfo.GetStarNum() > 0)
            {
                ui.SetStarNodeActive(true);
                UpdateIconStar(ui.StarNode, equipInfo.GetRank(), equipInfo.GetRankMax());
            }
            else
            {
                ui.SetStarNodeActive(false);
            }
            ui.ChangeLanguage();
        }
            
        public static void UpdateCiTiaoGroup(CiTiaoGroupNode groupNode,CiTiaoGroup ciTiaoGroup)
        {
            // The four fixed slots are always updated, and a null entry hides its slot.
            UpdateCiTiaoNode(groupNode.ciTiao_1, ciTiaoGroup.GetCiTiao(0));
            UpdateCiTiaoNode(groupNode.ciTiao_2, ciTiaoGroup.GetCiTiao(1));
            UpdateCiTiaoNode(groupNode.ciTiao_3, ciTiaoGroup.GetCiTiao(2));
            UpdateCiTiaoNode(groupNode.ciTiao_4, ciTiaoGroup.GetCiTiao(3));
            var ciTiao5 = ciTiaoGroup.GetCiTiao(4);
            bool show5 = ciTiao5 != null;
            if (show5)
            {
                // When there is no fifth entry, ciTiao_extern is left as it was; only its arrow
                // and buff markers are hidden.
                UpdateCiTiaoNode(groupNode.ciTiao_extern, ciTiao5);
            }
            groupNode.img_arrow5.SetActive(show5);
            groupNode.buff_extern.SetActive(show5);
        }

        static void UpdateCiTiaoNode(CiTiaoIconNode node, CiTiaoInfo ciTiaoInfo)
        {
            if(ciTiaoInfo == null)
            {
                node.gameObject.SetActive(false);
                return;
            }
            node.gameObject.SetActive(true);
            node.icon_buff.SetSprite(node.LoadSprite(ciTiaoInfo.GetIcon()));
            node.select.SetActive(false);
            node.bg_inc.SetActive(ciTiaoInfo.IsUpCiTiao());
            node.x3.SetActive(ciTiaoInfo.IsX3());
            int activeC = node.point.rectTransform.childCount;
            int point = ciTiaoInfo.GetPoint();
            // Shows the first `point` children of the point container and hides the rest. For
            // example, with 5 children and 2 points, children 0 and 1 are shown.
            for(int i = 0; i < activeC; i++)
            {
                node.point.rectTransform.GetChild(i).gameObject.SetActive(i < point);
            }
            // The extern background shows only for the entry at index 4.
            node.bg_extern.SetActive(ciTiaoInfo.GetIndex() == 4);
        }

        /// <summary>
        /// 获取关卡名称
        /// </summary>
        public static string GetPassName(DYPassItem tab)
        {
            string str = UiTools.Localize(tab.mainUIname);
            // Only passType 1 is numbered, using the id modulo 100000. For example, id 100012
            // gives "12. " before the localized name.
            if ((int)tab.passType == 1)
            {
                str = (tab.id % 100000) + ". " + str;
            }

            return str;
        }

        public static void CallingMaskEnable(Camera camera, params int[] layers)
        {
            foreach (var l in layers)
            {
                // Sets the bit for each layer in the culling mask, so the camera renders those
                // layers; bits already set stay set.
                camera.cullingMask |= (1 << l);
            }
        }

        public static int CallingMaskDisable(Camera camera, params int[] layers)
        {
            foreach (var l in layers)
            {
                camera.cullingMask &= ~(1 << l);
            }

            // Clears each layer's bit and returns the resulting mask.
            return camera.cullingMask;
        }

        public static GameObject RobotAnim(bool useDelay = true)
        {
            GameObject robotPrefab = Global.gApp.gResMgr.InstantiateObj("PrefabsN/RobotUI/RobotRoot_ui");
            var robotAnims = robotPrefab.GetComponentsInChildren<DOTweenAnimation>();
            if (useDelay && robotAnims != null)
            {
                foreach (var anim in robotAnims)
                {
                    // Each DOTweenAnimation gets its own random delay between 0.1 and 1, so the
                    // robot's tweens do not start in step.
                    anim.tween.SetDelay(UnityEngine.Random.Range(0.1f, 1f));
                }
            }

            return robotPrefab;
        }
    }
}
