/*
 * Holds one group of citiao built from a DYCitiaoGroupItem. Init wraps each configured id in a
 * DYCiTiaoItemData, in config order, so list positions act as level slots. The Get*ValidCiTiao
 * methods pick which unused items can be offered next, based on the group type and slot state.
 * Activating an item goes through AddUseCiTiao, which builds the battle object with
 * DYCiTiaoFactory and registers it with UsingCiTiao, the id set and the manager. DUpdate forwards
 * to the active items, and Destroy tears them down.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 技能组
    /// </summary>
    public abstract class DYCiTiaoBaseGroup : IDYUpdate
    {
        /// <summary>
        /// Group type codes, compared with the group item's citiaoType.
        /// </summary>
        public static int NormalType = 1;
        public static int ExternType = 2;
        public static int BossBookType = 3;
        public static int WeaponType = 4;
        public static int EquipmentType = 5;

        /// <summary>
        /// Slot indices into AllCiTiaoItems; they match the CiTiaoLv that DYCiTiaoItemData takes
        /// from the last digit of an id.
        /// </summary>
        public static int Lv1ID = 0;
        public static int Lv2ID = 1;
        public static int Lv3ID = 2;
        public static int LvEndID = 3;
        public static int LvExtern = 4;

        private List<DYCiTiaoItemData> AllCiTiaoItems = new List<DYCiTiaoItemData>();
        /// <summary>
        /// One buffer shared by every Get*ValidCiTiao call; each call clears it, so a caller must
        /// use the result before the next call.
        /// </summary>
        private List<DYCiTiaoItemData> ValidItems = new List<DYCiTiaoItemData>(3);
        private DYSafeList<DYBattleCiTiaoBaseItem> UsingCiTiao = new DYSafeList<DYBattleCiTiaoBaseItem>();

        /// <summary>
        /// Ids of activated items, used by IsCiTiaoUsedById; entries are only added, and Destroy
        /// does not clear them.
        /// </summary>
        private HashSet<int> UsingCiTiaoHash = new HashSet<int>(5);


        //大条id  随时可能修改
        private DYCitiaoGroupItem m_CitiaoGroupItem;
        private DYCiTiaoMgr m_CiTiaoMgr;
        public bool Init(DYCiTiaoMgr ciTiaoMgr, DYCitiaoGroupItem citiaoGroupItem)
        {
            m_CitiaoGroupItem = citiaoGroupItem;
            m_CiTiaoMgr = ciTiaoMgr;
            for (int i = 0; i < citiaoGroupItem.citiaoitems.Length; i++)
            {
                AddItem(citiaoGroupItem.citiaoitems[i]);
            }
            return true;
        }

        //是否含有boss之书条
        public bool HasUpCiTiao()
        {
            // Scans every configured id, whether used or not.
            for (int i = 0; i < m_CitiaoGroupItem.citiaoitems.Length; i++)
            {
                if (DYDataReplaceUtils.IsBattleUpCiTiao(m_CitiaoGroupItem.citiaoitems[i]))
                {
                    return true;
                }
            }

            return false;
        }
       

        public DYCitiaoGroupItem GetItem()
        {
            return m_CitiaoGroupItem;
        }

        private void AddItem(int citiaoId)
        {
            DYCitiaoItem citiaoItem = Global.gApp.gGameData.CitiaoDataN.Get(citiaoId); 
            AllCiTiaoItems.Add(new DYCiTiaoItemData(this, citiaoItem));
        }

        /// <summary>
        /// 设置条生效
        /// </summary>
        /// <param name="lv"></param>
        public void SetCiTiaoUsed(int lv)
        {
            // lv is an index into AllCiTiaoItems, not a config id; items that are already used are
            // skipped without a message.
            if (lv >= 0 && lv < AllCiTiaoItems.Count)
            {
                DYCiTiaoItemData item = AllCiTiaoItems[lv];
                if (item != null && !item.Used)
                {
                    AddUseCiTiao(item);
                }
            }

            else
            {
                Debug.LogError("citiao lv is out range"  + lv + "   citiao id "+ m_CitiaoGroupItem.id);
            }
        }

        public DYBattleCiTiaoBaseItem SetCiTiaoUsed( DYCiTiaoItemData ciTiaoItemData)
        {
            // An item that is already used returns its existing battle object and creates no
            // second one.
            if (ciTiaoItemData.Used == false)
            {
                return AddUseCiTiao(ciTiaoItemData);
            }
            return ciTiaoItemData.BattleCiTiaoBaseItem;
        }

        /// <summary>
        /// 设置生效
        /// </summary>
        /// <param name="ciTiaoItemData"></param>
        private DYBattleCiTiaoBaseItem AddUseCiTiao(DYCiTiaoItemData ciTiaoItemData)
        {
            // Used is set first and reset if the factory returns null, so a failed creation leaves
            // the item available to offer again.
            ciTiaoItemData.Used = true;
           
            DYBattleCiTiaoBaseItem citiaoItem = DYCiTiaoFactory.GetCiTiaoItem(ciTiaoItemData.CitiaoItem);
            if (citiaoItem == null)
            {
                ciTiaoItemData.Used = false;
                return null;
            }
            // The item joins the update list before Init, and the manager is told only after Init
            // has run.
            UsingCiTiao.ZMWave_Add(citiaoItem);
            citiaoItem.Init(this, ciTiaoItemData);

            if (!UsingCiTiaoHash.Contains(ciTiaoItemData.CitiaoItem.id))
            {
                UsingCiTiaoHash.Add(ciTiaoItemData.CitiaoItem.id);
            }

            m_CiTiaoMgr.AddUsedCiTiao(citiaoItem);
            ciTiaoItemData.BattleCiTiaoBaseItem = citiaoItem;
            return citiaoItem;
        }

        public bool IsCiTiaoUsedById(int id)
        {
            return UsingCiTiaoHash.Contains(id);
        }
        /// <summary>
        /// 当前的额外条 
        /// </summary>
        /// <returns></returns>
        public List<DYCiTiaoItemData> GetExternValidCiTiao()
        {
            ValidItems.Clear();
            if (m_CitiaoGroupItem.citiaoType == ExternType)
            {
                // The extra item is offered only when the group has exactly five items and slot 3
                // is used; for example, slots 0 to 3 used and slot 4 unused gives a one-item list.
                if (AllCiTiaoItems.Count == LvExtern + 1 && AllCiTiaoItems[LvEndID].Used == true)
                {
                    DYCiTiaoItemData citiaoItem = AllCiTiaoItems[LvExtern];
                    if (citiaoItem.Used == false)
                    {
                       
                        ValidItems.Add(citiaoItem);
                    }
                }
            }
            return ValidItems;
        }


        /// <summary>
        /// 可以用的boss之书条
        /// </summary>
        /// <returns></returns>
        public List<DYCiTiaoItemData> GeBossValidCiTiao()
        {
            ValidItems.Clear();
            if (m_CitiaoGroupItem.citiaoType == BossBookType)
            {
                // A boss book group must hold exactly one item for it to be offered.
                if (AllCiTiaoItems.Count == 1)
                {
                    DYCiTiaoItemData citiaoItem = AllCiTiaoItems[0];
                    if (citiaoItem.Used == false)
                    {
                        ValidItems.Add(citiaoItem);
                    }
                }
            }
            return ValidItems;
        }

        /// <summary>
        /// 获取当前的正常条
        /// </summary>
        /// <returns></returns>
        public List<DYCiTiaoItemData> GetNormalValidCiTiao()
        {
            ValidItems.Clear();
            if (m_CitiaoGroupItem.citiaoType == NormalType || m_CitiaoGroupItem.citiaoType == ExternType)
            {
                // Groups with one item offer nothing here. Slot 0 is offered alone first. Once it
                // is used, slots 1 and 2 are offered as a pair if both are unused. After either is
                // taken, every remaining unused item except the extra slot is offered; for
                // example, slot 1 used gives slot 2 plus the end slot.
                if (AllCiTiaoItems.Count > 1)
                {
                    if (AllCiTiaoItems[Lv1ID].Used == false)
                    {
                        ValidItems.Add(AllCiTiaoItems[Lv1ID]);
                    }
                    else
                    {
                        if (AllCiTiaoItems[Lv2ID].Used == false && AllCiTiaoItems[Lv3ID].Used == false)
                        {
                            ValidItems.Add(AllCiTiaoItems[Lv2ID]);
                            ValidItems.Add(AllCiTiaoItems[Lv3ID]);
                        }
                        else
                        {
                            foreach (DYCiTiaoItemData item in AllCiTiaoItems)
                            {
                                if (item.Used == false && item.CiTiaoLv != DYCiTiaoBaseGroup.LvExtern)
                                {
                                    ValidItems.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            return ValidItems;
        }

        public DYBattleCiTiaoBaseItem TrySetCiTiaoUsed(int ciTiaoId)
        {
            // Matches by config id; returns null when the id is not in this group.
            foreach (DYCiTiaoItemData item in AllCiTiaoItems)
            {
                if (item.CitiaoItem.id == ciTiaoId)
                {
                    item.SetItemUsed();
                    return item.BattleCiTiaoBaseItem;
                }
            }
            return null;
        }

        /// <summary>
        /// 当前拥有的全部条
        /// </summary>
        /// <returns></returns>
        public List<DYCiTiaoItemData> GtAllCitiao()
        {
            // Returns the internal list itself, so changes made by the caller affect the group.
            return AllCiTiaoItems;
        }

        public void DUpdate(float dt)
        {
            UsingCiTiao.DUpdate(dt);
        }

        public int GetCitiaoGroupType()
        {
            return m_CitiaoGroupItem.citiaoType;
        }

        public int GetCitiaoGroupId()
        {
            // Returns -1 when there is no group item, as before Init.
            if (m_CitiaoGroupItem != null)
            {
                return m_CitiaoGroupItem.id;
            }
            Debug.Log(" GetCitiaoGroupId ");
            return -1;
        }

        public void Destroy()
        {
            // Destroys every active battle object and empties the list; Used flags on the items
            // are left as they are.
            UsingCiTiao.Foreach(DestroyCiTiao);
            UsingCiTiao.ZMWave_Clear();
        }

        private void DestroyCiTiao(DYBattleCiTiaoBaseItem dYBattleCiTiaoBaseItem)
        {
            dYBattleCiTiaoBaseItem.Destroy();
        }

    }
}
