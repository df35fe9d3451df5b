/*
 * Quest filter for assigned tasks that never matches any condition or quest, shows zero progress,
 * and accumulates each change's Param1 onto the old value.
 */
using System;

namespace MELVILIX
{
    public class DYAssignEventFilter : DYBaseFilter
    {
        /// <summary>
        /// 指派任务没有通用筛选
        /// </summary>
        public override bool Filter(float[] condition)
        {
            return false;
        }

        public override bool FilterQuest(float[] condition, float[] param)
        {
            return false;
        }

        public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
        {
            commonQuestData.CurCount = 0;
            commonQuestData.DstCount = 0;
            // DstCount was just set to 0, so the guard always picks 0 and no division happens.
            commonQuestData.Progress = commonQuestData.DstCount > 0 ? commonQuestData.CurCount / commonQuestData.DstCount : 0;
        }

        public override string GetUnFinishTips(float[] condition, int tipsId)
        {
            Data.GameDatas gData = Global.gApp.gGameData;
            // Returns the tip text for the given id in the current language; the condition array
            // is not used.
            return gData.GetTipsInCurLanguage(tipsId);
        }

        public override string GetUnFinishTips(float[] condition)
        {
            // Without a tips id there is no text, so an empty string is returned.
            return string.Empty;
        }

        public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
        {
            // Adds the change's Param1 to the stored value; for example, oldValue 3 and Param1 2
            // give 5. The condition is not checked.
            return oldValue + dataChange.Param1;
        }
    }
}
