namespace VelbeRio.Table
{
	/// <summary>
	/// Values of Tab_Shop.Class, the same numbers as UiShop.Category: hard currency packs are 1 and
	/// the month card, which pays hard currency daily, is 9.
	/// </summary>
	public enum ShopClassType
	{
		HARD_CURRENCY = 1,
		DAILY_HC = 9,
	}
}
