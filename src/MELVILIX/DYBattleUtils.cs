/*
 * Collects battle helpers: animation state names with sets that group the movement ones, lookups
 * of named child nodes under a model root, a ring search for free positions around a point, and a
 * linked node type for effects.
 */
namespace MELVILIX
{
    using System.Collections.Generic;
    using UnityEngine;

    public class DYAnimName
    {
        public static string Death = "death";
        public static string Idle = "idle";
        public static string Shoot = "shoot";
        public static string Fire = "fire";
        public static string IdleFire = "idlefire";
        public static string MoveFire = "movefire";
        public static string Run_fast = "run_fast";
        public static string Run = "run";
        public static string Walk = "walk";
        public static string Run_left = "run_left";
        public static string Run_back = "run_back";
        public static string Run_right = "run_right";
        public static string AIHitted = "hurt";

        public static string Run2 = "run2";

        public static string Up = "Up";

        public static string Down = "Down";

        /// <summary>
        /// Every run variant counts as movement; WalkAnim is this set without Run_fast, and RunAnim
        /// holds only Run_fast.
        /// </summary>
        public static HashSet<string> MoveAnim = new HashSet<string>
        {
            DYAnimName.Run,
            DYAnimName.Run_left,
            DYAnimName.Run_back,
            DYAnimName.Run_right,
            DYAnimName.Run_fast
        };

        public static HashSet<string> WalkAnim = new HashSet<string>
        {
            DYAnimName.Run,
            DYAnimName.Run_left,
            DYAnimName.Run_back,
            DYAnimName.Run_right
        };

        public static HashSet<string> RunAnim = new HashSet<string>
        {
            DYAnimName.Run_fast,
        };

        public static HashSet<string> PosAnim = new HashSet<string>
        {
            DYAnimName.Run_fast
        };
    }

    public class DYBattleUtils
    {
        private static string BodyNodePath = "BodyNode";

        private static string BuffNodePath1 = "BuffNode";

        private static string BuffNodePath2 = "ModelNode/BuffNode";

        public static Transform GetBodyNode(Transform rootNode)
        {
            return rootNode.Find(DYBattleUtils.BodyNodePath);
        }

        public static Transform GetBuffNode(Transform rootNode)
        {
            // The direct child is tried first and the nested path second; null comes back when
            // neither exists.
            Transform buffNode = rootNode.Find(DYBattleUtils.BuffNodePath1);
            if (buffNode == null)
            {
                buffNode = rootNode.Find(DYBattleUtils.BuffNodePath2);
            }
            return buffNode;
        }

        public static List<Vector3> GetAvailablePosition(float radio, Vector3 startPos, int layerMask, int splitCount = 8)
        {
            float Radio = radio;
            // A full circle is split into equal steps; the default of 8 gives 45 degree steps.
            float angle = (2 * Mathf.PI) / splitCount;

            List<Vector3> result = new List<Vector3>();
            for (int i = 0; i < splitCount; i++)
            {
                float delt = angle * i;
                // Sine drives x and cosine drives y, so step 0 sits straight above startPos and,
                // with 8 steps, step 2 sits directly to its right at distance radio.
                Vector3 mayPos = startPos + new Vector3(Radio * Mathf.Sin(delt), Radio * Mathf.Cos(delt), 0);
                // A point is kept only if a circle of radius 0.4 there overlaps nothing on
                // layerMask, so the list can hold fewer than splitCount points, or none.
                Collider2D col = Physics2D.OverlapCircle(mayPos, 0.4f, layerMask);
                if (col == null)
                {
                    result.Add(mayPos);
                }
            }

            return result;
        }
    }

    public class DYEffectInfo
    {
        /// <summary>
        /// The previous and next links form a doubly linked chain.
        /// </summary>
        public DYEffectInfo PreNode;
        public DYEffectInfo NextNode;
        public Vector3 Position;
        /// <summary>
        /// The value -1 marks a node with no effect assigned.
        /// </summary>
        public int EffectId = -1;
    }
}
