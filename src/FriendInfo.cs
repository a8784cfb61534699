/*
 * Holds one friend's profile and converts it between two forms: a '|'-separated string of 15
 * fields for saving, and an SFSObject for SmartFoxServer messages. offlineTime, sendtime and
 * gettime travel only in the SFSObject form, and online is only read from it. valid travels only
 * in the string form. GetParamsCount lets callers step over an embedded FriendInfo in a split
 * string.
 */
using UnityEngine;

[System.Serializable]
public class FriendInfo
{
    public string uuid;
    public int level;
    public int icon;
    public string nickname;
    public int reputation;
    public int hp;
    public int sp;
    public int troopcount;
    public int equip;
    public int goodwillexp;
    public int goodwilllevel;
    public int vipLevel;
    public int valid;

    public int offlineTime;
    public bool online;
    
    public int sendtime;
    public int gettime;

    public int armyPower;

    public int hcCost;

    /// <summary>
    /// Must equal the number of fields SaveAsString writes, because FriendMessage uses it to find
    /// the field after an embedded FriendInfo.
    /// </summary>
    public static int GetParamsCount()
    {
        return 15;// uuid"|" level"|" icon"|" nickname  "|" reputation  "|" hp  "|" sp "|" troopcount   "|" equip  "|"   goodwillexp  "|" goodwilllevel "|" valid "|" vipLevel "|"armyPower"|"hcCost
    }

    /// <summary>
    /// Fields are written in the order ReadFromString reads them. A '|' in the nickname becomes '_'
    /// so it cannot add fields. A null nickname gives an empty field.
    /// </summary>
    public string SaveAsString()
    {
        return uuid + "|" + level + "|" + icon + "|" + (nickname == null ? null : nickname.Replace('|', '_')) + "|" + reputation + "|" + hp + "|" + sp + "|" + troopcount + "|" + equip + "|" + goodwillexp + "|" + goodwilllevel + "|" + valid + "|" + vipLevel + "|" + armyPower + "|" + hcCost;
    }

    /// <summary>
    /// Reads fields from startIdx in SaveAsString's order. startIdx is a local copy, so the
    /// caller's index does not move. int.Parse throws on a non-numeric field. Example: with
    /// startIdx 3, uuid is strs[3] and vipLevel is strs[15].
    /// </summary>
    public void ReadFromString(string[] strs,int startIdx)
    {
        uuid = strs[startIdx++];
        level = int.Parse(strs[startIdx++]);
        icon = int.Parse(strs[startIdx++]);
        nickname = strs[startIdx++];
        reputation = int.Parse(strs[startIdx++]);
        hp = int.Parse(strs[startIdx++]);
        sp = int.Parse(strs[startIdx++]);
        troopcount = int.Parse(strs[startIdx++]);
        equip = int.Parse(strs[startIdx++]);
        goodwillexp = int.Parse(strs[startIdx++]);
        goodwilllevel = int.Parse(strs[startIdx++]);
        valid = int.Parse(strs[startIdx++]);
        vipLevel = int.Parse(strs[startIdx++]);
        // armyPower and hcCost are read only when the array holds them, so shorter strings
        // still load. Both then stay at their default of 0.
        if ( strs.Length > startIdx )
        {
             armyPower = int.Parse(strs[startIdx++]);
        }
		if( strs.Length > startIdx )
		{
			hcCost = int.Parse(strs[startIdx++]);
		}

    }

    /// <summary>
    /// Builds a new SFSObject with each field under its own name; valid and online are not
    /// included.
    /// </summary>
    public Sfs2X.Entities.Data.ISFSObject ToSFSObject()
    {
        Sfs2X.Entities.Data.ISFSObject sfsObject = new Sfs2X.Entities.Data.SFSObject();
        sfsObject.PutUtfString("uuid",uuid);
        sfsObject.PutInt("level",level);
        sfsObject.PutInt("icon",icon);
        sfsObject.PutUtfString("nickname",nickname);
        sfsObject.PutInt("reputation",reputation);
        sfsObject.PutInt("hp",hp);
        sfsObject.PutInt("sp",sp);
        sfsObject.PutInt("troopcount",troopcount);
        sfsObject.PutInt("equip",equip);
        sfsObject.PutInt("goodwillexp",goodwillexp);
        sfsObject.PutInt("goodwilllevel",goodwilllevel);
        sfsObject.PutInt("vipLevel",vipLevel);
        sfsObject.PutInt("offlineTime",offlineTime);
        sfsObject.PutInt("sendtime",sendtime);
        sfsObject.PutInt("gettime",gettime);
        sfsObject.PutInt( "armyPower", armyPower );
		sfsObject.PutInt( "hcCost", hcCost );
        return sfsObject;
    }


    /// <summary>
    /// Reads the keys ToSFSObject writes plus online; valid is not read here and keeps its previous
    /// value.
    /// </summary>
    public void FromSFSObject( Sfs2X.Entities.Data.ISFSObject _isfsobject )
    {
        this.uuid = _isfsobject.GetUtfString("uuid");
        this.level = _isfsobject.GetInt("level");
        this.icon = _isfsobject.GetInt("icon");
        this.nickname = _isfsobject.GetUtfString("nickname");
        this.reputation = _isfsobject.GetInt("reputation");
        this.hp = _isfsobject.GetInt("hp");
        this.sp = _isfsobject.GetInt("sp");
        this.troopcount = _isfsobject.GetInt("troopcount");
        this.equip = _isfsobject.GetInt("equip");
        this.goodwillexp = _isfsobject.GetInt("goodwillexp");
        this.goodwilllevel = _isfsobject.GetInt("goodwilllevel");
        this.vipLevel = _isfsobject.GetInt("vipLevel");
        this.offlineTime = _isfsobject.GetInt("offlineTime");        
        this.online = _isfsobject.GetBool("online");        
        this.sendtime = _isfsobject.GetInt("sendtime");
        this.gettime = _isfsobject.GetInt("gettime");
        this.armyPower = _isfsobject.GetInt("armyPower");
		this.hcCost = _isfsobject.GetInt("hcCost");
    }
}
