/// <summary>
/// Slots of GlobalFunction.activityIsChangeArray, which is indexed by Global.ActivityType. The
/// gift package re-reads the code and slogan exchange activities (1, 2); the shop re-reads the
/// HC buy and HC exchange activities (4, 5).
/// </summary>
public enum ActivityArrayIndex
{
	VipExp = 1,
	Recharge = 2,
	Powerpoint = 4,
	Gift = 5,
	RelationSkill = 6,
}
