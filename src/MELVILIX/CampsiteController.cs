/*
 * Shows and hides a campsite scene made of building objects, a camera-and-light rig, a UI node and
 * a separate root for effects. Start creates the effect root, adapts the cameras and hides
 * everything. ShowCampsite activates the children, takes the campsite manager and turns on the
 * building objects that match each saved building's tag and level. UpdateBuildState and
 * ShowNewBuildEffect read that manager, so ShowCampsite must run first.
 */
using System.Collections.Generic;
using MELVILIX.DataMgr;
using UnityEngine;

namespace MELVILIX
{
    public class CampsiteController : MonoBehaviour
    {
        /// <summary>
        /// Building objects are found by GameObject name, and every lookup takes the first entry
        /// whose name matches.
        /// </summary>
        public List<GameObject> AllBuilds;

        public GameObject CameraAndLight;
        public GameObject UINode;

        public GameObject EffectNode;
        public GameObject BnsNode;
        
        DYCampsiteMgr m_CampsiteMgr;
        
        private void Start()
        {
            // A new GameObject is created at the scene root rather than under this transform, so
            // the child loops in ShowCampsite and HideCampsite never toggle it.
            EffectNode = new GameObject("EffectNode");
            
            Camera[] cameras = CameraAndLight?.GetComponentsInChildren<Camera>();
            if (cameras != null)
            {
                for (int i = 0; i < cameras.Length; i++)
                {
                    Camera camera = cameras[i];
                    Global.gApp.gGameAdapter.AdaptCamera(ref camera);
                }    
            }
            // HideAllBuilds does not use the manager, which is still unset here.
            HideCampsite();
        }

        public void ShowCampsite()
        {
            RemoveAllEffectNode();
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            CameraAndLight?.gameObject?.SetActive(true);
            
            // Must be assigned before UpdateBuildState, which dereferences it.
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            HideAllBuilds();
            UpdateBuildState();

            Global.gApp.gLightCompt?.gameObject?.SetActive(false);
        }

        public void HideCampsite()
        {
            HideAllBuilds();
            CameraAndLight?.gameObject?.SetActive(false);
            Global.gApp.gLightCompt?.gameObject?.SetActive(true);
            
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        public void UpdateBuildState()
        {
            HideAllBuilds();
            List<DYCampsiteBuilding> buildings = m_CampsiteMgr.GetLocalData().CampsiteBuildings;
            foreach (DYCampsiteBuilding build in buildings)
            {
                // A building whose tag and level have no config item shows nothing.
                DYCampsiteBuildingCfgItem curCfg = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(build.Tag, build.Lv);
                if (curCfg != null)
                {
                    // Empty names are skipped, so a config can name only a base object or only an
                    // upgrade object.
                    if (curCfg.buildName != string.Empty)
                    {
                        ShowBuildByName(curCfg.buildName, true);
                    }   
                    
                    if (curCfg.buildUpName != string.Empty)
                    {
                        // The upgrade object shows only in the Building state with a positive
                        // buildTimes; a Building-state entry with buildTimes 0, or any other
                        // state, sets it inactive.
                        ShowBuildByName(curCfg.buildUpName, build.State == CampsiteBuildingState.Building && curCfg.buildTimes > 0);
                    }
                }
            }
        }

        public void ShowNewBuildEffect(DYCampsiteBuilding buildingDto)
        {
            if (buildingDto == null)
            {
                return;
            }
            DYCampsiteBuildingCfgItem curCfg = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(buildingDto.Tag, buildingDto.Lv);
            if (curCfg == null)
            {
                return;
            }
            
            // The effect is anchored on the base building object; if that name is not in AllBuilds
            // no effect is spawned.
            GameObject go = GetBuildObject(curCfg.buildName);
            if (go == null)
            {
                return;
            }

            Transform centrePoint = go.transform.Find("CentrePoint");

            GameObject effect = null;
            // The main home gets its own prefab and every other tag shares the second; both are
            // parented to EffectNode so RemoveAllEffectNode can clear them.
            if (buildingDto.Tag == (int)CampsiteBuildingTag.MainHome)
            {
                effect = UiTools.GetEffectNoUi("PrefabsN/Effect/UI/yingdi_shengji1", EffectNode.transform);
            }
            else
            {
                effect = UiTools.GetEffectNoUi("PrefabsN/Effect/UI/yingdi_shengji2", EffectNode.transform);
            }
            
            if (effect != null)
            {
                // Falls back to the building's root position when it has no child named
                // CentrePoint.
                effect.transform.position = centrePoint == null ? go.transform.position : centrePoint.position;
            }
        }

        void RemoveAllEffectNode()
        {
            // Destroy is deferred to the end of the frame, so the children stay in place while the
            // loop walks them from last to first.
            for (int i = EffectNode.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(EffectNode.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Returns null for an unset UINode, a tag outside these six, or a path that does not
        /// exist.
        /// </summary>
        public GameObject GetBuildUiNode(CampsiteBuildingTag tag)
        {
            if(UINode == null)
                return null;
            
            if (CampsiteBuildingTag.MainHome == tag)
            {
                return UINode.transform.Find("BuildingUI/zhuting")?.gameObject;
            }
            if (CampsiteBuildingTag.Institute == tag)
            {
                return UINode.transform.Find("BuildingUI/yanjiusuo")?.gameObject;
            }
            if (CampsiteBuildingTag.Arsenal == tag)
            {
                return UINode.transform.Find("BuildingUI/junhuoku")?.gameObject;
            }
            if (CampsiteBuildingTag.ElementTower == tag)
            {
                return UINode.transform.Find("BuildingUI/yuansuta")?.gameObject;
            }
            if (CampsiteBuildingTag.FoodStation == tag)
            {
                return UINode.transform.Find("BuildingUI/shipinzhan")?.gameObject;
            }
            if (CampsiteBuildingTag.Altar == tag)
            {
                return UINode.transform.Find("BuildingUI/jitan")?.gameObject;
            }

            return null;
        }

        void HideAllBuilds()
        {
            if (AllBuilds != null)
            {
                for (int i = 0; i < AllBuilds.Count; i++)
                {
                    AllBuilds[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// A name with no match is ignored, and only the first matching object changes.
        /// </summary>
        void ShowBuildByName(string name, bool state)
        {
            if (AllBuilds != null)
            {
                for (int i = 0; i < AllBuilds.Count; i++)
                {
                    if (AllBuilds[i].name == name)
                    {
                        AllBuilds[i].SetActive(state);
                        return;
                    }
                }
            }
        }

        public GameObject GetBuildObject(string name)
        {
            if (AllBuilds != null)
            {
                for (int i = 0; i < AllBuilds.Count; i++)
                {
                    if (AllBuilds[i].name == name)
                    {
                        return AllBuilds[i];
                    }
                }
            }
            return null;
        }
    }
}
