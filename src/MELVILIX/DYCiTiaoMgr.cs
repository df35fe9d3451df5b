/*
 * Manages battle perks: their groups, which perks are taken, and which are offered at random.
 * Groups come from the stage's perk range in the constructor and from the hero in InitCiTiao,
 * which also adds perks granted by weapons, equipment, privileges and campsite talents. Taken
 * perks live in one list that DUpdate ticks each frame unless the hero is in a car. To offer
 * choices, each unmasked group supplies candidates of the requested type, the candidates get
 * weights from stage state, and GetRandomValidCiTiao draws from them without replacement. Masking
 * a group also masks every group that shares a candidate perk with it.
 */
namespace MELVILIX
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class DYCiTiaoMgr : IDYUpdate
    {
        /// <summary>
        /// Keyed by group id; adding a group with an existing id replaces the stored one.
        /// </summary>
        private Dictionary<int, DYCiTiaoBaseGroup> CiTiaoGroups = new Dictionary<int, DYCiTiaoBaseGroup>();
        /// <summary>
        /// This scratch list is refilled by each Get*ValidCiTiao call, so its content lasts only
        /// until the next such call.
        /// </summary>
        private List<DYCiTiaoItemData> ValidCiTiao = new List<DYCiTiaoItemData>();
        private List<DYBattleCiTiaoBaseItem> m_SelectedCiTiao = new List<DYBattleCiTiaoBaseItem>();
        // 被遮罩的词条组 Id
        // 战斗内通过类型、物品、武器等手段获得时，如果词条组 Id 是 key 则开始检查遮罩表
        private readonly HashSet<int> mMaskGroups = new HashSet<int>();

        public DYCiTiaoMgr(DYPassItem passItem)
        {
            foreach (int item in passItem.ciTiaoRange)
            {
                this.AddCiTiaoGroup(item);
            }
        }

        public void InitCiTiao(DYPassItem passItem)
        {
            // Weapon, equipment and privilege perks go straight to AddCiTiao, so they are created
            // standalone rather than taken through a group.
            List<int> itemFightCiTiaoList = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeaponCiTiao();
            for (int i = 0; i < itemFightCiTiaoList.Count; i++)
            {
                this.AddCiTiao(itemFightCiTiaoList[i]);
            }
            List<int> equipCiTiao = Global.gApp.gSystemMgr.gEquipMgr.GetWearingEquipCiTiaoList();
            for (int i = 0; i < equipCiTiao.Count; i++)
            {
                this.AddCiTiao(equipCiTiao[i]);
            }

            int heroCiTiao = Global.gApp.gSystemMgr.gHeroMgr.GetFightHeroCiTiaoGroup();
            // Values of zero or below mean the fighting hero has no perk group.
            if (heroCiTiao > 0)
            {
                this.InsertCiTiaoGroup(heroCiTiao);
            }
            int locationType = Global.gApp.CurBattleScene.PassInfo.GetPassType();
            List<int> privilegeCiTiao = Global.gApp.gSystemMgr.gPrivilegeMgr.GetPrivilegeBattleCitiao(locationType);
            for (int i = 0; i < privilegeCiTiao.Count; i++)
            {
                this.AddCiTiao(privilegeCiTiao[i]);
            }

            List<float> externCiTiao = Global.gApp.gSystemMgr.gCampsiteMgr.GetCampsiteTalentAddition(DataMgr.DYCampsiteMgr.ExternCiTiao);
            for (int i = 0; i < externCiTiao.Count; i++)
            {
                // Campsite talents arrive as floats and are converted to perk ids. They go through
                // SetCitiaoUsedOrAdd, so an id that a group accepts is taken through that group.
                this.SetCitiaoUsedOrAdd(EZMath.IDFloatToInt(externCiTiao[i]));
            }
        }

        public void InsertCiTiaoGroup(int groupId, int activeLv = -1)
        {
            DYCiTiaoBaseGroup group = this.AddCiTiaoGroup(groupId);
            // The default level of -1 registers the group without marking any level as taken.
            if (group != null && activeLv >= 0)
            {
                group.SetCiTiaoUsed(activeLv);
            }
        }

        private DYCiTiaoBaseGroup AddCiTiaoGroup(int groupId)
        {
            DYCitiaoGroupItem item = Global.gApp.gGameData.CitiaoGroupDataN.Get(groupId);
            if (item != null)
            {
                DYCiTiaoBaseGroup group = DYCiTiaoFactory.GetCiTiaoGroup(item);
                // The group is returned even when Init fails, but only a successful Init stores it
                // in the dictionary, so a failed group never offers candidates.
                if (group.Init(this, item))
                {
                    this.CiTiaoGroups[item.id] = group;
                }

                return group;
            }
            Debug.LogError(" citiao groupId error" + groupId);
            return null;
        }

        public void DUpdate(float dt)
        {
            // While the hero is in a car, no perk is updated for that frame.
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }

            foreach (DYBattleCiTiaoBaseItem item in this.m_SelectedCiTiao)
            {
                item.DUpdate(dt);
            }
        }

        /// <summary>
        /// Lookup order is: a perk already taken is returned as is, then the first group in
        /// dictionary order that accepts the id, and only then a standalone instance. Null comes
        /// back only when the id is not in the perk table or its type has no perk class.
        /// </summary>
        public DYBattleCiTiaoBaseItem SetCitiaoUsedOrAdd(int ciTiaoId)
        {
            DYBattleCiTiaoBaseItem ciTiaoIsUsed = this.GetCiTiaoIsUsed(ciTiaoId);
            if (ciTiaoIsUsed == null)
            {
                foreach (KeyValuePair<int, DYCiTiaoBaseGroup> item in this.CiTiaoGroups)
                {
                    // The first group in dictionary order that returns a non-null item ends the
                    // search; groups later in that order are not tried.
                    DYBattleCiTiaoBaseItem group = item.Value.TrySetCiTiaoUsed(ciTiaoId);
                    if (group != null)
                    {
                        return group;
                    }
                }

                return this.AddCiTiao(ciTiaoId);
            }
            return ciTiaoIsUsed;
        }

        public void TestAddCitiao(int ciTiaoId)
        {
            this.AddCiTiao(ciTiaoId);
        }

        public void AddMaskCiTiaoGroup(int groupId)
        {
            // An id that is already masked returns here, so its related groups are not scanned
            // again.
            if (mMaskGroups.Contains(groupId))
            {
                return;
            }

            mMaskGroups.Add(groupId);
            // 与当前词条组中候选词条相同的被遮罩
            HashSet<int> items = new HashSet<int>();
            foreach (var item in Global.gApp.gGameData.CitiaoGroupDataN.Get(groupId).citiaoitems)
            {
                items.Add(item);
            }
            // Every group in the table is scanned, not only the ones loaded in this battle. For
            // example, masking group A with items {5, 7} also masks group B with {7, 9}, but not
            // group C with {9}, since only A's items are compared.
            foreach (var item in Global.gApp.gGameData.CitiaoGroupDataN.items)
            {
                foreach (var itemItem in item.citiaoitems)
                {
                    if (items.Contains(itemItem)
                        && !mMaskGroups.Contains(item.id))
                    {
                        mMaskGroups.Add(item.id);
                    }
                }
            }
        }

        public DYBattleCiTiaoBaseItem AddCiTiao(int citiaoId)
        {
            DYCitiaoItem citiao = Global.gApp.gGameData.CitiaoDataN.Get(citiaoId);
            if (citiao != null)
            {
                // A perk type that has no perk class yields null here, and nothing is logged.
                DYBattleCiTiaoBaseItem ciTiao = DYCiTiaoFactory.GetCiTiaoItem(citiao);
                if (ciTiao == null)
                {
                    return null;
                }
                ciTiao.SpecialInit(citiao);
                // Nothing here checks whether the same id is already taken; that check lives in
                // SetCitiaoUsedOrAdd.
                this.AddUsedCiTiao(ciTiao);
                return ciTiao;
            }
            Debug.LogError("addCiTIao id wrong " + citiaoId);
            return null;
        }

        public bool AddPetCiTiao(int ciTiaoId, DYBasePet pet)
        {
            // Resolving through SetCitiaoUsedOrAdd means an already taken pet perk is reused
            // rather than created again.
            DYBattleCiTiaoBaseItem item = this.SetCitiaoUsedOrAdd(ciTiaoId);
            if (item != null)
            {
                // Only DYPetNormalCiTiao items get the pet buff, but any other resolved perk still
                // makes the method return true.
                if (item is DYPetNormalCiTiao)
                {
                    item.AddPetBuff(pet);
                    //是宠物一般词条时要设置好宠物对象
                    DYPetBaseCiTiao petCiTiao = item as DYPetBaseCiTiao;
                    // The pet id is set only when the item is also a DYPetBaseCiTiao.
                    if (petCiTiao != null)
                    {
                        petCiTiao.PetId = pet.RobotInfo.GetRobotId();
                    }
                }

                return true;
            }
            return false;
        }

        public DYBattleCiTiaoBaseItem GetCiTiaoIsUsed(int citiaoId)
        {
            // A linear scan of the taken perks by table id returns the first match.
            foreach (DYBattleCiTiaoBaseItem item in this.m_SelectedCiTiao)
            {
                if (item.CiTiaoItem.id == citiaoId)
                {
                    return item;
                }
            }
            return null;
        }

        public void AddUsedCiTiao(DYBattleCiTiaoBaseItem citiaoItem)
        {
            // A perk that belongs to a group also reports that group id to the stage info.
            if(citiaoItem.CiTiaoBaseGroup != null)
            {
                Global.gApp.CurBattleScene.PassInfo.SelectCiTiaoGroup(citiaoItem.CiTiaoBaseGroup.GetCitiaoGroupId());
            }
            this.m_SelectedCiTiao.Add(citiaoItem);
        }

        public List<DYBattleCiTiaoBaseItem> GetSelectedCiTiao()
        {
            return this.m_SelectedCiTiao;
        }

        public List<DYCiTiaoItemData> GetRandomValidCiTiao(DYCiTiaoType ciTiaoType, int count)
        {
            List<DYCiTiaoItemData> cials = new List<DYCiTiaoItemData>();
            // The type checks are independent ifs; a type that matches none leaves the list empty,
            // so the result is empty.
            if (ciTiaoType == DYCiTiaoType.Normal)
            {
                cials = this.GetNormalValidCiTiao();
            }
            if (ciTiaoType == DYCiTiaoType.Extern)
            {
                cials = this.GetExternValidCiTiao();
            }
            if (ciTiaoType == DYCiTiaoType.BossBook)
            {
                cials = this.GeBossValidCiTiao();
            }

            // The weights live in a separate dictionary, so removing picked entries below does not
            // touch the shared candidate list.
            Dictionary<DYCiTiaoItemData, int> ciTiaoWeights = CalcRandomCiTiaoWeight(cials);

            List<DYCiTiaoItemData> ret = new List<DYCiTiaoItemData>();

            // The method never asks for more picks than there are candidates.
            int realCount = Mathf.Min(cials.Count, count);
            for (int i = 0; i < realCount; ++i)
            {
                int range = 0;
                // The total is recomputed each round because the previously picked entry has been
                // removed.
                foreach (KeyValuePair<DYCiTiaoItemData, int> pair in ciTiaoWeights)
                {
                    range += pair.Value;
                }
                // The roll walks the entries, subtracting weights until it falls inside one. With
                // weights A=1, B=3, C=1 the range is 5. A roll of 2 skips A (2 is not below 1,
                // leaving 1) and lands on B (1 is below 3), so B is picked and removed, leaving a
                // range of 2 for the next round.
                int randRes = UnityEngine.Random.Range(0, range);
                foreach (KeyValuePair<DYCiTiaoItemData, int> pair in ciTiaoWeights)
                {
                    DYCiTiaoItemData accurateCiTiao = pair.Key;
                    int weight = pair.Value;
                    if (randRes < weight)
                    {
                        ret.Add(accurateCiTiao);
                        ciTiaoWeights.Remove(accurateCiTiao);
                        break;
                    }
                    else
                    {
                        randRes -= weight;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 计算词条权重
        /// </summary>
        /// <param name="ciTiaoList"></param>
        /// <returns></returns>
        private static Dictionary<DYCiTiaoItemData, int> CalcRandomCiTiaoWeight(List<DYCiTiaoItemData> ciTiaoList)
        {
            Dictionary<DYCiTiaoItemData, int> res = new Dictionary<DYCiTiaoItemData, int>();

            // 基础权重 = 1
            int commonWeight = 1;
            foreach (var item in ciTiaoList)
            {
                // Every candidate starts at weight 1, and stage rules then raise some of them.
                res.Add(item, commonWeight);
            }

            // 若为新关卡，获取要动态调节权重的词条组
            if (Global.gApp.CurBattleScene.PassInfo.IsFirstEnter())
            {
                int newCiTiaoWeightInc = Global.gApp.gGameData.GetGeneralInt(DYGeneralConfigConstVal.PASS_CITIAO_NEW_WEIGHT_INC);
                // The set drops repeated group ids, so a group listed twice in ciTiaoShow is
                // scaled only once.
                var groups = new HashSet<int>(Global.gApp.CurBattleScene.PassInfo.PassItem.ciTiaoShow);
                foreach (var groupNeedInc in groups)
                {
                    foreach (var kv in res)
                    {
                        // Only the first candidate found from each listed group is multiplied,
                        // because of the break; other candidates from the same group keep their
                        // weight.
                        if (kv.Key.GetGroupId() == groupNeedInc)
                        {
                            res[kv.Key] *= newCiTiaoWeightInc;
                            break;
                        }
                    }
                }
            }

            // 词条刷新权重提升 到 武器词条组与其中词条上
            int ciTiaoWeightInc = Global.gApp.CurBattleScene.PassInfo.GetCiTiaoIncWeightForPersistentFailed();
            // Only a positive increase applies. It is added rather than multiplied, again only to
            // the first candidate found per core weapon group, so weight 1 with an increase of 2
            // becomes 3.
            if (ciTiaoWeightInc > 0)
            {
                foreach (var groupId in Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetCoreCiTiaoGroupHashSet())
                {
                    foreach (var item in res)
                    {
                        if (item.Key.GetGroupId() == groupId)
                        {
                            res[item.Key] += ciTiaoWeightInc;
                            break;
                        }
                    }
                }
            }

            return res;
        }

        private List<DYCiTiaoItemData> GetNormalValidCiTiao()
        {
            this.ValidCiTiao.Clear();
            foreach (DYCiTiaoBaseGroup group in this.CiTiaoGroups.Values)
            {
                // Masked groups are skipped, so none of their candidates can be offered.
                if (!mMaskGroups.Contains(group.GetCitiaoGroupId()))
                {
                    this.ValidCiTiao.AddRange(group.GetNormalValidCiTiao());
                }
            }
            return this.ValidCiTiao;
        }

        private List<DYCiTiaoItemData> GeBossValidCiTiao()
        {
            this.ValidCiTiao.Clear();
            foreach (DYCiTiaoBaseGroup group in this.CiTiaoGroups.Values)
            {
                if (!mMaskGroups.Contains(group.GetCitiaoGroupId()))
                {
                    this.ValidCiTiao.AddRange(group.GeBossValidCiTiao());
                }
            }
            return this.ValidCiTiao;
        }

        private List<DYCiTiaoItemData> GetExternValidCiTiao()
        {
            this.ValidCiTiao.Clear();
            foreach (DYCiTiaoBaseGroup group in this.CiTiaoGroups.Values)
            {
                if (!mMaskGroups.Contains(group.GetCitiaoGroupId()))
                {
                    this.ValidCiTiao.AddRange(group.GetExternValidCiTiao());
                }
            }
            return this.ValidCiTiao;
        }

        public void Destroy()
        {
            // Each group is destroyed before the dictionary and the mask set are emptied.
            foreach (KeyValuePair<int, DYCiTiaoBaseGroup> item in this.CiTiaoGroups)
            {
                item.Value.Destroy();
            }
            this.CiTiaoGroups.Clear();
            mMaskGroups.Clear();
        }
    }

}
