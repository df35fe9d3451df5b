/*
 * Base for each game scene. Init registers the scene as the app's current one, creates a fresh
 * timer manager, and resets the static time scale, the pause count and the shared camera rig
 * nodes. Subclasses then call InitCamera to mount their camera prefab into the persistent rig, and
 * may add a car camera with InitShockCarCamera. Update ticks the timers with the dt it is handed,
 * so Init must run first or TimerMgr is null. OnDestroy restores TimeScale and destroys both
 * mounted cameras.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class BaseScene
    {
        //计时器管理者
        public DYTimerMgr TimerMgr { get; private set; }
        //主摄像机
        protected Camera m_MainCameraCmpt;
        protected GameObject m_MainCamera;
        protected GameObject m_ShockCamera;

        protected int m_PauseRef;

        protected Vector3 m_MainCameraInitPos;
        protected float m_CameraTargetPosZ;

        /// <summary>
        /// Static, so a value set in one scene stays in effect until the next Init or OnDestroy
        /// resets it to 1.
        /// </summary>
        public static float TimeScale = 1;

        public Camera MainCameraCmpt
        {
            get { return m_MainCameraCmpt; }
        }

        /// <summary>
        /// Scaled frame time: a deltaTime of 0.02 with TimeScale 0.5 gives 0.01.
        /// </summary>
        public static float GetDtTime()
        {
            return Time.deltaTime * TimeScale;
        }

        public virtual void Init()
        {
            Global.gApp.CurScene = this;
            TimerMgr = new DYTimerMgr();
            TimeScale = 1;
            m_PauseRef = 0;
            ResetCameraNodePos();
        }
        public void ResetCameraNodePos()
        {
            if (Global.gApp.gCamAnimNode != null)
            {
                Global.gApp.gCamAnimNode.localPosition = Vector3.zero;
                Global.gApp.gCamAnimNode.localEulerAngles = Vector3.zero;
            }

            if (Global.gApp.gCamCompt != null)
            {
                Global.gApp.gCamCompt.transform.localPosition = Vector3.zero;
                Global.gApp.gCamCompt.transform.localEulerAngles = Vector3.zero;
            }

            if (Global.gApp.gShakeCompt != null)
            {
                Global.gApp.gShakeCompt.transform.localPosition = Vector3.zero;
                Global.gApp.gShakeCompt.transform.localEulerAngles = Vector3.zero;
            }
        }
        protected void InitCamera(string path)
        {
            m_MainCamera = Global.gApp.gResMgr.InstantiateObj(path);
            m_MainCameraCmpt = m_MainCamera.GetComponent<Camera>();
            // GetComponentsInChildren includes the root object, so the main camera itself is
            // adapted along with any child cameras.
            Camera[] cameras = m_MainCamera.gameObject.GetComponentsInChildren<Camera>();
            foreach (var camera in cameras)
            {
                // A foreach iteration variable can't be passed by ref, hence the local copy.
                var tempCamera = camera;
                Global.gApp.gGameAdapter.AdaptCamera(ref tempCamera);
            }
            Transform shakeCameraNode = Global.gApp.gKeepNode.transform.Find("CameraNode/ShakeNode/CameraCtrlNode/AnimNode");
            // With worldPositionStays false, the prefab's local offset is kept under AnimNode and
            // then recorded as the initial position and Z target.
            m_MainCamera.transform.SetParent(shakeCameraNode, false);
            m_MainCameraInitPos = m_MainCamera.transform.localPosition;
            m_CameraTargetPosZ = m_MainCameraInitPos.z;
        }

        public GameObject InitShockCarCamera()
        {
            string path = "PrefabsN/CarCamera";
            GameObject carCamera = Global.gApp.gResMgr.InstantiateObj(path);
            // This is one level above AnimNode, so the car camera sits outside the animated node
            // that holds the main camera.
            Transform shockANode = Global.gApp.gKeepNode.transform.Find("CameraNode/ShakeNode/CameraCtrlNode");
            carCamera.transform.SetParent(shockANode, false);
            m_ShockCamera = carCamera;
            return carCamera;
        }

        public virtual void Update(float dt)
        {
            TimerMgr.DUpdate(dt);
        }

        public virtual void OnDestroy()
        {
            TimeScale = 1;
            GameObject.Destroy(m_MainCamera);
            GameObject.Destroy(m_ShockCamera);
        }
    }
}
