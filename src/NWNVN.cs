/*
 * Holds the data for an NvN war mode: battle reports, a player's three-army allocation, the
 * revenge list, a player's per-war progress, and the server's map and per-node state. Each type
 * maps its public fields to or from a SmartFoxServer ISFSObject under fixed string keys, so the
 * key strings, not the field names, must match what the other side sends. NwPlayerExtraEnemy is
 * only ever read. NwServerNvnInfo keeps per-force arrays sized by Global.MaxForceNum plus a
 * dictionary of NwServerNvnNodeInfo keyed by node id, and derives force shares and a hot-node list
 * from them. Its FormSfsObject leaves that dictionary untouched.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

// 战报
public class NwNvnBattleInfo
{
	/// <summary>
	/// Attacker fields come first with the attack_ prefix, and defender fields follow with
	/// beAttack_. The serializers shorten these prefixes to a_ and b_ keys.
	/// </summary>
	public int attack_froceId;			// 势力ID
	public int attack_unit_Id;			// 城市ID
	public string attack_name;			// 玩家名字
	public int attack_name_Id;			// 玩家名字ID
	public int attack_vip_level;		// vip等级
    public string attack_uuid;          // 玩家uuid
    public int attack_sp;               // 战力
    public int attack_leadership;       // 统御值
    public int attack_icon;             // 玩家头像
    public PlayerArmy attack_army;      // 玩家部队
    public int attack_lord_level;       // 玩家等级
    public int beAttack_froceId;        // 敌对势力ID
	public int beAttack_unit_Id;		// 敌对城市Id
	public string beAttack_name;		// 敌对玩家名字
	public int beAttack_name_Id;		// 敌对玩家名字ID
	public int beAttack_vip_level;		// 敌对vip等级
	public bool battleResult;			// 战斗结果	
	public int fightNodeId;             // 战斗节点
	public int serialnumber;			// 战报序列号
	public int fightTime;				// 战斗时间

	public NwNvnBattleInfo()
	{
		attack_froceId = 0;			// 势力ID
		attack_unit_Id = 0;			// 城市ID
		attack_name = string.Empty;			// 玩家名字
		attack_name_Id = 0;			// 玩家名字ID
		attack_vip_level = 0;		// vip等级
		attack_uuid = string.Empty;
		attack_sp = 0;
        attack_leadership = 0;
        attack_icon = 0;
        // The army is created here so that FromSFSObject can fill it in place and ToSFSObject can
        // call ToSFSArray on it without a null check.
        attack_army = new PlayerArmy();
        attack_lord_level = 0;
        beAttack_froceId = 0;			// 敌对势力ID
		beAttack_unit_Id = 0;			// 敌对城市Id
		beAttack_name = string.Empty;			// 敌对玩家名字
		beAttack_name_Id = 0;		// 敌对玩家名字ID
		beAttack_vip_level = 0;		// 敌对vip等级
		battleResult = false;			// 战斗结果	
		fightNodeId = 0;             // 战斗节点
		serialnumber = 0;			// 战报序列号
	}

	/// <summary>
	/// Builds a fresh object on each call. The attacker's army is nested as an SFS array under
	/// a_army, and the names and uuid are stored as UTF strings.
	/// </summary>
	public ISFSObject ToSFSObject()
	{
		ISFSObject sfsObj = new SFSObject ();
		sfsObj.PutInt("a_f_id",attack_froceId);
		sfsObj.PutInt("a_u_id",attack_unit_Id);
		sfsObj.PutInt("a_n_id",attack_name_Id);
		sfsObj.PutUtfString("a_name",attack_name);
		sfsObj.PutInt("a_vip",attack_vip_level);
        sfsObj.PutUtfString("a_uuid", attack_uuid);
        sfsObj.PutInt("a_sp", attack_sp);
        sfsObj.PutInt("a_leadership", attack_leadership);
        sfsObj.PutInt("a_icon", attack_icon);
        sfsObj.PutSFSArray("a_army", attack_army.ToSFSArray());
        sfsObj.PutInt("a_lord_level", attack_lord_level);
        sfsObj.PutInt("b_f_id", beAttack_froceId);
        sfsObj.PutInt("b_u_id", beAttack_unit_Id);
        sfsObj.PutInt("b_n_id", beAttack_name_Id);
        sfsObj.PutUtfString("b_name", beAttack_name);
        sfsObj.PutInt("b_vip", beAttack_vip_level);
        sfsObj.PutBool("result", battleResult);
        sfsObj.PutInt("nodeId", fightNodeId);
        sfsObj.PutInt("fightTime", fightTime);

        return sfsObj;
	}

	/// <summary>
	/// Reads the same keys that ToSFSObject writes, so the two methods must change together. When
	/// a_army is absent, the existing attack_army keeps its previous contents instead of being
	/// reset.
	/// </summary>
	public void FromSFSObject(ISFSObject data)
	{
		attack_froceId = data.GetInt ("a_f_id");
		attack_unit_Id = data.GetInt ("a_u_id");
		attack_name_Id = data.GetInt ("a_n_id");
		attack_name = data.GetUtfString ("a_name");
		attack_vip_level = data.GetInt ("a_vip");
        attack_uuid = data.GetUtfString("a_uuid");
        attack_sp = data.GetInt("a_sp");
        attack_leadership = data.GetInt("a_leadership");
        attack_icon = data.GetInt("a_icon");
        if(data.GetSFSArray("a_army") != null)
            attack_army.FromSFSArray(data.GetSFSArray("a_army"));
        attack_lord_level = data.GetInt("a_lord_level");
        beAttack_froceId = data.GetInt ("b_f_id");
		beAttack_unit_Id = data.GetInt ("b_u_id");
		beAttack_name_Id = data.GetInt ("b_n_id");
		beAttack_name = data.GetUtfString ("b_name");
		beAttack_vip_level = data.GetInt ("b_vip");
		battleResult = data.GetBool ("result");
		fightNodeId = data.GetInt ("nodeId");
        fightTime = data.GetInt("fightTime");
    }
}


//单个玩家的调配数据 服务器接口数据
public class NwNvnPalmData
{
	/// <summary>
	/// There is no constructor setup, so the ints start at 0 and the two strings start empty until
	/// FromSFSObject overwrites them.
	/// </summary>
	public int m_LordLevel;
	public int m_ContibuteNum;
    public int m_vipId;
	public int m_heroID;
	public string m_uuid = string.Empty;
	public string m_nickName = string.Empty;
	// 部队1
	public int m_army1_id1;
	public int m_army1_id2;
	public int m_army1_fight;
	// 部队2
	public int m_army2_id1;
	public int m_army2_id2;
	public int m_army2_fight;
	// 部队3
	public int m_army3_id1;
	public int m_army3_id2;
	public int m_army3_fight;
    // 模型ID
    public int m_army1_mode1;
    public int m_army1_mode2;
    public int m_army2_mode1;
    public int m_army2_mode2;
    public int m_army3_mode1;
    public int m_army3_mode2;
    //势力ID
    public int m_forceId;
    public NwNvnPalmData()
	{

	}

	/// <summary>
	/// Some keys differ from the field names: m_LordLevel goes under level, m_ContibuteNum under
	/// conNum, m_nickName under name and m_heroID under heroId. FromSFSObject reads these same
	/// keys, so renaming a key on one side means renaming it on the other.
	/// </summary>
	public ISFSObject ToSFSObject()
	{
		ISFSObject data = new SFSObject ();
		data.PutInt ("level",m_LordLevel);
		data.PutInt ("conNum",m_ContibuteNum);
		data.PutUtfString ("name",m_nickName);
		data.PutUtfString ("uuid",m_uuid);
        data.PutInt("vipId", m_vipId);

        data.PutInt ("army1_id1",m_army1_id1);
		data.PutInt ("army1_id2",m_army1_id2);
		data.PutInt ("army1_fight",m_army1_fight);

		data.PutInt ("army2_id1",m_army2_id1);
		data.PutInt ("army2_id2",m_army2_id2);
		data.PutInt ("army2_fight",m_army2_fight);

		data.PutInt ("army3_id1",m_army3_id1);
		data.PutInt ("army3_id2",m_army3_id2);
		data.PutInt ("army3_fight",m_army3_fight);

		data.PutInt ("heroId",m_heroID);

        data.PutInt("army1_mode1", m_army1_mode1);
        data.PutInt("army1_mode2", m_army1_mode2);

        data.PutInt("army2_mode1", m_army2_mode1);
        data.PutInt("army2_mode2", m_army2_mode2);

        data.PutInt("army3_mode1", m_army3_mode1);
        data.PutInt("army3_mode2", m_army3_mode2);
        data.PutInt("forceId", m_forceId);
        return data;
    }

	/// <summary>
	/// Overwrites every field by key, so the order of reads here need not match the order of writes
	/// in ToSFSObject.
	/// </summary>
	public void FromSFSObject(ISFSObject data)
	{
		m_LordLevel = data.GetInt ("level");
		m_ContibuteNum = data.GetInt ("conNum");
		m_nickName = data.GetUtfString ("name");
		m_uuid = data.GetUtfString ("uuid");
        m_vipId = data.GetInt("vipId");


        m_army1_id1 = data.GetInt ("army1_id1");
		m_army1_id2 = data.GetInt ("army1_id2");
		m_army1_fight = data.GetInt ("army1_fight");

		m_army2_id1 = data.GetInt ("army2_id1");
		m_army2_id2 = data.GetInt ("army2_id2");
		m_army2_fight = data.GetInt ("army2_fight");

		m_army3_id1 = data.GetInt ("army3_id1");
		m_army3_id2 = data.GetInt ("army3_id2");
		m_army3_fight = data.GetInt ("army3_fight");

		m_heroID = data.GetInt ("heroId");

        m_army1_mode1 = data.GetInt("army1_mode1");
        m_army1_mode2 = data.GetInt ("army1_mode2");

        m_army2_mode1 = data.GetInt("army2_mode1");
        m_army2_mode2 = data.GetInt("army2_mode2");

        m_army3_mode1 = data.GetInt("army3_mode1");
        m_army3_mode2 = data.GetInt("army3_mode2");

        m_forceId = data.GetInt("forceId");
    }
}

//复仇玩家列表
public class NwPlayerExtraEnemy
{
    public string uuid;                 //复仇玩家uuid
    public string playerName;           //复仇玩家名字
    public int extraEnemyId;            //索引 1,2,3
    public int killNum;                 //击杀数
    public int rank;                    //击杀排序，按照1,2,3获得
    public int curRank;                 //当前排名，随时变化
    public int received;                //是否领取，发奖时置1
	public int vip;                     //vip等级 
    public int portraitId;              //头像
    public int lv;                      //军队等级  
    public int valid;

    public NwPlayerExtraEnemy()
    {

    }

    

    /// <summary>
    /// Fills this entry from an ISFSObject. The class has no writer, so entries only flow inward.
    /// </summary>
    public void FromSFSObject(ISFSObject data)
    {
        uuid = data.GetUtfString("uuid");
        playerName = data.GetUtfString("playerName");
        extraEnemyId = data.GetInt("extraEnemyId");
        killNum = data.GetInt("killNum");
        rank = data.GetInt("rank");
        curRank = data.GetInt("curRank");
        received = data.GetInt("received");
        portraitId = data.GetInt("portraitId");
		vip = data.GetInt ("vip");
		lv = data.GetInt ("lv");
        valid = data.GetInt("valid");
    }
}

/// <summary>
/// A player's counters for one war, identified by mapset and warindex, which round-trip through
/// ISFSObject.
/// </summary>
public class NwPlayerNvnInfo
{
	public int mapset;
	public int warindex;
	public int force;
	public int contribution;
	public int activity;
	public int fight;
	public int win;
	public int judgement;
	public int viald; //开局第四天给也置1
	/// <summary>
	/// The list is created once and reused. FromSFSObject refills it in place, so any reference
	/// held elsewhere sees the new contents.
	/// </summary>
	public List<int> gainList = new List<int>();
	public int gainFinished; //中间奖有没领
	public int contributAvailable; //非本期结束贡献如果还有置1
    public int gainActivityLv;      //领取的活动度宝箱

    public int maxTop;              //历史最高连胜
    public int currentTop;          //当前连胜
    public int successiveVictory;   //连胜修改暂停接口
    public int killArmy;            //天杀军膂命中次数
    public int loseArmy;            //天杀军膂失败次数
    public int curVictoryCount;     //攻占节点次数(不清0)
    public int lastAwardVictoryCount;//上次领取时攻占的次数

    public NwPlayerNvnInfo ()
	{

	}

	/// <summary>
	/// gainFinished is written under the key IsGainCAward. gainList is sent as a separate array
	/// produced by ToArray.
	/// </summary>
	public ISFSObject ToSFSObject()
	{
		ISFSObject data = new SFSObject ();
		data.PutInt ("mapset",mapset);
		data.PutInt ("warindex",warindex);
		data.PutInt ("force",force);
		data.PutInt ("contribution",contribution);
		data.PutInt ("activity",activity);
		data.PutInt ("fight",fight);
		data.PutInt ("win",win);
		data.PutInt ("judgement",judgement);
		data.PutInt ("IsGainCAward",gainFinished);
		data.PutInt ("contributAvailable",contributAvailable);
		data.PutIntArray ("gainList",gainList.ToArray ());
        data.PutInt("gainActivityLv", gainActivityLv);

        //连胜奖励
        data.PutInt("maxTop", maxTop);
        data.PutInt("currentTop", currentTop);
        data.PutInt("successiveVictory", successiveVictory);
        data.PutInt("killArmy", killArmy);
        data.PutInt("loseArmy", loseArmy);
        data.PutInt("curVictoryCount", curVictoryCount);
        data.PutInt("lastAwardVictoryCount", lastAwardVictoryCount);
        return data;
    }

	public void FromSFSObject(ISFSObject data)
	{
		mapset = data.GetInt ("mapset");
		warindex = data.GetInt ("warindex");
		force = data.GetInt ("force");
		contribution = data.GetInt ("contribution");
		activity = data.GetInt ("activity");
		fight = data.GetInt ("fight");
		win = data.GetInt ("win");
		judgement = data.GetInt ("judgement");
		gainFinished = data.GetInt ("IsGainCAward");
		contributAvailable = data.GetInt ("contributAvailable");
        gainActivityLv = data.GetInt("gainActivityLv");
        //连胜奖励
        maxTop = data.GetInt("maxTop");
        currentTop = data.GetInt("currentTop");
        successiveVictory = data.GetInt("successiveVictory");
        killArmy = data.GetInt("killArmy");
        loseArmy = data.GetInt("loseArmy");
        curVictoryCount = data.GetInt("curVictoryCount");
        lastAwardVictoryCount = data.GetInt("lastAwardVictoryCount");

        // Clearing first makes the incoming array replace the old entries rather than extend them.
        // For example, an old list {1} followed by incoming {2, 5} gives {2, 5}.
        gainList.Clear();
		int[] list = data.GetIntArray ("gainList");
		for (int i = 0; i < list.Length; ++i)
		{
			gainList.Add (list[i]);
		}
		viald = data.GetInt ("viald");
	}
}


/// <summary>
/// Server-wide war state for one map, whose per-force arrays are indexed by force id from 0 to
/// Global.MaxForceNum - 1.
/// </summary>
public class NwServerNvnInfo
{
	public int m_mapatlas;
	public int m_mapid;
	public int m_warindex;
	public int m_status;                    
	public int m_judgement;
	public int m_fighttime;
	public int m_exploretime;
	/// <summary>
	/// All three per-force arrays always have Global.MaxForceNum slots. Clone relies on that length
	/// for both the source and the target.
	/// </summary>
	public int[] playerCount = new int[Global.MaxForceNum];
	public int[] forceNodecount = new int[Global.MaxForceNum];
	public float[] forceActivity = new float[Global.MaxForceNum];
	public List<int> fightNodeList = new List<int>();
	/// <summary>
	/// Node states keyed by node id. GetHotNodeByForce takes its candidate ids from here and checks
	/// them against fightNodeList.
	/// </summary>
	public Dictionary<int, NwServerNvnNodeInfo> nodeInfoList = new Dictionary<int, NwServerNvnNodeInfo>();

	public NwServerNvnInfo()
	{
		
	}

	/// <summary>
	/// Returns forceID's share of all counted nodes as a fraction; with counts 3, 1 and 4, force 0
	/// gets 3 / 8 = 0.375. Because sum is a float, the division is floating point, so when every
	/// count is 0 the result is 0/0, which is NaN. A forceID outside the array throws
	/// IndexOutOfRangeException.
	/// </summary>
	public float GetForceRate(int forceID)
	{
		float sum = 0.0f;
		foreach (int value in forceNodecount)
		{
			sum += value;
		}

		return forceNodecount[forceID] / sum;
	}

	/// <summary>
	/// Scales this force's node count by Global.NvnNodeForceValue without normalizing against the
	/// other forces.
	/// </summary>
	public float GetForceValue(int forceID)
	{
		return forceNodecount[forceID] * Global.NvnNodeForceValue;
	}

	/// <summary>
	/// Returns, as a float, the same total node count that GetForceRate divides by.
	/// </summary>
	public float GetTotalRange()
	{
		int totalRange = 0;
		for (int i = 0; i < Global.MaxForceNum; ++i)
		{
			totalRange += forceNodecount[i];
		}

		return totalRange;
	}

	//当前势力的热点
	public List<int> GetHotNodeByForce(int forceID)
	{
        // Returns up to 40 percent of the candidate nodes, rounded up, ordered from highest to
        // lowest total fight value. Outside NvN mode it returns an empty list.
        List<int> ret = new List<int>();
		// 取40%的节点为热点
		if (SlgManager.IsInNVNMode())
        {
            // A node is a candidate when its id is in both nodeInfoList and fightNodeList and
            // CheckNodeLink succeeds between the node's owner and the player's own force. Each
            // candidate maps to the sum of its forceFightvalue across all forces.
            Dictionary<int, int> temp = new Dictionary<int, int>();
            foreach (int key in nodeInfoList.Keys)
            {
                int value = 0;
                NwFoothold foothold = SlgManager.FindFhDataById(key);
                if (fightNodeList.Contains(key) && SlgGame.Active.CheckNodeLink(foothold.GetOwner(), SlgManager.GetMyForcesId()))
                {
                    foreach (int fightV in nodeInfoList[key].forceFightvalue)
                    {
                        value += fightV;
                    }
                    temp.Add(key, value);

                }


            }
            // For example, 6 candidates give 6 * 0.4 = 2.4, rounded up to 3 picks. Zero candidates
            // give zero picks, so the loop never runs and temp[-1] is never read. The count never
            // exceeds temp.Count and each pass removes one key, so temp is never empty inside the
            // loop.
            int count = (int)Mathf.Ceil((temp.Count * 0.4f));
            for (int index = 0; index < count; index++)
            {
                // Finds the maximum by a full scan on each pass. The first key seen seeds maxKey,
                // and only a strictly larger value replaces it, so on a tie the key enumerated
                // first wins.
                int maxKey = -1;
                foreach (int key in temp.Keys)
                {
                    if (maxKey == -1)
                    {
                        maxKey = key;
                    }
                    if (temp[key] > temp[maxKey])
                    {
                        maxKey = key;
                    }
                }
                // Stops early once the best remaining total is 0 or less, so nodes without fight
                // value are never returned. For example, totals {50, 0, 0} allow 2 picks but yield
                // only one node.
                if (temp[maxKey] > 0)
                {
                    ret.Add(maxKey);
                    temp.Remove(maxKey);
                }
                else
                {
                    break;
                }
            }
        }
 
        return ret;
	}

	/// <summary>
	/// Fills the summary fields, the per-force arrays and the fight list. Its keys atlasId, mapId,
	/// warid and status must match this message exactly; note that the node reader spells its war
	/// key warId.
	/// </summary>
	public void FormSfsObject(ISFSObject data)
	{
		m_mapatlas = data.GetInt ("atlasId");
		m_mapid = data.GetInt ("mapId");
		m_warindex = data.GetInt ("warid");
		m_status = data.GetInt ("status");
		m_judgement = data.GetInt ("judge");
		m_fighttime = data.GetInt ("fightT");
		m_exploretime = data.GetInt ("exploreT");
		
		int[] playerC = data.GetIntArray ("playerCount");
		int[] forsenodec = data.GetIntArray ("forceNodeCount");
		var fightl = data.GetIntArray("fightList");
		var forceActi = data.GetFloatArray("forceActivity");
		// Copies only as many entries as both arrays hold. Extra incoming entries are dropped, and
		// if fewer than Global.MaxForceNum arrive, the remaining slots keep their previous values
		// rather than being zeroed.
		for (int i = 0; i < playerC.Length; ++i)
		{
			if(i < playerCount.Length)
				playerCount[i] = playerC[i];
		}
		
		for (int i = 0; i < forsenodec.Length; ++i)
		{
			if(i < forceNodecount.Length)
				forceNodecount[i] = forsenodec[i];
		}
        for (int i = 0; i < forceActi.Length; ++i)
        {
            if (i < forceActivity.Length)
                forceActivity[i] = forceActi[i];
        }
        // Clears and refills the same list instance so that it mirrors the incoming fightList
        // exactly.
        fightNodeList.Clear();
		for(int i = 0; i < fightl.Length; ++i)
		{
			fightNodeList.Add(fightl[i]);
		}
	}

	/// <summary>
	/// Copies this instance into info instead of returning a new object. The info argument needs
	/// arrays of Global.MaxForceNum slots, which any NwServerNvnInfo made by its constructor has.
	/// </summary>
	public void Clone(NwServerNvnInfo info)
	{
		info.m_mapatlas = this.m_mapatlas;                        
		info.m_mapid = this.m_mapid;
		info.m_warindex = this.m_warindex;                     
		info.m_status = this.m_status;                    
		info.m_judgement = this.m_judgement;                            
		info.m_fighttime = this.m_fighttime;                            
		info.m_exploretime = this.m_exploretime;

		for (int i = 0; i < Global.MaxForceNum; ++i)
		{
			info.playerCount[i] = this.playerCount[i];
			info.forceNodecount[i] = this.forceNodecount[i];
			info.forceActivity[i] = this.forceActivity[i];
		}

		// Clearing first means info's old keys do not linger and Add cannot meet a duplicate. Each
		// node is copied with its own Clone, so later changes on one side do not reach the other.
		info.nodeInfoList.Clear();
		foreach (KeyValuePair<int, NwServerNvnNodeInfo> pair in this.nodeInfoList)
		{
			NwServerNvnNodeInfo node = pair.Value.Clone();
			info.nodeInfoList.Add(pair.Key, node);
		}

		info.fightNodeList.Clear();
		for (int i = 0; i < this.fightNodeList.Count; ++i)
		{
			info.fightNodeList.Add(this.fightNodeList[i]);
		}
	}
}

public class NwServerNvnNodeInfo
{
	public int mapatlas;
	public int mapid;
	public int warindex;
	public int nodeid;
	public int owner_forceid;
	public int state;             
	/// <summary>
	/// Per-force occupy and fight values indexed by force id. GetHotNodeByForce sums
	/// forceFightvalue across all forces.
	/// </summary>
	public int[] forceOccupyvalue = new int[Global.MaxForceNum];
	public int[] forceFightvalue = new int[Global.MaxForceNum];
	public NwServerNvnNodeInfo()
	{

	}

	/// <summary>
	/// Returns a new node with its own arrays. The bounds guard copies only the overlapping length,
	/// which is the full length when both nodes come from the constructor.
	/// </summary>
	public NwServerNvnNodeInfo Clone()
	{
		NwServerNvnNodeInfo info = new NwServerNvnNodeInfo();
		info.mapatlas = this.mapatlas;
		info.mapid = this.mapid;
		info.warindex = this.warindex;
		info.nodeid = this.nodeid;
		info.owner_forceid = this.owner_forceid;
		info.state = this.state;

		for (int i = 0; i < this.forceOccupyvalue.Length; ++i)
		{
			if (i < info.forceOccupyvalue.Length)
				info.forceOccupyvalue[i] = this.forceOccupyvalue[i];
		}
		for (int i = 0; i < this.forceFightvalue.Length; ++i)
		{
			if (i < info.forceFightvalue.Length)
				info.forceFightvalue[i] = this.forceFightvalue[i];
		}
		return info;

	}

	/// <summary>
	/// Overwrites the scalar fields, taking owner_forceid from the forceId key and state from
	/// status. Both arrays use the same overlap rule as NwServerNvnInfo.FormSfsObject, so missing
	/// trailing entries keep their old values.
	/// </summary>
	public void FromSfsObject(ISFSObject data)
    {
        mapatlas = data.GetInt("atlasId");
        mapid = data.GetInt("mapId");
        warindex = data.GetInt("warId");
        nodeid = data.GetInt("nodeId"); 
        owner_forceid = data.GetInt("forceId");
        state = data.GetInt("status");

		int[] forceOccupy = data.GetIntArray ("forceOcpValue");
		for (int i = 0; i < forceOccupy.Length; ++i)
		{
			if(i < forceOccupyvalue.Length)
				forceOccupyvalue[i] = forceOccupy[i];
		}

		int[] fightoc = data.GetIntArray ("forceFightValue");
		for (int i = 0; i < fightoc.Length; ++i)
		{
			if(i < forceFightvalue.Length)
				forceFightvalue[i] = fightoc[i];
		}
	}
}
