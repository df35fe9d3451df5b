/*
 * Builds a spawn queue from one wave config entry, waits for the wave's trigger, then spawns
 * monsters in batches on a repeating timer at positions chosen by the wave's born mode. Callers
 * construct the wave, call InitWaveInfo, then StartWave. A timer, a ShockWaveTrigger message or a
 * WaveEnded message then funnels into StartCreateMonster. m_MonsterCount counts down through
 * RemoveMonster until the wave reports its end to BTWaveMgr. DUpdate advances the wave clock, and
 * spawning halts once it passes m_EndTime. DYLockPos is a separate component that copies a target
 * transform's position every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace MELVILIX
{
    /// <summary>
    /// Spawning always takes entries from the end of m_CreateInfo. A queue entry is removed only
    /// when its monster was actually created, so a failed spawn is retried on the next tick.
    /// </summary>
    public class DYWave : IDYDestroy, IDYUpdate
    {
        public DYWaveCfgItem WaveData { get; private set; }
        /// <summary>
        /// Holds every live monster spawned by this wave, including split children. RemoveMonster
        /// uses membership here to ignore monsters from other waves.
        /// </summary>
        public DYSafeListD<DYAIMonster> Monsters { get; private set; }
        public DYPassItem PassData { get; private set; }
        private List<GameObject> m_BornNodeList;
        /// <summary>
        /// Spawn queue of monster configs. The last element is spawned next.
        /// </summary>
        private List<DYMonsterItem> m_CreateInfo;
        private DYBornTrigger[] m_OutRoundRoleBornNodes;
        private DYBornTrigger[] m_InRoundRoleBornNodes;
        private DYBornTrigger[] m_ForwardRoleBornNodes;

        private List<Transform> m_AreaBornNodes;
        private TriggerType m_TriggerType;
        private DYBornMode m_BornMode;
        private BTWaveMgr m_WaveMgr;
        /// <summary>
        /// Counts monsters still expected to die, including children that GetCount predicts from
        /// death splits, so it can exceed the queue length. When it reaches zero in RemoveMonster,
        /// the wave ends.
        /// </summary>
        private int m_MonsterCount = 1;
        /// <summary>
        /// Snapshot of the total taken after InitMonsterInfo. SetCurMonsterCount uses it to work
        /// out how many queued entries to drop.
        /// </summary>
        private int m_MaxMonsterCount = 1;
        private int m_Guid = -1;
        /// <summary>
        /// -100 means no active timer. RemoveTimer only acts on positive ids.
        /// </summary>
        private int m_TimeId = -100;
        private float m_TimeScale = 1;
        /// <summary>
        /// Starts at -1 so the first GetSceneAreaOrderPoint call increments it to area 0.
        /// </summary>
        private int m_BornIndex = -1;
        /// <summary>
        /// Makes StartCreateMonster run its body at most once, even if several trigger paths fire.
        /// </summary>
        private bool m_StartWave = false;
        private bool m_Ended = false;
        private double m_HpParam = 1;
        /// <summary>
        /// Battle time as seen by this wave. StartWave seeds it and DUpdate advances it.
        /// </summary>
        private float m_CurTime;
        /// <summary>
        /// Once m_CurTime passes this value, m_TimeOver stops further spawning. 1e+8 is used as
        /// "never".
        /// </summary>
        private float m_EndTime;
        private bool m_TimeOver = false;

        /// <summary>
        /// Cast directly from WaveData.BornMode. CreatNormalMonster picks a position strategy per
        /// value.
        /// </summary>
        private enum DYBornMode
        {
            Type1 = 0,
            SceneArea = 1,
            OrderPoint = 2,
            InCamera = 3,
            Type4 = 4,
            DynamicSceneArea = 5, //复用type5,根据道具的开关判断刷新区域
            ForwardHero = 6 //热堆玩法批量刷怪
        }

        /// <summary>
        /// Multiplier on the per-tick spawn cap. SetNumTimesFactor keeps it at 1 or more.
        /// </summary>
        private int m_NumTimesFactor = 1;
        /// <summary>
        /// Sum of all NumTime entries, used as the per-tick spawn cap before the factor. For
        /// example, NumTime {3,2} gives 5.
        /// </summary>
        private int m_NumCreate = 0;

        /// <summary>
        /// trigMode[0] selects the trigger type. trigMode[1] then means a delay in seconds for time
        /// triggers, a message tag for ShockWaveTrigger, or the id of a wave whose end starts this
        /// one.
        /// </summary>
        public DYWave(int waveId, BTWaveMgr waveMgr, DYPassItem passData)
        {
            m_StartWave = false;
            m_Ended = false;

            {//Wave 配置
                WaveData = Global.gApp.gGameData.WaveN.Get(waveId);
            }

            m_BornNodeList = new List<GameObject>();
            m_CreateInfo = new List<DYMonsterItem>();

            Monsters = new DYSafeListD<DYAIMonster>();

            PassData = passData;
            m_WaveMgr = waveMgr;
            m_TriggerType = (TriggerType)WaveData.trigMode[0];
            m_BornMode = (DYBornMode) WaveData.BornMode;

            // This HP multiplier stays in effect until CalcHpParamAddition replaces it.
            m_HpParam = Global.gApp.CurBattleScene.PassInfo.GetHParam(WaveData, -1);

            foreach (int num in WaveData.NumTime)
            {
                m_NumCreate += num;
            }
            
            // Must run after m_TriggerType is set, because it branches on it.
            CalcEndTime();
        }

        /// <summary>
        /// Must run before StartWave so the queue exists before spawning. It subscribes only for
        /// wave-end triggers, while StartWave arms the time and message triggers.
        /// </summary>
        public void InitWaveInfo()
        {
            InitMonsterInfo();
            RegisterListeners();
        }

        /// <summary>
        /// passTime is battle time already elapsed. If it is already at or past m_EndTime, the wave
        /// is flagged as timed out: the warning UI is skipped and CreatNormalMonster spawns
        /// nothing.
        /// </summary>
        public void StartWave(float passTime)
        {
            m_CurTime = passTime;
            if (m_CurTime >= m_EndTime)
            {
                m_TimeOver = true;
            }

            TryStartWave(passTime);
        }

        /// <summary>
        /// With one enemyNum entry, it draws that many ids at random with replacement. With
        /// several, each entry gets a distinct random id, and the batches are interleaved
        /// round-robin, taking up to NumTime[i] per round. Example: enemyNum {3,2}, NumTime {2,1},
        /// ids A,B gives A,A,B,A,B, reversed to B,A,B,A,A so spawning from the end yields
        /// A,A,B,A,B.
        /// </summary>
        private void InitMonsterInfo()
        {
            // Only a capacity hint. In batch mode the queue can grow beyond enemyNum[0].
            m_CreateInfo.Capacity = WaveData.enemyNum[0];
            DYMonster monsterN = Global.gApp.gGameData.MonsterN;
            int n = WaveData.enemyID.Length;

            // Resets the field's initial value of 1 before counting.
            m_MonsterCount = 0;

            if (WaveData.enemyNum.Length == 1)
            {
                for (int i = 0, c = WaveData.enemyNum[0]; i < c; ++i)
                {
                    // The integer Random.Range excludes the upper bound, so any index from 0 to
                    // n-1 can be picked.
                    int index = Random.Range(0, n);
                    int monsterId = WaveData.enemyID[index];
                    DYMonsterItem monsterItem = monsterN.Get(monsterId);
                    if (monsterItem == null)
                    {
                        Debug.LogError("EnemyId " + monsterId.ToString() + " does not exist!");
                        continue;
                    }
                    m_CreateInfo.Add(monsterItem);
                    // Adds the monster plus every descendant its death splits will spawn.
                    m_MonsterCount += GetCount(monsterItem);
                }
            }
            else
            {
                if (WaveData.NumTime.Length == WaveData.enemyNum.Length)
                {
                    //每波次的数量不等于总数,需要按波次批量插入
                    var enemyIds = new List<int>(WaveData.enemyID);
                    // Ids are drawn without replacement, so each batch needs its own id.
                    if(enemyIds.Count < WaveData.enemyNum.Length)
                    {
                        Debug.LogError(" enemyIds.Count < WaveData.enemyNum.Length " + WaveData.id.ToString());
                        // Leaves the queue empty and m_MonsterCount at 0.
                        return;
                    }

                    var waves = new List<List<DYMonsterItem>>(WaveData.enemyNum.Length);
                    var totalCount = 0;
                    foreach (var count in WaveData.enemyNum)
                    {
                        //根据数组顺序取出队列
                        var index = Random.Range(0, enemyIds.Count);
                        var id = enemyIds[index];
                        enemyIds.RemoveAt(index);

                        var monsterItem = monsterN.Get(id);
                        if (monsterItem == null)
                        {
                            Debug.LogError("EnemyId " + id.ToString() + " does not exist!");
                            // An empty placeholder keeps waves indices aligned with NumTime. Its
                            // count is never added to totalCount, so the loop below can still
                            // finish.
                            waves.Add(new List<DYMonsterItem>());
                            continue;
                        }

                        var waveInfo = new List<DYMonsterItem>(count);
                        for (var j = 0; j < count; j++)
                        {
                            waveInfo.Add(monsterItem);
                        }
                        waves.Add(waveInfo);
                        totalCount += count; 
                    }
                    
                    // Each pass is one round over all batches. totalCount drops by every entry
                    // moved into the queue.
                    while (totalCount > 0)
                    {
                        for (var i = 0; i < WaveData.NumTime.Length; i++)
                        {
                            //控制波次批次数量
                            var leftInfos = waves[i];
                            // Takes at most NumTime[i] entries from batch i this round, or fewer
                            // if the batch is nearly empty.
                            var createCount = Mathf.Min(WaveData.NumTime[i], leftInfos.Count);

                            if (createCount <= 0)
                            { //已刷完取下一批次
                                continue;
                            }
                            
                            //当批次取怪入队列
                            for (int count = 0; count < createCount; count++)
                            {
                                // Every entry in a batch is the same item, so taking from the end
                                // only avoids shifting the list.
                                var last = leftInfos[leftInfos.Count - 1];
                                leftInfos.RemoveAt(leftInfos.Count - 1);
                                    
                                m_CreateInfo.Add(last);
                                m_MonsterCount += GetCount(last);
                            }
                            totalCount -= createCount;
                        }
                    }
                    //队列反转,从大到小 
                    m_CreateInfo.Reverse();
                }
                else
                {
                    Debug.LogError("WaveData.NumTime.Length != WaveData.enemyNum.Length" + WaveData.id.ToString());
                }
            }

            // Set after both branches so SetCurMonsterCount has the full expected total.
            m_MaxMonsterCount = m_MonsterCount;
        }

        public int GetCurMonsterCount()
        {
            return m_MonsterCount;
        }

        /// <summary>
        /// Drops up to (max - liveCount) entries from the end of the queue, which are the next ones
        /// to spawn, then adopts liveCount. For example, max 10, live 4, queue 8 removes 6 entries
        /// and leaves 2.
        /// </summary>
        public void SetCurMonsterCount(int liveCount)
        {
            var count = Mathf.Min(m_MaxMonsterCount - liveCount, m_CreateInfo.Count);
            for (var i = 0; i < count; i++)
            {//减去额外刷出的怪物
                // 刷怪队列尾部
                m_CreateInfo.RemoveAt(m_CreateInfo.Count - 1);
            }
            m_MonsterCount = liveCount;
        }

        /// <summary>
        /// Recursive: 1 + deathsplit[0] * GetCount(child). If A splits into 2 B, B splits into 3 C,
        /// and C does not split, then C=1, B=4, A=9. A split is recognised only when deathsplit has
        /// exactly two values, [count, childId].
        /// </summary>
        private int GetCount(DYMonsterItem monsterItem)
        {
            int count = 1;
            if (monsterItem.deathsplit.Length == 2)
            {
                int monsterId = monsterItem.deathsplit[1];
                DYMonsterItem dYMonsterItem = Global.gApp.gGameData.MonsterN.Get(monsterId);
                count += monsterItem.deathsplit[0] * GetCount(dYMonsterItem);
            }
            return count;
        }

        /// <summary>
        /// For time triggers with bornTime over 0.1, the end is trigger delay plus bornTime:
        /// trigMode[1]=30 and bornTime=20 give 50. Message-triggered waves start at 1e+8, and
        /// TryTriggerWave may shorten that.
        /// </summary>
        private void CalcEndTime()
        {
            if (m_TriggerType == TriggerType.TriggerByTime)
            {
                //wave表里配置的0.5s; 2020/04/11 波次bornTime表示配置 
                if (WaveData.bornTime > 0.1f)
                {
                    m_EndTime = WaveData.trigMode[1];
                    m_EndTime += WaveData.bornTime;
                }
                else
                {
                    m_EndTime = 1e+8f;
                }
            }

            if (m_TriggerType == TriggerType.TriggerByTrigger)
            {
                m_EndTime = 1e+8f;
            }
        }

        /// <summary>
        /// Time triggers arm a timer for the delay still remaining after passTime. Message triggers
        /// subscribe to ShockWaveTrigger. Both paths end in StartCreateMonster.
        /// </summary>
        private void TryStartWave(float passTime)
        {
            if (m_TriggerType == TriggerType.TriggerByTime)
            {
                m_TimeId = m_WaveMgr.GetTimerMgr().AddTimer(WaveData.trigMode[1] - passTime, 1, StartCreateMonster);
            }

            if (m_TriggerType == TriggerType.TriggerByTrigger)
            {
                Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.ShockWaveTrigger, TryTriggerWave);
            }
        }

        /// <summary>
        /// Runs for every ShockWaveTrigger broadcast, and only a tag equal to trigMode[1] starts
        /// this wave. The end time is re-based on the current clock: m_CurTime 40 and bornTime 15
        /// give 40+15+1 = 56.
        /// </summary>
        private void TryTriggerWave(int tag)
        {
            if (WaveData.trigMode.Length < 2)
            {
                Global.LogError("wave 表， trigMode类型为8的，必须两个参数");
                return;
            }
            if (WaveData.trigMode[1] == tag)
            {
                var waveDelay = 1f;
                if (WaveData.bornTime > 0.1f)
                {
                    m_EndTime = m_CurTime + WaveData.bornTime + waveDelay;
                    Global.Log($"m_EndTime = {m_EndTime}");
                }

                // Spawning starts after the same 1 s delay that is added to m_EndTime.
                m_TimeId = m_WaveMgr.GetTimerMgr().AddTimer(waveDelay, 1, StartCreateMonster);
            }
        }

        /// <summary>
        /// Listener for wave-end-triggered waves. The guid is ignored, and only the ended wave's id
        /// is compared with trigMode[1].
        /// </summary>
        public void WaveEnded(int guid, int waveId)
        {
            if (waveId == WaveData.trigMode[1])
            {
                StartCreateMonster(0, true);
            }
        }

        /// <summary>
        /// Stored so that monsters spawned later get the same scale through SyncTimeScale.
        /// </summary>
        public void SetTimeScale(float timeScale)
        {
            m_TimeScale = timeScale;
            Monsters.Foreach(SyncTimeScale);
        }

        public void AllAIDead()
        {
            Monsters.Foreach(dYAIMonster =>
            {
                dYAIMonster.OnDeathEnd();
            });
        }
        
        public void ForceAllAIDead()
        {
            Monsters.Foreach(dYAIMonster =>
            {
                dYAIMonster.ForceDeath();
            });
        }

        private void SyncTimeScale(DYAIMonster dYAIMonster)
        {
            dYAIMonster.SetTimeScale(m_TimeScale);
        }

        /// <summary>
        /// Shared callback for the timer and wave-end paths. The m_StartWave check turns repeated
        /// triggers into no-ops.
        /// </summary>
        private void StartCreateMonster(float dt, bool end)
        {
            if(m_StartWave)
            {
                return;
            }
            m_StartWave = true;
            StartCreateMonsterImp();
        }

        /// <summary>
        /// Order matters. Listeners are removed so the wave cannot retrigger. Born nodes must be
        /// found before the first CreateMonster reads them. RemoveTimer drops the trigger timer id
        /// before m_TimeId is overwritten by the repeating spawn timer. The direct CreateMonster
        /// call spawns the first batch without waiting dtTime.
        /// </summary>
        private void StartCreateMonsterImp()
        {
            // The warning appears only if the wave has not already timed out and its config sets
            // Warning to 1.
            if (m_TimeOver == false && WaveData.Warning == 1)
            {
                Global.gApp.CurBattleScene.PassInfo.m_TimerSurvive = WaveData.bornTime; 
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterGroupBorn);
                Global.gApp.gUiMgr.OpenUI(DYUICfg.GroupWarning, null);
            }
            UnRegisterListeners();
            m_WaveMgr.WaveStart(this);
            FindBornNode();
            RemoveTimer();
            m_TimeId = m_WaveMgr.GetTimerMgr().AddTimer(WaveData.dtTime, 0, CreateMonster);
            CreateMonster(0, false);
        }

        /// <summary>
        /// Node arrays are fetched when spawning starts. Only SceneArea and OrderPoint fill
        /// m_AreaBornNodes, from nodeID names. Names whose point is not found are skipped, and
        /// every other mode leaves the list empty.
        /// </summary>
        private void FindBornNode()
        {            
            m_OutRoundRoleBornNodes = Global.gApp.CurBattleScene.GetOutCameraBornNodes();
            m_InRoundRoleBornNodes = Global.gApp.CurBattleScene.GetInCameraBornNodes();
            m_ForwardRoleBornNodes = Global.gApp.CurBattleScene.GetForwardHeroBornNodes();
            Debug.Log("m_ForwardRoleBornNodes " + m_ForwardRoleBornNodes.Length.ToString());
            
            m_AreaBornNodes = new List<Transform>();
            if(m_BornMode == DYBornMode.SceneArea || m_BornMode == DYBornMode.OrderPoint)
            {
                string[] nodeids = WaveData.nodeID;
                foreach (string id in nodeids)
                {
                    Transform point = m_WaveMgr.GetScenePoint(id);
                    if (point)
                    {
                        m_AreaBornNodes.Add(point);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the repeating spawn timer once the queue is drained. The wave itself ends later,
        /// through RemoveMonster.
        /// </summary>
        private void CreateMonster(float dt, bool ended)
        {
            if (m_CreateInfo.Count == 0)
            {
                RemoveTimer();
                return;
            }

            CreatNormalMonster();
        }

        public void SetNumTimesFactor(int factor)
        {
            // Zero or negative factors become 1.
            m_NumTimesFactor = Mathf.Max(1, factor);
        }

        /// <summary>
        /// Takes the smallest of four limits: per-tick cap × factor, queue length, remaining count,
        /// and room under MaxNum. Example: 5×2=10, queue 7, remaining 12, MaxNum 20 with 16 alive
        /// gives 4. The result is negative when live monsters exceed MaxNum.
        /// </summary>
        private int GetDtCreateCount()
        {
            // 最 大刷怪数量， 每轮刷怪数量，当波剩余怪物数，user__show当前界面怪物数量（包含troop出来的）
            return Mathf.Min(Mathf.Min(Mathf.Min(m_NumCreate * m_NumTimesFactor, m_CreateInfo.Count),m_MonsterCount), WaveData.MaxNum - Monsters.ValCount);
        }

        /// <summary>
        /// count is computed once and never exceeds the queue length. Each iteration removes at
        /// most one entry, so the index Count-1 stays valid throughout the loop.
        /// </summary>
        private void CreatNormalMonster()
        {
            if(m_TimeOver)
            {
                return;
            }

            int count = GetDtCreateCount();
            
            if (count <= 0)
            {
                return;
            }

            // Each spawn picks a random out-of-camera node that passes GetIsOutMap and jitters the
            // position by up to 2 units on x and y. When no node qualifies, that slot is skipped
            // for this tick.
            if (m_BornMode == DYBornMode.Type1)
            {
                for (int i = 0; i < count; i++)
                {//主角阶段外的屏幕显示区域
                    DYBornTrigger pos = GetHeroOutRoundBornNode();
                    if (pos != null)
                    {
                        int idx = m_CreateInfo.Count - 1;
                        if(pos.GetIsOutMap() && CreateRoundMonsterImp(m_CreateInfo[idx], pos.transform.position + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f))))
                        {    
                            m_CreateInfo.RemoveAt(idx);
                        }
                    }
                }
            }
            else if (m_BornMode == DYBornMode.Type4)
            {//生成点随机

                // Spreads the spawns round-robin over every qualifying node, with up to 1 unit of
                // jitter.
                var availables = GetAvailableBornNode();
                if (availables.Count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        int idx = m_CreateInfo.Count - 1;
                        var pos = availables[i % availables.Count];

                        if (CreateRoundMonsterImp(m_CreateInfo[idx],
                            pos.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f))))
                        {
                            m_CreateInfo.RemoveAt(idx);
                        }
                    }
                }
            }

            else if (m_BornMode == DYBornMode.SceneArea)
            {
                // Each spawn gets a uniform point inside a randomly chosen configured area.
                for (int i = 0; i < count; i++)
                {
                    Vector3 point = GetSceneAreaRandomPoint();
                    int idx = m_CreateInfo.Count - 1;
                    if (CreateRoundMonsterImp(m_CreateInfo[idx], point))
                    {
                        m_CreateInfo.RemoveAt(idx);
                    }
                }
            }
            else if (m_BornMode == DYBornMode.OrderPoint)
            {
                // Cycles through the configured areas in order across ticks, because m_BornIndex
                // persists.
                for (int i = 0; i < count; i++)
                {
                    Vector3 point = GetSceneAreaOrderPoint();
                    int idx = m_CreateInfo.Count - 1;
                    if (CreateRoundMonsterImp(m_CreateInfo[idx], point))
                    {
                        m_CreateInfo.RemoveAt(idx);
                    }
                }
            }
            else if (m_BornMode == DYBornMode.InCamera)
            {
                // Spawns exactly on an in-camera node, with no jitter.
                for (int i = 0; i < count; i++)
                {//主角阶段内的屏幕显示区域
                    DYBornTrigger pos = GetHeroInRoundBornNode();
                    if (pos != null)
                    {
                        int idx = m_CreateInfo.Count - 1;
                        if(pos.GetIsOutMap() && CreateRoundMonsterImp(m_CreateInfo[idx], pos.transform.position))
                        {
                            m_CreateInfo.RemoveAt(idx);
                        }
                    }
                }
            }
            else if (m_BornMode == DYBornMode.ForwardHero && m_ForwardRoleBornNodes.Length != 0)
            {
                DYBornTrigger pos = m_ForwardRoleBornNodes[0];
            
                if (pos != null)
                {
                    float w = pos.transform.localScale.x / 2;
                    float h = pos.transform.localScale.y / 2;
                    Vector3 _pos = pos.transform.position;
                    _pos.x = 0;
                    _pos +=  new Vector3(Random.Range(-w, w), 0, 0);
                    for (int i = 0; i < count ; i++)
                    {
                        int idx = m_CreateInfo.Count - 1;
                        if (CreateRoundMonsterImp(m_CreateInfo[idx],
                            _pos + new Vector3(UnityEngine.Random.Range(-1, 1), Random.Range(-h, h))))
                        {
                            m_CreateInfo.RemoveAt(idx);
                        }
                    }
                }
            }
            // This mode is reached only for DynamicSceneArea. Areas come from ShockMapMgr, and
            // only when the pass type is 3. An empty nodeID takes all areas, otherwise each name
            // adds its first matching area. With no areas, nothing spawns this tick.
            if (m_BornMode == DYBornMode.DynamicSceneArea)
            {
                var areas = new List<Transform>();
                var switchData = Global.gApp.CurBattleScene.PassInfo.GetPassType();
                if (switchData == 3)
                {//根据象征道具加的东西
                    var monsterAreas = Global.gApp.CurBattleScene.ShockMapMgr.GetMonsterBornAreas();
                    if (WaveData.nodeID.Length == 0)
                    {
                        areas = monsterAreas;
                    }
                    else
                    {
                        foreach (var name in WaveData.nodeID)
                        {
                            foreach (var transform in monsterAreas)
                            {
                                if (transform.name.Equals(name))
                                {
                                    areas.Add(transform);
                                    break;
                                }
                            }
                        }
                    }
                }

                if (areas.Count <= 0)
                {
                    return;
                }

                for (int i = 0; i < count; i++)
                {
                    Vector3 point = GetSceneAreaRandomPointDyn(areas);
                    int idx = m_CreateInfo.Count - 1;
                    if (CreateRoundMonsterImp(m_CreateInfo[idx], point))
                    {
                        m_CreateInfo.RemoveAt(idx);
                    }
                }
            }
        }

        /// <summary>
        /// Starts at a random index and wraps, so each node is checked once. Returns null when no
        /// node passes GetIsOutMap or the array is empty.
        /// </summary>
        private DYBornTrigger GetHeroOutRoundBornNode()
        {
            int length = m_OutRoundRoleBornNodes.Length;
            int startIdx = Random.Range(0, length);

            for (int i = 0; i < length; i++)
            {
                DYBornTrigger pos = m_OutRoundRoleBornNodes[(startIdx + i) % length];
                if (pos.GetIsOutMap())
                {
                    return pos;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Reused by GetAvailableBornNode to avoid allocating every tick. The returned list is
        /// overwritten on the next call.
        /// </summary>
        private List<DYBornTrigger> RecyclingBorns= new List<DYBornTrigger>(8);

        /// <summary>
        /// 可利用的出生点
        /// </summary>
        private List<DYBornTrigger> GetAvailableBornNode()
        {
            RecyclingBorns.Clear();
            foreach (var outRoundRoleBornNode in m_OutRoundRoleBornNodes)
            {
                if (outRoundRoleBornNode.GetIsOutMap())
                {
                    RecyclingBorns.Add(outRoundRoleBornNode);
                }
            }
            return RecyclingBorns;
        }
        
        /// <summary>
        /// Same wrap-around random scan as the out-of-camera version, over the in-camera nodes.
        /// </summary>
        private DYBornTrigger GetHeroInRoundBornNode()
        {
            int length = m_InRoundRoleBornNodes.Length;
            int startIdx = Random.Range(0, length);

            for (int i = 0; i < length; i++)
            {
                DYBornTrigger pos = m_InRoundRoleBornNodes[(startIdx + i) % length];
                if (pos.GetIsOutMap())
                {
                    return pos;
                }
            }
            return null;
        }

        private DYBornTrigger GetHeroForwardBornNode()
        {
            int length = m_ForwardRoleBornNodes.Length;
            int startIdx = Random.Range(0, length);

            for (int i = 0; i < length; i++)
            {
                DYBornTrigger pos = m_ForwardRoleBornNodes[(startIdx + i) % length];
                if (pos.GetIsOutMap())
                {
                    return pos;
                }
            }
            return null;
        }

        private Vector3 GetSceneAreaRandomPoint()
        {
            return GetSceneAreaRandomPointDyn(m_AreaBornNodes);
        }

        /// <summary>
        /// Returns a uniform point in the rectangle centred on the area, sized by its local x and y
        /// scale. Scale (4,2) at (10,5) gives x in [8,12] and y in [4,6].
        /// </summary>
        private Vector3 GetSceneAreaRandomPointDyn(List<Transform> areas)
        {
            int length = areas.Count;
            var index = Random.Range(0, length);
            var area = areas[index];

            Vector3 scale = area.transform.localScale;
            float rangex = Random.Range(-scale.x / 2, scale.x / 2);
            float rangey = Random.Range(-scale.y / 2, scale.y / 2);
            return area.transform.position + new Vector3(rangex, rangey);
        }

        /// <summary>
        /// Unlike the random variant, the offset spans the full scale on each side: scale (4,2)
        /// gives x within ±4 and y within ±2.
        /// </summary>
        private Vector3 GetSceneAreaOrderPoint()
        {
            m_BornIndex++;
            int length = m_AreaBornNodes.Count;
            var area = m_AreaBornNodes[m_BornIndex % length];

            Vector3 scale = area.transform.localScale;
            float x = Random.Range(-scale.x, scale.x);
            float y = Random.Range(-scale.y, scale.y);
            return area.transform.position + new Vector3(x, y);
        }

        /// <summary>
        /// Forces z to 0. The monster is registered with Monsters and the manager before Init.
        /// Returns false when PlayerMgr yields no monster, which leaves the queue entry for the
        /// next tick.
        /// </summary>
        private bool CreateRoundMonsterImp(DYMonsterItem monsterItem, Vector3 poisition)
        {
            DYAIMonster aIMonster = m_WaveMgr.PlayerMgr.CreateMonster(monsterItem);
            if (aIMonster != null)
            {
                Vector3 pos = poisition;
                pos.z = 0;
                aIMonster.transform.position = pos;
                AddMonster(aIMonster, monsterItem);
                aIMonster.Init(this, monsterItem);
                SyncTimeScale(aIMonster);

                aIMonster.SetDelayTime(1014, WaveData.BornDelay);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Children are spawned 0.2 s after death. m_Ended is checked both before scheduling and
        /// inside the callback, so a wave that ends in between spawns nothing. m_MonsterCount is
        /// not raised here, because GetCount already counted the children.
        /// </summary>
        public void AddSplitMonster(DYMonsterItem monsterItem, Vector3 startPos)
        {
            if (m_Ended)
            {
                return;
            }
            m_WaveMgr.GetTimerMgr().AddTimer(0.2f, 1, (float _, bool __) =>
            {
                if (m_Ended)
                {
                    return;
                }
                DYMonsterItem monsterItemSon = Global.gApp.gGameData.MonsterN.Get(monsterItem.deathsplit[1]);
                List<Vector3> poses = DYBattleUtils.GetAvailablePosition(1.2f, startPos, BattleConfig.AvailablePointMask, 8);
                // Candidate positions are the death spot first, then up to 8 nearby points found
                // within 1.2 units.
                poses.Insert(0, startPos);
                int idx = 0;
                int numBorn = monsterItem.deathsplit[0];

                for (int i = 0; i < monsterItem.deathsplit[0]; i++)
                {
                    DYAIMonster aIMonster = m_WaveMgr.PlayerMgr.CreateMonster(monsterItemSon);
                    if (aIMonster != null)
                    {
                        // Steps a third of the list each time. With 9 positions and 2 children,
                        // the indices are 3 and then (3+2)%8=5 after the first removal.
                        idx = (idx + poses.Count / 3) % poses.Count;
                        Vector3 pos = poses[idx];
                        pos.z = 0;
                        aIMonster.transform.position = pos;
                        AddMonster(aIMonster, monsterItemSon);
                        aIMonster.Init(this, monsterItemSon);
                        SyncTimeScale(aIMonster);

                        if (poses.Count >= numBorn)
                        {
                            //临时屏蔽出生点不足问题
                            poses.RemoveAt(idx);
                        }
                        numBorn--;
                    }
                }
            });
        }

        /// <summary>
        /// Every spawned monster is tracked locally and reported to the wave manager.
        /// </summary>
        private void AddMonster(DYAIMonster monster, DYMonsterItem monsterItem)
        {
            Monsters.ZMWave_Add(monster);
            m_WaveMgr.CreateMonster(monster, monsterItem);
        }

        /// <summary>
        /// Monsters not in this wave are ignored, so repeated removals have no effect. Split
        /// children are scheduled before the count is decremented.
        /// </summary>
        public void RemoveMonster(DYAIMonster monster, bool byEndKill)
        {
            if (!Monsters.Contains(monster))
            {
                return;
            }
            m_WaveMgr.MonsterDeadth(monster, byEndKill);
            DYMonsterItem item = monster.MonsterItem;
            if (item.deathsplit.Length == 2)
            {
                Vector3 pos = monster.transform.position;
                AddSplitMonster(item, pos);
            }

            m_MonsterCount--;

            Monsters.ZMWave_Remove(monster);

            // The count reaching zero ends the wave once. If it happens again after the wave has
            // ended, it is only logged.
            if (m_MonsterCount <= 0)
            {
                if (!m_Ended)
                    m_WaveMgr.WaveEnd(this);
                else
                    Debug.LogError("======RemoveMonster Error== " + WaveData.id.ToString());
            }

        }

        private void RemoveTimer()
        {
            if (m_TimeId > 0)
            {
                m_WaveMgr.GetTimerMgr().ZMWave_RemoveTimer(m_TimeId);
                m_TimeId = -100;
            }
        }

        /// <summary>
        /// Only wave-end-triggered waves listen here. The time and message paths are armed in
        /// TryStartWave.
        /// </summary>
        private void RegisterListeners()
        {
            if (m_TriggerType == TriggerType.TriggerByWaveEnd)
            {
                Global.gApp.gMsgDispatcher.AddListener<int, int>(MsgIds.WaveEnded, WaveEnded);
            }
        }

        /// <summary>
        /// Removes both listeners whatever the trigger type, so it can be called at any stage.
        /// </summary>
        private void UnRegisterListeners()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<int, int>(MsgIds.WaveEnded, WaveEnded);
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.ShockWaveTrigger, TryTriggerWave);
        }

        public void SetGuid(int guid)
        {
            m_Guid = guid;
        }

        /// <summary>
        /// Replaces the constructor's value, using the given standardAtk, and then scales it by the
        /// pass coefficient.
        /// </summary>
        public void CalcHpParamAddition(double hpParam, int standardAtk)
        {
            m_HpParam = Global.gApp.CurBattleScene.PassInfo.GetHParam(WaveData, standardAtk);
            m_HpParam *= hpParam; // pass表中添加的怪物属性系数
        }

        public double GetHpParam()
        {
            return m_HpParam;
        }

        public float GetSpeedParam()
        {
            return Global.gApp.CurBattleScene.PassInfo.PassItem.speedParam;
        }

        public int GetGuid()
        {
            return m_Guid;
        }

        /// <summary>
        /// Monsters are updated before the clock advances. The strict &gt; means that reaching
        /// exactly m_EndTime does not yet stop spawning.
        /// </summary>
        public void DUpdate(float dt)
        {
            Monsters.DUpdate(dt);
            m_CurTime += dt;
            if(m_CurTime > m_EndTime)
            {
                m_TimeOver = true;
            }
        }

        /// <summary>
        /// Resets the remaining count to the monsters currently alive, so queued but unspawned
        /// entries no longer hold the wave open. It then stops spawning and all triggers.
        /// </summary>
        public void StopCreateAI()
        {
            m_MonsterCount = Monsters.RCount;
            RemoveTimer();
            UnRegisterListeners();
        }

        /// <summary>
        /// Setting m_Ended also cancels pending split spawns from AddSplitMonster.
        /// </summary>
        public void WaveEnd()
        {
            m_Ended = true;
            RemoveTimer();
            UnRegisterListeners();
        }

        public void DDestroy()
        {
            Monsters.DDestroy();
        }
    }

    /// <summary>
    /// SetLockTsf must be called before the first Update, because Update reads m_LockTsf every
    /// frame.
    /// </summary>
    public class DYLockPos : MonoBehaviour
    {
        private Transform m_LockTsf;

        public void SetLockTsf(Transform lockTsf)
        {
            m_LockTsf = lockTsf;
        }

        private void Update()
        {
            this.transform.position = m_LockTsf.position;
        }
    }
}
