/*
 * Sets up one vehicle-section room from its prefab's named child nodes. Init finds the optional
 * entrance, near-end and exit markers with their walls, plus the wave triggers and traps, and
 * wires their listeners. It registers the entrance, near end, exit and traps with the element
 * manager, keeping the ids so Destory can remove them. At load the entrance is open and the exit
 * walled. Entering closes the entrance wall, reaching the near end closes its wall and stops the
 * camera following, and the exit hands control back to the room. Wave triggers turn off and
 * broadcast their tag.
 */
using System.Collections.Generic;
using UnityEngine;


namespace MELVILIX.ShockPlay
{
    public class DYShockMapData : MonoBehaviour
    {
        /// <summary>
        /// Ids returned by the element manager, used by Destory to remove the same elements.
        /// </summary>
        List<int> m_ElementIDs = new List<int>();

        DYElementMgr m_ElementMgr;
        DYShockMapMgr m_MapMgr;

        GameObject m_EntranceWall;
        GameObject m_NearEndWall;
        GameObject m_ExitWall;
        
        DYShockEntrance m_Entrance;
        DYShockNearEnd m_NearEnd;
        DYShockExit m_Exit;
        List<DYShockWaveTrigger> m_WaveTriggers;

        DYShockRoom m_Room;


        public void Init(DYShockRoom room)
        {
            m_ElementMgr = Global.gApp.CurBattleScene.ElementMgr;
            m_MapMgr = Global.gApp.CurBattleScene.ShockMapMgr;
            m_Room = room;

            InitEntrance();
            InitNearEnd();
            InitExit();
            InitWaveTrigger();
            InitTrap();

            OnLoaded();
        }

        private void InitEntrance()
        {
            var wallTran = transform.Find("EntranceWall");
            var entrance = transform.Find("Entrance");

            // Both the wall and the marker must exist; otherwise these fields stay null and every
            // later use of them is skipped by null checks.
            if (wallTran == null || entrance == null)
            {
                return;
            }

            m_EntranceWall = wallTran.gameObject;
            m_Entrance = entrance.GetComponent<DYShockEntrance>();

            m_Entrance.Init();
            m_Entrance.AddListener(OnEnterRoom);
            DelegateElement(m_Entrance);
        }

        private void InitNearEnd()
        {
            var wallTran = transform.Find("NearEndWall");
            var nearEndTran = transform.Find("NearEnd");

            if (wallTran == null || nearEndTran == null)
            {
                return;
            }

            m_NearEndWall = wallTran.gameObject;
            m_NearEnd = nearEndTran.GetComponent<DYShockNearEnd>();

            m_NearEnd.Init();
            m_NearEnd.AddListener(OnNearEnd);
            DelegateElement(m_NearEnd);
        }

        private void InitExit()
        {
            var wallTran = transform.Find("ExitWall");
            var exit = transform.Find("Exit");

            if (wallTran == null || exit == null)
            {
                return;
            }

            m_ExitWall = wallTran.gameObject;
            m_Exit = exit.GetComponent<DYShockExit>();

            m_Exit.Init();
            m_Exit.SetMapData(this);
            // 设置监听器, 给出口, 出口检测时候, 执行监听操作"退出房间"
            m_Exit.AddListener(OnExitRoom);
            DelegateElement(m_Exit);
        }

        private void InitWaveTrigger()
        {
            m_WaveTriggers = new List<DYShockWaveTrigger>();
            var parent = transform.Find("WaveTrigger");
            if (parent == null)
            {
                return;
            }

            // Each child under WaveTrigger must carry a DYShockWaveTrigger. Unlike the other
            // markers, triggers are not registered with the element manager.
            for (int i = 0; i < parent.childCount; i++)
            {
                var trigger = parent.GetChild(i).GetComponent<DYShockWaveTrigger>();
                trigger.Init();
                trigger.AddListener(OnTriggerWave);
                m_WaveTriggers.Add(trigger);
            }
        }

        private void InitTrap()
        {
            var parent = transform.Find("Traps");
            if (parent == null)
            {
                return;
            }

            // Each child of Traps goes through InitTrapImp, which logs an error for a child
            // without a trap script.
            for (int i = 0; i < parent.childCount; i++)
            {
                var trap = parent.GetChild(i);
                InitTrapImp(trap);
            }
        }

        /// <summary>
        /// Initial state: the entrance and near-end triggers are live with their walls open, and
        /// the exit is live behind its wall.
        /// </summary>
        private void OnLoaded()
        {
            if (m_Entrance != null) m_Entrance.SetActive(true);
            if (m_EntranceWall != null) m_EntranceWall.SetActive(false);
            if (m_Exit != null) m_Exit.SetActive(true);
            if (m_ExitWall != null) m_ExitWall.SetActive(true);
            if (m_NearEnd != null) m_NearEnd.SetActive(true);
            if (m_NearEndWall != null) m_NearEndWall.SetActive(false);
        }

        private void OnEnterRoom()
        {
            // Disables the entrance trigger and raises its wall so the room is entered only once
            // and cannot be left that way.
            if (m_Entrance != null) m_Entrance.SetActive(false);
            if (m_EntranceWall != null) m_EntranceWall.SetActive(true);

            m_Room.OnEnterRoom();
        }

        private void OnNearEnd()
        {
            if (m_NearEnd != null) m_NearEnd.SetActive(false);
            if (m_NearEndWall != null) m_NearEndWall.SetActive(true);
            // Stops the camera following and centres it at x = 0 while keeping its y and z.
            m_MapMgr.SetCameraTarget(null);

            var camerPos = Global.gApp.gCamCompt.transform.position;
            camerPos.x = 0;
            Global.gApp.gCamCompt.transform.position = camerPos;
        }

        private void OnExitRoom()
        {
            m_Room.OnExitRoom();
        }

        private void OnTriggerWave(DYShockWaveTrigger waveTrigger)
        {
            // The trigger is disabled before the broadcast, so each wave trigger fires only once.
            waveTrigger.SetActive(false);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShockWaveTrigger, waveTrigger.GetTriggerTag());
        }

        public void SetFirstRoom()
        {
            // The first room is entered directly, without the hero passing the entrance trigger.
            OnEnterRoom();
        }

        public void InitTrapImp(Transform trap)
        {
            if (trap.TryGetComponent(out DYShockTrap trapScript))
            {
                trapScript.Init();
                DelegateElement(trapScript);
            }
            else
            {
                Global.LogError($"not found script in the trap({trap.name})");
            }
        }

        private void DelegateElement(DYElementObj obj)
        {
            int elementID = m_ElementMgr.AddElement(obj);
            m_ElementIDs.Add(elementID);
        }

        /// <summary>
        /// Falls back to Vector2.zero when the room has no BornPoint child.
        /// </summary>
        public Vector2 GetBornPoint()
        {
            var bornPoint = transform.Find("BornPoint");
            if (bornPoint != null)
            {
                return bornPoint.position;
            }

            return Vector2.zero;
        }

        public List<Transform> GetMonsterBornAreas()
        {
            // Returns every child of MBornPoints, or an empty list when that node is missing.
            List<Transform> areas = new List<Transform>();
            var bossPoint = transform.Find("MBornPoints");
            if (bossPoint != null)
            {
                for (int i = 0; i < bossPoint.childCount; i++)
                {
                    areas.Add(bossPoint.GetChild(i));
                }
            }

            return areas;
        }


        /// <summary>
        /// Uses the ParkPoint child when there is one; otherwise an entrance at (2, 100) gives (7,
        /// 110), and with no entrance the result is Vector2.zero.
        /// </summary>
        public Vector2 GetParkPoint()
        {
            var bossPoint = transform.Find("ParkPoint");
            if (bossPoint != null)
            {
                return bossPoint.position;
            }

            // 如果没有配置停车点, 就用模拟的点, 这个点就是入口后面5米, x轴高10米
            if (m_Entrance == null)
            {
                return Vector2.zero;
            }
            return m_Entrance.GetPos() + new Vector3(5, 10, 0);
        }

        public GameObject GetExitWall()
        {
            return m_ExitWall;
        }

        public DYShockRoom GetShockRoom()
        {
            return m_Room;
        }

        /// <summary>
        /// Removes the registered elements by id, then destroys the room object.
        /// </summary>
        public void Destory()
        {
            m_ElementMgr.DestoryElements(m_ElementIDs);
            Destroy(gameObject);
        }
    }
}
