/*
 * Turns citiao configuration entries into battle objects. GetCiTiaoItem reads an entry's
 * handleType, compares it with the numeric codes held in the fields below, and returns a new
 * instance of the matching DYBattleCiTiaoBaseItem subclass, or null when no code matches.
 * GetCiTiaoGroup ignores its argument and returns a new DYNormalCitiaoGroup for every group entry.
 * The factory keeps no per-call state, and it never calls Init on what it builds, so each subclass
 * reads its parameters only once the caller runs Init. Adding an entry type means adding a code
 * here and a branch in GetCiTiaoItem.
 */
namespace MELVILIX
{
    public class DYCiTiaoFactory
    {
        /// <summary>
        /// Codes compared against DYCitiaoItem.handleType. Most are static int fields rather than
        /// const, so each comparison reads the field's current value. All codes are distinct, so
        /// the order of the branches below does not change which type is built.
        /// </summary>
        private static int NormalCiTiao = 101;
        /// <summary>
        /// Codes 301 and 3011 both build DYAIDeadthBulletCiTiao, but only 3011 also sets the Ghost
        /// summon type.
        /// </summary>
        private static int AIDeadBullet = 301;
        private static int AIDeadBullet2 = 3011;//怪物死亡 小兵的特殊 HP 屏障消失
        private static int TriggerHeroBuff = 302;
        private static int TriggerHeroBullet = 303;
        private static int TimeBulletCiTiao = 304;
        private static int TriggerRmBuffCiTiao = 305;
        private static int TriggerAddBulletClip = 306;
        private static int TimeAddHpCiTiao = 307;
        private static int AddMaxHpCiTiao = 308;
        private static int HolyShieldCiTiao = 309;
        private static int HolyShieldBlessingCiTiao = 310;
        private static int HolyShieldImPackCiTiao = 311;
        private static int TriggerBuffOnDamageCiTiao = 312;
        private static int IceForzenExplodeCITiao = 313;
        private static int TriggerHeroSummonBulletCiTiao = 314;
        private static int LightningMasterCiTiao = 315;
        private static int IncAiBuffDamage = 316;
        private static int AddCurHp = 317;
        private static int Curse = 318;
        private static int TriggerHolySpriteCiTiao = 319;
        private static int AngerEyes = 320;
        private static int SoulGunClip = 321;
        private static int SummonPet = 322;
        private static int SummonDragonEgg = 323;
        private static int TimeAddBuffCiTiao = 324;
        private static int DragonMark = 325;
        private static int MaticCrystalFocusing = 326;
        private static int Overload = 327;
        /// <summary>
        /// The only public code, so code outside this class can read it.
        /// </summary>
        public static int ColdField = 328;
        private static int ProveWayByHeart = 329;
        private static int DeathPlague = 330;
        private static int ReselectCiTiao = 331;
        private static int TriggerAddMaxHpCiTiao = 332;
        private static int TriggerBuffInjuredResetCiTiao = 333;
        private static int TriggerHeroSummonBulletProbabilityCiTiao = 334;
        private static int IncDamageReloadClipCiTiao = 335;
        private static int TriggerDropProp = 336;
        private static int TriggerAddBulletBuff = 337;
        private static int TriggerIncBulletDamage = 338;
        private static int IncBuffTime = 339;
        private static int TriggerHeroBullet2 = 340;
        /// <summary>
        /// From here on some codes are const. They compare the same way as the static fields.
        /// </summary>
        private const int TriggerMonsterAppearAddBuff = 342;
        private const int TriggerHeroMoveDistance = 343;
        private const int TimeBulletHotWheelCiTiao = 344;
        private const int TimeBulletForwardCiTiao = 345;
        private const int TriggerIncBulletDamageForBuff = 346;
        private static int TriggerAddBuffTimes = 347;
        private static int TimeBulletForwardHPDamageCiTiao = 348;
        private static int SummonBulletInAtkRange = 349;
        private static int TimeBulletCiTiao2 = 350;
        private static int TriggerBuffOnceInjuredResetCiTiao = 351;
        private const int IncBattleExp = 352;
        private const int ModifyBulletExplodeRadius = 353;
        private static int TriggerBuffReloadGunReset = 354;
        
        /// <summary>
        /// Pet entries use a code in the 500 range. It builds DYPetNormalCiTiao, whose buffs go to
        /// a pet looked up by PetId instead of to the hero.
        /// </summary>
        private const int AddBuffToPet = 501;

        /// <summary>
        /// 通过技能配置的枚举 初始化相应的类型
        /// </summary>
        /// <returns></returns>
        public static DYCiTiaoBaseGroup GetCiTiaoGroup(DYCitiaoGroupItem dYCiTiaoItemData)
        {
            //后期改城池组的逻辑 暂时先老用 NormalCitiaoGroup 的方式 代码已经添加了可拓展性，主要是为了保证已有逻辑的修改可以互不遗漏的体现
            return new DYNormalCitiaoGroup();
        }


        /// <summary>
        /// Dispatches on handleType alone, and no other field of citiaoCfgItem is read here. A null
        /// citiaoCfgItem throws at the first access.
        /// </summary>
        public static DYBattleCiTiaoBaseItem GetCiTiaoItem(DYCitiaoItem citiaoCfgItem) 
        {
            // 生成刺条项的对象工厂方法
            DYBattleCiTiaoBaseItem item = null;
            // handleType is compared with each code in turn, and the first equal code decides the
            // class.
            int type = citiaoCfgItem.handleType;

            if (type == NormalCiTiao)
            {
                item = new DYNormalCiTiao();
            }
            else if (type == AIDeadBullet)
            {
                item = new DYAIDeadthBulletCiTiao();
            }
            else if (type == AIDeadBullet2)
            {
                // The cast is needed because item is typed as the base class.
                item = new DYAIDeadthBulletCiTiao();
                ((DYAIDeadthBulletCiTiao)item).SetBroadSummBullet(SummType.Ghost);
            }
            else if (type == TriggerHeroBuff)
            {
                item = new DYTriggerBuffCiTiao();
            }else if (type == TriggerHeroBullet)
            {
                // Fires volleys on hero crits, limited by a cooldown.
                item = new DYTriggerHeroBulletCiTiao();
            }
            else if (type == TimeBulletCiTiao)
            {
                item = new DYTimeBulletCiTiao();
            }
            else if (type == TriggerRmBuffCiTiao)
            {
                // Adds buffs on a timer and strips them all when triggered.
                item = new DYTriggerRmBuffCiTiao();
            }
            else if (type == TriggerAddBulletClip)
            {
                item = new DYTriggerAddBulletClipCiTiao();
            }
            else if (type == TimeAddHpCiTiao)
            {
                item = new DYTimeAddHpCiTiao();
            }else if (type == AddMaxHpCiTiao)
            {
                item = new DYAddMaxHpCiTiao();
            }
            else if (type == HolyShieldCiTiao)
            {
                item = new DYHolyShieldCiTiao();
            }
            else if (type == HolyShieldBlessingCiTiao)
            {
                item = new DYHolyShieldBlessingCiTiao();
            }
            else if (type == HolyShieldImPackCiTiao)
            {
                item = new DYHolyShieldImPackCiTiao();
            }
            else if (type == TriggerBuffOnDamageCiTiao)
            {
                item = new DYTriggerBuffOnDamageCiTiao();
            }
            else if (type == IceForzenExplodeCITiao)
            {
                item = new DYIceForzenExplodeCITiao();
            }
            else if (type == TriggerHeroSummonBulletCiTiao)
            {
                // Fires tracking bullets at enemies in weapon range when triggered.
                item = new DYTriggerHeroSummonBulletCiTiao();
            }
            else if (type == LightningMasterCiTiao)
            {
                item = new DYLightningMasterCiTiao();
            }else if (type == IncAiBuffDamage)
            {
                item = new DYIncAiBuffDamageCiTiao();
            }
            else if (type == AddCurHp)
            {
                // Code 317 (AddCurHp) builds DYAddHpCiTiao. The names of the code fields and the
                // classes do not always match, so search by the class that is constructed.
                item = new DYAddHpCiTiao();
            }
            else if (type == Curse)
            {
                item = new DYCurseCiTiao();
            }
            else if (type == TriggerHolySpriteCiTiao)
            {
                // Code 319 builds DYTriggerHolySpiritCiTiao, which raises HP after every set
                // number of kills.
                item = new DYTriggerHolySpiritCiTiao();
            }
            else if (type == AngerEyes)
            {
                item = new DYAngerEyesCiTiao();
            }
            else if (type == SoulGunClip)
            {
                item = new DYSoulGunClipCiTiao();
            }
            else if (type == SummonPet)
            {
                item = new DYSummonPetCiTiao();
            }
            else if (type == SummonDragonEgg)
            {
                item = new DYSummonDragonEggCiTiao();
            }
            else if (type == TimeAddBuffCiTiao)
            {
                item = new DYTimeAddBuffCiTiao();
            }
            else if (type == DragonMark)
            {
                item = new DYDragonMarkCiTiao();
            }
            else if (type == MaticCrystalFocusing)
            {
                item = new DYMaticCrystalFocusingCiTiao();
            }
            else if (type == Overload)
            {
                item = new DYOverloadCiTiao();
            }
            else if (type == ColdField)
            {
                item = new DYColdFieldCiTiao();
            }
            else if (type == ProveWayByHeart)
            {
                item = new DYProveWayByHeartCiTiao();
            }
            else if (type == DeathPlague)
            {
                item = new DYDeathPlagueCiTiao();
            }
            else if (type == ReselectCiTiao)
            {
                item = new DYReselectCiTiao();
            }
            else if (type == TriggerAddMaxHpCiTiao)
            {
                item = new DYTriggerAddMaxHpCiTiao();
            }
            else if (type == TriggerBuffInjuredResetCiTiao)
            {
                item = new DYTriggerBuffInjuredResetCiTiao();
            }
            else if (type == TriggerHeroSummonBulletProbabilityCiTiao)
            {
                // Rolls a chance on each hit made by a bullet-buff attack.
                item = new DYTriggerHeroSummonBulletProbabilityCiTiao();
            }
            else if (type == IncDamageReloadClipCiTiao)
            {
                item = new DYIncDamageReloadClipCiTiao();
            }
            else if (type == TriggerDropProp)
            {
                item = new DYTriggerDropPropCiTiao();
            }
            else if (type == TriggerAddBulletBuff)
            {
                item = new DYTriggerAddBulletBuffCiTiao();
            }
            else if (type == TriggerIncBulletDamage)
            {
                // Multiplies damage against monsters whose HP parameter reaches a threshold.
                item = new DYTriggerIncBulletDamageCiTiao();
            }
            else if (type == IncBuffTime)
            {
                item = new DYIncBuffTimeCiTiao();
            }
            else if (type == TriggerHeroBullet2)
            {
                item = new DYTriggerHeroBullet2CiTiao();
            }
            else if (type == TriggerMonsterAppearAddBuff)
            {
                // Adds hero buffs when a listed monster type is born or is already alive.
                item = new DYTriggerMonsterAppearAddBuffCiTiao();
            }
            else if (type == TriggerHeroMoveDistance)
            {
                // Not a trigger-event entry: it measures hero travel in DUpdate and fires a volley
                // for each distance step.
                item = new DYTriggerHeroMoveDistanceCiTiao();
            }
            else if (type == TimeBulletHotWheelCiTiao)
            {
                item = new DYTimeBulletHotWheelCiTiao();
            }
            else if (type == TimeBulletForwardCiTiao)
            {
                item = new DYTimeBulletForwardCiTiao();
            }
            else if (type == TriggerIncBulletDamageForBuff)
            {
                // Adjusts damage against monsters that carry a given buff type.
                item = new DYTriggerIncBulletDamageForBuffCiTiao();
            }
            else if (type == TriggerAddBuffTimes)
            {
                item = new DYTriggerAddBuffTimesCiTiao();
            }
            else if (type == TimeBulletForwardHPDamageCiTiao)
            {
                item = new DYTimeBulletForwardHPDamageCiTiao();
            }
            else if (type == SummonBulletInAtkRange)
            {
                // Codes 349 and 354 build classes whose names lack the CiTiao suffix.
                item = new DYSummonBulletInAtkRange();
            }
            else if (type == TimeBulletCiTiao2)
            {
                item = new DYTimeBulletCiTiao2();
            }
            else if (type == TriggerBuffOnceInjuredResetCiTiao)
            {
                item = new DYTriggerBuffOnceInjuredResetCiTiao();
            }
            else if (type == TriggerBuffReloadGunReset)
            {
                item = new DYTriggerBuffReloadGunReset();
            }
            else if (type == IncBattleExp)
            {
                // These last three branches return at once instead of setting item. The result is
                // the same as falling through to the final return.
                return new DYIncBattleExpCiTiao();
            }
            else if (type == AddBuffToPet) //处理宠物的buff
            {
                return new DYPetNormalCiTiao();
            }
            else if (type == ModifyBulletExplodeRadius)
            {
                return new DYIncBulletExplodeRadiusCiTiao();
            }
            

            
            // Null when handleType matches no code, for example 0, so callers must handle a null
            // item.
            return item;
            //后期增加刺条时 创建相应的刺条项
        }
    }
}
