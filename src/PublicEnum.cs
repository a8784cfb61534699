/// <summary>
/// Enums shared with the server tables.
/// </summary>
public class PublicEnum
{
	/// <summary>
	/// Tab_Goods.GoodsType: 0 invalid, 1 resource, 2 lord-level reward, 3 consumable item,
	/// 4 kill achievement, 5 equipment.
	/// </summary>
	public enum GoodsType
	{
		INVALID = 0,
		RESOURCE = 1,
		REWARD = 2,
		ITEM = 3,
		ACHIEVEMENT = 4,
		EQUIP = 5,
	}
}
