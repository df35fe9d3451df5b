/*
 * Maps numeric condition-type ids to filter objects and routes every condition query to the
 * matching one. The constructor fills a dictionary keyed by the type constants. Each public method
 * converts the first array element to an int key, looks up the filter and forwards the whole
 * array, so element 0 is always the type id and filters read their own arguments from element 1
 * on. A missed lookup returns a neutral value, and all but the render call also log an error.
 * Render results are written into one shared object that the factory owns.
 */
using MELVILIX;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Holds one filter instance per registered type id for the factory's lifetime; the instances are
/// created once in the constructor and reused for every query.
/// </summary>
public class DYFilterFactory
{
    /// <summary>
    /// Dictionary.Add throws ArgumentException on a repeated key, so every constant registered here
    /// must be distinct or construction fails. Several count-style types each get their own
    /// DYGeneralCountFilter instance; these behave alike because that class declares no fields.
    /// </summary>
    public DYFilterFactory()
    {
        m_FilterMap.Add(DYFilterTypeConstVal.NONE, new DYNoneFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.PASS_INDEX, new DYPassIndexFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.SIGN_IN, new DYSignInFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.FIRST_CHARGE, new DYFirstChargeFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.WAR_MAKES, new DYWarMakesFilter());
        // DAILYLOGIN and the other types below mapped to DYGeneralCountFilter are pure counters:
        // the filter compares caller-supplied progress with the target and never reads game state.
        m_FilterMap.Add(DYFilterTypeConstVal.DAILYLOGIN, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.ADDUPLIVE, new DYAddUpLiveFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.UPWEAPONLVCOUNT, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.UP_EQUIP_RANK_UP_COUNT, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.OFFLINEEARNINGSCOUNT, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.OFFLINEEARNINGSCELERITYCOUNT, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.DRAWWEAPONUPGRADEPROPCOUNT, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.DRAWEQUIPCOUNT, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.WATCHAD, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.ENTERPASS, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.ENTERCHALLENGE, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.DRAWROBOT, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.FLYINGCHESS, new DYGeneralCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.ENTERPASSCOUNT, new DYEnterPassCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.DIAMONDBUY, new DYDiamondBuyFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.BATTLETIMES, new DYBattleTimesFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.PASS_INDEXEEQUAL, new DYPassIndexEqualFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.TOTAL_LOGIN_DAYS, new DYTotalLoginDaysFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.WEAPON_MAX_QUALITY, new DYWeaponMaxQualityFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.WEAPON_MAX_LVL, new DYWeaponMaxLvlFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.EQUIP_TARGET_RANK_COUNT, new DYEquipTargetRankFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.KILL_ENEMY_COUNT, new DYKillEnemyCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.TOTAL_GOLD_COUNT, new DYTotalGoldCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.TOTAL_DIAMOND_COUNT, new DYTotalDiamondCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.LOTTERY_COUNT, new DYLotteryCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.SEVEN_QUEST, new DYSevenQuestFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.CHALLENGE_PASS_TOTAL, new DYChallengePassTotalFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.PET_GUID, new DYPetGuidFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.LotteryEvent, new DYLotteryEventFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.WeaponPay, new DYWeaponPayFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.BattleCumulativeTime, new DYBattleCumulativeTimeFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.BattlePassPlayTime, new DYBattlePassPlayTimeFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.BiweeklyToken, new DYBiweeklyTokenFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.KILL_ASSIGN_ENEMY_COUNT, new DYKillAssignEnemyCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.WEAPON_GAME_WIN_COUNT, new DYWeaponGameWinCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.GAME_WIN_COUNT, new PribeLorWinCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.ASSIGN_WEAPON_LV, new DYAssignWeaponLvFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.TOTAL_KILL_BOSS_COUNT, new DYTotalKillBossCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.SELECT_CITIAO_COUNT, new DYSelectCiTiaoCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.TOTAL_KILL_ENEMY_DAMAGE_TYPE_COUNT,  new DYTotalKillEnemyDamageTypeCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.SINGLE_KILL_ENEMY_DAMAGE_TYPE_COUNT,  new DYSingleKillEnemyDamageTypeCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.TOTAL_ENEMY_ADD_BUFF_COUNT,  new DYTotalEnemyAddBuffCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.SINGLE_SHIELD_TOTAL_TIME,  new DYSingleShieldTotalTimeFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.SINGLE_DANDOH_TOTAL_COUNT,  new DYSingleDandohTotalCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.SINGLE_CLIP_TOTAL_COUNT, new DYSingleClipTotalCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.SINGLE_MAXHP_TOTAL_COUNT, new DYSingleMaxHpTotalCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.SINGLE_RECOVERHP_TOTAL_COUNT, new DYSingleRecoverHpTotalCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.BATTLECUMULATIVETASKTIME, new DYBattleCumulativeTaskTimeFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.UNLOCK_HERODRAW, new DYHeroDrawEventFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.CAMPSITE_SUM_LEVEL, new DYCampsiteSumLevelFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.ITEMCOUNT, new DYItemFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.UNEQUIPEQUIPMENTCOUNT, new DYEquipEquipmentCount());
        m_FilterMap.Add(DYFilterTypeConstVal.REGISTRATIONDAYS, new DYRegistrationDaysFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.LOGINDAYS, new DYLoginDaysFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.WEAPONCOUNT, new DYWeaponCountFilter());

        // This type is never met and its UpdateQuestData always returns 0, so quests using it only
        // display text.
        m_FilterMap.Add(DYFilterTypeConstVal.NoActionOnlyShow, new DYNoActionOnlyShowFilter());
        
        m_FilterMap.Add(DYFilterTypeConstVal.PVP_RANK_COUNT, new DYPvpRankCountFilter());
        m_FilterMap.Add(DYFilterTypeConstVal.ASSIGN_EVENT, new DYAssignEventFilter());
    }

    /// <summary>
    /// The condition of one filter type with one value, e.g. (PASS_INDEX, passId).
    /// </summary>
    public bool Filter(int filterType, float val)
    {
        // The int type id widens implicitly to float so the pair matches the array layout the
        // other overload expects; e.g. Filter(PASS_INDEX, 12) builds {PASS_INDEX, 12f} and asks
        // whether the main pass index is at least 12.
        return Filter(new float[] { filterType, val });
    }

    /// <summary>
    /// 条件筛选，返回是否达成该条件
    /// </summary>
    public bool Filter(float[] condition)
    {
        // condition must hold at least the type id: a null or empty array throws before any
        // lookup. An unregistered id is logged and reported as not met.
        if (m_FilterMap.TryGetValue(MELVILIX.EZMath.IDFloatToInt(condition[0]), out var result))
        {
            // The matched filter receives the full array, type id included, and reads its
            // arguments from index 1 on.
            return result.Filter(condition);
        } else
        {
            RaiseConditionNotFound(condition[0]);
        }
        return false;
    }

    /// <summary>
    /// 任务条件筛选，返回是否达成该条件
    /// </summary>
    public bool FilterQuest(float[] condition, float[] param)
    {
        // Same lookup as Filter, but also passes param; counter filters read it as the player's
        // current progress in param[0], while filters that check live game state ignore it.
        if (m_FilterMap.TryGetValue(MELVILIX.EZMath.IDFloatToInt(condition[0]), out var result))
        {
            return result.FilterQuest(condition, param);
        }
        else
        {
            RaiseConditionNotFound(condition[0]);
        }
        return false;
    }

    /// <summary>
    /// 列表类任务通用渲染函数
    /// </summary>
    public CommonQuestData GenerateQuestRenderInfo(float[] condition, float[] param)
    {
        // The shared CommonQuestData is filled in place and returned, so a caller holding an
        // earlier result sees it overwritten by the next call. An unknown id is neither logged nor
        // reset: the object comes back with whatever the previous call left in it.
        if (m_FilterMap.TryGetValue(MELVILIX.EZMath.IDFloatToInt(condition[0]), out var result))
        {
            result.GenerateQuestRenderInfo(condition, param, CommonQuestData);
        }
        return CommonQuestData;
    }

    /// <summary>
    /// tipsId selects a localized tips text, which most filters format with the target value from
    /// the condition. An unknown type logs and yields an empty string.
    /// </summary>
    public string GetUnFinishTips(float[] condition, int tipsId)
    {
        if (m_FilterMap.TryGetValue(MELVILIX.EZMath.IDFloatToInt(condition[0]), out var result))
        {
            return result.GetUnFinishTips(condition, tipsId);
        }
        else
        {
            RaiseConditionNotFound(condition[0]);
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取无法完成提示
    /// </summary>
    public string GetUnFinishTips(float[] condition)
    {
        // Variant without a tips id; many filters return an empty string here, while the pass and
        // item filters format a fixed tips entry.
        if (m_FilterMap.TryGetValue(MELVILIX.EZMath.IDFloatToInt(condition[0]), out var result))
        {
            return result.GetUnFinishTips(condition);
        }
        else
        {
            RaiseConditionNotFound(condition[0]);
        }
        return string.Empty;
    }

    /// <summary>
    /// Folds one progress event into a stored counter: the filter decides whether dataChange
    /// applies and returns the new value. An unknown type logs and returns 0 rather than oldValue,
    /// so the caller's stored count is replaced by zero.
    /// </summary>
    public int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        if (m_FilterMap.TryGetValue(MELVILIX.EZMath.IDFloatToInt(condition[0]), out var result))
        {
            return result.UpdateQuestData(condition, oldValue, dataChange);
        }
        else
        {
            RaiseConditionNotFound(condition[0]);
        }
        return 0;
    }


    /// <summary>
    /// Logs the raw float id, so the message shows the value before its conversion to the
    /// dictionary key.
    /// </summary>
    private void RaiseConditionNotFound(float condition)
    {
        Global.LogError("condition not found id = " + condition);
    }

    /// <summary>
    /// Key is the int form of condition[0]; value is the filter that interprets the rest of the
    /// array.
    /// </summary>
    private Dictionary<int, DYBaseFilter> m_FilterMap = new Dictionary<int, DYBaseFilter>();
    /// <summary>
    /// Single reusable render buffer handed out by GenerateQuestRenderInfo; it is filled in place,
    /// not created per call.
    /// </summary>
    private CommonQuestData CommonQuestData = new CommonQuestData();
}
