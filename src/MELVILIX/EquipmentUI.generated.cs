/*
 * Holds the screen's widget references, set in the Unity inspector, and exposes each one through a
 * read-only property named as EquipmentUI.cs uses it. Four nested container classes each pair a
 * template item with a pool. GetInstance reuses a parked clone or instantiates the template,
 * places it beside the template and records it as handed out. CacheInstanceList parks and hides
 * every handed-out clone, and ReleaseList destroys the handed-out clones. Used through GetInstance
 * and CacheInstanceList, an instance is either in mCachedList (active, in use) or in
 * mCachedInstances (inactive, parked), and OnReleaseList destroys only the first group in each
 * pool.
 */
using MELVILIX.DataMgr;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace MELVILIX
{
    public partial class EquipmentUI
    {
        /// <summary>
        /// Private fields that Unity serializes. They are null until linked in the inspector, and
        /// the properties below return them unchanged.
        /// </summary>
        [SerializeField] Transform_Container m_Equipment_RoleNode;
        /// <summary>
        /// Parent of the hero model, target of the drag component, and the node UpdateRolePos moves
        /// and OnClickChangeRole hides.
        /// </summary>
        [SerializeField] Transform_Container m_HeroRoot;
        /// <summary>
        /// Its world y and z set the hero's vertical placement in UpdateRolePos.
        /// </summary>
        [SerializeField] RectTransform_Image_Container m_heroSoleImg;
        /// <summary>
        /// Attack readout written by AtkChangeEffect, either directly or on each tween step.
        /// </summary>
        [SerializeField] RectTransform_Text_Container m_atk_txt;
        [SerializeField] RectTransform_Button_Image_Container m_img_directions;
        /// <summary>
        /// Up and down arrows next to the attack readout; AtkChangeEffect keeps at most one of them
        /// active.
        /// </summary>
        [SerializeField] RectTransform_Image_Container m_img_up;
        [SerializeField] RectTransform_Image_Container m_img_down;
        [SerializeField] RectTransform_Button_Image_Container m_btn_role;
        [SerializeField] RectTransform_Image_Container m_btn_rolenew;
        [SerializeField] RectTransform_Button_Image_Container m_btn_robot;
        [SerializeField] RectTransform_Image_Container m_unselect_ro;
        [SerializeField] RectTransform_Image_Container m_select_ro;
        [SerializeField] RectTransform_Image_Container m_robotnew;
        [SerializeField] RectTransform_Image_Container m_robot_arrow;
        [SerializeField] RectTransform_Image_Container m_btn_robotred;
        /// <summary>
        /// Shown only while robots are locked, in place of btn_robot.
        /// </summary>
        [SerializeField] RectTransform_Button_Image_Container m_btn_robot_lock;
        [SerializeField] RectTransform_Button_Image_Container m_btn_equip;
        [SerializeField] RectTransform_Image_Container m_unselect_eq;
        [SerializeField] RectTransform_Image_Container m_select_eq;
        [SerializeField] RectTransform_Image_Container m_equipnew;
        [SerializeField] RectTransform_Image_Container m_quipped;
        /// <summary>
        /// Shown only while equipment is locked, in place of btn_equip.
        /// </summary>
        [SerializeField] RectTransform_Button_Image_Container m_btn_equip_lock;
        [SerializeField] RectTransform_Container m_equip_icon_root;
        /// <summary>
        /// The five slot anchors head_eq, body_eq, leg_eq, feet_eq and leftArm_eq become the slots
        /// keyed 1 to 5 in InitRoleEquipNodes.
        /// </summary>
        [SerializeField] RectTransform_Image_Container m_head_eq;
        [SerializeField] RectTransform_Container m_texiao_chuandai_head;
        [SerializeField] RectTransform_Image_Container m_body_eq;
        [SerializeField] RectTransform_Container m_texiao_chuandai_body;
        [SerializeField] RectTransform_Image_Container m_leg_eq;
        [SerializeField] RectTransform_Container m_texiao_chuandai_leg;
        [SerializeField] RectTransform_Image_Container m_feet_eq;
        [SerializeField] RectTransform_Container m_texiao_chuandai_feet;
        [SerializeField] RectTransform_Image_Container m_leftArm_eq;
        [SerializeField] RectTransform_Container m_texiao_chuandai_left_arm;
        [SerializeField] RectTransform_Container m_robot_icon_root;
        /// <summary>
        /// Anchors that GetSlotRoot returns for slot indexes 0 to 3.
        /// </summary>
        [SerializeField] RectTransform_Image_Container m_robot_1_root;
        [SerializeField] RectTransform_Image_Container m_robot_2_root;
        [SerializeField] RectTransform_Image_Container m_robot_3_root;
        [SerializeField] RectTransform_Image_Container m_robot_4_root;
        /// <summary>
        /// Pool of robot slot icons, filled by UpdateRobotSlot.
        /// </summary>
        [SerializeField] RectTransform_EquipmentUI_robot_icon_Container m_robot_icon;
        [SerializeField] RectTransform_Image_Container m_Totalrobot;
        [SerializeField] RectTransform_Image_Container m_Totalequip;
        [SerializeField] RectTransform_Button_Image_Container m_btn_all;
        /// <summary>
        /// The choose_ markers are filter highlights; UpdateFilterTab keeps exactly one active,
        /// matching mPos.
        /// </summary>
        [SerializeField] RectTransform_Button_Image_Container m_choose_all;
        [SerializeField] RectTransform_Button_Image_Container m_btn_equip1;
        [SerializeField] RectTransform_Button_Image_Container m_choose_equip1;
        [SerializeField] RectTransform_Image_Container m_img_icon_title1;
        [SerializeField] RectTransform_Button_Image_Container m_btn_equip2;
        [SerializeField] RectTransform_Image_Container m_img_icon_title2;
        [SerializeField] RectTransform_Button_Image_Container m_choose_equip2;
        [SerializeField] RectTransform_Button_Image_Container m_btn_equip3;
        [SerializeField] RectTransform_Image_Container m_img_icon_title3;
        [SerializeField] RectTransform_Button_Image_Container m_choose_equip3;
        [SerializeField] RectTransform_Button_Image_Container m_btn_equip4;
        [SerializeField] RectTransform_Image_Container m_img_icon_title4;
        [SerializeField] RectTransform_Button_Image_Container m_choose_equip4;
        [SerializeField] RectTransform_Button_Image_Container m_btn_equip5;
        [SerializeField] RectTransform_Image_Container m_img_icon_title5;
        [SerializeField] RectTransform_Button_Image_Container m_choose_equip5;
        [SerializeField] RectTransform_Button_Image_Container m_btn_fuse;
        /// <summary>
        /// Red dot on the fuse button, shown when the equipment manager reports red tips.
        /// </summary>
        [SerializeField] RectTransform_Container m_fuse_red;
        [SerializeField] RectTransform_Container m_equip_view;
        [SerializeField] RectTransform_Container m_equip_list;
        /// <summary>
        /// Template for equipment list rows; its rect is also handed to the virtual list.
        /// </summary>
        [SerializeField] RectTransform_EquipmentUI_equip_item_Container m_equip_item;
        /// <summary>
        /// Divider shown only when the fuse list has entries.
        /// </summary>
        [SerializeField] RectTransform_Image_Container m_lineImg;
        /// <summary>
        /// Pool of fuse-list nodes, filled in UpdateEquipList.
        /// </summary>
        [SerializeField] RectTransform_EquipmentUI_prop_node_Container m_prop_node;
        [SerializeField] RectTransform_Container m_robot_view;
        /// <summary>
        /// Pool of robot rows, filled in UpdateRobotList.
        /// </summary>
        [SerializeField] RectTransform_EquipmentUI_petitem_Container m_petitem;
        [SerializeField] RectTransform_Image_Container m_directionsBox;
        [SerializeField] RectTransform_Text_Container m_Box_txt;
        /// <summary>
        /// Transform passed to every robot row's OnShow.
        /// </summary>
        [SerializeField] Transform_Container m_model_root;
        /// <summary>
        /// Read-only accessors with the names used in EquipmentUI.cs. Each returns its serialized
        /// field, so a missing inspector link shows up as a null reference at first use.
        /// </summary>
        public Transform_Container Equipment_RoleNode { get { return m_Equipment_RoleNode; } }
        public Transform_Container HeroRoot { get { return m_HeroRoot; } }
        public RectTransform_Image_Container heroSoleImg { get { return m_heroSoleImg; } }
        public RectTransform_Text_Container atk_txt { get { return m_atk_txt; } }
        public RectTransform_Button_Image_Container img_directions { get { return m_img_directions; } }
        public RectTransform_Image_Container img_up { get { return m_img_up; } }
        public RectTransform_Image_Container img_down { get { return m_img_down; } }
        public RectTransform_Button_Image_Container btn_role { get { return m_btn_role; } }
        public RectTransform_Image_Container btn_rolenew { get { return m_btn_rolenew; } }
        public RectTransform_Button_Image_Container btn_robot { get { return m_btn_robot; } }
        public RectTransform_Image_Container unselect_ro { get { return m_unselect_ro; } }
        public RectTransform_Image_Container select_ro { get { return m_select_ro; } }
        public RectTransform_Image_Container robotnew { get { return m_robotnew; } }
        public RectTransform_Image_Container robot_arrow { get { return m_robot_arrow; } }
        public RectTransform_Image_Container btn_robotred { get { return m_btn_robotred; } }
        public RectTransform_Button_Image_Container btn_robot_lock { get { return m_btn_robot_lock; } }
        public RectTransform_Button_Image_Container btn_equip { get { return m_btn_equip; } }
        public RectTransform_Image_Container unselect_eq { get { return m_unselect_eq; } }
        public RectTransform_Image_Container select_eq { get { return m_select_eq; } }
        public RectTransform_Image_Container equipnew { get { return m_equipnew; } }
        public RectTransform_Image_Container quipped { get { return m_quipped; } }
        public RectTransform_Button_Image_Container btn_equip_lock { get { return m_btn_equip_lock; } }
        public RectTransform_Container equip_icon_root { get { return m_equip_icon_root; } }
        public RectTransform_Image_Container head_eq { get { return m_head_eq; } }
        public RectTransform_Container texiao_chuandai_head { get { return m_texiao_chuandai_head; } }
        public RectTransform_Image_Container body_eq { get { return m_body_eq; } }
        public RectTransform_Container texiao_chuandai_body { get { return m_texiao_chuandai_body; } }
        public RectTransform_Image_Container leg_eq { get { return m_leg_eq; } }
        public RectTransform_Container texiao_chuandai_leg { get { return m_texiao_chuandai_leg; } }
        public RectTransform_Image_Container feet_eq { get { return m_feet_eq; } }
        public RectTransform_Container texiao_chuandai_feet { get { return m_texiao_chuandai_feet; } }
        public RectTransform_Image_Container leftArm_eq { get { return m_leftArm_eq; } }
        public RectTransform_Container texiao_chuandai_left_arm { get { return m_texiao_chuandai_left_arm; } }
        public RectTransform_Container robot_icon_root { get { return m_robot_icon_root; } }
        public RectTransform_Image_Container robot_1_root { get { return m_robot_1_root; } }
        public RectTransform_Image_Container robot_2_root { get { return m_robot_2_root; } }
        public RectTransform_Image_Container robot_3_root { get { return m_robot_3_root; } }
        public RectTransform_Image_Container robot_4_root { get { return m_robot_4_root; } }
        public RectTransform_EquipmentUI_robot_icon_Container robot_icon { get { return m_robot_icon; } }
        public RectTransform_Image_Container Totalrobot { get { return m_Totalrobot; } }
        public RectTransform_Image_Container Totalequip { get { return m_Totalequip; } }
        public RectTransform_Button_Image_Container btn_all { get { return m_btn_all; } }
        public RectTransform_Button_Image_Container choose_all { get { return m_choose_all; } }
        public RectTransform_Button_Image_Container btn_equip1 { get { return m_btn_equip1; } }
        public RectTransform_Button_Image_Container choose_equip1 { get { return m_choose_equip1; } }
        public RectTransform_Image_Container img_icon_title1 { get { return m_img_icon_title1; } }
        public RectTransform_Button_Image_Container btn_equip2 { get { return m_btn_equip2; } }
        public RectTransform_Image_Container img_icon_title2 { get { return m_img_icon_title2; } }
        public RectTransform_Button_Image_Container choose_equip2 { get { return m_choose_equip2; } }
        public RectTransform_Button_Image_Container btn_equip3 { get { return m_btn_equip3; } }
        public RectTransform_Image_Container img_icon_title3 { get { return m_img_icon_title3; } }
        public RectTransform_Button_Image_Container choose_equip3 { get { return m_choose_equip3; } }
        public RectTransform_Button_Image_Container btn_equip4 { get { return m_btn_equip4; } }
        public RectTransform_Image_Container img_icon_title4 { get { return m_img_icon_title4; } }
        public RectTransform_Button_Image_Container choose_equip4 { get { return m_choose_equip4; } }
        public RectTransform_Button_Image_Container btn_equip5 { get { return m_btn_equip5; } }
        public RectTransform_Image_Container img_icon_title5 { get { return m_img_icon_title5; } }
        public RectTransform_Button_Image_Container choose_equip5 { get { return m_choose_equip5; } }
        public RectTransform_Button_Image_Container btn_fuse { get { return m_btn_fuse; } }
        public RectTransform_Container fuse_red { get { return m_fuse_red; } }
        public RectTransform_Container equip_view { get { return m_equip_view; } }
        public RectTransform_Container equip_list { get { return m_equip_list; } }
        public RectTransform_EquipmentUI_equip_item_Container equip_item { get { return m_equip_item; } }
        public RectTransform_Image_Container lineImg { get { return m_lineImg; } }
        public RectTransform_EquipmentUI_prop_node_Container prop_node { get { return m_prop_node; } }
        public RectTransform_Container robot_view { get { return m_robot_view; } }
        public RectTransform_EquipmentUI_petitem_Container petitem { get { return m_petitem; } }
        public RectTransform_Image_Container directionsBox { get { return m_directionsBox; } }
        public RectTransform_Text_Container Box_txt { get { return m_Box_txt; } }
        public Transform_Container model_root { get { return m_model_root; } }
        /// <summary>
        /// Base release hook that destroys the handed-out clones of all four pools. Clones parked
        /// by CacheInstanceList are no longer in mCachedList, so they are not destroyed here.
        /// </summary>
        protected override void OnReleaseList() {
            equip_item.ReleaseList();
            petitem.ReleaseList();
            prop_node.ReleaseList();
            robot_icon.ReleaseList();
        }
        /// <summary>
        /// Pool of clones of one EquipmentUI_equip_item template. It is serialized with the UI so
        /// the template reference is linked in the inspector.
        /// </summary>
        [Serializable] public class RectTransform_EquipmentUI_equip_item_Container {
            /// <summary>
            /// The GameObject that CacheInstanceList deactivates; clones are made from
            /// m_equip_item, not from this object.
            /// </summary>
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] EquipmentUI_equip_item m_equip_item;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public EquipmentUI_equip_item equip_item { get { return m_equip_item; } }
            /// <summary>
            /// Prefers a parked clone. Unity reports a destroyed object as equal to null, so
            /// destroyed entries are dequeued and dropped until a live one is found or the queue is
            /// empty.
            /// </summary>
            public EquipmentUI_equip_item GetInstance(bool ignoreSibling = false) {
                EquipmentUI_equip_item instance = null;
                if (mCachedInstances != null) {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0) {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                // Only new clones get InternalInit; reused clones keep the init from when they
                // were created.
                if (instance == null || instance.Equals(null)) {
                    instance = UnityEngine.Object.Instantiate(m_equip_item);
                    instance.InternalInit();
                }
                Transform srcTransform = m_equip_item.transform;
                Transform destTransform = instance.transform;
                // Clones take the template's parent and local transform, so they lay out as its
                // siblings.
                destTransform.SetParent(srcTransform.parent);
                destTransform.localPosition = srcTransform.localPosition;
                destTransform.localRotation = srcTransform.localRotation;
                destTransform.localScale = srcTransform.localScale;
                // Without ignoreSibling, each clone goes just after the template, so later calls
                // land above earlier ones: template at 0 and A at 1, then B at 1 and A at 2. With
                // it, clones are appended in call order; EquipmentUI always passes true.
                if (!ignoreSibling) {
                    destTransform.SetSiblingIndex(srcTransform.GetSiblingIndex() + 1);
                }
                else {
                    destTransform.SetAsLastSibling();
                }
                // Activation is needed because parked clones were deactivated when queued.
                instance.gameObject.SetActive(true);
                // Recorded so that CacheInstanceList and ReleaseList can find it later.
                mCachedList.Add(instance);
                return instance;
            }
            /// <summary>
            /// Parks one instance. Returns false for null or destroyed instances and for one
            /// already queued, and true once it is deactivated and queued. The queue is created on
            /// first use, and Contains is a linear scan, so parking n instances in a row costs
            /// about n squared comparisons.
            /// </summary>
            public bool CacheInstance(EquipmentUI_equip_item instance) {
                if (instance == null || instance.Equals(null)) {
                    return false;
                }
                if (mCachedInstances == null) {
                    mCachedInstances = new Queue<EquipmentUI_equip_item>();
                }
                if (mCachedInstances.Contains(instance)) {
                    return false;
                }
                // Deactivated before queuing, so a parked clone is never visible.
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            /// <summary>
            /// Parks every instance in the caller's list, skipping rejected ones, then empties that
            /// list; it also hides the container's GameObject.
            /// </summary>
            public void CacheInstanceList(List<EquipmentUI_equip_item> instanceList) {
                gameObject.SetActive(false);
                foreach (var instance in instanceList) {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
            /// <summary>
            /// Parks every handed-out clone: 5 handed out and 2 parked become 0 handed out and 7
            /// parked. mCachedList is cleared after the loop, not during it, so the enumeration
            /// stays valid.
            /// </summary>
            public void CacheInstanceList() {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList) {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Destroys the handed-out clones after calling InternalRelease on each. Entries Unity
            /// has already destroyed fail the != null check and are skipped, and parked clones in
            /// the queue are untouched.
            /// </summary>
            public void ReleaseList() {
                foreach (var instance in mCachedList) {
                    if (instance != null) {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Clones handed out since the last CacheInstanceList or ReleaseList; NonSerialized
            /// keeps Unity from saving it with the UI.
            /// </summary>
            [NonSerialized] public List<EquipmentUI_equip_item> mCachedList = new List<EquipmentUI_equip_item>();
            /// <summary>
            /// Parked, inactive clones; null until the first CacheInstance call.
            /// </summary>
            Queue<EquipmentUI_equip_item> mCachedInstances;
        }
        /// <summary>
        /// Same pool for robot rows: UpdateRobotList parks all rows before requesting one per
        /// robot, and ReleaseRobot and OnReleaseList destroy the handed-out ones.
        /// </summary>
        [Serializable] public class RectTransform_EquipmentUI_petitem_Container {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] EquipmentUI_petitem m_petitem;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public EquipmentUI_petitem petitem { get { return m_petitem; } }
            /// <summary>
            /// A reused row keeps the state of its last OnShow until the caller shows it again.
            /// </summary>
            public EquipmentUI_petitem GetInstance(bool ignoreSibling = false) {
                EquipmentUI_petitem instance = null;
                if (mCachedInstances != null) {
                    // Destroyed rows left in the queue are skipped here rather than handed out.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0) {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null)) {
                    instance = UnityEngine.Object.Instantiate(m_petitem);
                    // InternalInit runs once per clone, when it is first instantiated.
                    instance.InternalInit();
                }
                Transform srcTransform = m_petitem.transform;
                Transform destTransform = instance.transform;
                destTransform.SetParent(srcTransform.parent);
                destTransform.localPosition = srcTransform.localPosition;
                destTransform.localRotation = srcTransform.localRotation;
                destTransform.localScale = srcTransform.localScale;
                // The ignoreSibling flag picks between placement right after the template and
                // placement at the end; UpdateRobotList passes true, so rows follow robot order.
                if (!ignoreSibling) {
                    destTransform.SetSiblingIndex(srcTransform.GetSiblingIndex() + 1);
                }
                else {
                    destTransform.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                // The returned row is also recorded here, and EquipmentUI keeps its own copy in
                // mRobotList.
                mCachedList.Add(instance);
                return instance;
            }
            /// <summary>
            /// Returns false for a null, destroyed or already-queued row; otherwise it deactivates
            /// and queues the row.
            /// </summary>
            public bool CacheInstance(EquipmentUI_petitem instance) {
                if (instance == null || instance.Equals(null)) {
                    return false;
                }
                if (mCachedInstances == null) {
                    mCachedInstances = new Queue<EquipmentUI_petitem>();
                }
                if (mCachedInstances.Contains(instance)) {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            public void CacheInstanceList(List<EquipmentUI_petitem> instanceList) {
                gameObject.SetActive(false);
                foreach (var instance in instanceList) {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
            /// <summary>
            /// Parks every handed-out row and hides the container's GameObject; UpdateRobotList
            /// calls this before rebuilding.
            /// </summary>
            public void CacheInstanceList() {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList) {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Destroys only the handed-out rows; a row destroyed elsewhere is skipped by the null
            /// check.
            /// </summary>
            public void ReleaseList() {
                foreach (var instance in mCachedList) {
                    if (instance != null) {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Rows handed out since the last park or release.
            /// </summary>
            [NonSerialized] public List<EquipmentUI_petitem> mCachedList = new List<EquipmentUI_petitem>();
            /// <summary>
            /// Parked rows, created lazily by the first CacheInstance call.
            /// </summary>
            Queue<EquipmentUI_petitem> mCachedInstances;
        }
        /// <summary>
        /// Same pool for fuse-list nodes. UpdateEquipList parks them before each rebuild, and
        /// OnReleaseList is the only place in these files that destroys them.
        /// </summary>
        [Serializable] public class RectTransform_EquipmentUI_prop_node_Container {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] EquipmentUI_prop_node m_prop_node;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public EquipmentUI_prop_node prop_node { get { return m_prop_node; } }
            /// <summary>
            /// Reuses a parked node when a live one is queued; otherwise it clones the template and
            /// initializes the clone.
            /// </summary>
            public EquipmentUI_prop_node GetInstance(bool ignoreSibling = false) {
                EquipmentUI_prop_node instance = null;
                if (mCachedInstances != null) {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0) {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null)) {
                    instance = UnityEngine.Object.Instantiate(m_prop_node);
                    instance.InternalInit();
                }
                Transform srcTransform = m_prop_node.transform;
                Transform destTransform = instance.transform;
                destTransform.SetParent(srcTransform.parent);
                destTransform.localPosition = srcTransform.localPosition;
                destTransform.localRotation = srcTransform.localRotation;
                destTransform.localScale = srcTransform.localScale;
                // UpdateEquipList passes true, so nodes are appended in the order GetEquipPlan
                // returns them.
                if (!ignoreSibling) {
                    destTransform.SetSiblingIndex(srcTransform.GetSiblingIndex() + 1);
                }
                else {
                    destTransform.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }
            /// <summary>
            /// Returns false for a null, destroyed or already-queued node; otherwise it deactivates
            /// and queues the node.
            /// </summary>
            public bool CacheInstance(EquipmentUI_prop_node instance) {
                if (instance == null || instance.Equals(null)) {
                    return false;
                }
                if (mCachedInstances == null) {
                    mCachedInstances = new Queue<EquipmentUI_prop_node>();
                }
                if (mCachedInstances.Contains(instance)) {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            public void CacheInstanceList(List<EquipmentUI_prop_node> instanceList) {
                gameObject.SetActive(false);
                foreach (var instance in instanceList) {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
            /// <summary>
            /// Parks every handed-out node and hides the container's GameObject.
            /// </summary>
            public void CacheInstanceList() {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList) {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Destroys the handed-out nodes after InternalRelease; parked nodes stay in the queue.
            /// </summary>
            public void ReleaseList() {
                foreach (var instance in mCachedList) {
                    if (instance != null) {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Nodes handed out since the last park or release.
            /// </summary>
            [NonSerialized] public List<EquipmentUI_prop_node> mCachedList = new List<EquipmentUI_prop_node>();
            /// <summary>
            /// Parked nodes; null until something is first parked.
            /// </summary>
            Queue<EquipmentUI_prop_node> mCachedInstances;
        }
        /// <summary>
        /// Same pool for robot slot icons: UpdateRobotSlot parks and redraws them on each call, and
        /// ReleaseRobot destroys the handed-out ones.
        /// </summary>
        [Serializable] public class RectTransform_EquipmentUI_robot_icon_Container {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] EquipmentUI_robot_icon m_robot_icon;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public EquipmentUI_robot_icon robot_icon { get { return m_robot_icon; } }
            /// <summary>
            /// UpdateRobotSlot requests one icon per configured slot, so with four config entries
            /// four icons are handed out.
            /// </summary>
            public EquipmentUI_robot_icon GetInstance(bool ignoreSibling = false) {
                EquipmentUI_robot_icon instance = null;
                if (mCachedInstances != null) {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0) {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null)) {
                    instance = UnityEngine.Object.Instantiate(m_robot_icon);
                    instance.InternalInit();
                }
                Transform srcTransform = m_robot_icon.transform;
                Transform destTransform = instance.transform;
                destTransform.SetParent(srcTransform.parent);
                destTransform.localPosition = srcTransform.localPosition;
                destTransform.localRotation = srcTransform.localRotation;
                destTransform.localScale = srcTransform.localScale;
                // With ignoreSibling true, as UpdateRobotSlot passes, icons are appended in slot
                // order 0, 1, 2 and so on.
                if (!ignoreSibling) {
                    destTransform.SetSiblingIndex(srcTransform.GetSiblingIndex() + 1);
                }
                else {
                    destTransform.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }
            /// <summary>
            /// Returns false for a null, destroyed or already-queued icon; otherwise it deactivates
            /// and queues the icon.
            /// </summary>
            public bool CacheInstance(EquipmentUI_robot_icon instance) {
                if (instance == null || instance.Equals(null)) {
                    return false;
                }
                if (mCachedInstances == null) {
                    mCachedInstances = new Queue<EquipmentUI_robot_icon>();
                }
                if (mCachedInstances.Contains(instance)) {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            public void CacheInstanceList(List<EquipmentUI_robot_icon> instanceList) {
                gameObject.SetActive(false);
                foreach (var instance in instanceList) {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
            /// <summary>
            /// Parks every handed-out icon and hides the container's GameObject.
            /// </summary>
            public void CacheInstanceList() {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList) {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Destroys the handed-out icons after InternalRelease; parked icons stay in the queue.
            /// </summary>
            public void ReleaseList() {
                foreach (var instance in mCachedList) {
                    if (instance != null) {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Icons handed out since the last park or release.
            /// </summary>
            [NonSerialized] public List<EquipmentUI_robot_icon> mCachedList = new List<EquipmentUI_robot_icon>();
            /// <summary>
            /// Parked icons; null until the first CacheInstance call.
            /// </summary>
            Queue<EquipmentUI_robot_icon> mCachedInstances;
        }
    }
}
