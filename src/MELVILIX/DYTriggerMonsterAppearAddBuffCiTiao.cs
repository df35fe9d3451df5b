/*
 * Adds every buff id listed in the citiao params to the hero whenever a monster is born. It also
 * adds them at setup if a monster of one of the listed AI types is still alive. The AI types come
 * from the trigger params from index 1 onward.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    public class DYTriggerMonsterAppearAddBuffCiTiao : DYTriggerEventCiTiao
    {
        private readonly HashSet<int> m_TriggerAiTypes = new HashSet<int>();
        
        protected override void TriggerSucess()
        {
            
        }

        //添加自动触发
        protected override void AddTriggerBuff()
        {
            m_TriggerAiTypes.Clear();
            // Index 0 of the trigger params is skipped, and only later entries are AI types.
            for (int index = 1; index < GetCitiaoTriggerParam().Length; index++)
            {
                int param = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[index]);
                m_TriggerAiTypes.Add(param);
            }
            
            // 如果已经有这个怪物了 这直接添加BUFF

            foreach (var col in Global.gApp.CurBattleScene.WaveMgr.AllBornAI)
            {
                int aiType = col.Key;
                int bornNum = col.Value;
                
                if (m_TriggerAiTypes.Contains(aiType))
                {
                    // A type with no recorded deaths gives a deathNum of 0, so any born monster of
                    // that type counts as alive.
                    Global.gApp.CurBattleScene.WaveMgr.AllDeathAI.TryGetValue(aiType, out var deathNum);
                    if (bornNum > deathNum)
                    {
                        AddHeroPlayerBuff();
                        // The break makes the buffs apply at most once here, however many listed
                        // types are alive.
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// 监听AI
        /// </summary>
        /// <returns>true 中断其他刺条逻辑 false 不中断其他刺条逻辑</returns>
        protected override bool OnTriggerAIBorn(DYAIMonster aIMonster)
        {
            AddHeroPlayerBuff();
            return true;
        }

        void AddHeroPlayerBuff()
        {
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            for (int index = 0; index < GetCitiaoParam().Length; index++)
            {
                int param = EZMath.IDDoubleToInt(GetCitiaoParam()[index]);
                heroPlayer.BuffMgr.AddBuff(param);
            }
        }
    }
}
