/*
 * Queues popups and shows them one at a time in arrival order, using static state shared by every
 * caller. AddNewUI appends an entry and tries to show the head; CheckShowUI shows it only while
 * isShowUI is clear and then sets the flag. The head stays queued, with the flag set, until
 * CloseUI is called with its id, which drops it and shows the next entry. Clear empties the queue
 * and resets the flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShowSequenceStruct
{
    public int id;
    public UIShowSequenceType type;
    /// <summary>
    /// Boxed handler arguments; their count, order and types must match what the handler for type
    /// casts.
    /// </summary>
    public List<object> param = new List<object>();
}

public class UIShowSequence : MonoBehaviour
{
    private static List<UIShowSequenceStruct> showList = new List<UIShowSequenceStruct>();
    private static bool isShowUI = false;

    /// <summary>
    /// 只有一个解锁提示框
    /// </summary>
    private static bool CheckUnlockMessageEnable(UIShowSequenceStruct usss)
    {
        // Only a two-param unlock entry is checked. It is refused when any unlock entry is already
        // queued, including the one on screen, so a second one is dropped rather than waiting.
        if (usss.type == UIShowSequenceType.UnlockMessage
            && usss.param.Count == 2)
        {
            foreach(UIShowSequenceStruct temp in showList)
            {
                if(temp.type == UIShowSequenceType.UnlockMessage)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static void AddNewUI(UIShowSequenceStruct usss)
    {
        if(CheckUnlockMessageEnable(usss))
        {
            showList.Add(usss);
            ShowNextUI();
        }
    }

    public static void Clear()
    {
        showList.Clear();
        isShowUI = false;
    }

    public static void ShowNextUI()
    {
        if (showList.Count > 0)
        {
            CheckShowUI(showList[0]);
        }else
        {
            isShowUI = false;
        }
    }

    public static void CloseUI(int uiId)
    {
        // A non-matching id leaves the queue alone, and ShowNextUI then does nothing while
        // isShowUI is still set.
        if (showList.Count > 0 && showList[0].id == uiId)
        {
            isShowUI = false;
            showList.RemoveAt(0);
        }
        ShowNextUI();
    }

    private static void CheckShowUI(UIShowSequenceStruct usss)
    {
        if(!isShowUI)
        {
            isShowUI = true;
            switch (usss.type)
            {
                case UIShowSequenceType.NVNResult: HandleShowNvNResult(usss); break;
                case UIShowSequenceType.UnlockMessage: HandleShowUnlockMessage(usss); break;
                case UIShowSequenceType.RaidHistory:HandleShowRaidHistory(usss); break;
            }
        }
    }

    private static void HandleShowNvNResult(UIShowSequenceStruct usss)
    {
        // A wrong param count skips the entry: it is the head, so CloseUI drops it and moves on to
        // the next one.
        if (usss.param.Count != 9)
        {
            CloseUI(usss.id);
            return;
        }

        // The casts throw InvalidCastException if params hold other types; slot 7 must be a
        // List<NwNvnPalmData>.
        int badge = (int)usss.param[0];
        int RaidID = (int)usss.param[1];
        int buyhonorLimit = (int)usss.param[2];
        int killLimit = (int)usss.param[3];
        int buyhonorCount = (int)usss.param[4];
        int killCount = (int)usss.param[5];
        int winCount = (int)usss.param[6];
        List<NwNvnPalmData> raidPlayerInfoList = (List<NwNvnPalmData>)usss.param[7];
        int rewardCoin = (int)usss.param[8];

		// 检查该奖励是否已经领取。
		NwPlayerNvnInfo playerNvnInfo =  LobbyNetworkManager.playerNvnInfo.GetNwPlayerNvnInfo(badge, RaidID);
		// An existing record with viald == 0 counts as already claimed and is skipped; if there is
		// no record at all, the result is still shown.
		if ( playerNvnInfo != null && playerNvnInfo.viald == 0) {
			CloseUI(usss.id);
			return;
		}

        GlobalFunction.GetUIManager().SetUIActive(usss.id, false, true);

        UINVNMessageManager.Active.InitPanelInfo(badge, RaidID, buyhonorLimit, killLimit, buyhonorCount, killCount, winCount, raidPlayerInfoList, rewardCoin);

        NetworkNVN.SendNvnGainFinish(badge, RaidID);
    }

    private static void HandleShowUnlockMessage(UIShowSequenceStruct usss)
    {
        if (usss.param.Count != 2)
        {
            CloseUI(usss.id);
            return;
        }

        UILvUpManager.SHOW_TYPE type = (UILvUpManager.SHOW_TYPE)(int)usss.param[0];
        int unlockType = (int)usss.param[1];
        UILvUpManager.ShowLvUpMsg(type, unlockType, false);
    }

    private static void HandleShowRaidHistory(UIShowSequenceStruct usss)
    {
        // Raid history takes no params; any params make it skip.
        if (usss.param.Count != 0)
        {
            CloseUI(usss.id);
            return;
        }

        RaidHistoryLogic.ShowHistoryFlag = false;
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_POPUP_RAID_HISTORY_LIST, false, true);
    }
}
