/*
 * Picks one trap prefab name from m_Traps by the weights in m_Weights, instantiates it as a child,
 * zeroes its local x and y, and hands it to the map data's InitTrapImp so it is set up like any
 * other trap. All of this happens inside Init, after the base setup has cached m_MapData.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.ShockPlay
{
    // 随机机关，会在其他机关组件初始化前进行初始化
    // 该类的作用，是在DYShockMapData.InitTrap前，先随机出其他机关prefab，然后让他们去初始化
    public class DYShockTrapRandom : DYShockTrap
    {
        [SerializeField] private List<string> m_Traps;
        [SerializeField] private List<float> m_Weights;
        
        
        public override void Init()
        {
            base.Init();

            CheckConfigData();
            
            RandomTrap();
        }


        private void CheckConfigData()
        {
            if (m_Traps?.Count != m_Weights?.Count)
            {
                Global.LogError($"DYShockTrapRandom({gameObject.name}): the length of 【Traps】 not equal to the length of 【Weights】");
            }
        }


        private void RandomTrap()
        {
            // The weighted index is used on m_Traps, so the two lists are read as parallel entries
            // of equal length.
            int index = DYShockUtils.GetRandomIndex(m_Weights);
            string trapModel = m_Traps[index];
            
            GameObject trap = Global.gApp.gResMgr.InstantiateObj(trapModel, transform);
            
            // 重置位置
            ResetTrapPos(trap);

            m_MapData.InitTrapImp(trap.transform);
        }


        private void ResetTrapPos(GameObject trap)
        {
            Vector3 localPosition = trap.transform.localPosition;
            // Only x and y are reset; the prefab's z is kept.
            localPosition.x = 0;
            localPosition.y = 0;
            trap.transform.localPosition = localPosition;
        }
    }
}
