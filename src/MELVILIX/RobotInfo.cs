/*
 * Runtime state of one robot built from its pet config row: lock state, new flag, level, rank,
 * equip slot and a skill list fixed at construction. ToLocal and FormLocal copy that state to and
 * from the save structure. Level and rank index the PetLevel and PetRank tables, which give attack
 * bonuses, level caps and costs. The Get*Consume methods share one ConsumeGroup buffer, so each
 * call overwrites what the previous one returned. Predicates such as IsAbleToLevelUp combine these
 * values, and the Mark methods are the only writers of the mutable fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX {
    /// <summary>
    /// 机器人元数据
    /// </summary>
    public class RobotInfo {
        /// <summary>
        /// Config row for this robot, also used as the key data for building skills.
        /// </summary>
        private readonly DYPetCfgItem mTab;
        /// <summary>
        /// Item-table row for sameItem. Its qua is the starting and minimum rank, and its rank is
        /// returned by GetNatural.
        /// </summary>
        private readonly DYItemItem mTabItem;

        /// <summary>
        /// Zero means locked (IsLocked), and MarkUnlock sets it to 1. No shown method sets it back
        /// to 0 except FormLocal.
        /// </summary>
        private int mLockState;
        /// <summary>
        /// One means the robot carries the new flag.
        /// </summary>
        private int mNewState;
        private int mLevel = 1;
        private int mRank;
        /// <summary>
        /// Minus one means the robot is not equipped; any other value is the slot it occupies.
        /// </summary>
        private int mSlotIndex = -1;
        
        /// <summary>
        /// Shared buffer returned by GetLevelUpConsume, GetRankUpConsume and GetFuseConsume. Copy
        /// out what you need before calling another of them, including indirectly through
        /// IsAbleToLevelUp or IsAbleToRankUp.
        /// </summary>
        private readonly ConsumeGroup mConsume = new ConsumeGroup();

        /// <summary>
        /// Reused by GetRoleAttrs, which clears it on every call.
        /// </summary>
        private readonly Dictionary<DataMgr.AttrType, double> mRoleAttrs = new Dictionary<DataMgr.AttrType, double>();

        /// <summary>
        /// Built once in the constructor, in the order Green, Purple, Orange, Red, keeping only the
        /// ranks whose config array is present.
        /// </summary>
        private readonly List<RobotSkillInfo> mSkills = new List<RobotSkillInfo>();

        /// <summary>
        /// 构造RobotInfo
        /// </summary>
        /// <param name="tab">机器人配置<see cref="DydyJsonData.DYPetCfgTable"/></param>
        public RobotInfo(DYPetCfgItem tab) {
            mTab = tab;
            // Rank starts at the item quality. FormLocal may raise it later but never lowers it.
            mTabItem = Global.gApp.gGameData.ItemDataN.Get((int)mTab.sameItem);
            mRank = mTabItem.qua;
            
            // An array longer than one element holds a type plus at least one parameter. Example:
            // skillqua3 = [2, 1001] adds a Green skill of type 2.
            if (mTab.skillqua3.Length > 1) {
                mSkills.Add(new RobotSkillInfo(RankId.Green, mTab));
            }

            if (mTab.skillqua4.Length > 1) {
                mSkills.Add(new RobotSkillInfo(RankId.Purple, mTab));
            }

            if (mTab.skillqua5.Length > 1) {
                mSkills.Add(new RobotSkillInfo(RankId.Orange, mTab));
            }

            if (mTab.skillqua6.Length > 1) {
                mSkills.Add(new RobotSkillInfo(RankId.Red, mTab));
            }
        }

        /// <summary>
        /// 根据RobotInfo写入存档结构体
        /// </summary>
        /// <param name="dto">存档结构体</param>
        public void ToLocal(DYRobotItemDTO dto) {
            // Writes every mutable field; the config references are not saved.
            dto.state = mLockState;
            dto.isNew = mNewState;
            dto.slotIndex = mSlotIndex;
            dto.rank = mRank;
            dto.level = mLevel;
        }

        /// <summary>
        /// 从存档读取
        /// </summary>
        /// <param name="dto">存档结构体</param>
        public void FormLocal(DYRobotItemDTO dto) {
            mLockState = dto.state;
            mNewState = dto.isNew;
            mSlotIndex = dto.slotIndex;
            // A saved rank replaces the current one only when it is above the original quality.
            // Example: original 3 and saved 2 leave the rank at 3, while saved 5 sets it to 5.
            if (dto.rank > GetRankOriginal()) {
                mRank = dto.rank;
            }

            mLevel = dto.level;
        }

        /// <summary>
        /// Used by GetAfterReset: it copies the rank from the given robot and drops the level to 1,
        /// leaving lock and slot at their defaults.
        /// </summary>
        public void SetForReset(RobotInfo robotInfo) {
            mRank = robotInfo.GetRank();
            mLevel = 1;
        }
        #region 基本属性(机器人自身为准，无软路途径)=======================================

        /// <summary>
        /// ID
        /// </summary>
        public int GetRobotId() {
            return mTab.id;
        }

        /// <summary>
        /// 名字（包含星级信息）
        /// </summary>
        public string GetName() {
            // Localized name with a postfix derived from the full rank.
            return UiTools.GetNameStarPostfix(Global.gApp.gGameData.GetTipsInCurLanguage(mTab.name), GetRank());
        }

        /// <summary>
        /// 名字颜色
        /// </summary>
        public Color GetNameColor() {
            // Colour comes from the base quality, not the full rank, as do the backgrounds,
            // effects and bottom art below.
            return DYColorUtil.GetQualityScheme1(GetBaseRank());
        }

        /// <summary>
        /// 强化碎片id
        /// </summary>
        public int GetItemId() {
            return mTab.sameItem;
        }

        /// <summary>
        /// 进化石ID
        /// </summary>
        public int GetShredItemId() {
            return mTab.shredItem;
        }
        
        public string GetShredItemIcon() {
            // Icon of the shred item, read from that item's image_grow field.
            return Global.gApp.gGameData.ItemDataN.Get(GetShredItemId()).image_grow;
        }

        /// <summary>
        /// 宠物机器人排序
        /// </summary>
        public int GetSort() {
            return mTab.sort;
        }

        /// <summary>
        /// 跟随模式
        /// </summary>
        public PetFollowingMode GetFollowMode() {
            return (PetFollowingMode)mTab.followMode;
        }

        /// <summary>
        /// 移动速度
        /// </summary>
        public float GetMoveSpeed() {
            return mTab.speed;
        }


        /// <summary>
        /// 跟随半径
        /// </summary>
        public float GetFollowRadius() {
            return mTab.followRadius;
        }

        /// <summary>
        /// 转向模式
        /// </summary>
        public int GetSteerMode() {
            return mTab.steerMode;
        }

        /// <summary>
        /// 通关攻击
        /// </summary>
        public double GetPassLevelAtkParam() {
            return mTab.petAtt;
        }
        #endregion === 基本属性(机器人自身为准，无软路途径)===============================

        #region 等级相关
        
        /// <summary>
        /// 机器人强化次数
        /// </summary>
        public int GetRank() {
            return mRank;
        }
        
        /// <summary>
        /// 机器人最大强化次数
        /// </summary>
        public int GetRankMax() {
            return RankId.RankMaxRobot;
        }

        /// <summary>
        /// 获得前一个强化阶段
        /// </summary>
        /// <returns>当前强化-1</returns>
        public int GetPrevRank() {
            // Plain arithmetic on the current rank.
            return GetRank() - 1;
        }

        /// <summary>
        /// 获得后一个强化阶段
        /// </summary>
        /// <returns>当前强化+1，已满级时为当前强化</returns>
        public int GetNextRank() {
            // At maximum rank this returns the current rank, so callers can always look up a
            // next-rank row.
            if (IsRankMax()) {
                return mRank;
            }
            
            return GetRank() + 1;
        }
        
        
        /// <summary>
        /// 获得底层基础强化阶段
        /// </summary>
        public int GetBaseRank() {
            // RankId.ToQuality maps a full rank to the base quality used for colours and art.
            return RankId.ToQuality(mRank);
        }

        /// <summary>
        /// 机器人下一个等级
        /// </summary>
        public int GetNextLevel() {
            // Capped by the level limit of the current rank. Example: with a limit of 20, level 19
            // gives 20 and level 20 gives 20.
            int lv = GetLevel();
            if (lv < GetLevelLimit()) {
                return lv + 1;
            }
            return lv;
        }

        
        /// <summary>
        /// 机器人对主角攻加成数值
        /// </summary>
        /// <param name="level">机器人等级</param>
        public double GetAtkBase(int level = 0) {
            // Level 0 means the current level. The value is element 0 of the level row's column
            // chosen by levelAtt.
            if (level == 0) {
                level = GetLevel();
            }
            double[] items = GetAttrConfigByLevel(level);
            if (items.Length >= 1) {
                return items[0];
            }
            return 0;
        }
        /// <summary>
        /// 机器人属性
        /// </summary>
        public List<int> GetPropertyList() {
            // Combat type 1 yields [2, 3]; any other type yields [3].
            List<int> typeList = new List<int>();
            if (GetCombatType() == 1) {
                typeList.Add(2);
            }
            typeList.Add(3);
            return typeList;
        }

        /// <summary>
        /// 机器人对主角攻加成比率
        /// </summary>
        /// <param name="rank">机器人强化等级</param>
        public double GetAtkRate(int rank = 0) {
            // Rank 0 means the current rank. The value is element 0 of the rank row's column
            // chosen by rankAtt.
            if (rank == 0) {
                rank = GetRank();
            }

            double[] items = GetAttrConfigByRank(rank);
            if (items.Length >= 1) {
                return items[0];
            }
            return 0;
        }
        
        /// <summary>
        /// 机器人增加主角攻击总比值
        /// </summary>
        public double GetAtkTotal(int level = 0) {
            if (level == 0) {
                level = GetLevel();
            }
            // The level's base multiplied by one plus the rate at the current rank. Example: base
            // 10 and rate 0.5 give 15.
            return GetAtkBase(level) * (1 + GetAtkRate());
        }
        
        /// <summary>
        /// 机器人增加主角攻击总比值-按指定强化等级
        /// </summary>
        public double GetAtkTotalByRank(int rank = 0) {
            if (rank == 0) {
                rank = GetRank();
            }
            // The base at the current level multiplied by one plus the rate at the given rank, so
            // the caller can preview a rank change.
            return GetAtkBase() * (1 + GetAtkRate(rank));
        }

        /// <summary>
        /// 机器人技能系数，对主角属性独立加成
        /// </summary>
        /// <param name="level">等级</param>
        public double GetAtkTotalForRole(int level = 0) {
            if (level == 0) {
                level = GetLevel();
            }
            GetAtkBaseForRole(level);
            // Same formula as GetAtkTotal, but using element 1 of each config array.
            return GetAtkBaseForRole(level) * (1 + GetAtkRateForRole());
        }
        /// <summary>
        /// The role-side base at the current level multiplied by one plus the role-side rate at the
        /// given rank.
        /// </summary>
        public double GetAtkTotalForRoleByRank(int rank = 0) {
            if (rank == 0) {
                rank = GetRank();
            }
            return GetAtkBaseForRole() * (1 + GetAtkRateForRole(rank));
        }

        /// <summary>
        /// The quality from the item row. FormLocal uses it as a floor, and the fuse getters use it
        /// as the PetRank key.
        /// </summary>
        public int GetRankOriginal() {
            return mTabItem.qua;
        }

        public int GetNatural() {
            return mTabItem.rank;
        }
        #endregion

        #region 等级/强化配置

        /// <summary>
        /// Level 0 means the current level.
        /// </summary>
        private DYPetLevelItem GetLevelTab(int level = 0) {
            level = level == 0 ? GetLevel() : level;
            return Global.gApp.gGameData.PetLevel.Get(level);
        }

        /// <summary>
        /// Rank 0 means the current rank.
        /// </summary>
        private DYPetRankItem GetRankTab(int rank = 0) {
            rank = rank == 0 ? GetRank() : rank;
            return Global.gApp.gGameData.PetRank.Get(rank);
        }

        public int GetLevel() {
            return mLevel;
        }

        /// <summary>
        /// The level cap comes from the rank row's LvLimit, so raising the rank can raise the cap.
        /// </summary>
        public int GetLevelLimit(int rank = 0) {
            return GetRankTab(rank).LvLimit;
        }

        /// <summary>
        /// 升级所需消耗
        /// </summary>
        /// <param name="targetLevel">等级，默认为当前等级</param>
        public ConsumeGroup GetLevelUpConsume(int targetLevel = 0) {
            // Clears the shared buffer, then adds gold from goldCost and items from itemCost,
            // which is read as id and count pairs. Example: itemCost [501, 3, 502, 1] adds 3 of
            // item 501 and 1 of item 502. A missing level row returns an empty group.
            mConsume.Clear();
            targetLevel = targetLevel == 0 ? GetLevel() : targetLevel;
            DYPetLevelItem levelTab = GetLevelTab(targetLevel);
            if (levelTab) {
                mConsume.PushAndCombine(DYSpecialItemIdConstVal.GOLD, levelTab.goldCost);
                for (int i = 0; i < levelTab.itemCost.Length; i += 2) {
                    int itemId = EZMath.IDDoubleToInt(levelTab.itemCost[i]);
                    int count = EZMath.IDDoubleToInt(levelTab.itemCost[i + 1]);
                    mConsume.PushAndCombine(itemId, count);
                }
            }
            return mConsume;
        }

        /// <summary>
        /// Returns 0 when the current rank has no row.
        /// </summary>
        public int GetRankUpShredCost() {
            DYPetRankItem rankTab = GetRankTab();
            if (!rankTab) {
                return 0;
            }
            return rankTab.cost;
        }
        
        /// <summary>
        /// 下一级强化所需消耗
        /// </summary>
        public ConsumeGroup GetRankUpConsume() {
            mConsume.Clear();
            mConsume.PushAndCombine(GetShredItemId(), GetRankUpShredCost());
            return mConsume;
        }

        /// <summary>
        /// Cost is read from the row of the original quality, not the current rank.
        /// </summary>
        public int GetFuseShredCost() {
            DYPetRankItem rankTab = Global.gApp.gGameData.PetRank.Get(GetRankOriginal());
            if (!rankTab) {
                return 0;
            }
            return rankTab.costAddUp;
        }
        
        public ConsumeGroup GetFuseConsume() {
            mConsume.Clear();
            mConsume.PushAndCombine(GetShredItemId(), GetFuseShredCost());
            return mConsume;
        }

        /// <summary>
        /// Returns the same item and amount as the fuse cost, packed into a new RewardGroup rather
        /// than the shared buffer.
        /// </summary>
        public RewardGroup GetFuseReward() {
            RewardGroup rew = new RewardGroup();
            DYPetRankItem rankTab = Global.gApp.gGameData.PetRank.Get(GetRankOriginal());
            if (rankTab) {
                rew.PushAndCombine(GetShredItemId(), rankTab.costAddUp, 0);
            }
            return rew;
        }

        public int GetShredNum() {
            int id = GetShredItemId();
            if (id > 0) {
                // The held count of the shred item, converted to an int. Ids that are not positive
                // return 0.
                return EZMath.IDDoubleToInt(Global.gApp.gGameItemFactory.GetItemCount(id));
            }
            return 0;
        }
        
        public RewardGroup GetResetRefund() {
            RewardGroup rew = new RewardGroup();
            int theLevel = GetLevel();
            // Sums the level rows 1 through level minus 1. Example: level 4 refunds rows 1, 2 and
            // 3. Each row's props are copied into the RewardGroup before the next call clears
            // mConsume.
            for (int i = 1; i < theLevel; i++) {
                var cons = GetLevelUpConsume(i);
                foreach (var propInfo in cons.GetProps()) {
                    rew.PushAndCombine(propInfo.GetItemId(), propInfo.GetCount(), 0);
                }
            }
            
            return rew;
        }

        public RobotInfo GetAfterReset() {
            // Returns null at level 1 or below. Otherwise it builds a fresh robot from the same
            // config, with the current rank and level 1.
            if (GetLevel() <= 1) {
                return null;
            }

            RobotInfo rr = new RobotInfo(Global.gApp.gGameData.PetDataN.Get(GetRobotId()));
            rr.SetForReset(this);
            return rr;
        }
        #endregion

        #region 动态属性(机器人与槽政进化/车位相关）==========================================

        /// <summary>
        /// 是否装载并得到车位序号
        /// </summary>
        public int GetSlotIndex() {
            return mSlotIndex;
        }

        /// <summary>
        /// 获得全部机器人技能
        /// </summary>
        public List<RobotSkillInfo> GetSkillsAll() {
            // Returns the internal list, so callers' changes affect this robot.
            return mSkills;
        }

        /// <summary>
        /// 得到某个强化等级的技能
        /// </summary>
        /// <param name="rank">强化等级</param>
        /// <returns>可能为Null</returns>
        public RobotSkillInfo GetSkillInfo(int rank) {
            // Returns the first skill whose rank equals the given rank exactly, or null.
            foreach (var rs in mSkills) {
                if (rs.GetRank() == rank) {
                    return rs;
                }
            }

            return null;
        }

        /// <summary>
        /// 获得已激活的瓷条ID列表
        /// </summary>
        public List<int> GetCiTiaoList() {
            List<int> result = new List<int>();
            // CiTiao ids from active skills of type 2 only.
            foreach (var aSkill in GetActiveSkills()) {
                if (aSkill.IsCiTiao()) {
                    result.Add(aSkill.GetCiTiaoId());
                }
            }

            return result;
        }

        /// <summary>
        /// 获得被激活的机器人技能
        /// </summary>
        public List<RobotSkillInfo> GetActiveSkills() {
            List<RobotSkillInfo> skills = new List<RobotSkillInfo>();
            foreach (var aSkill in mSkills) {
                // A skill is active once its rank value is at or below the robot's current rank,
                // compared numerically.
                if (aSkill.GetRank() <= GetRank()) {
                    skills.Add(aSkill);
                }
            }

            return skills;
        }

        public string GetModelPath() {
            return mTab.path;
        }
        
        public string GetModelPathForRT() {
            return mTab.uiPathRT;
        }

        /// <summary>
        /// 转盘背景资源
        /// </summary>
        public string GetBGRes() {
            return DYUIResCfg.GetRobotIconNodeQuaBg(GetBaseRank());
        }
        
        /// <summary>
        /// 背景资源
        /// </summary>
        public string GetIconBG() {
            return DYUIResCfg.GetItemIconNodeBg(GetBaseRank());
        }

        /// <summary>
        /// 角落ICON
        /// </summary>
        public string GetCornerIcon() {
            // Combat type 1 uses the attack icon; every other type uses the aid icon.
            if (GetCombatType() == 1) {
                return "UI/Icon/Pet/rb_atkicon";
            }
            
            return "UI/Icon/Pet/rb_aidicon";
        }

        public string GetCornerIconBG() {
            return ResId.Format("UI/Icon/Pet/rb_quatype{0}", GetBaseRank());
        }

        /// <summary>
        /// 底部光效
        /// </summary>
        public string GetBottomEffect() {
            return DYUIResCfg.GetQualityEffect(GetBaseRank());
        }

        /// <summary>
        /// 底部UI
        /// </summary>
        public string GetBottomRes() {
            return DYUIResCfg.GetWeaponRankBottom(GetBaseRank());
        }
        
        /// <summary>
        /// 机器人对角色攻击加成数值
        /// </summary>
        /// <param name="level">机器人等级</param>
        public double GetAtkBaseForRole(int level = 0) {
            // Level 0 means the current level. The value is element 1 of the level config, or 0
            // when the array has fewer than two elements.
            level = level == 0 ? GetLevel() : level;
            double[] items = GetAttrConfigByLevel(level);
            if (items.Length > 1) {
                return items[1];
            }
            return 0;
        }

        /// <summary>
        /// 机器人对角色攻击加成比率
        /// </summary>
        /// <param name="rank">机器人强化等级</param>
        public double GetAtkRateForRole(int rank = 0) {
            // Rank 0 means the current rank. The value is element 1 of the rank config, or 0 when
            // the array has fewer than two elements.
            rank = rank == 0 ? GetRank() : rank;
            double[] items = GetAttrConfigByRank(rank);
            if (items.Length > 1) {
                return items[1];
            }
            return 0;
        }

        private double[] GetAttrConfigByLevel(int level) {
            DYPetLevelItem tab = GetLevelTab(level);
            // The column is chosen by the name stored in levelAtt. A name other than petLevel1–4
            // returns null.
            switch (mTab.levelAtt) {
                case "petLevel1" : return tab.petLevel1;
                case "petLevel2" : return tab.petLevel2;
                case "petLevel3" : return tab.petLevel3;
                case "petLevel4" : return tab.petLevel4;
            }

            return null;
        }

        private double[] GetAttrConfigByRank(int rank = 0) {
            rank = rank == 0 ? GetRank() : rank;
            DYPetRankItem tab = GetRankTab(rank);
            // The column is chosen by the name stored in rankAtt. A name other than rankAtt1 or
            // rankAtt2 returns null.
            switch (mTab.rankAtt) {
                case "rankAtt1" : return tab.rankAtt1;
                case "rankAtt2" : return tab.rankAtt2;
            }

            return null;
        }

        /// <summary>
        /// 获取机器人对主角提升的基础属性值
        /// </summary>
        public Dictionary<DataMgr.AttrType, double> GetRoleAttrs() {
            // After Clear the dictionary holds only AttackBase, set to GetAtkTotalForRole at the
            // current level. The same dictionary object is returned and reused on every call.
            mRoleAttrs.Clear();
            double val = GetAtkTotalForRole(GetLevel());
            DataMgr.AttrType type = DataMgr.AttrType.AttackBase;
            if (mRoleAttrs.ContainsKey(type)) {
                mRoleAttrs[type] += val;
            }
            else {
                mRoleAttrs.Add(type, val);
            }
            
            return mRoleAttrs;
        }

        #endregion === 动态属性(机器人与车位相关）=====================================

        #region 综合判断====================================================

        /// <summary>
        /// 机器人类型
        /// </summary>
        public int GetCombatType() {
            return mTab.type;
        }

        /// <summary>
        /// 图鉴中是否显示
        /// </summary>
        public bool IsVisible() {
            return mTab.isShow > 0;
        }

        /// <summary>
        /// 是否已被锁定
        /// </summary>
        public bool IsLocked() {
            return mLockState == 0;
        }

        /// <summary>
        /// 是否有新获取的标记
        /// </summary>
        public bool IsNewFlag() {
            return mNewState == 1;
        }

        /// <summary>
        /// 当前是否装备中
        /// </summary>
        public bool IsEquipped() {
            return mSlotIndex > -1;
        }

        /// <summary>
        /// 是否升级至上限
        /// </summary>
        public bool IsLevelMax() {
            // The cap is the level limit of the current rank.
            return GetLevel() >= GetLevelLimit();
        }

        /// <summary>
        /// 是否已达到最高阶强化
        /// </summary>
        public bool IsRankMax() {
            // Uses equality with RankMaxRobot, so GetNextRank stops increasing only at that exact
            // value.
            return GetRank() == RankId.RankMaxRobot;
        }

        /// <summary>
        /// 是否满足升级条件
        /// </summary>
        public bool IsAbleToLevelUp() {
            // Checks the level cap and lock state first, then whether the props are affordable.
            // The affordability check refills mConsume.
            if (IsLevelMax() || IsLocked()) {
                return false;
            }

            if (!GetLevelUpConsume().CanConsumeProps()) {
                return false;
            }

            return true;
        }

        public bool IsAbleToRankUp(double externNum) {
            if (IsRankMax() || IsLocked()) {
                return false;
            }

            // ExternNum counts shreds not yet held. Example: 8 held plus 2 extra against a cost of
            // 10 returns true.
            if ((GetShredNum() + externNum )>= GetRankUpShredCost()) {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// 是否满足进化强化条件
        /// </summary>
        public bool IsAbleToRankUp() {
            if (IsRankMax() || IsLocked()) {
                return false;
            }

            // Affordability is checked through CanConsumeProps on the shared buffer, with no extra
            // shreds counted.
            if (!GetRankUpConsume().CanConsumeProps()) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 是否可以合成
        /// </summary>
        /// <param name="externNum">额外计入的碎片数量</param>
        public bool IsAbleToFuse(int externNum = 0) {
            // Fusing is allowed only while locked, when held shreds plus externNum reach the
            // original-quality costAddUp.
            if (!IsLocked()) {
                return false;
            }

            if (GetShredNum() + externNum >= GetFuseShredCost()) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否可以装备
        /// </summary>
        public bool IsAbleToCombat() {
            // Needs the robot unlocked and not equipped, and the robot manager must report a free
            // slot for its combat type.
            return !IsLocked() && !IsEquipped()
                               && Global.gApp.gSystemMgr.gRobotMgr.HasFreeSlot(GetCombatType());
        }

        /// <summary>
        /// 是否可以被重置
        /// </summary>
        public bool IsAbleToReset() {
            return GetLevel() > 1;
        }

        /// <summary>
        /// 是否浮动
        /// </summary>
        public bool IsFloating() {
            // A robot floats unless its id is in UnFloatingRobotIds.
            return !PribeLorConstVal.UnFloatingRobotIds.Contains(GetRobotId());
        }

        #endregion === 综合判断=================================================

        #region 写操作

        public void MarkInstall(int slotIndex) {
            mSlotIndex = slotIndex;
        }

        public void MarkUninstall() {
            // Minus one is the unequipped marker read by IsEquipped.
            mSlotIndex = -1;
        }

        public void MarkNewFlag(bool isNew = true) {
            mNewState = isNew ? 1 : 0;
        }


        /// <summary>
        /// 解锁
        /// </summary>
        public void MarkUnlock() {
            // Sets the state read by IsLocked. No shown method sets it back to 0 except FormLocal.
            mLockState = 1;
        }

        public void MarkLevelUp() {
            mLevel += 1;
        }
        public void MarkQuickLevelUp(int targetLevel) {
            // Sets the level directly rather than incrementing it.
            mLevel = targetLevel;
        }
        
        public void MarkReset() {
            mLevel = 1;
        }

        public void MarkRankUp() {
            // Adds one to the rank.
            mRank += 1;
        }
        #endregion
    }
}
