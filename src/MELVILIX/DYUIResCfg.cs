/*
 * Builds resource paths for UI images and effects by putting a quality, rank or name into fixed
 * format templates, and instantiates a few shared item prefabs under a given parent. Some methods
 * take a rank and convert it with RankId.ToQuality first, while others insert the number
 * unchanged, so callers must pass the kind of value each method expects. The star methods return
 * null below quality 4, and GetQualityString builds localized quality text with a "+n" suffix.
 */
using UnityEngine;

namespace MELVILIX
{
	public static class DYUIResCfg
	{
		static string WeaponRank = "UI/Weapon/rank/propl{0}";
		static string WeaponSkillRank = "UI/Icon/Weapon/equip_quaAtt_{0}";
		/// <summary>
		/// Public constant holding the same template as WeaponSkillRankLock.
		/// </summary>
		public const string SkillRankLockIcon = "UI/Icon/Weapon/weapon_bskilllock_{0}";
		static string WeaponRankBottom = "UI/Icon/RankBottom/quality_{0}";
		static string WeaponSkillRankLock = "UI/Icon/Weapon/weapon_bskilllock_{0}";
		static string ItemIconNodeBg = "UI/Icon/itemRank/qua{0}";
		static string ItemIconNodeRank = "UI/Icon/itemRank/rank{0}";
		static string RobotIconNodeQuaBg = "UI/Icon/hero/qua{0}";
		static string ShopBoxBg = "UI/Icon/itemRank/card{0}";
		static string CampsiteIcon = "UI/Icon/Campsite/{0}";

		static string QualityEffect = "PrefabsN/Effect/UI/UI_quality_{0}";

		static string QualityEffectNode = "PrefabsN/Effect/UI/UI_quaNode_{0}";

		static string QualityEffectNodeHero = "PrefabsN/Effect/UI/UI_NewHero_{0}";

		/// <summary>
		/// Public and not read-only, so other code can change the base folder that
		/// GetUnlocSysEffectPath uses.
		/// </summary>
		public static string UnlocSysEffectPath = "PrefabsN/Effect/UI/UnlockUI/";

		/// <summary>
		/// The int is turned into a string before formatting; for quality 3 the result is
		/// "UI/Weapon/rank/propl3".
		/// </summary>
		public static string GetWeaponRank(int quality)
		{
			return string.Format(WeaponRank, quality.ToString());
		}

		public static string GetWeaponSkillRank(int quality)
		{
			return string.Format(WeaponSkillRank, quality.ToString());
		}

		public static string GetWeaponRankBottom(int quality)
		{
			return string.Format(WeaponRankBottom, quality.ToString());
		}

		public static string GetWeaponSkillRankLock(int quality)
		{
			return string.Format(WeaponSkillRankLock, quality.ToString());
		}

		/// <summary>
		/// Extension method on Transform; the prefab path is fixed and the parent is passed to
		/// ResId.InstanceNode.
		/// </summary>
		public static ItemIconNode GetItemIconNode(this Transform parent)
		{
			return ResId.InstanceNode<ItemIconNode>("PrefabsN/UI/Item/ItemIconNode", parent);
		}

		public static ItemCardNode GetItemCardNode(Transform parent)
		{
			return ResId.InstanceNode<ItemCardNode>("PrefabsN/UI/Item/ItemCardNode", parent);
		}
		
		public static EquipToggle GetEquipToggle(Transform parent)
		{
			return ResId.InstanceNode<EquipToggle>("PrefabsN/UI/Shop/EquipToggle", parent);
		}

		public static string GetItemIconNodeBg(int quality)
		{
			return string.Format(ItemIconNodeBg, quality.ToString());
		}

		static string WeaponSkillQua = "UI/Weapon/rank/buffqua_{0}";

		public static string GetWeaponSkillQuaBg(int quality)
		{
			return string.Format(WeaponSkillQua, quality.ToString());
		}

		public static string GetItemIconNodeRank(int rank)
		{
			return string.Format(ItemIconNodeRank, rank.ToString());
		}

		public static string GetShopBoxBG(int quality)
		{
			return string.Format(ShopBoxBg, quality.ToString());
		}

		/// <summary>
		/// Uses the same template as HeroQualityBg, but this method inserts the value as given
		/// while GetHeroQualityBg converts a rank first.
		/// </summary>
		public static string GetRobotIconNodeQuaBg(int quality)
		{
			return string.Format(RobotIconNodeQuaBg, quality.ToString());
		}

		/// <summary>
		/// Formats the int directly, which gives the same text as the ToString versions above.
		/// </summary>
		public static string GetQualityEffect(int quality)
		{
			return string.Format(QualityEffect, quality);
		}

		public static string GetQualityEffectNode(int quality)
		{
			return string.Format(QualityEffectNode, quality);
		}

		static string HeroQualityBg = "UI/Icon/hero/qua{0}";

		public static string GetHeroQualityEffectNode(int quality)
		{
			return string.Format(QualityEffectNodeHero, quality);
		}

        /// <summary>
        /// Plain concatenation: for "Foo" the result is "PrefabsN/Effect/UI/UnlockUI/Foo", since
        /// the base already ends with a slash.
        /// </summary>
        public static string GetUnlocSysEffectPath(string path)
        {
			return UnlocSysEffectPath + path;
        }

        public static string GetCampsiteIcon(string icon)
		{
			return string.Format(CampsiteIcon, icon);
		}

		public static string GetWeaponRankBG(int quality)
		{
			return string.Format("UI/Weapon/rank/detailpropl_{0}", quality);
		}

		public static string GetWeaponRankLight(int quality)
		{
			return string.Format("UI/Icon/RankBottom/qualitylight_{0}", quality);
		}

		public static string GetWeaponRankLightGetNew(int quality)
		{
			return string.Format("UI/Icon/RankBottom/qualitygetnew_{0}", quality);
		}

		public static string GetHeroQualityBg(int quality)
		{
			return string.Format(HeroQualityBg, RankId.ToQuality(quality));
		}

		/// <summary>
		/// Weapons use image_grow with "_i" appended; every other showtype uses image_grow as is.
		/// </summary>
		public static string GetWeaponIcon(DYItemItem itemItem)
		{
			switch (itemItem.showtype)
			{
				case DYItemTypeConstVal.Weapon:
					return itemItem.image_grow + "_i";
				default:
					return itemItem.image_grow;
			}
		}

		/// <summary>
		/// Extension on int that returns the quality's localized name plus "+n", where n is rank
		/// minus RankId.GetBaseRank(rank). The suffix is added only when RankId.GetStarMax gives
		/// more than 1 and n is positive; with a base rank of 5 and rank 7, the text gets "+2". The
		/// quality indexes PribeLorConstVal.QuaTipsName directly.
		/// </summary>
		public static string GetQualityString(this int rank, int rankMax)
		{
			int quality = RankId.ToQuality(rank);
			string txt = Global.gApp.gGameData.GetTipsInCurLanguage(PribeLorConstVal.QuaTipsName[quality]);
			int starLast = RankId.GetStarMax(rank, rankMax);
			int baseRank = RankId.GetBaseRank(rank);
			if (starLast > 1 && rank - baseRank > 0)
			{
				txt = txt + "+" + (rank - baseRank).ToString();
			}
			return txt;
		}

		static string ItemStarIcon = "UI/Icon/itemRank/quaplus{0}";

		static string ItemStarBgIcon = "UI/Icon/itemRank/quaplusbg{0}";
		static string ItemStarEffects = "PrefabsN/Effect/UI/UI_wuqi_shengxing_{0}";

		/// <summary>
		/// Returns null for qualities below 4, so callers must handle a missing icon.
		/// </summary>
		public static string GetItemStarIcon(int rank)
		{
			var quality = RankId.ToQuality(rank);
			if (quality >= 4)
			{
				return string.Format(ItemStarIcon, quality);
			}

			return null;
		}

		/// <summary>
		/// Same quality-4 cutoff as GetItemStarIcon.
		/// </summary>
		public static string GetItemStarEffects(int rank)
		{
			var quality = RankId.ToQuality(rank);
			if (quality >= 4)
			{
				return string.Format(ItemStarEffects, quality);
			}

			return null;
		}
		static string TDPerk = "UI/Icon/TdRank/td_perk{0}";
		/// <summary>
		/// The rank is inserted directly, with no quality conversion.
		/// </summary>
		public static string GetTDPerk(int rank)
		{
			return string.Format(TDPerk, rank);
		}
		static string TDPerkEffect = "PrefabsN/Effect/UI/UI_shilian_dengji{0}";
		public static string GetTDPerkEffect(int rank)
		{
			return string.Format(TDPerkEffect, rank);
		}
		static string TuBiaoPinZhiEffect = "PrefabsN/Effect/UI/UI_tubiao_pinzhi{0}";

		public static string GetTuBiaoPinZhiEffect(int rank)
		{
			return string.Format(TuBiaoPinZhiEffect, rank);
		}

		/// <summary>
		/// Same quality-4 cutoff as the other star paths.
		/// </summary>
		public static string GetItemStarBgIcon(int rank)
		{
			var quality = RankId.ToQuality(rank);
			if (quality >= 4)
			{
				return string.Format(ItemStarBgIcon, quality);
			}

			return null;
		}

	}
    
}
