/// <summary>
/// Time spans in seconds.
/// </summary>
public static class document
{
	public const int ONE_MINUTE_TIME = 60;
	public const int ONE_HOUR_TIME = 3600;
	public const int ONE_DAY_TIME = 86400;
}
