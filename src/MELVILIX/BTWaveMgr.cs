/*
 * Manages the waves of one pass. Init stores the pass data and player manager, builds the live and
 * ended wave maps, a timer manager and the per-aiType born and death tallies, and then creates one
 * wave per id in the pass's waveID list, each under a fresh guid. A wave leaves Waves and enters
 * EndedWaves through TryEndWave or WaveEnd, and its own WaveEnd runs after that move. Monster
 * creation and death reports keep the tallies and a running MonsterCount. DUpdate ticks the timer
 * manager and then the live waves. Init must run before any other member, since every map is
 * created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class BTWaveMgr : IDYUpdate
    {
        /// <summary>
        /// Cache of scene transforms keyed by GameObject name. GetScenePoint fills it on demand and
        /// stores only lookups that found an object.
        /// </summary>
        public Dictionary<string, Transform> m_ScenePointsNodes = new Dictionary<string, Transform>(8);

        public DYSafeMapD<int, DYWave> Waves { get; private set; }
        public DYPlayerMgr PlayerMgr { get; private set; }
        public DYSafeMapD<int, DYWave> EndedWaves { get; private set; }
        public Dictionary<int, int> AllBornAI { get; private set; }//预估会导致性能, 进入场景时创建
        public Dictionary<int, int> AllDeathAI { get; private set; }//同预估
        public int MonsterCount { get; private set; }
        /// <summary>
        /// Guid counter. GetGuid increments before returning, so the first guid handed out is 101,
        /// then 102, and so on.
        /// </summary>
        private int m_GuidRef = 100;
        private DYTimerMgr m_TimerMgr;
        private DYPassItem m_PassData;

        public void Init(DYPassItem passItem, DYPlayerMgr playerMgr)
        {
            m_PassData = passItem;
            PlayerMgr = playerMgr;
            Waves = new DYSafeMapD<int, DYWave>();

            EndedWaves = new DYSafeMapD<int, DYWave>();
            m_TimerMgr = new DYTimerMgr();
            AllBornAI = new Dictionary<int, int>(3);
            AllDeathAI = new Dictionary<int, int>(3);
            CreateWaves();
        }

        /// <summary>
        /// Adds waves in the order of the pass's waveID list. A repeated id gives two separate
        /// waves, each with its own guid.
        /// </summary>
        protected virtual void CreateWaves()
        {
            foreach (var waveId in m_PassData.waveID)
            {
                AddWave(waveId);
            }
        }

        /// <summary>
        /// The wave is keyed by a new guid, not by its config id, so one config id can appear in
        /// several live waves. Each wave gets this manager and the pass data.
        /// </summary>
        public DYWave AddWave(int waveId)
        {
            var guid = GetGuid();
            var wave = new DYWave(waveId, this, m_PassData);
            wave.SetGuid(guid);
            Waves.Add(guid, wave);
            return wave;
        }

        /// <summary>
        /// A cache miss falls back to GameObject.Find, which only finds active objects. A failed
        /// search returns null and is not cached, so the next call for that name searches again.
        /// </summary>
        public Transform GetScenePoint(string name)
        {
            Transform tsf;
            if (!m_ScenePointsNodes.TryGetValue(name, out tsf))
            {
                var go = GameObject.Find(name);
                if (go != null)
                {
                    m_ScenePointsNodes[name] = go.transform;
                    tsf = go.transform;
                }
            }
            return tsf;
        }

        public int GetGuid()
        {
            m_GuidRef++;
            return m_GuidRef;
        }

        public DYTimerMgr GetTimerMgr()
        {
            return m_TimerMgr;
        }

        /// <summary>
        /// Only waves still in Waves are started, and each one gets the same passTime.
        /// </summary>
        public void StartAllWaves(float passTime)
        {
            Waves.Foreach((lHWave) =>
            {
                lHWave.StartWave(passTime);
            });
        }

        public void InitWaveInfo()
        {
            Waves.Foreach((lHWave) =>
            {
                lHWave.InitWaveInfo();
            });
        }

        public void WaveStart(DYWave bTWave)
        {
        }

        /// <summary>
        /// Does nothing when the guid is unknown or already ended, so a second call for the same
        /// guid has no effect. The wave is moved to EndedWaves before its own WaveEnd runs.
        /// </summary>
        public void TryEndWave(int guid)
        {
            DYWave DYWave;
            if (Waves.TryGetValue(guid, out DYWave))
            {
                Waves.ZMWave_Remove(DYWave.GetGuid());
                EndedWaves.Add(DYWave.GetGuid(), DYWave);
                DYWave.WaveEnd();
            }
        }

        /// <summary>
        /// An unknown or ended guid is ignored.
        /// </summary>
        public void SetWaveLiveCount(int guid, int liveCount)
        {
            DYWave DYWave;
            if (Waves.TryGetValue(guid, out DYWave))
            {
                DYWave.SetCurMonsterCount(liveCount);
            }
        }

        /// <summary>
        /// Makes the same move as TryEndWave but skips the lookup, for callers that already hold
        /// the wave.
        /// </summary>
        public void WaveEnd(DYWave bTWave)
        {
            Waves.ZMWave_Remove(bTWave.GetGuid());
            EndedWaves.Add(bTWave.GetGuid(), bTWave);
            bTWave.WaveEnd();
        }

        /// <summary>
        /// When isAIDead is true, each live wave kills its monsters and is ended here. MonsterCount
        /// is then set to 0 after the loop instead of being counted down per monster. When false,
        /// waves only stop spawning and stay live.
        /// </summary>
        public void StopWaveCreateAct(bool isAIDead)
        {
            Waves.Foreach((lHWave) =>
            {
                if (isAIDead)
                {
                    //杀死所有怪
                    lHWave.ForceAllAIDead();
                    WaveEnd(lHWave);
                }
                else
                {
                    lHWave.StopCreateAI();
                }
            });
            if (isAIDead)
            {
                MonsterCount = 0;
            }
        }

        public void ZMWave_SetTimeScale(float timeScale)
        {
            Waves.Foreach((lHWave) =>
            {
                lHWave.SetTimeScale(timeScale);
            });
        }

        public void AllAIDead()
        {
            Waves.Foreach((lHWave) =>
            {
                lHWave.AllAIDead();
            });
        }

        /// <summary>
        /// Deaths flagged byEndKill are neither tallied nor subtracted from MonsterCount. For
        /// example, two normal deaths of aiType 3 leave AllDeathAI[3] at 2 and lower MonsterCount
        /// by 2.
        /// </summary>
        public void MonsterDeadth(DYAIMonster monster, bool byEndKill = false)
        {
            if (byEndKill)
            {
                return;
            }
            var item = monster.MonsterItem;
            if (AllDeathAI.ContainsKey(item.aiType))
            {
                AllDeathAI[item.aiType]++;
            }
            else
            {
                AllDeathAI[item.aiType] = 1;
            }
            MonsterCount--;
        }

        /// <summary>
        /// Only the item's aiType is used. The first monster of a type sets its tally to 1, and
        /// each later one adds 1.
        /// </summary>
        public void CreateMonster(DYAIMonster monster, DYMonsterItem monsterItem)
        {
            if (AllBornAI.ContainsKey(monsterItem.aiType))
            {
                AllBornAI[monsterItem.aiType]++;
            }
            else
            {
                AllBornAI[monsterItem.aiType] = 1;
            }
            MonsterCount++;
        }

        /// <summary>
        /// Sums the death tallies, so kills flagged byEndKill in MonsterDeadth are not included.
        /// </summary>
        public int GetKilledMonsterCount()
        {
            int killed = 0;
            foreach (var item in AllDeathAI.Values)
            {
                killed += item;
            }
            return killed;
        }
        /// <summary>
        /// m_TempForeachAction holds the caller's action only while ForeachAI runs.
        /// m_ForeachWaveAction caches the ForeachWave delegate, so a new delegate is not allocated
        /// on every call.
        /// </summary>
        System.Action<DYAIMonster> m_TempForeachAction;
        System.Action<DYWave> m_ForeachWaveAction;
        public void ForeachAI(System.Action<DYAIMonster> action)
        {
            if (m_ForeachWaveAction == null)
            {
                m_ForeachWaveAction = ForeachWave;
            }

            // ForeachWave reads the action from the field, so it only works during this walk. The
            // field is cleared once the walk ends.
            m_TempForeachAction = action;
            Waves.Foreach(m_ForeachWaveAction);
            m_TempForeachAction = null;
        }

        private void ForeachWave(DYWave Wave)
        {
            Wave.Monsters.Foreach(m_TempForeachAction);
        }

        /// <summary>
        /// Timers are advanced before the waves in each frame.
        /// </summary>
        public void DUpdate(float dt)
        {
            m_TimerMgr.DUpdate(dt);
            Waves.DUpdate(dt);
        }

        /// <summary>
        /// Destroys both wave maps. The born and death tallies and MonsterCount are left as they
        /// are.
        /// </summary>
        public void DestroyWaves()
        {
            Waves.DDestroy();
            EndedWaves.DDestroy();
        }
    }
}
