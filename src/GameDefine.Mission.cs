/// <summary>
/// Mission definitions shared with the server.
/// </summary>
public class GameDefineMission
{
	/// <summary>
	/// Which board NetworkMission.MissionUI opens.
	/// </summary>
	public enum RankType
	{
		COUNTRY = 1,
		LORD = 2,
		ITEM = 3,
	}
}
