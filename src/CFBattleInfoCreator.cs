/// <summary>
/// Ids of the battle info texts (rows of the dynamic text effect table) that
/// GlobalFunction.CreateAndShowBattleInfoText shows.
/// </summary>
public class CFBattleInfoCreator
{
	public enum ImageType
	{
		// The "dodge" text, Global.BattleInfoType.Dodge.
		YIHUO = 4,
	}
}
