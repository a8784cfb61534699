/*
 * Fetches the raid billboard, the fame billboard and the player's game info from the lobby server.
 * It parses each reply into static lists and counters that UIBillboard reads. Each Handle method
 * parses first and only then asks an active UIBillboard to redraw, so the UI always reads the
 * freshly filled data. AskBillboard sends the last stored version along with the page number. When
 * the billboard debug flag is set, Init also creates a cube carrying this component, whose OnGUI
 * buttons send the same requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

using UnityEngine;

public class BillboardInfo
{
    /// <summary>
    /// Shared with the UI and rebuilt on every FromSFSObject call, so entries from earlier pages
    /// never pile up.
    /// </summary>
    public static List<BillboardInfo> billboardInfo = new List<BillboardInfo>();
    public static int myRaid = 0;
    /// <summary>
    /// Taken from the last billboard reply and sent back by AskBillboard with each page request.
    /// </summary>
    public static int version = 0;
    public static int raidVersion = 0;
    public static string startDate = string.Empty;
    public static string endDate = string.Empty;
    public static int endTime = 0;

    public int rank;
    public string uuid;
    public string name;
    public int score;
    public int hero;
    public int vip;

    /// <summary>
    /// Sorts numeric string keys from highest to lowest; for example, "500" is placed before "120".
    /// A key that is not an int makes int.Parse throw, which aborts the sort.
    /// </summary>
    private static int SortByScore(string a, string b)
    {
        int ai = int.Parse(a);
        int bi = int.Parse(b);
        
        if (ai > bi)
        {
            return -1;
        }
        else if (ai < bi)
        {
            return 1;
        }
        else 
        {
            return 0;
        }
    }

    /// <summary>
    /// Reads the header fields and removes each one from dt, so that only score buckets are left as
    /// keys; the caller's object is changed. startDate, endDate and endTime are optional and keep
    /// their previous values when absent. version, page, totalPage, myRank and myPage are read
    /// without a presence check.
    /// </summary>
    public static void FromSFSObject(ISFSObject dt)
    {
        if (dt.ContainsKey("startDate"))
        {
            startDate = dt.GetUtfString("startDate");
            dt.RemoveElement("startDate");
        }
        if (dt.ContainsKey("endDate"))
        {
            endDate = dt.GetUtfString("endDate");
            dt.RemoveElement("endDate");
        }
        if (dt.ContainsKey("endTime"))
        {
            endTime = dt.GetInt("endTime");
            dt.RemoveElement("endTime");
        }
        
        billboardInfo.Clear();

        version = dt.GetInt("version");
        dt.RemoveElement("version");

        UIBillboard.raidCurPage = dt.GetInt("page");
        dt.RemoveElement("page");
        UIBillboard.raidTotalPage = dt.GetInt("totalPage");
        dt.RemoveElement("totalPage");
        UIBillboard.raidMyRank = dt.GetInt("myRank");
        dt.RemoveElement("myRank");
        UIBillboard.raidMyPage = dt.GetInt("myPage");
        dt.RemoveElement("myPage");
        // Only a positive rank counts as being on the board; 0 or below means the player is
        // unranked.
        UIBillboard.raidHaveMe = UIBillboard.raidMyRank > 0;
        
        // Every remaining key is a score, and it maps to an array of entries tied at that score.
        string[] keys = dt.GetKeys();
        List<string> keylist = keys.ToList<string>();
        if (keylist != null)
        {
            // Sorting in descending order makes the running rank counter follow score order.
            keylist.Sort(SortByScore);
            
            int curRank = 1;
            
            foreach (string key in keylist)
            {
                string[] codes = dt.GetUtfStringArray(key);

                for (int i = 0; i < codes.Length; i++)
                {
                    // Each entry is a comma-separated string read by position: uuid, hero, name,
                    // vip. An entry with fewer than four parts throws IndexOutOfRangeException.
                    string[] subCodes = codes[i].Split(',');

                    BillboardInfo d = new BillboardInfo();

                    // The rank is (page - 1) * 10 plus a running counter. On page 3 the first
                    // entry gets 21 and the next gets 22. Tied entries receive consecutive ranks
                    // in array order.
                    d.rank      = (UIBillboard.raidCurPage - 1) * 10 + curRank++;
                    d.uuid      = subCodes[0];
                    d.hero      = int.Parse(subCodes[1]);
                    d.name      = subCodes[2];
                    d.vip       = int.Parse(subCodes[3]);
                    // The score comes from the bucket key, not from the entry string.
                    d.score     = int.Parse(key);

                    billboardInfo.Add(d);
                }
            }
        }
    }
}

public class BillboardFameInfo
{
    public string uuid;
    public string name;
    public int vipLevel;
    public int type;
    public string startTime;
    public string endTime;
    
    public static List<BillboardFameInfo> billboardFameInfo = new List<BillboardFameInfo>();

    /// <summary>
    /// Stores the paging values in UIBillboard, then clears and refills the static list. Entries
    /// that do not split into exactly six comma-separated parts are skipped without notice.
    /// </summary>
    public static void FromSFSObject(ISFSObject dt)
    {
        UIBillboard.fameCurPage = dt.GetInt("curPage");
        UIBillboard.fameTotalPage = dt.GetInt("totalPage");
        
        string[] codes = dt.GetUtfStringArray("fameInfos");

        billboardFameInfo.Clear();

        for (int i = 0; i < codes.Length; i++)
        {
            string[] sub = codes[i].Split(',');
            if (sub.Length == 6)
            {
                BillboardFameInfo t = new BillboardFameInfo();

                t.uuid = sub[0];
                t.name = sub[1];
                t.vipLevel = int.Parse(sub[2]);
                t.type = int.Parse(sub[3]);
                t.startTime = sub[4];
                t.endTime = sub[5];

                billboardFameInfo.Add(t);
            }
        }
    }
}

public class NetworkBillboard : MonoBehaviour
{
    public static void Init()
    {
        // These handlers have to be registered before any of these replies arrive, or the replies
        // go unhandled.
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_PlayerGameInfo, HandlePlayerGameInfo);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Billboard, HandleBillboard);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Billboard_Fame, HandleBillboardFame);

        // The cube exists only to host OnGUI and survives scene loads.
        if (DebugController.Inst.billboardDebug)
        {
            GameObject a = GameObject.CreatePrimitive(PrimitiveType.Cube);
            a.AddComponent<NetworkBillboard>();
            GameObject.DontDestroyOnLoad(a);
        }
    }

    /// <summary>
    /// Stores raid and raidVersion, then passes the whole object on to playerGameInfo. The shop is
    /// refreshed only if it exists and is active in the hierarchy.
    /// </summary>
    public static void HandlePlayerGameInfo(ISFSObject dt)
    {
        BillboardInfo.myRaid = dt.GetInt("raid");
        BillboardInfo.raidVersion = dt.GetInt("raidVersion");

        LobbyNetworkManager.playerGameInfo.FromSFSObject(dt);

        if (UiShop.Active && UiShop.Active.gameObject.activeInHierarchy)
        {
            UiShop.Active.RefeshPackagePanelWithReposition();
        }
    }

    public static void HandleBillboard(ISFSObject dt)
    {
        BillboardInfo.FromSFSObject(dt);

        if (UIBillboard.Inst != null && UIBillboard.Inst.gameObject.activeInHierarchy)
        {
            UIBillboard.Inst.UpdateRaidTop();
        }
    }

    public static void HandleBillboardFame(ISFSObject dt)
    {
        BillboardFameInfo.FromSFSObject(dt);

        if (UIBillboard.Inst != null && UIBillboard.Inst.gameObject.activeInHierarchy)
        {
            UIBillboard.Inst.UpdateFameTop();
        }
    }

    public static void AskGameInfo()
    {
        ISFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_PlayerGameInfo, dt);
    }

    /// <summary>
    /// Shows the waiting overlay and registers the billboard reply message, so that the waiting
    /// overlay can be hidden when that reply arrives.
    /// </summary>
    public static void AskBillboard(int page)
    {
        ISFSObject dt = new SFSObject();
        dt.PutInt("version", BillboardInfo.version);
        dt.PutInt("page", page);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Billboard, dt);
        UIGlobalManager.Active.ShowReconnectWaiting(0);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Billboard);
    }

    /// <summary>
    /// Unlike AskBillboard, this request sends no version, only the page and the fame type.
    /// </summary>
    public static void AskBillboardFame(int page, int fameType)
    {
        ISFSObject dt = new SFSObject();
        dt.PutInt("page", page);
        dt.PutInt("fameType", fameType);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Billboard_Fame, dt);
        UIGlobalManager.Active.ShowReconnectWaiting(0);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Billboard_Fame);
    }

    /// <summary>
    /// Runs every GUI event and checks the debug flag again, so the buttons vanish once the flag is
    /// cleared.
    /// </summary>
    void OnGUI()
    {
        if (DebugController.Inst.billboardDebug)
        {
            if (GUILayout.Button("GameInfo"))
            {
                AskGameInfo();
            }
            if (GUILayout.Button("Billboard"))
            {
                AskBillboard(1);
            }
            if (GUILayout.Button("ShowUI"))
            {
                UIManager.Active.SetUIActive(UIInfo.BILLBOARD, false);
            }
            if (GUILayout.Button("CloseUI"))
            {
                UIManager.Active.CloseUI(UIInfo.BILLBOARD);
            }
        }
    }
}
