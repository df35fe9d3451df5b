/*
 * Owns all of one hero's pets, keyed by robot id, and the transforms they follow. Three lock roots
 * sit under the hero's UnScaleNode: one spins steadily, one eases toward the hero's facing and one
 * is held at zero world rotation. Each pet gets its own lock under the root for its follow mode,
 * and locks that are not SyncHeroDirection are spread evenly on a circle whenever one is added or
 * removed. The manager also listens for hero and pet buff events to rescale pets and set cooldown
 * limits, and passes each frame on to every pet.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYPetMgr : IDYDestroy, IDYUpdate
    {
        private Transform m_RootRotateTsf;
        private Transform m_SyncDirectionTsf;
        private Transform m_FollowTsf;
        private readonly HeroPlayer m_HeroPlayer;
        /// <summary>
        /// Pets by robot id; AddRobot refuses a second pet with the same id.
        /// </summary>
        private readonly DYSafeMapD<int, DYBasePet> m_AllPet = new DYSafeMapD<int, DYBasePet>();
        private float m_RotateSpeed = 60;

        /// <summary>
        /// Locks in the circular layout, keyed by robot id. SyncHeroDirection locks are left out
        /// and stay at their root's origin.
        /// </summary>
        private readonly Dictionary<int, Transform> m_CommonLockGo = new Dictionary<int, Transform>(8);
        /// <summary>
        /// Cleared by SetPetMgrEnable(false), which stops DUpdate for the lock roots and all pets.
        /// </summary>
        private bool m_IsEnable = true;

        public DYPetMgr(HeroPlayer heroPlayer)
        {
            m_HeroPlayer = heroPlayer;

            m_CommonLockGo.Clear();

            InitLockRoot();
            Global.gApp.gMsgDispatcher.RegEvent<DYBaseBuff>(MsgIds.AddHeroBuff, AddHeroBuff);
            Global.gApp.gMsgDispatcher.RegEvent<DYBasePet, DYPetBaseBuff>(MsgIds.AddPetBuff, OnPetAddBuff);
        }

        private void InitLockRoot()
        {
            m_RootRotateTsf = new GameObject("RotateLock").transform;
            m_RootRotateTsf.SetParent(m_HeroPlayer.UnScaleNode, false);
            m_SyncDirectionTsf = new GameObject("SyncDirectionLock").transform;
            m_SyncDirectionTsf.SetParent(m_HeroPlayer.UnScaleNode, false);
            m_FollowTsf = new GameObject("FollowLock").transform;
            m_FollowTsf.SetParent(m_HeroPlayer.UnScaleNode, false);
        }

        public void InitPetList(List<RobotInfo> robotInfos)
        {
            foreach (var robotInfo in robotInfos)
            {
                AddRobot(robotInfo);
            }
        }


        private void AddPetToLock(DYBasePet basePet)
        {
            var followLock = GetFollowLock(basePet.RobotInfo);
            switch (basePet.RobotInfo.GetFollowMode())
            {
                case PetFollowingMode.AroundHero:
                    followLock.SetParent(m_RootRotateTsf, false);
                    break;
                case PetFollowingMode.SyncHeroDirection:
                    followLock.SetParent(m_SyncDirectionTsf, false);
                    break;
                case PetFollowingMode.FollowHeroOnly:
                    followLock.SetParent(m_FollowTsf, false);
                    break;
            }

            basePet.InitFollowLock(followLock);
            basePet.SetFollow(true);
        }

        private Transform GetFollowLock(RobotInfo robotInfo)
        {
            int petName = robotInfo.GetRobotId();
            var petMode = robotInfo.GetFollowMode();
            var rotateLockTsf = new GameObject(petName.ToString()).transform;
            // The lock is created and returned even if the id is already registered, but in that
            // case it is not added to the layout.
            if (petMode != PetFollowingMode.SyncHeroDirection)
            {
                if (!m_CommonLockGo.ContainsKey(petName))
                {
                    m_CommonLockGo.Add(petName, rotateLockTsf);
                }

                AroundDistribution();
            }
            return rotateLockTsf;
        }

        private void AroundDistribution()
        {
            if (m_CommonLockGo.Count == 0)
            {
                return;
            }

            // Example: with 3 locks the step is 2π/3, so they sit at 0°, 120° and 240° at each
            // pet's configured followRadius. The extra 90° turns each lock's up axis toward the
            // centre. Slots follow the dictionary's enumeration order.
            var avgRadianStep = Mathf.PI * 2 / m_CommonLockGo.Count;
            int index = 0;
            foreach (KeyValuePair<int, Transform> commonLock in m_CommonLockGo)
            {
                var petItem = Global.gApp.gGameData.PetDataN.Get(commonLock.Key);
                var tsf = commonLock.Value;
                var petRadian = avgRadianStep * index;
                tsf.localPosition = new Vector3(petItem.followRadius * Mathf.Cos(petRadian),
                    petItem.followRadius * Mathf.Sin(petRadian), 0);
                tsf.localEulerAngles = new Vector3(0, 0, petRadian * Mathf.Rad2Deg + 90);
                ++index;
            }
        }

        private void AddHeroBuff(DYBaseBuff dYBaseBuff)
        {
            if (dYBaseBuff.BuffItem.type == DYBuffType.PetScaleInc)
            {
                UpdatePetScale();
            }
        }

        private void OnPetAddBuff(DYBasePet pet, DYPetBaseBuff petBuff)
        {
            // For this buff type, the first buff parameter becomes the cooldown limit for the
            // pet's non-fire skills.
            if (petBuff.BuffItem.type==20012)
            {
                pet.SetCDLimit(petBuff.GetParam()[0]);
            }
        }

        /// <summary>
        /// Steps run in order. InitPet sets Tsf, which scaling and lock placement use. OnPetAddEnd
        /// runs after the lock is assigned, since subclasses touch LockTsf. The pet is stored last.
        /// A duplicate id only logs an error.
        /// </summary>
        private void AddRobot(RobotInfo robotInfo)
        {
            if (!m_AllPet.ZMWave_ContainsKey(robotInfo.GetRobotId()))
            {
                var robotObj = Global.gApp.gResMgr
                    .InstantiateObj(robotInfo.GetModelPath())
                    .GetComponent<DYBasePet>();
                robotObj.InitPet(m_HeroPlayer, robotInfo);
                robotObj.Tsf.localScale = GetPetLocalScale();
                AddPetToLock(robotObj);
                OnRobotAdd(robotObj);
                robotObj.OnPetAddEnd();
                m_AllPet.Add(robotInfo.GetRobotId(), robotObj);
            }
            else
            {
                Debug.LogError("multy add Pet" + robotInfo.GetRobotId());
            }
        }

        private void OnRobotAdd(DYBasePet basePet)
        {
            var citiaoMgr = Global.gApp.CurBattleScene.CiTiaoMgr;
            var maskGroup = Global.gApp.gSystemMgr.gRobotMgr.GetMaskCiTiaoGroup();
            foreach (var skillInfo in basePet.RobotInfo.GetActiveSkills())
            {
                // Mask groups already in the robot manager's mask set are not added again to the
                // battle's CiTiao manager.
                if (skillInfo.IsMaskCiTiaoGroup() && maskGroup.Contains(skillInfo.GetMaskCiTiaoGroupId()) == false)
                {
                    citiaoMgr.AddMaskCiTiaoGroup(skillInfo.GetMaskCiTiaoGroupId());
                }
            }

            foreach (var ciTiaoId in basePet.RobotInfo.GetCiTiaoList())
            {
                citiaoMgr.AddPetCiTiao(ciTiaoId, basePet);
            }
        }

        public void AddPet(int petId)
        {
            var robotItem = new RobotInfo(Global.gApp.gGameData.PetDataN.Get(petId));
            AddRobot(robotItem);
        }

        public void UpdatePetScale()
        {
            var scale = GetPetLocalScale();
            m_AllPet.Foreach((basePet) => { basePet.transform.localScale = scale; });
        }

        public void SetTimeScale(float timeScale)
        {
            m_AllPet.Foreach((basePet) => { basePet.SetTimeScale(timeScale); });
        }

        /// <summary>
        /// Example: a PetScaleInc buff value of 0.2 gives a scale of 1.2 on every axis.
        /// </summary>
        private Vector3 GetPetLocalScale()
        {
            var scaleVal = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.PetScaleInc);
            return Vector3.one * (1 + scaleVal);
        }

        /// <summary>
        /// Destroys the pet and drops it from the map. If its lock was in the circular layout, the
        /// remaining locks are spread again.
        /// </summary>
        public void RemovePet(DYBasePet basePet)
        {
            basePet.DDestroy();
            m_AllPet.ZMWave_Remove(basePet.RobotInfo.GetRobotId());
            if (m_CommonLockGo.Remove(basePet.RobotInfo.GetRobotId()))
            {
                AroundDistribution();
            }
        }

        public DYBasePet GetPet(int petId)
        {
            m_AllPet.TryGetValue(petId, out var petObj);
            return petObj;
        }


        public void DUpdate(float dt)
        {
            if (!m_IsEnable)
            {
                return;
            }

            // RotateLock turns 60 degrees per second, and SyncDirectionLock eases toward the
            // hero's RotateNode angle at turn rate 50. FollowLock's world rotation is reset each
            // frame, so its children keep a fixed orientation while the hero turns.
            m_RootRotateTsf.Rotate(Vector3.forward, m_RotateSpeed * dt, Space.Self);
            var zAngle = DYMath.CalcAngle(m_HeroPlayer.RotateNode.eulerAngles.z,
                m_SyncDirectionTsf.eulerAngles.z, 50, dt);
            m_SyncDirectionTsf.eulerAngles = new Vector3(0, 0, zAngle);


            m_FollowTsf.eulerAngles = Vector3.zero;

            m_AllPet.DUpdate(dt);
        }

        /// <summary>
        /// Disabling only stops updates and does not deactivate pets. Enabling activates each pet
        /// and snaps it to its lock point.
        /// </summary>
        public void SetPetMgrEnable(bool enable)
        {
            m_IsEnable = enable;
            if (enable)
            {
                m_AllPet.Foreach((pet) =>
                {
                    pet.gameObject.SetActive(enable);
                    pet.SetToLockPoint();
                });
            }
        }

        /// <summary>
        /// Calls RegEvent with false for the two handlers the constructor registered, then destroys
        /// every pet through the map.
        /// </summary>
        public void DDestroy()
        {
            Global.gApp.gMsgDispatcher.RegEvent<DYBaseBuff>(MsgIds.AddHeroBuff, AddHeroBuff, false);
            Global.gApp.gMsgDispatcher.RegEvent<DYBasePet, DYPetBaseBuff>(MsgIds.AddPetBuff, OnPetAddBuff, false);

            m_AllPet.DDestroy();
        }
    }
}
