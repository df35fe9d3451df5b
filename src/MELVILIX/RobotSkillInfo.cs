/*
 * Describes one robot skill unlocked at one rank. The constructor picks the config array for that
 * rank, reads element 0 as the skill type, and for types 1 and 2 looks up the PetSkill or Citiao
 * row named by element 1. Icon and description getters use the same rank mapping, with Purple,
 * Orange and Red giving indexes 1 to 3 and any other rank giving 0. Type predicates classify the
 * skill as a main skill (1), a CiTiao (2), a mask group (3) or a parameter override (4).
 */
namespace MELVILIX {
    /// <summary>
    /// 机器人技能/瓷条信息
    /// </summary>
    public class RobotSkillInfo {

        /// <summary>
        /// Element 0 of the rank's config array, converted to an int.
        /// </summary>
        private int mType;
        private int mRank;
        private string mIcon;
        private int mRobotSkillId;
        /// <summary>
        /// Only one of these is set: mSkillItem for type 1, mCiTiaoItem for type 2. For other types
        /// both stay null.
        /// </summary>
        private readonly DYPetSkillItem mSkillItem;
        private readonly DYCitiaoItem mCiTiaoItem;
        private readonly DYPetCfgItem mTabRobot;

        public RobotSkillInfo(int rank, DYPetCfgItem petCfg) {
            mRank = rank;
            mTabRobot = petCfg;
            // Example: an array [2, 1001] gives type 2, and the Citiao row 1001 is looked up
            // below.
            mType = EZMath.IDDoubleToInt(GetPetSkillParam()[0]);
            
            if (mType == 1) {
                mSkillItem = Global.gApp.gGameData.PetSkillData.Get(EZMath.IDDoubleToInt(GetPetSkillParam()[1]));
                return;
            }
            
            if (mType == 2) {
                mCiTiaoItem = Global.gApp.gGameData.CitiaoDataN.Get(EZMath.IDDoubleToInt(GetPetSkillParam()[1]));
            }

        }

        /// <summary>
        /// Purple, Orange and Red map to skillqua4–6. Any other rank, including Green, falls back
        /// to skillqua3.
        /// </summary>
        private double[] GetPetSkillParam() {
            if (mRank == RankId.Purple) {
                return mTabRobot.skillqua4;
            }
            
            if (mRank == RankId.Orange) {
                return mTabRobot.skillqua5;
            }

            if (mRank == RankId.Red) {
                return mTabRobot.skillqua6;
            }
            
            return mTabRobot.skillqua3;
        }

        public string GetIcon() {
            // Icon index follows the same rank mapping as the config arrays.
            if (mRank == RankId.Purple) {
                return mTabRobot.skillIcon[1];
            }
            if (mRank == RankId.Orange) {
                return mTabRobot.skillIcon[2];
            }
            if (mRank == RankId.Red) {
                return mTabRobot.skillIcon[3];
            }

            return mTabRobot.skillIcon[0];
        }

        public string GetIconBG() {
            return DYUIResCfg.GetWeaponSkillQuaBg(GetBaseRank());
        }

        public string GetDesc() {
            // The description key at the rank's index is localized through UiTools.
            if (mRank == RankId.Purple) {
                return UiTools.Localize(mTabRobot.skillDec[1]);
            }
            if (mRank == RankId.Orange) {
                return UiTools.Localize(mTabRobot.skillDec[2]);
            }
            if (mRank == RankId.Red) {
                return UiTools.Localize(mTabRobot.skillDec[3]);
            }
            
            return UiTools.Localize(mTabRobot.skillDec[0]);
        }

        public int GetRank() {
            return mRank;
        }

        public int GetBaseRank() {
            return RankId.ToQuality(mRank);
        }
        
        /// <summary>
        /// 是否是直接强化技能
        /// </summary>
        public bool IsMainSkill() {
            return mType == 1;
        }

        /// <summary>
        /// 是否是遮蔽瓷条技能
        /// </summary>
        public bool IsMaskCiTiaoGroup() {
            return mType == 3;
        }

        /// <summary>
        /// 是否是瓷条技能
        /// </summary>
        public bool IsCiTiao() {
            return mType == 2;
        }

        public bool IsAddCiTiaoImmediate() {
            // True for a CiTiao whose id appears in any entry of the global CiTiao group table.
            return mType == 2 && IsCiTiaoInGroup(GetCiTiaoId());
        }

        /// <summary>
        /// 是否属于再次修正基础技能属性
        /// </summary>
        public bool IsModifySkillParam() {
            return mType == 4;
        }

        public int GetMaskCiTiaoGroupId() {
            // Reads element 1, the same slot GetCiTiaoId uses. Only the type decides how it is
            // interpreted.
            return EZMath.IDDoubleToInt(GetPetSkillParam()[1]);
        }
        
        /// <summary>
        /// 直接强化技能ID（PetSkill表）
        /// </summary>
        public int GetSkillId() {
            // MSkillItem is set only for type 1 in the constructor.
            return mSkillItem.id;
        }

        /// <summary>
        /// 瓷条 CITIAO ID
        /// </summary>
        public int GetCiTiaoId() {
            return EZMath.IDDoubleToInt(GetPetSkillParam()[1]);
        }

        /// <summary>
        /// 再次修正参数
        /// </summary>
        public float[] GetReplacedSkillParam() {
            // Converts every element after the type to float. Example: [4, 0.5, 2] gives [0.5f,
            // 2f].
            float[] param = new float[GetPetSkillParam().Length - 1];
            for (int i = 0; i < param.Length; i++) {
                param[i] = EZMath.DoubleToFloat(GetPetSkillParam()[i + 1]);
            }

            return param;
        }

        /// <summary>
        /// 瓷条是否属于全局瓷条组里
        /// </summary>
        private bool IsCiTiaoInGroup(int ctId) {
            // Linear scan over every group and its citiaoitems, stopping at the first match.
            foreach (var ct in Global.gApp.gGameData.CitiaoGroupDataN.items) {
                foreach (var id in ct.citiaoitems) {
                    if (ctId == id) {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
