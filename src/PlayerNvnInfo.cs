/*
 * Holds the player's NVN battle records, one NwPlayerNvnInfo per (mapset, warindex) pair. It loads
 * them from and saves them to SmartFoxServer arrays. During the NVN tutorial a tutorial record is
 * appended after loading. Each lookup scans the list linearly, returns the first matching pair,
 * and has its own result for a miss: -1, 0, null or true.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;

/// <summary>
/// 玩家nvn战斗的详情的数据管理
/// </summary>
public class PlayerNvnInfo {

    private List<NwPlayerNvnInfo> nvnDataList = new List<NwPlayerNvnInfo>();

    public PlayerNvnInfo(){}

    /// <summary>
    /// Returns null rather than an empty array when the list is empty or holds only null items.
    /// </summary>
    public ISFSArray ToSfsArray()
    {
        if (nvnDataList != null && nvnDataList.Count > 0)
        {
            ISFSArray arrData = new SFSArray();
            foreach (NwPlayerNvnInfo item in nvnDataList)
            {
                if (item != null)
                {
                    arrData.AddSFSObject(item.ToSFSObject());
                }
            }
            if (arrData.Size()>0)
            {
                return arrData;
            }
            return null;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Replaces the whole list. The tutorial record is appended only while the NVN tutorial has not
    /// ended and its SELECT_FORCE step is done, so the tutorial's battle can be found by the
    /// lookups.
    /// </summary>
    public void FormSfsArray(ISFSArray arrayData)
    {
        nvnDataList.Clear();
        for (int i = 0; i < arrayData.Size(); i++)
        {
            ISFSObject item = arrayData.GetSFSObject(i);

            NwPlayerNvnInfo nwItem = new NwPlayerNvnInfo();
            nwItem.FromSFSObject(item);

            nvnDataList.Add(nwItem);
        }

        if (!NVNTutorial.IsNVNTutorialEnd() && NVNTutorial.CheckNVNTutorialFinished(NVNTutorial.NvNTutorialStep.SELECT_FORCE))
        {
            AddNVNTutorialInfo();
        }
    }

    public void AddNVNTutorialInfo()
    {
        nvnDataList.Add(NVNTutorial.GetCurNVNPlayerInfo());
    }

    public NwPlayerNvnInfo GetNwPlayerNvnInfo(int atlasId, int warIndex)
    {
        for (int i = 0; i < nvnDataList.Count; i++)
        {
            if ((nvnDataList[i].mapset == atlasId) && (nvnDataList[i].warindex == warIndex))
            {
                return nvnDataList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// A missing pair logs an error and returns -1.
    /// </summary>
    public int GetEveryNvnKillArmy(int atlasId, int warIndex)
    {
        NwPlayerNvnInfo nvnInfoData = GetNwPlayerNvnInfo(atlasId, warIndex);
        if (nvnInfoData != null)
        {
            return nvnInfoData.killArmy;
        }
        else
        {
            Debug.LogError("not find NwPlayerNvnInfo");
            return (-1);
        }
    }


    public bool IsInNvNAtlas(int atlasId, int warIndex)
    {
        for (int i = 0; i < nvnDataList.Count; i++)
        {
            if (nvnDataList[i].mapset == atlasId && nvnDataList[i].warindex == warIndex)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns -1 when the pair has no entry.
    /// </summary>
    public int GetForceIdInNvnAtlas(int atlasId, int warIndex)
    {
        for (int i = 0; i < nvnDataList.Count; i++)
        {
            if (nvnDataList[i].mapset == atlasId && nvnDataList[i].warindex == warIndex)
            {
                return nvnDataList[i].force;
            }
        }
        return (-1);
    }

    /// <summary>
    /// True when no entry matches the pair. GetTotalCredits in PlayerMisc uses this to report 0
    /// credits for battles with no record.
    /// </summary>
    public bool IsNewNvn(int atlasId, int warIndex)
    {
        for (int i = 0; i < nvnDataList.Count; i++)
        {
            if (nvnDataList[i].mapset == atlasId && nvnDataList[i].warindex == warIndex)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// This lookup and GetGainActivityLvInNvnAtlas both return 0 when the pair has no entry.
    /// </summary>
    public int GetActivityInNvnAtlas(int atlasId, int warIndex)
    {
        for (int i = 0; i < nvnDataList.Count; i++)
        {
            if (nvnDataList[i].mapset == atlasId && nvnDataList[i].warindex == warIndex)
            {
                return nvnDataList[i].activity;                
            }
        }
        return 0;
    }

    public int GetGainActivityLvInNvnAtlas(int atlasId, int warIndex)
    {
        for (int i = 0; i < nvnDataList.Count; i++)
        {
            if (nvnDataList[i].mapset == atlasId && nvnDataList[i].warindex == warIndex)
            {
                return nvnDataList[i].gainActivityLv;
            }
        }
        return 0;
    }

    /// <summary>
    ///  是否需要检查nvn获得communi奖励
    /// </summary>
    /// <returns></returns>
    public bool IsNeedCheckNvnGainContributeAward()
    {
        for (int i = 0; i < nvnDataList.Count; i++)
        {
            if (nvnDataList[i].viald != 0)
            {
                return true;
            }
        }
        return false;
    }
}
