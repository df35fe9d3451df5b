using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Object that bullets can hit. Its DYObject kind is looked up in TriggerMatrix to decide which
    /// bullet kinds may hit it.
    /// </summary>
    public class DYSceneObj : MonoBehaviour
    {
        [SerializeField]  private DYObject m_LHObject;
        public DYObject DYObject { get { return m_LHObject; } protected set { m_LHObject = value; } }
        
        /// <summary>
        /// Serialized default of 10. The MaxBlockVal setter and SetMaxBlockVal both write this same
        /// field.
        /// </summary>
        [SerializeField] int MMaxBlockVal = 10;
        public int MaxPenetrationVal { get; protected set; }
        public int MaxBlockVal { get { return MMaxBlockVal; } protected set { MMaxBlockVal = value; } }
        
        /// <summary>
        /// Maps each bullet kind to the target kinds it can hit. TimeBullet maps to an empty set,
        /// so it never hits anything. Put bullets from enemies also hit Enemy and BigEnemy. A shock
        /// room's switch (DYShockSwitch) is set off by the hero and the monsters.
        /// </summary>
        public static Dictionary<DYObject, HashSet<DYObject>> TriggerMatrix = new Dictionary<DYObject, HashSet<DYObject>>
        {
            {DYObject.HeroBullet, new HashSet<DYObject>{DYObject.Enemy,DYObject.BigEnemy,DYObject.MagicCrystal} },
            {DYObject.HeroPutBullet, new HashSet<DYObject>{DYObject.Enemy,DYObject.BigEnemy}},
            {DYObject.EnemyBullet, new HashSet<DYObject>{DYObject.Hero,DYObject.HeroProtection}},
            {DYObject.EnemyPutBullet,new HashSet<DYObject>{DYObject.Hero,DYObject.Enemy,DYObject.BigEnemy}},
            {DYObject.EnemyTrackBullet, new HashSet<DYObject>{DYObject.Hero,DYObject.HeroProtection} },
            {DYObject.TimeBullet, new HashSet<DYObject>() },
            {DYObject.AllPutBullet, new HashSet<DYObject>{DYObject.Hero,DYObject.Enemy,DYObject.BigEnemy} },
            {DYObject.ShockSwitch, new HashSet<DYObject>{DYObject.Hero,DYObject.Enemy} }
        };

        public static HashSet<DYObject> HeroBulletObj = new HashSet<DYObject>() { DYObject.HeroBullet, DYObject.HeroPutBullet };
        public static HashSet<DYObject> EnemyBulletObj = new HashSet<DYObject>() { DYObject.EnemyBullet, DYObject.EnemyPutBullet };
        public static HashSet<DYObject> PutBullet = new HashSet<DYObject>() { DYObject.HeroPutBullet, DYObject.EnemyPutBullet };
        /// <summary>
        /// Holds only AllPutBullet, the one put bullet that hits both sides.
        /// </summary>
        public static HashSet<DYObject> AllBullet = new HashSet<DYObject>() { DYObject.AllPutBullet };


        public void SetMaxBlockVal(int blockVal)
        {
            MMaxBlockVal = blockVal;
        }

        /// <summary>
        /// 被击中
        /// </summary>
        /// <returns>返回值表示是否被销毁</returns>
        virtual public bool OnHitted(DYAtkBullet bullet)
        {
            // A hit never destroys a base object. Subclasses override this and return true when
            // the hit destroys them.
            return false;
        }
        public Vector3 GetPos()
        {
            return transform.position;
        }
    }
}
