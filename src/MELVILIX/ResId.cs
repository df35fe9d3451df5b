/*
 * Holds resource path strings for UI prefabs, effects and icons, plus helpers that instantiate a
 * prefab under a parent and return its DYBaseResUI component. Paths that contain {0} are templates
 * to be filled through Format. The private paths are reached only through their Get methods, which
 * all call InstanceNode.
 */
using UnityEngine;

namespace MELVILIX
{
    public  class ResId
    {
        const string CiTiaoIconNode = "PrefabsN/UI/Item/CiTiaoIconNode";

        const string CiTiaoGroupNode = "PrefabsN/UI/Item/CiTiaoGroupNode";

        const string EquipIconNode = "PrefabsN/UI/Item/EquipIconNode";

        public const string ItemCardNode = "PrefabsN/UI/Item/ItemCardNode";
     
        public const string ItemIconNode = "PrefabsN/UI/Item/ItemIconNode";

        const string ItemStar = "PrefabsN/UI/Item/ItemStar";

        const string RobotIconNode = "PrefabsN/UI/Item/RobotIconNode";

        const string RobotLevelUp = "PrefabsN/UI/Robot/RobotLevelUp";

        const string RobotRankUp = "PrefabsN/UI/Robot/RobotRankUp";

        public const string EquipToggle = "PrefabsN/UI/Shop/EquipToggle";
        public const string EquipOnOff = "PrefabsN/Effect/UI/texiao_equip_chuandai";
        /// <summary>
        /// Contains {0}, so it has to be filled through Format with an argument before it can be
        /// loaded.
        /// </summary>
        public const string EquipFuseRank = "PrefabsN/Effect/UI/UI_zhuangbeihecheng{0}";

        public const string RobotPropertyLight = "PrefabsN/Effect/UI/fx_robot_property_saoguang";
        public const string YingDiShengJi1 = "PrefabsN/Effect/UI/yingdi_shengji1";
        public const string YingDiShengJi2 = "PrefabsN/Effect/UI/yingdi_shengji2";
        public const string YingDiJiNengEffect = "PrefabsN/Effect/UI/UI_yingdijineng_jiesuo";

        public const string UI_zhuanchang = "PrefabsN/Effect/UI/UI_zhuanchang";

        public const string ChallengePassRewardReceivedBG = "UI/Icon/Challenge/challenge_Ashbox{0}";

        public const string ChallengePassRewardNormalBG = "UI/Icon/Challenge/challenge_box{0}";

        public const string ChallengePassRewardCanGetBG = "UI/Icon/Challenge/challenge_receivebox{0}";

        public const string ChallengeLevelBG = "UI/Icon/Challenge/challenge_btn{0}";

        public const string RobotAttackCorner = "UI/Icon/Pet/rb_atkicon";

        public const string RobotAssistCorner = "UI/Icon/Pet/rb_aidicon";

        public const string RobotCornerBG = "UI/Icon/Pet/rb_quatype{0}";

        public const string RobotAttackSlotBG = "UI/Icon/Pet/rb_atkbg";

        public const string RobotAssistSlotBG = "UI/Icon/Pet/rb_aidbg";

        public const string RobotRTView = "PrefabsN/RobotUI/RobotView";

        /// <summary>
        /// Each Get method instantiates one private path and returns the component of the matching
        /// type, or null.
        /// </summary>
        public static CiTiaoGroupNode GetCiTiaoGroupNode(Transform parent) => InstanceNode<CiTiaoGroupNode>(CiTiaoGroupNode, parent);

        public static CiTiaoIconNode GetCiTiaoIconNode(Transform parent) => InstanceNode<CiTiaoIconNode>(CiTiaoIconNode, parent);

        public static RobotLevelUp GetRobotLevelUp(Transform parent) => InstanceNode<RobotLevelUp>(ResId.RobotLevelUp, parent);

        public static RobotRankUp GetRobotRankUp(Transform parent) => InstanceNode<RobotRankUp>(RobotRankUp, parent);

        public static EquipIconNode GetEquipIconNode(Transform parent) => InstanceNode<EquipIconNode>(EquipIconNode, parent);

        public static RobotIconNode GetRobotIconNode(Transform parent) => InstanceNode<RobotIconNode>(RobotIconNode, parent);

        public static ItemStar GetStarNode(Transform parent) => InstanceNode<ItemStar>(ItemStar, parent);

        /// <summary>
        /// With no args the path is returned unchanged, so a template keeps its {0};
        /// Format(ChallengeLevelBG, 2) gives UI/Icon/Challenge/challenge_btn2.
        /// </summary>
        public static string Format(string resId, params object[] args)
        {
            if (args == null || args.Length <= 0)
                return resId;

            return string.Format(resId, args);
        }

        /// <summary>
        /// Returns null when instantiation fails or the new object has no component of type T.
        /// </summary>
        public static T InstanceNode<T>(string nodePath, Transform parent) where T : DYBaseResUI
        {
            var go = Global.gApp.gResMgr.InstantiateObj(nodePath, parent);

            if (go == null)
                return null;

            var com = go.GetComponent<T>();
            if (com == null)
                return null;

            // The new node becomes the parent's first child, so it comes first in layout order and
            // draws behind its siblings.
            go.transform.SetAsFirstSibling();
            com.ChangeLanguage();

            return com;
        }
    }
}
