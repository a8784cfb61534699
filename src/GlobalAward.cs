/// <summary>
/// Award kinds of the task table (Tab_TaskList AwardType).
/// </summary>
public class GlobalAward
{
	public enum AWARD_TYPE
	{
		RES = 1,        // resource, AwardID is a PlayerRes.RES_TYPE
		ITEM = 2,       // item, AwardID is a Tab_Item id
	}
}
