/*
 * Fills a player statistics panel from the lobby's game record. InitUIData always opens the
 * general tab, and each tab handler ticks its checkbox before calling UpdateLableInfo once per
 * statistic with a record type and the label that shows its value. UpdateLableInfo reads
 * LobbyNetworkManager.playerGameRecode on every call, so a tab shows the record as it is when that
 * tab is chosen, and values are not updated while the tab stays open. OnBack and OnClose both
 * close the panel, and only OnClose also resets the build manager state.
 */
using UnityEngine;
using VelbeRio.Table;

/// <summary>
/// Player statistics panel with three tabs (general, campaign, raid). Each tab shows its own group
/// and hides the other two, then refreshes its values.
/// </summary>
public class UiPlayerInformation : UIControl
{
    public GameObject GeneralObj;
    public GameObject CampaignObj;
    public GameObject RaidObj;
    public UICheckbox GeneralCheckBox;
    public UICheckbox CampaignCheckBox;
    public UICheckbox RaidCheckBox;

    public UILabel DominateTime;
    public UILabel BattleWin;
    public UILabel BattleLose;
    public UILabel SoldierKill;
    public UILabel SoldierLose;
    public UILabel AchievementScore;
    public UILabel NvnWin;
    public UILabel NvnLose;
    public UILabel NvnWinSteak;
    public UILabel NvnContrubute;
    public UILabel NvnActivty;
    public UILabel RaidWin;
    public UILabel RaidLose;
    public UILabel RaidLoot;

    public UILabel DominateTimeNum;
    public UILabel BattleWinNum;
    public UILabel BattleLoseNum;
    public UILabel SoldierKillNum;
    public UILabel SoldierLoseNum;
    public UILabel AchievementScoreNum;
    public UILabel NvnWinNum;
    public UILabel NvnLoseNum;
    public UILabel NvnWinSteakNum;
    public UILabel NvnContrubuteNum;
    public UILabel NvnActivtyNum;
    public UILabel RaidWinNum;
    public UILabel RaidLoseNum;
    public UILabel RaidLootNum;

    public override void InitUIData(int fhId, int dbIndex)
    {
        // Both arguments are ignored, so every opening starts on the general tab with freshly read
        // values.
        OnGeneral();  
    }

    public void OnBack()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.UI_PLAYER_INIFORMATION, true);
    }

    public void OnClose()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.UI_PLAYER_INIFORMATION, true);
        // This reset to None runs after the close, which is the only difference from OnBack.
        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
    }

    public void OnGeneral()
    {
        // The checkbox is ticked in code as well, so a tab opened by InitUIData rather than by a
        // click still shows as selected.
        GeneralCheckBox.isChecked = true;
        GeneralObj.SetActive(true);
        CampaignObj.SetActive(false);
        RaidObj.SetActive(false);
        // The GameStarTime record is shown as elapsed days and hours rather than as a raw count.
        UpdateLableInfo(GameRecodeType.GameStarTime, DominateTime, DominateTimeNum);
        UpdateLableInfo(GameRecodeType.BattleWin, BattleWin, BattleWinNum);
        UpdateLableInfo(GameRecodeType.BattleLose, BattleLose, BattleLoseNum);
        UpdateLableInfo(GameRecodeType.KillEnemy, SoldierKill, SoldierKillNum);
        UpdateLableInfo(GameRecodeType.UnitDie, SoldierLose, SoldierLoseNum);
        UpdateLableInfo(GameRecodeType.AchievementScore, AchievementScore, AchievementScoreNum);
        
    }

    public void OnCampaign()
    {
        CampaignCheckBox.isChecked = true;
        CampaignObj.SetActive(true);
        GeneralObj.SetActive(false);
        RaidObj.SetActive(false);

        UpdateLableInfo(GameRecodeType.NvnBattleWin, NvnWin, NvnWinNum);
        UpdateLableInfo(GameRecodeType.NvnBattleLose, NvnLose, NvnLoseNum);
        UpdateLableInfo(GameRecodeType.NvnWinStreak, NvnWinSteak, NvnWinSteakNum);
        UpdateLableInfo(GameRecodeType.NvnContrubute, NvnContrubute, NvnContrubuteNum);
        UpdateLableInfo(GameRecodeType.NvnActivty, NvnActivty, NvnActivtyNum);
    }

    public void OnRaid()
    {
        RaidCheckBox.isChecked = true;
        RaidObj.SetActive(true);
        GeneralObj.SetActive(false);
        CampaignObj.SetActive(false);

        UpdateLableInfo(GameRecodeType.RaidWin, RaidWin, RaidWinNum);
        UpdateLableInfo(GameRecodeType.RaidLose, RaidLose, RaidLoseNum);
        UpdateLableInfo(GameRecodeType.RaidLootPackage, RaidLoot, RaidLootNum);
    }

    /// <summary>
    /// Writes only the value label; the label argument is not used here. Types without a case leave
    /// the text unchanged.
    /// </summary>
    public void UpdateLableInfo(GameRecodeType type, UILabel label, UILabel num)
    {
        // This record is read fresh on each call, so the values match the record at the moment the
        // tab is chosen.
        PlayerGameRecode data = LobbyNetworkManager.playerGameRecode;
        switch (type)
        {
            case GameRecodeType.GameStarTime:
                int time = data.GetRecodeValueWithType(type);
                // Elapsed time since the recorded start, split into whole days and the remaining
                // whole hours. For example, 200000 seconds with 86400-second days and 3600-second
                // hours gives 2 days and 7 hours.
                int crrentTime = (int)(Global.GetCurServerTime() - time);
                // Integer division drops any partial day and any partial hour, so the shown time
                // never rounds up.
                int day = crrentTime / Global.ONE_DAY_SECOND;
                int hr = (crrentTime - day * Global.ONE_DAY_SECOND) / Global.ONE_HOUR_SECOND;
                // The localized format string receives the day count and the hour count, in that
                // order.
                num.text = string.Format(Global.GetString((int)Global.StringTableId.InfoDominateTime), day, hr);
                break;
            case GameRecodeType.BattleWin:
            case GameRecodeType.BattleLose:
            case GameRecodeType.UnitDie:
            case GameRecodeType.KillEnemy:
            case GameRecodeType.RaidWin:
            case GameRecodeType.RaidLose:
            case GameRecodeType.RaidLootPackage:
            case GameRecodeType.NvnBattleWin:
            case GameRecodeType.NvnBattleLose:
            case GameRecodeType.NvnWinStreak:
            case GameRecodeType.NvnContrubute:
            case GameRecodeType.NvnActivty:
            // The ancient tower and extra enemy types share the plain number display, although
            // none of this panel's three tabs requests them.
            case GameRecodeType.AncientTowerClearNum:
            case GameRecodeType.AncientTowerPassNum:
            case GameRecodeType.AncientTowerKillNum:
            case GameRecodeType.ExtraEnemyBattleNum:
            case GameRecodeType.ExtraEnemyTopRank:
            case GameRecodeType.ExtraEnemyKillNum:
                int recodeValue = data.GetRecodeValueWithType(type);
                // Concatenating with an empty string converts the int to text.
                num.text = string.Empty + recodeValue;
                break;
            case GameRecodeType.AchievementScore:
                // The achievement score is counted by AchievementLogic on each call instead of
                // being read from the game record.
                num.text = string.Empty + AchievementLogic.CountAchievementScore();
                break;
        }
      
    }
}
