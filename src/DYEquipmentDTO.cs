/*
 * Holds equipment save data in two forms, level records and rank/count/wear records per equipment
 * group. Each form lives in a dictionary keyed by the group ID's decimal string. The class also
 * keeps per-role equip maps and lists of new and upgraded equipment IDs.
 */
using System.Collections.Generic;

public class DYEquipmentDTO : DYBaseDTO
{
    public Dictionary<string, DYEquipmentItemDTO> Datas;
    public Dictionary<string, Dictionary<string, int>> RolesEquipDatas;
    public List<int> NewEquipData;
    
    public List<int> UpgradeEquipData;
    //装备系统v2数据
    public Dictionary<string, DYEquipDTO> DataV2;
    public DYEquipmentDTO()
    {
        Datas = new Dictionary<string, DYEquipmentItemDTO>();
        DataV2 = new Dictionary<string, DYEquipDTO>();
        RolesEquipDatas = new Dictionary<string, Dictionary<string, int>>();
        NewEquipData = new List<int>();
        UpgradeEquipData = new List<int>();
    }

    /// <summary>
    /// Gets or creates. A missing group gets a record with its id set and lv and sameItemCount at
    /// 0, stored before returning, so later calls return the same instance.
    /// </summary>
    public DYEquipmentItemDTO GetEquipDTO(int equipGroupId)
    {
        DYEquipmentItemDTO itemDto;
        if (!Datas.TryGetValue(equipGroupId.ToString(), out itemDto))
        {
            itemDto = new DYEquipmentItemDTO();
            itemDto.id = equipGroupId;
            Datas.Add(equipGroupId.ToString(), itemDto);
        }

        return itemDto;
    }

    /// <summary>
    /// Applies the same get-or-create rule to the second form; the new record starts with an empty
    /// info map.
    /// </summary>
    public DYEquipDTO GetEquipDTOV2(int equipGroupId)
    {
        DYEquipDTO itemDto;
        if (!DataV2.TryGetValue(equipGroupId.ToString(), out itemDto))
        {
            itemDto = new DYEquipDTO();
            itemDto.id = equipGroupId;
            DataV2.Add(equipGroupId.ToString(), itemDto);
        }
        return itemDto;
    }
}

public class DYEquipmentItemDTO
{
    public int id;
    public int lv;
    public int sameItemCount;

    public DYEquipmentItemDTO()
    {
        id = 0;
        lv = 0;
        sameItemCount = 0;
    }
}
//v2数据
public class LocalEquipInfo
{
    public int rank;
    public int count;
    public int wear;
}
public class DYEquipDTO
{
    public int id;
    public Dictionary<string, LocalEquipInfo> info;
    public DYEquipDTO()
    {
        id = 0;
        info = new Dictionary<string, LocalEquipInfo>();
    }
}
