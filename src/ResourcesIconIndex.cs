/// <summary>
/// Icon ids (Tab_Icon) used by name.
/// </summary>
public enum ResourcesIconIndex
{
	sns_coin = 109,     // hard currency
}
