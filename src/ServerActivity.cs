/*
 * Holds one server-sent activity: its type, table index, time window, texts and eight string
 * params, all filled by FromSFSObject. FromSFSObject also maps the activity type to a showType
 * group, which ServerActivityManager uses to bucket activities for display, folding related types
 * together.
 */
using Sfs2X.Entities.Data;

using VelbeRio.Table;

public class ServerActivity
{

    public int type = 0;            // 活动类型 1.东西交换 2.口号交换 3.充值返利 4.VIP体验 5.神秘商店

    public int index = 0;           // 索引 等同于活动表id
    public int tableId;             // 对应表得id
    public string name = string.Empty;            // 活动名称
    public string desc = string.Empty;           // 活动描述 存服务器3
    public int startTime;           // 活动开始时间存服务器0
    public int endTime;             // 活动结束时间存服务器1
    /// <summary>
    /// String params whose meaning depends on the type; ServerActivityManager parses param2 and
    /// param3 as the start and end hours for the MoreCp types.
    /// </summary>
    public string param1 = string.Empty;
    public string param2 = string.Empty;
    public string param3 = string.Empty;
    public string param4 = string.Empty;
    public string param5 = string.Empty;
    public string param6 = string.Empty;
    public string param7 = string.Empty;
    public string param8 = string.Empty;
    /// <summary>
    /// Display group from 0 to 12; 0 is the starting value for types the switch does not list. The
    /// upper bound matches the 13-slot array in GetShowActivitiesByUnique.
    /// </summary>
    public int showType = 0;

    public void FromSFSObject(ISFSObject data)
    {
        type = data.GetInt("type");
        index = data.GetInt("index");
        tableId = data.GetInt("tableId");
        startTime = data.GetInt("startTime");
        endTime = data.GetInt("endTime");
        name = data.GetUtfString("name");
        desc = data.GetUtfString("desc");
        param1 = data.GetUtfString("param1");
        param2 = data.GetUtfString("param2");
        param3 = data.GetUtfString("param3");
        param4 = data.GetUtfString("param4");
        param5 = data.GetUtfString("param5");
        param6 = data.GetUtfString("param6");
        param7 = data.GetUtfString("param7");
        param8 = data.GetUtfString("param8");

        // Types not listed leave showType unchanged, so a new object keeps 0 and a reused one
        // keeps its previous group. Grouped types share a value: HcNum1 through HcNum4 all become
        // 7, so the unique list shows only one of them.
        switch ((Global.ActivityType)type)
        {
            case Global.ActivityType.SlogenExchange:
                showType = 2;
                break;
            case Global.ActivityType.HcBuy:
                showType = 3;
                break;
            case Global.ActivityType.HcExchange:
                showType = 4;
                break;
            case Global.ActivityType.OnlineReward:
                showType = 5;
                break;
            case Global.ActivityType.BossRush:
                showType = 6;
                break;
            case Global.ActivityType.HcNum1:
            case Global.ActivityType.HcNum2:
            case Global.ActivityType.HcNum3:
            case Global.ActivityType.HcNum4:
                showType = 7;
                break;
            case Global.ActivityType.MoreCpNoon:
            case Global.ActivityType.MoreCpDusk:
                showType = 8;
                break;
            case Global.ActivityType.MoreExp:
                showType = 9;
                break;
            case Global.ActivityType.MoreTicket:
                showType = 10;
                break;
            case Global.ActivityType.MoreScore:
                showType = 11;
                break;
            case Global.ActivityType.FriendNumNew1:
            case Global.ActivityType.FriendNumNew2:
            case Global.ActivityType.FriendNumNew3:
            case Global.ActivityType.FriendNumNew4:
                showType = 12;
                break;
            case Global.ActivityType.FirstCharge:
                showType = 1;
                break;
        }
    }
}
