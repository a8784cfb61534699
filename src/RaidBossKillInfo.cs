/*
 * Data for one boss show: two player candidates, the boss, their attribute ids and a name
 * override.
 */
using UnityEngine;

public class RaidBossKillInfo
{
    public int myUnitAttributeId1;
    public Actor myActor1;

    public int myUnitAttributeId2;
    public Actor myActor2;

    public int bossUnitAttributeId;
    public Actor bossActor;

    public string specName = string.Empty;
}
