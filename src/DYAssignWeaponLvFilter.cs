/*
 * Checks whether the weapon with id condition[1] has reached level condition[2], reading the level
 * from the weapon manager on every call. Progress is never accumulated, so FilterQuest ignores
 * param and UpdateQuestData returns 0.
 */
using MELVILIX;

public class DYAssignWeaponLvFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        var lv = 0;
        var weaponInfo = Global.gApp.gSystemMgr.gWeaponMgr.GetItemById(EZMath.IDFloatToInt(condition[1]));
        // A weapon the player does not have counts as level 0, so the check fails for any positive
        // target.
        if (weaponInfo != null)
        {
            lv = weaponInfo.Lv;
        }
        return condition[2] <= lv;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        var lv = 0;
        var weaponInfo = Global.gApp.gSystemMgr.gWeaponMgr.GetItemById(EZMath.IDFloatToInt(condition[1]));
        if (weaponInfo != null)
        {
            lv = weaponInfo.Lv;
        }
        commonQuestData.CurCount = lv;
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[2]);
        // The fields are doubles, so this is floating division: level 3 toward target 5 gives 0.6.
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        var tipsTemplate = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
        var cfgItem = Global.gApp.gGameData.WeaponData.Get(EZMath.IDFloatToInt(condition[1]));
        // The weapon's configured name is itself passed through the tips lookup, then fills the
        // template together with the target level.
        return string.Format(tipsTemplate, Global.gApp.gGameData.GetTipsInCurLanguage(cfgItem.name), EZMath.IDFloatToInt(condition[2]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return 0;
    }
}
