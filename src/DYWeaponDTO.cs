/*
 * Stores the player's weapon list, with each weapon's id, level and quality, plus the equipped
 * weapon id and a transition counter.
 */
using System.Collections.Generic;

public class DYWeaponItemDTO
{
    public int Id;
    public int Lv;
    public int Quality;
    public int State;
    public int NewQuality; //新的品质变化，一开始都为1品质
    public DYWeaponItemDTO()
    {
        Lv = 1;
        Quality = 0;
        State = 0;
        NewQuality = 1;
    }

    /// <summary>
    /// The quality argument goes to NewQuality; Quality is always set to 0.
    /// </summary>
    public DYWeaponItemDTO(int id, int lv, int quality)
    {
        Id = id;
        Lv = lv;
        Quality = 0;
        State = 0;
        NewQuality = quality;
    }

    /// <summary>
    /// Reports NewQuality, not the Quality field.
    /// </summary>
    public int GetQuality()
    {
        return NewQuality;
    }
}

public class DYWeaponDTO : DYBaseDTO
{
    public int EquipWeaponId;
    public int WeaponItemTransitionCount;
    public DYWeaponDTO()
    {
        WeaponItemTransitionCount = 0;
    }
    
    public List<DYWeaponItemDTO> Datas = new List<DYWeaponItemDTO>();
}
