/// <summary>
/// What UIRaidBoss shows: nothing, a raid boss killed, or a raid boss that ran away.
/// </summary>
public enum ShowType
{
	None,
	BossKill,
	BossRun,
}
