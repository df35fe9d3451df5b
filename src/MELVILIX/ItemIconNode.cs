/*
 * An item icon widget. Init sets the background from the item's base quality, a rank badge, the
 * icon sprite and a count label. Equipment items also get the equipment overlay, and then
 * ChangeLanguage runs. The star, equipment and robot sub-nodes are created lazily the first time
 * their properties are read. The matching Set...Active methods only affect sub-nodes that already
 * exist. AddListenerItemChanged and RemoveListenerItemChanged are meant to be called as a pair;
 * between them, item-changed messages for this item's id update the count label.
 */
using UnityEngine.UI;
using UnityEngine;
using MELVILIX;
namespace MELVILIX
{
    /// <summary>
    /// 物品图标节点
    /// </summary>
    public class ItemIconNode : DYBaseResUI
    {
        #region 成员字段  
        #region public字段
        /// <summary>
        /// Item config stored by Init. ShowDetails, OnItemChanged, AddTuBiaoPinZhiEffect and the
        /// private refresh methods all read it, so Init must run first; only ShowDetails checks it
        /// for null.
        /// </summary>
        public DYItemItem m_ItemItem;
        public int ItemId;
        #endregion
        #region private字段
        private EquipIconNode m_EquipNode;
        private RobotIconNode mRobotNode;
        private ItemStar _starNode;
        /// <summary>
        /// Count given to Init and passed on to the details popup. OnItemChanged updates the label
        /// but leaves this value unchanged.
        /// </summary>
        private double m_Num;
        #endregion
        #region SerializeField

        [SerializeField] RectTransform_Image_Container m_ItemBg; public RectTransform_Image_Container ItemBg => m_ItemBg;
        [SerializeField] RectTransform_Image_Container m_ItemIcon; public RectTransform_Image_Container ItemIcon => m_ItemIcon;
        [SerializeField] RectTransform_Text_Container m_ItemNum; public RectTransform_Text_Container ItemNum => m_ItemNum;
        [SerializeField] RectTransform_Text_Container m_txt_time; public RectTransform_Text_Container txt_time => m_txt_time;
        [SerializeField] RectTransform_Image_Container m_ItemRank; public RectTransform_Image_Container ItemRank => m_ItemRank;
        [SerializeField] RectTransform_Button_Image_Container m_BtnNode; public RectTransform_Button_Image_Container BtnNode => m_BtnNode;
        [SerializeField] RectTransform_Container m_outLight; public RectTransform_Container outLight => m_outLight;
        #endregion
        #endregion
        #region 成员方法


        #region 属性

        public DYItemItem ItemItem => m_ItemItem;

        public double Num => m_Num;

        public ItemStar StarNode
        {
            get
            {
                // Created on first access only. Moving it to the last sibling makes it draw above
                // the background and icon.
                if (_starNode == null)
                {
                    _starNode = ResId.GetStarNode(transform);
                    _starNode.transform.SetAsLastSibling();
                }

                return _starNode;
            }
        }
        public EquipIconNode EquipNode
        {
            get
            {
                // Same lazy pattern as StarNode: created under this transform on first read, then
                // moved to the last sibling.
                if (m_EquipNode == null)
                {
                    m_EquipNode = ResId.GetEquipIconNode(transform);
                    m_EquipNode.transform.SetAsLastSibling();
                }
                return m_EquipNode;
            }
        }

        public RobotIconNode RobotIconNode
        {
            get
            {
                if (mRobotNode == null)
                {
                    mRobotNode = ResId.GetRobotIconNode(transform);
                    mRobotNode.transform.SetAsLastSibling();
                }
                return mRobotNode;
            }
        }
        #endregion
        
        #region 设置显隐星星
        /// <summary>
        /// 設置显隐星星
        /// </summary>
        /// <param name="isActive"></param>
        public void SetStarNodeActive(bool isActive)
        {
            // Unity's bool conversion is false for a null or destroyed object. Calling this before
            // StarNode has ever been read does nothing and does not create the node.
            if (_starNode)
            {
                _starNode.gameObject.SetActive(isActive);
            }
        }
        #endregion

        #region 设置显隐装备

        public void SetEquipNodeActive(bool isActive)
        {
            if (m_EquipNode)
            {
                m_EquipNode.gameObject.SetActive(isActive);
            }
        }

        #endregion


        #region 设置机器人显隐
        public void SetRobotNodeActive(bool isActive)
        {
            if (mRobotNode)
            {
                mRobotNode.gameObject.SetActive(isActive);
            }
        }

        #endregion
        #region 设置点击

        public void SetOnClick(UnityEngine.Events.UnityAction action)
        {
            var button = ItemBg.gameObject.TryAddComponent<Button>();
            // The background image must be a raycast target for the added Button to receive
            // clicks. Transition None stops the button from tinting the background when pressed.
            ItemBg.image.raycastTarget = true;
            button.transition = Selectable.Transition.None;
            button.AddOnClick(action);
        }
        #endregion

        #region 初始化通过客户端的item
        /// <summary>
        /// 初始化整个图标节点配置
        /// </summary>
        /// <param name="itemItem"></param>
        /// <param name="num"></param>
        public void Init(DYItemItem itemItem, double num)
        {
            m_ItemItem = itemItem;
            ItemId = m_ItemItem.id;
            m_Num = num;
            // Item 3001 is the only id that turns the timer label on. For any other id the label
            // keeps whatever state it already had.
            ShowAdTime(m_ItemItem.id);
            CommunalRefreshUI();
            RefreshGeneralItem(num);
            // The equipment overlay is applied only when showtype is Equipment. It is filled from
            // the equipment template looked up by item id.
            if (m_ItemItem.showtype == DYItemTypeConstVal.Equipment)
            {
                var info = Global.gApp.gSystemMgr.gEquipMgr.GetTempByItemId(m_ItemItem.id);
                ViewHelper.UpdateEquipIcon(this, info);
            }
            ChangeLanguage();

        }

        /// <summary>
        /// 通过物品Id初始化
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="num"></param>
        public void Init(int itemId, double num = 0)
        {
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            Init(itemItem, num);
        }

        public void ShowAdTime(int itemId)
        {
            if(itemId==3001)
            {
                m_txt_time.gameObject.SetActive(true);
            }
        }
        #endregion

        #region 是否可以显示物品Tips

        public void SetShowDetails(bool canShowDetails)
        {
            // Clearing all listeners before adding ShowDetails means repeated calls leave exactly
            // one handler. The handler is attached even when the button is hidden.
            m_BtnNode.gameObject.SetActive(canShowDetails);
            m_BtnNode.button.onClick.RemoveAllListeners();
            m_BtnNode.button.onClick.AddListener(ShowDetails);
        }
        #endregion

        #region 显示tips
        /// <summary>
        /// 显示tips
        /// </summary>
        public void ShowDetails()
        {
            if (m_ItemItem != null)
                Global.gApp.gUiMgr.ShowItemDetails(m_ItemItem.id, m_Num);
        }
        #endregion

        private void CommunalRefreshUI()
        {
            //物品Bg
            m_ItemBg.image.sprite =
                LoadSprite(DYUIResCfg.GetItemIconNodeBg(m_ItemItem.GetBaseQuality()), false);
            //物品稀有度
            if (m_ItemItem.rank >= 2)
            {
                // The rank badge appears only for rank 2 and above. For example, rank 3 loads the
                // rank-3 sprite, while rank 1 hides the badge.
                m_ItemRank.gameObject.SetActive(true);
                m_ItemRank.image.sprite = LoadSprite(DYUIResCfg.GetItemIconNodeRank(m_ItemItem.rank), false);
            }
            else
            {
                m_ItemRank.gameObject.SetActive(false);
            }
            //物品Icon
            var path = DYUIResCfg.GetWeaponIcon(m_ItemItem);
            m_ItemIcon.image.sprite = LoadSprite(path, false);
        }
        /// <summary>
        /// 刷新普通物品数据
        /// </summary>
        private void RefreshGeneralItem(double num)
        {
            // The count is shown only when it is above 1. A count of 1 or 0 hides the label; 1500
            // is shown as formatted by UiTools.FormateMoney.
            if (num > 1)
            {
                m_ItemNum.gameObject.SetActive(true);
                m_ItemNum.text.text = UiTools.FormateMoney(num);
            }
            else
            {
                m_ItemNum.gameObject.SetActive(false);
            }

        }

        public void OutLight(int order)
        {
            m_outLight.gameObject.SetActive(true);
            // Shows the outline effect and passes the sorting order to AdaptParticlesLayer, so its
            // particles sort relative to the given order.
            UiTools.AdaptParticlesLayer(m_outLight.gameObject, order, false);
        }
        /// <summary>
        /// 获取当前按钮点的trans，用于约束新手指引
        /// </summary>
        /// <returns></returns>
        public RectTransform GetGuideTsf()
        {
            return ItemBg.rectTransform;
        }

        /// <summary>
        /// 释放节点
        /// </summary>
        public void ReleaseNode()
        {
            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// 添加品质特效
        /// </summary>
        public void AddTuBiaoPinZhiEffect(int order, float scale = 1)
        {
            // The effect is chosen by base quality and parented to this node. If none is returned
            // the method exits silently; otherwise the given scale is applied evenly on all three
            // axes.
            var effect = UiTools.GetEffect(DYUIResCfg.GetTuBiaoPinZhiEffect(m_ItemItem.GetBaseQuality())
                , this.transform, order);
            if (effect == null)
            {
                return;
            }
            effect.transform.localScale = new Vector3(scale, scale, scale);
        }
        #region 事件相应函数
        /// <summary>
        /// 增加监听
        /// </summary>
        public void AddListenerItemChanged()
        {
            Global.gApp.gMsgDispatcher.AddListener<int, double, double>(MsgIds.ItemChanged, OnItemChanged);
        }

        /// <summary>
        /// Only messages whose id matches this item refresh the label, using the new value
        /// (curValue).
        /// </summary>
        private void OnItemChanged(int itemId, double oriVal, double curValue)
        {
            if (itemId == ItemItem.id)
            {
                RefreshGeneralItem(curValue);
            }
        }
        /// <summary>
        /// 移除监听
        /// </summary>
        public void RemoveListenerItemChanged()
        {
            // Must be paired with AddListenerItemChanged. ReleaseNode destroys the object without
            // removing this listener.
            Global.gApp.gMsgDispatcher.RemoveListener<int, double, double>(MsgIds.ItemChanged, OnItemChanged);
        }
        #endregion
        #endregion
    }
}
