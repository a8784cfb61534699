/*
 * Keeps per-player private-chat history in the static WhisperDataList, keyed by uuid, and sends
 * and receives whispers through the lobby. Each sent or received message is appended with its time
 * and a type of 0 or 1. The history is then trimmed to the newest MaxWhisperDataNumber entries and
 * PlayerSetting.SaveWhispers is called. The history and UIChannelManager's recent-contact lists
 * are written to strings delimited by '|' and '||' and parsed back from them. The read methods
 * clear their targets first, so each load replaces the previous contents.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using VelbeRio.Table;
using System.Text.RegularExpressions;

public class NetworkWhisper
{
    public static int MaxWhisperDataNumber = 50;    // 最大记录50条，保存新说的话
    // Type of a whisper message: 0 sent by this player, 1 received.
    public enum ChatType { Myself, Other }

    /// <summary>
    /// The three lists are parallel: index i of contents, time and type together describe one
    /// message. Every add, trim or load changes all three together.
    /// </summary>
    public class WhisperData
    {
        public List<string> contents;
        public List<int> time;
        public List<int> type;
    }

    /// <summary>
    /// FindWhisperContents returns null both for an unknown uuid and for a uuid mapped to null.
    /// AddContentToWhisperData replaces such a null with a new WhisperData.
    /// </summary>
    public static Dictionary<string, WhisperData> WhisperDataList = new Dictionary<string, WhisperData>();

    public static WhisperData FindWhisperContents(string uuid)
    {
        if (WhisperDataList.ContainsKey(uuid))
        {
            return WhisperDataList[uuid];
        }

        return null;
    }

    public static void RemoveWhisperData(string uuid)
    {
        if (WhisperDataList.ContainsKey(uuid))
        {
            WhisperDataList.Remove(uuid);
            // Saving happens only when an entry was removed; an unknown uuid changes nothing.
            PlayerSetting.SaveWhispers();
        }
    }

    public static void AddContentToWhisperData(string uuid, string content, int time, int type)
    {
        // There are three cases. A new uuid or a null entry starts a one-message history; an
        // existing history is appended to.
        if (WhisperDataList.ContainsKey(uuid))
        {
            if (WhisperDataList[uuid] == null)
            {
                WhisperData whisperData = new WhisperData();
                whisperData.contents = new List<string>() { content };
                whisperData.time = new List<int>(){ time };
                whisperData.type = new List<int>() { type };
                WhisperDataList[uuid] = whisperData;
            }
            else
            {
                WhisperDataList[uuid].contents.Add(content);
                WhisperDataList[uuid].time.Add(time);
                WhisperDataList[uuid].type.Add(type);
                
                // 判断个数，无需保存太多
                if (WhisperDataList[uuid].contents.Count > MaxWhisperDataNumber)
                {
                    int removeCount = WhisperDataList[uuid].contents.Count - MaxWhisperDataNumber;
                    for (int i = 0; i < removeCount; ++i)
                    {
                        WhisperDataList[uuid].contents.RemoveAt(0);
                        WhisperDataList[uuid].time.RemoveAt(0);
                        WhisperDataList[uuid].type.RemoveAt(0);
                    }
                }
            }
        }
        else
        {
            WhisperData whisperData = new WhisperData();
            whisperData.contents = new List<string>() { content };
            whisperData.time = new List<int>(){ time };
            whisperData.type = new List<int>() { type };
            WhisperDataList.Add(uuid, whisperData);
        }
   
        // Every add saves, whichever of the three cases ran.
        PlayerSetting.SaveWhispers();
    }

    /// <summary>
    /// Expects the WhisperDataSaveAsString format: entries joined by "||", each written as the uuid
    /// followed by "|content|time|type" for every message.
    /// </summary>
    public static void WhisperDataReadFromString(string str)
    {
        WhisperDataList.Clear();
        string[] strArray = Regex.Split(str, "\\|\\|", RegexOptions.IgnoreCase);

        if (strArray != null && strArray.Length > 0)
        {
            for(int i = 0; i < strArray.Length; ++i)
            {
                string[] wdata = strArray[i].Split('|');
                // A valid entry is the uuid plus whole triples, so its field count is 1 + 3k with
                // k at least 1. For example, "a|hi|5|1" splits into 4 fields and gives one message
                // "hi" at time 5 with type 1. An empty input string yields one empty field and
                // leaves the list empty.
                if (wdata != null && wdata.Length > 1 && 
                    wdata.Length % 3 == 1)
                {
                    // 大于1 且 模3余1是为了减少出错概率
                    List<string> content = new List<string>();
                    List<int> time = new List<int>();
                    List<int> type = new List<int>();

                    for (int j = 1; j < wdata.Length; j += 3)
                    {
                        content.Add(wdata[j]);
                        time.Add(int.Parse(wdata[j + 1]));
                        type.Add(int.Parse(wdata[j + 2]));
                    }

                    WhisperData wd = new WhisperData();
                    wd.contents = content;
                    wd.time = time;
                    wd.type = type;

                    WhisperDataList.Add(wdata[0], wd);
                }
            }
        }
    }

    public static string WhisperDataSaveAsString()
    {
        string str = string.Empty;
        // jj counts only the entries actually written, so "||" goes between entries and never
        // before the first. Entries with an empty uuid or no contents are left out. For example,
        // two players give "a|hi|5|1||b|yo|7|0".
        int jj = 0;

        foreach (string uuid in WhisperDataList.Keys)
	    {
            if (!string.IsNullOrEmpty(uuid))
            {
                List<string> contents = WhisperDataList[uuid].contents;
                List<int> times = WhisperDataList[uuid].time;
                List<int> types = WhisperDataList[uuid].type;
                if (contents != null && contents.Count > 0)
                {
                    str = str + (jj == 0 ? string.Empty : "||") + uuid;
                    for (int ii = 0; ii < contents.Count; ++ii)
                    {
                        str = str + "|" + contents[ii] + "|" + times[ii] + "|" + types[ii];
                    }
                    jj++;
                }
            }
	    }

        return str;
    }

    /// <summary>
    /// Rebuilds UIChannelManager's parallel uuid and name lists from "uuid|name" pairs joined by
    /// "||". Pairs that do not have exactly two fields are ignored.
    /// </summary>
    public static void RecentLordsReadFromString(string str)
    {
        UIChannelManager.m_curUUIDList.Clear();
        UIChannelManager.m_curNameList.Clear();

        string[] strarray = Regex.Split(str, "\\|\\|", RegexOptions.IgnoreCase);
        for (int i = 0; i < strarray.Length; ++i)
        {
            string[] stra = strarray[i].Split('|');
            if(stra.Length == 2)
            {
                // A pair is kept only when FriendLogic.IsFriend accepts the uuid or
                // UIGuildMain.GetPlayerNameByUuid returns a non-empty name. Kept uuids with no
                // status entry get false.
                if(FriendLogic.IsFriend(stra[0]) 
					|| !string.IsNullOrEmpty(UIGuildMain.GetPlayerNameByUuid(stra[0])))//是好友或者盟友
                {
                    UIChannelManager.m_curUUIDList.Add(stra[0]);
                    UIChannelManager.m_curNameList.Add(stra[1]);
                    if(!UIChannelManager.m_curUUIDStatusList.ContainsKey(stra[0]))
                    {
                        UIChannelManager.m_curUUIDStatusList.Add(stra[0], false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the two lists back as "uuid|name" pairs separated by "||", e.g. "u1|n1||u2|n2". The
    /// name list is read at the same index as the uuid list.
    /// </summary>
    public static string RecentLordsSaveAsString()
    {
        string str = string.Empty;
        for (int i = 0; i < UIChannelManager.m_curUUIDList.Count; ++i)
        {
            str = str + (i == 0 ? string.Empty : "||") + UIChannelManager.m_curUUIDList[i] + "|" + UIChannelManager.m_curNameList[i];
        }

        return str;
    }

    /// <summary>
    /// Registers the reply to this client's own whisper and the handler for whispers from others.
    /// </summary>
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Whisper_Response, HandleWhisperResponse);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Whisper, HandleReceiveWhisper);
    }

    public static void SendWhisper(string uuid, string content, string name)
    {
        // '|' is removed from the text; it is also the field separator of the saved history and
        // recent-contact formats.
        content = content.Replace("|", string.Empty);
        SFSObject dt = new SFSObject();
        dt.PutUtfString("uuid", uuid);
        dt.PutUtfString("content", content);
        // 用nickName可能去服务器查找数据且没有找到，
        //这样耗费资源太大，因此补上名字以作区分。
        //但是服务器端的私聊依旧采用nickName方式判断
        dt.PutUtfString("nickname", name);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Whisper, dt, null);
    }

    public static void HandleWhisperResponse(ISFSObject dt)
    {
        // ok sets the partner's online state in the chat UI. Only a true ok stores the
        // server-returned content with type 0; otherwise error string 19509 is logged. The detail
        // view is refreshed either way.
        bool ok = dt.GetBool("ok");
        string uuid = dt.GetUtfString("uuid");
        string nickname = dt.GetUtfString("nickname");
        
        UIChannelManager.Active.ChangeChatLordOnlineState(uuid, ok);
        
        if (ok)
        {
            string content = dt.GetUtfString("content");
            int time = dt.GetInt("time");
            NetworkWhisper.AddContentToWhisperData(uuid, content, time, 0);
        }
        else
        {
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19509));
        }
        UIChannelManager.Active.RefreshDetailedInfo(UIChannelManager.CheckType.Whisper, uuid, nickname);
    }

    public static void HandleReceiveWhisper(ISFSObject dt)
    {
        string uuid = dt.GetUtfString("uuid");
        string content = dt.GetUtfString("content");
        int time = dt.GetInt("time");
        string nickname = dt.GetUtfString("nickname");
        //保存缓存 
        NetworkWhisper.AddContentToWhisperData(uuid, content, time, 1);

        // The message is stored with type 1 first, then queued for both UI views, and then the
        // detail view is refreshed.
        UIChannelManager.Active.AddToMessageQueue(UIChannelManager.CheckType.Whisper, uuid, content, nickname);
        UIChannelManager.Active.AddToMessageQueuePanel(UIChannelManager.CheckType.Whisper, uuid, content, nickname);

        UIChannelManager.Active.RefreshDetailedInfo(UIChannelManager.CheckType.Whisper, uuid, nickname);
    }
}
