/// <summary>
/// Language string ids (Tab_Languages), named after the text they hold.
/// </summary>
public static class AsianTextKey
{
	public const int E_IN_GUILD_19297 = 19297;
}
