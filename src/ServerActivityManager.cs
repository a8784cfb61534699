/*
 * Keeps the server's current activity list and answers whether an activity of a given type is
 * active and which activities to show. FromSFSArray replaces the list, reschedules command-point
 * push notifications and refreshes the activity window if it is on screen. Lookups match the first
 * activity of a type. A first-charge activity is valid while the player has not charged, a MoreCp
 * activity is valid by hour of day from param2 and param3, and any other activity is valid between
 * its start and end times.
 */
using System.Collections.Generic;

using UnityEngine;

using Sfs2X.Entities.Data;

using VelbeRio.Table;

public class ServerActivityManager
{
    List<ServerActivity> activityList = new List<ServerActivity>();

	// Push自定义服务器推送标识存储
	public static string RunTag = "Run";
	public static string StopTag = "Stop";

    /// <summary>
    /// Reused result buffers: each call to the matching getter clears and refills the same list, so
    /// a list returned earlier changes on the next call.
    /// </summary>
    List<ServerActivity> showActivitiesByUnique = new List<ServerActivity>();
    List<ServerActivity> showActivitiesByType = new List<ServerActivity>();

    /// <summary>
    /// Checks validity at the current server time. Only the first activity of the type is
    /// considered, so a later valid one of the same type is never returned.
    /// </summary>
    public ServerActivity FindValidAtivityWithType(Global.ActivityType type)
    {
        ServerActivity findTab = FindWithTypeNotCheckValid((int)type);
        if (findTab != null)
        {
            int curServerTime = (int)Global.GetCurServerTime();
            if (type == Global.ActivityType.FirstCharge)
            {
                if (!LobbyNetworkManager.playerMisc.firstCharge)
                {
                    return findTab;
                }
            }
            else if(type == Global.ActivityType.MoreCpNoon || type == Global.ActivityType.MoreCpDusk)
            {
                // int.Parse throws if these params are not plain integers.
                int startHour = int.Parse(findTab.param2);
                int endHour = int.Parse(findTab.param3);

                int curHourOfDay = GlobalFunction.GetHourOfDayFromTime(curServerTime);
                // The end hour is exclusive here, as in CheckActivityIsValid, so for
                // hours 12–14 the hour 14 fails in both.
                if(curHourOfDay >= startHour && curHourOfDay < endHour)
                {
                    return findTab;
                }
            }
            else
            {
                // Both ends are inclusive here: with start 1000 and end 2000, times 1000 and 2000
                // both count.
                if (curServerTime >= findTab.startTime && curServerTime <= findTab.endTime)
                {
                    return findTab;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Applies the same rules as FindValidAtivityWithType, but against a time the caller supplies
    /// instead of the current server time.
    /// </summary>
    public bool CheckActivityIsValid(int type, int checkTime)
    {
        ServerActivity findTab = FindWithTypeNotCheckValid(type);
        if (findTab != null)
        {
            if (type == (int)Global.ActivityType.FirstCharge)
            {
                if (!LobbyNetworkManager.playerMisc.firstCharge)
                {
                    return true;
                }
            }
            else if (type == (int)Global.ActivityType.MoreCpNoon || type == (int)Global.ActivityType.MoreCpDusk)
            {
                int hourOfDay = GlobalFunction.GetHourOfDayFromTime(checkTime);
                int startHour = int.Parse(findTab.param2);
                int endHour = int.Parse(findTab.param3);
                if(hourOfDay >= startHour && hourOfDay < endHour)
                {
                    return true;
                }
            }
            else
            {
                if (checkTime >= findTab.startTime && checkTime <= findTab.endTime)
                {
                    return true;
                }
            }
        }

        return false;
    }
    
    public ServerActivity FindWithTypeNotCheckValid(int type)
    {
        for (int i = 0; i < activityList.Count; i++)
        {
            ServerActivity info = activityList[i];
            if (info != null)
            {
                if (info.type == type)
                {
                    return info;
                }
            }
        }

        return null;
    }

    public void FromSFSArray(ISFSArray dt)
    {
        activityList.Clear();
        for (int i = 0; i < dt.Count; i++)
        {
            ISFSObject data = dt.GetSFSObject(i);
            ServerActivity info = new ServerActivity();
            info.FromSFSObject(data);
            activityList.Add(info);
        }

		// Tests the Unity object itself; notifications are rescheduled only after the list is
		// rebuilt, so they see the new activities.
		if (PushNotificationManager.Active)
		{
			PushNotificationManager.Active.ScheduleCommandPointActivityNotification();
		}

		if (UiWorldActivity.Active != null && UiWorldActivity.Active.gameObject.activeInHierarchy)
		{
			UiWorldActivity.Active.RefreshActivityList(true);
		}
    }

    /// <summary>
    /// Returns at most one activity per showType, the first in list order. The slot is marked
    /// before the collection check, so if the first first-charge or slogan activity fails
    /// CheckActivityIndexIsValid, later activities of that group are not tried. Groups other than 1
    /// and 2 are always included.
    /// </summary>
    public List<ServerActivity> GetShowActivitiesByUnique()
    {
        showActivitiesByUnique.Clear();

        // The 13 slots cover the showType values 0 to 12 that ServerActivity sets; a larger value
        // would throw here.
        bool[] showOnlyOneTypeList = new bool[13]; 

        for (int i = 0; i < activityList.Count; i++)
        {
            ServerActivity activity = activityList[i];
            if (showOnlyOneTypeList[activity.showType])
            {
                continue;
            }

            showOnlyOneTypeList[activity.showType] = true;
            
            bool isCollected = false;

            if (activity.showType == 1)
            {
                isCollected = LobbyNetworkManager.playerGameRecode.CheckActivityIndexIsValid((int)Global.ActivityType.FirstCharge, activity.index);
            }
            else if (activity.showType == 2)
            {
                isCollected = LobbyNetworkManager.playerGameRecode.CheckActivityIndexIsValid((int)Global.ActivityType.SlogenExchange, activity.index);
            }
            else
            {
                isCollected = true;
            }

            if (isCollected)
            {
                showActivitiesByUnique.Add(activity);
            }
        }

        return showActivitiesByUnique;
    }

    public List<ServerActivity> GetShowActivitiesByType(Global.ActivityShowType activityShowType)
    {
        showActivitiesByType.Clear();

        for (int i = 0; i < activityList.Count; i++)
        {
            if (activityList[i].showType == (int)activityShowType)
            {
                showActivitiesByType.Add(activityList[i]);
            }
        }

        return showActivitiesByType;
    }

    public List<ServerActivity> GetAllActivities()
    {
        // Returns the live list, which FromSFSArray clears and refills.
        return activityList;
    }

}
