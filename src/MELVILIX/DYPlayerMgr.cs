/*
 * Owns the hero and its companions for one battle. CreateAtkSoldier builds the hero with its
 * bullet emitter, hero data, pet manager and input handler, and points the camera at it. It must
 * therefore run before DUpdate, ZMWave_SetTimeScale or InitDarkController use those members. Init
 * fetches one lock-on marker effect, which follows TeamLockEnermy each tick. Monsters are taken
 * from and returned to a DYAICacheMgr. DestroyPlayers detaches the camera and tears everything
 * down.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYPlayerMgr : IDYUpdate
    {
        private DYAICacheMgr m_AICacheMgr;
        private DYEffectNode m_LockEffect;

        public HeroPlayer HeroPlayer { get; private set; }
        public HeroPlayer ShadowPlayer { get; set; }
        public DYPetMgr PetMgr { get; private set; }
        public DYHeroData HeroData { get; private set; }
        public DYHeroBulletEmitter BulletEmitter { get; private set; }
        public DYInputHandler HeroControl { get; private set; }
        public SceneDarkController DarkModeController { get; private set; }
        public DUAISearchUtils AISearchUtils { get; private set; }
        /// <summary>
        /// Target chosen by SearchNeareastAI; when it is null the marker is parked off-screen.
        /// </summary>
        public DYLockObj TeamLockEnermy { get; private set; }


        protected DYSafeListD<HeroPlayer> m_Players = new DYSafeListD<HeroPlayer>();

        /// <summary>
        /// Both counters pre-increment, so the first hero gets 2 and the first monster 10001.
        /// </summary>
        private int HeroGuid = 1;
        private int MonsterGuid = 10000;
        private float m_TimeScale = 1f;

        /// <summary>
        /// A live target is re-searched at most every 0.3 s; without a live target, every call
        /// searches.
        /// </summary>
        private float m_ClearTargetTime = 0.3f;
        private float m_CurClearTargetTime = 0.3f;

        public DYPlayerMgr()
        {
            AISearchUtils = new DUAISearchUtils(this);
            m_AICacheMgr = new DYAICacheMgr();
        }

        public void Init()
        {
            m_LockEffect = Global.gApp.CurBattleScene.EffectCacheMgr
                .GetFreeEffectNode(DYEffectIds.LockEnemy);
            m_LockEffect.transform.SetParent(Global.gApp.gBulletNode.transform);
            m_LockEffect.transform.position = new Vector3(1000, 1000, 0);
        }

        public void DUpdate(float dt)
        {
            m_AICacheMgr.DUpdate(dt);
            m_Players.DUpdate(dt);
            LockEffect();
            UpdateGlobalHeroInfo(dt);
        }

        private void UpdateGlobalHeroInfo(float dt)
        {
            if (HeroPlayer != null)
            {
                if ((DarkModeController != null))
                {
                    DarkModeController.DUpdate(dt);
                }

                // Pets, input and bullet emission tick only while the hero is active, while the
                // dark-mode controller ticks regardless.
                if (HeroPlayer.IsActive())
                {
                    PetMgr.DUpdate(dt);
                    HeroControl.DUpdate(dt);
                    BulletEmitter.DUpdate(dt);
                }
            }
        }

        private void LockEffect()
        {
            if (TeamLockEnermy != null)
            {
                m_LockEffect.transform.position =
                    TeamLockEnermy.gameObject.transform.position;
            }
            else
            {
                m_LockEffect.transform.position = new Vector3(1000, 1000, 0);
            }
        }

        public void SearchNeareastAI(float raduis, float dt)
        {
            // The timer starts at 0.3, so the first call with a live target searches at once and
            // resets to 0. After that, with 0.2 s ticks, every second call searches.
            if (TeamLockEnermy != null && TeamLockEnermy.Live)
            {
                m_CurClearTargetTime += dt;
                if (m_CurClearTargetTime >= m_ClearTargetTime)
                {
                    m_CurClearTargetTime = 0.0f;
                }
                else
                {
                    return;
                }
            }

            var rayCenter = HeroPlayer.transform.position;
            // The old target is cleared before the search, so a search that finds nothing leaves
            // no lock.
            ClearLockGo();
            var lockObj = AISearchUtils.FindInCameraNearestObj(raduis, rayCenter, BattleConfig.BlockEnemyMask);
            SetLockGo(lockObj);
        }

        private void ClearLockGo()
        {
            TeamLockEnermy = null;
        }

        private void SetLockGo(DYLockObj lockObj)
        {
            TeamLockEnermy = lockObj;
            if (TeamLockEnermy != null && m_LockEffect != null)
            {
                // The marker takes the target's scale; when no target is found, the previous scale
                // stays.
                m_LockEffect.transform.localScale = Vector3.one * lockObj.GetScale();
            }
        }

        public void ZMWave_SetTimeScale(float timeScale)
        {
            m_TimeScale = timeScale;
            m_Players.Foreach(lHPlayer => { lHPlayer.ZMWave_SetTimeScale(m_TimeScale); });
            // PetMgr is only created by CreateAtkSoldier, so this needs that call first.
            PetMgr.SetTimeScale(timeScale);
        }

        public int GetHeroGuid()
        {
            HeroGuid++;
            return HeroGuid;
        }

        public int GetMonsterGuid()
        {
            MonsterGuid++;
            return MonsterGuid;
        }

        public HeroPlayer CreateSoldier(DYHeroItem heroItem)
        {
            return CreateSoldierByPath(heroItem.path);
        }

        public HeroPlayer CreateSoldierByPath(string path)
        {
            return Global.gApp.gResMgr.InstantiateObj(path, Global.gApp.gRoleNode.transform)
                .GetComponent<HeroPlayer>();
        }

        public HeroPlayer CreateAtkSoldier(int heroId, GameObject mapGo)
        {
            var heroItem = Global.gApp.gGameData.HeroDataN.Get(heroId);
            var player = CreateSoldier(heroItem);

            HeroPlayer = player;
            player.SetGuid(GetHeroGuid());

            BulletEmitter = new DYHeroBulletEmitter(player);
            HeroData = new DYHeroData();

            player.Init(heroItem);
            m_Players.ZMWave_Add(player);


            player.transform.position = GetPlayerBornPos(mapGo);

            HeroData.InitPlayerData(player);
            PetMgr = new DYPetMgr(player);

            HeroControl = new DYInputHandler();
            HeroControl.Init(player);
            Global.gApp.gCamCompt.enabled = true;
            Global.gApp.gCamCompt.SetTarget(player.gameObject.transform);

            return player;
        }

        public void InitDarkController(DYPassInfoChallenge passInfo)
        {
            // Night mode is started only for a positive view range; otherwise the controller is
            // added but not started.
            DarkModeController = HeroPlayer.TryAddComponent<SceneDarkController>();
            var viewRange = passInfo.GetViewRange();
            if (viewRange > 0)
            {
                DarkModeController.StartNightMode(viewRange);
            }
        }

        public DYAIMonster CreateMonster(DYMonsterItem monsterItem)
        {
            var aiMonster = m_AICacheMgr.GetEnemy(monsterItem);
            aiMonster.SetGuid(GetMonsterGuid());
            return aiMonster;
        }

        public virtual Vector3 GetPlayerBornPos(GameObject mapGo)
        {
            var bornPosGo = mapGo.transform.Find("BornPos");
            if (bornPosGo)
            {
                var count = bornPosGo.childCount;
                if (count == 0)
                {
                    return new Vector3(bornPosGo.position.x,
                        bornPosGo.position.y, 0);
                }

                // The int overload of Range excludes the maximum, so indices run from 0 to count,
                // and count itself picks BornPos. Example: with 3 children, each child and BornPos
                // each have a 1 in 4 chance.
                var randomIndex = UnityEngine.Random.Range(0, count + 1);
                if (randomIndex < count)
                {
                    var randomPosGo = bornPosGo.GetChild(randomIndex);
                    return new Vector3(randomPosGo.position.x,
                        randomPosGo.position.y, 0);
                }
                else
                {
                    return new Vector3(bornPosGo.position.x,
                        bornPosGo.position.y, 0);
                }
            }

            // Without a BornPos child, the hero spawns at the origin.
            return Vector3.zero;
        }

        public void WaitRecycle(DYAIMonster monster)
        {
            m_AICacheMgr.ZMWave_WaitRecycle(monster);
        }

        public void Recycle(DYMonsterItem monsterItem, DYAIMonster monster)
        {
            m_AICacheMgr.ZMWave_Recycle(monsterItem, monster);
        }

        public void DestroyPlayers()
        {
            Global.gApp.gCamCompt.enabled = false;
            Global.gApp.gCamCompt.SetTarget(null);
            // PetMgr and the dark controller are touched only if a hero was created.
            if (HeroPlayer != null)
            {
                if ((DarkModeController != null))
                {
                    DarkModeController.EndNightMode();
                }

                PetMgr.DDestroy();
            }

            m_Players.DDestroy();
            m_Players.ZMWave_Clear();
            m_AICacheMgr.ZMWave_Destroy();
        }
    }
}
