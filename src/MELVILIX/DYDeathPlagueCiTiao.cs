/*
 * Periodically scans every live monster and, for each configured buff it carries, records the
 * monster's position under a paired bullet id. The matching bullets are then spawned at those
 * spots over the following frames. Parameters are the check interval followed by (buff id, bullet
 * id) pairs. DUpdate starts a scan only after the previous spawn coroutine has finished, and the
 * coroutine empties each position list as it goes, so each scan's positions are used once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 死疫
    /// </summary>
    public class DYDeathPlagueCiTiao : DYBattleCiTiaoBaseItem
    {
        /// <summary>
        /// Keyed by bullet id; pairs that share a bullet id share one list.
        /// </summary>
        private Dictionary<int, List<Vector3>> m_CacheInfo = new Dictionary<int, List<Vector3>>();

        /// <summary>
        /// Keeps counting while a spawn coroutine runs, so the next scan can start on the first
        /// update after the coroutine ends.
        /// </summary>
        private float m_CurTime = 0;
        private float m_CheckTime;
        /// <summary>
        /// Stored once so ForeachAI receives the same delegate on every scan.
        /// </summary>
        private System.Action<DYAIMonster> m_ChackCall;
        private Coroutine m_SpreadPlagueCoroutine;
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_CheckTime = (float)GetCitiaoParam()[0];
            m_ChackCall = CheckMonster;
            // Starts at 1 to skip the interval and steps over the pairs, preparing one list per
            // bullet id.
            for (int i = 1; i < GetCitiaoParam().Length; i += 2)
            {
                int bulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[i + 1]);
                m_CacheInfo[bulletId] = new List<Vector3>(32);
            }
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if (m_CurTime >= m_CheckTime && m_SpreadPlagueCoroutine == null)
            {
                m_CurTime = 0;
                TrySpread();
                HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                // Runs on the hero's MonoBehaviour; the stored handle blocks new scans until the
                // coroutine nulls it.
                m_SpreadPlagueCoroutine = heroPlayer.StartCoroutine(SpreadPlague(heroPlayer));
            }
        }

        private IEnumerator SpreadPlague(HeroPlayer heroPlayer)
        {
            yield return new WaitForSeconds(0.05f);
            DYHeroBulletEmitter heroBulletEmitter = heroPlayer.BulletEmitter;
            int index = 0;
            foreach (var item in m_CacheInfo)
            {
                foreach (Vector3 v3 in item.Value)
                {
                    index++;
                    DYTrackBullet bullet = heroBulletEmitter.SummonUnMsgBullet(item.Key);
                    bullet.Init(heroPlayer.transform, 0, 0);
                    bullet.transform.position = v3;
                    // Yields a frame after every 10 bullets, and the counter carries across bullet
                    // ids. For example, 25 positions spawn in batches of 10, 10 and 5.
                    if (index >= 10)
                    {
                        index = 0;
                        yield return new WaitForEndOfFrame();
                    }
                }
                item.Value.Clear();
            }
            m_SpreadPlagueCoroutine = null;
        }

        protected void TrySpread()
        {
            Global.gApp.CurBattleScene.WaveMgr.ForeachAI(m_ChackCall);
        }

        private void CheckMonster(DYAIMonster monster)
        {
            if (monster.Live)
            {
                monster.BuffMgr.SetUnReceiveBuff(true);
                for (int i = 1; i < GetCitiaoParam().Length; i += 2)
                {
                    int buffId = EZMath.IDDoubleToInt(GetCitiaoParam()[i]);
                    if (monster.BuffMgr.GetBuffById(buffId) != null)
                    {
                        int bulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[i + 1]);
                        // A monster that carries several configured buffs adds its position to
                        // each matching list.
                        m_CacheInfo[bulletId].Add(monster.transform.position);
                    }
                }
                monster.BuffMgr.SetUnReceiveBuff(false);
            }
        }
    }
}
