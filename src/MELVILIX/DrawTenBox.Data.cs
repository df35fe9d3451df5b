using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 箱子信息
    /// </summary>
    public class BoxInfo
    {
        /// <summary>
        /// 排序号
        /// </summary>
        public int Index;
        /// <summary>
        /// 是否已经开箱了
        /// </summary>
        public bool IsOpen;
        /// <summary>
        /// 最高品质
        /// </summary>
        public int MaxQua;
        /// <summary>
        /// 箱子prefab
        /// </summary>
        public DrawTenBoxUI_Box BoxUI_Box;

        /// <summary>
        /// Children named by quality number. Only the child matching MaxQua is activated.
        /// </summary>
        public GameObject CloseEffect;

        public GameObject OpenEffect;

        /// <summary>
        /// One itemId per reward slot of this box. Ids may repeat.
        /// </summary>
        public List<int> ItemIds;
    }

    /// <summary>
    /// 箱子中的道具信息
    /// </summary>
    public class DrawTenBOXUI_ItemInfo
    {
        /// <summary>
        /// 道具id
        /// </summary>
        public int ItemId;
        /// <summary>
        /// 道具数量
        /// </summary>
        public double CurCount;
        /// <summary>
        /// 箱子中的道具prefab
        /// </summary>
        public DrawTenBoxUI_item BoxUI_Item;
        /// <summary>
        /// The card view. It is refreshed with the merged amount whenever another entry of the same
        /// id arrives.
        /// </summary>
        public ItemCardNode ItemCard;
    }
}
