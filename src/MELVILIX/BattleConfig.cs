/*
 * Holds shared battle names, fixed layer indices and physics layer masks as static fields. The
 * mask fields start at 1 and are replaced in the static constructor, which runs before the class
 * is first used. It builds each mask from a layer name through Unity's LayerMask.NameToLayer.
 * Other code reads these masks for overlap queries, such as the enemy mask used by the target
 * searches.
 */
namespace MELVILIX
{
    using UnityEngine;
    public class BattleConfig
    {
        public static string HpNode = "HpNode";

        public static string ParticleSystem = "ParticleSystem";

        public static string ParticleName = "01";

        public static string Default = "Default";

        private static string StaticMapLayerName = "StaticMapLayer";

        private static string HeroBulletLayerName = "HeroBullet";

        private static string EnemyBulletLayerName = "AIBullet";

        private static string PropName = "BattleProp";

        private static string HeroLayerName = "Hero";

        private static string NormalEnemyLayerName = "AI";

        private static string BigEnemyLayerName = "BigAI";

        public static string FlyAILayerName = "FlyAI";

        public static string StaticMapTagName = "StaticMap";

        public static string SmallObjTagName = "SmallObj";

        /// <summary>
        /// These layer indices are fixed numbers and are not checked against the name lookups in
        /// the static constructor.
        /// </summary>
        public static int DefaultLayer = 0;

        public static int StaticMapLayer = 9;

        public static int PropLayer = 6;

        public static int AILayer = 11;

        public static int BigAILayer = 12;

        public static int FlyAILayer = 17;

        public static int HeroProtection = 25;

        public static int StaticMapMask = 1;

        public static int HeroMask = 1;

        public static int AIMask = 1;

        public static int BigAIMask = 1;

        public static int FlyAIMask = 1;

        public static int HeroBulletMask = 1;

        public static int AIBulletMask = 1;

        public static int PropLayerMask = 1;

        public static int BlockEnemyMask = 1;

        public static int AvailablePointMask = 1;

        static BattleConfig()
        {
            // Each mask sets a single bit at the named layer's index; a layer at index 11 gives 1
            // << 11 = 2048.
            BattleConfig.StaticMapMask = 1 << LayerMask.NameToLayer(BattleConfig.StaticMapLayerName);
            BattleConfig.HeroMask = 1 << LayerMask.NameToLayer(BattleConfig.HeroLayerName);
            BattleConfig.AIMask = 1 << LayerMask.NameToLayer(BattleConfig.NormalEnemyLayerName);
            BattleConfig.BigAIMask = 1 << LayerMask.NameToLayer(BattleConfig.BigEnemyLayerName);
            BattleConfig.FlyAIMask = 1 << LayerMask.NameToLayer(BattleConfig.FlyAILayerName);
            BattleConfig.HeroBulletMask = 1 << LayerMask.NameToLayer(BattleConfig.HeroBulletLayerName);
            BattleConfig.AIBulletMask = 1 << LayerMask.NameToLayer(BattleConfig.EnemyBulletLayerName);
            BattleConfig.PropLayerMask = 1 << LayerMask.NameToLayer(BattleConfig.PropName);

            // Combining the three enemy masks lets one overlap query hit normal, big and flying
            // enemies together.
            BattleConfig.BlockEnemyMask = BattleConfig.AIMask | BattleConfig.BigAIMask | BattleConfig.FlyAIMask;
            // This is built from the names again rather than from StaticMapMask and BigAIMask, and
            // it gives the same bits as their union.
            BattleConfig.AvailablePointMask =
                (1 << LayerMask.NameToLayer(BattleConfig.StaticMapLayerName))|
                (1 << LayerMask.NameToLayer(BattleConfig.BigEnemyLayerName));
        }
    }
}
