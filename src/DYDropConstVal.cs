/// <summary>
/// <para>掉落表的值</para>
/// </summary>
public class DYDropConstVal
{
	/// <summary>
	/// 广告抽装备
	/// </summary>
	public const int ADDrawEquip = 10001;
	/// <summary>
	/// 广告抽装备保底
	/// </summary>
	public const int ADDrawEquipGuarantees = 10002;
	/// <summary>
	/// 钻石抽装备
	/// </summary>
	public const int DiamondDrawEquip = 10003;
	/// <summary>
	/// 钻石抽装备保底
	/// </summary>
	public const int DiamondDrawEquipGuarantees = 10004;
	/// <summary>
	/// 广告抽武器升级道具
	/// </summary>
	public const int ADDrawWeaponUpgradeProp = 10011;
    /// <summary>
	/// 钻石抽武器升级道具
	/// </summary>
    public const int DiamondDrawWeaponUpgradeProp = 10012;

    /// <summary>
	/// 降落伞需要服务器计算的未满级武器
	/// </summary>
    public const int ParachuteEquipWeaponNotMaxLv = 23001;

    /// <summary>
	/// 降落伞需要服务器计算的额外奖励
	/// </summary>
    public const int ParachuteEquipWeaponQualityLessPurple = 23002;

    /// <summary>
	/// 降落伞需要服务器计算的额外奖励
	/// </summary>
    public const int ParachuteEquipWeaponQualityGEPurple = 23003;

}
