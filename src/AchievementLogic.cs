using Sfs2X.Entities.Data;
using VelbeRio.Table;

public class AchievementLogic
{
    public static void HandleAchievement(ISFSObject dt)
    {
        if (DebugController.Inst.achievementDebug)
            UnityEngine.Debug.Log("HandleAchievement " + dt.GetDump());
        PlayerAchievement.Inst.FromSFSObject(dt);
    }
    
    public static void HandleAchievementChange(ISFSObject dt)
    {
        bool unlockedFlag1 = GlobalFunction.CheckAncientTowerUnlock();
        bool unlockedFlag2 = GlobalFunction.CheckFriendUnlock();
        bool unlockedFlag3 = GlobalFunction.CheckNvNUnlock();
        bool unlockedFlag4 = GlobalFunction.CheckTurretUnlock();
        bool unlockedFlag5 = GlobalFunction.CheckCureFountainUnlock();
        bool unlockedFlag7 = GlobalFunction.CheckBossRushUnlock();
        bool unlockedFlag8 = GlobalFunction.CheckLadderUnlock();

        if (DebugController.Inst.achievementDebug)
            UnityEngine.Debug.Log("HandleAchievementChange " + dt.GetDump());
        PlayerAchievement.Inst.FromSFSObject(dt);
        UIPlayerAchievement.UpdateAchievementUI(false);
        UIPlayerAchievement.needUpdateUI = true;
        UIPlayerAchievement.UpdateAchievementCountUI();
        UIPlayerAchievement.UpdateAchievementScore();

        UIPlayerAchievementReminder.UpdateNewAchievement();

        if (UIArmyTroopCostume.Active != null && UIArmyTroopCostume.Active.gameObject.activeInHierarchy)
        {
            UIArmyTroopCostume.Active.RefreshUnlock();
        }

        if (!unlockedFlag1 && GlobalFunction.CheckAncientTowerUnlock())
        {
            UiUnlockMessage.Show(UiUnlockMessage.UnlockType.AncientTower);
        }

        if (!unlockedFlag2 && GlobalFunction.CheckFriendUnlock())
        {
        }

        if (!unlockedFlag3 && GlobalFunction.CheckNvNUnlock())
        {
            UiUnlockMessage.Show(UiUnlockMessage.UnlockType.NvN);

            if (PushNotificationManager.Active)
            {
                PushNotificationManager.Active.ScheduleNvnNotification();
            }
        }

        if (!unlockedFlag4 && GlobalFunction.CheckTurretUnlock())
        {
            UiUnlockMessage.Show(UiUnlockMessage.UnlockType.Turret);
        }

        if (!unlockedFlag5 && GlobalFunction.CheckCureFountainUnlock())
        {
            UiUnlockMessage.Show(UiUnlockMessage.UnlockType.CureFountain);
        }

        if (!unlockedFlag7 && GlobalFunction.CheckBossRushUnlock())
        {
            UiUnlockMessage.Show(UiUnlockMessage.UnlockType.BossRush);
        }

        if (!unlockedFlag8 && GlobalFunction.CheckLadderUnlock())
        {
            UiUnlockMessage.Show(UiUnlockMessage.UnlockType.Ladder);
        }
        
        SlgManager.CheckAchievementUnclock();
    }

    public static void HandleAchievementChangeByExplore(ISFSObject dt)
    {
        if (SlgManager.IsGameInExploreing())
        {
            SlgManager.DoNextExploreFunc(true);
        }
    }

    public static int CountAchievementScore()
    {
        int total = 0;
        for (int i = 0; i < PlayerAchievement.Inst.done.Count; i++)
        {
            int tmpId = PlayerAchievement.Inst.done[i];
            Tab_Achievements item = TableManager.GetAchievementsByID(tmpId);
            if (item != null && item.AchievementType == 0)
                total += item.Score;
        }
        return total;
    }
}
