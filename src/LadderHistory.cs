/*
 * Records one ladder battle: whether the attacker won, the battle time, and both sides'
 * ServerLadderData, which FromSFSObject fills in place from two nested objects.
 */
using System;
using Sfs2X.Entities.Data;

[Serializable]
public class LadderHistory
{
    public bool isAttackWin; //攻击方是否胜利,如果false则攻击方上一名次也改变
    public int battleTime;
    public ServerLadderData attackSld = new ServerLadderData();
    public ServerLadderData beAttackSld = new ServerLadderData();

    public void FromSFSObject (ISFSObject data)
    {
        isAttackWin = data.GetBool("isAttackWin");
        battleTime = data.GetInt("battleTime");
        attackSld.FromSFSObject(data.GetSFSObject("attackSld"));
        beAttackSld.FromSFSObject(data.GetSFSObject("beAttackSld"));
    }
}
