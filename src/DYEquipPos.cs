/// <summary>
/// <para>装备部位的值</para>
/// </summary>
public class DYEquipPos
{

	/// <summary>
	/// 所有
	/// </summary>
	public const int All = 0;

	/// <summary>
	/// 武器
	/// </summary>
	public const int Weapon = 1;

	/// <summary>
	/// 衣服
	/// </summary>
	public const int Cloth = 2;

	/// <summary>
	/// 裤子
	/// </summary>
	public const int Pants = 3;

	/// <summary>
	/// 鞋子
	/// </summary>
	public const int Shoe = 4;

	/// <summary>
	/// 戒指
	/// </summary>
	public const int RingLeft = 5;

	/// <summary>
	/// Equals the highest slot value, RingLeft. Update it when a slot above 5 is added.
	/// </summary>
	public const int LastIndex = 5;
}
