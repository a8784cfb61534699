/*
 * Keeps the month card's server timestamps and derives the whole days left from them. Loading
 * refreshes the month card reminder UI when it exists.
 */
using UnityEngine;

public class PlayerMonthCard
{
    public string uuid;
    public int lastTime;
    public int endTime;

    public PlayerMonthCard()
    {
        lastTime = 0;
        endTime = 0;
    }

    public void FromSFSObject(Sfs2X.Entities.Data.ISFSObject data)
    {
        uuid = data.GetUtfString("uuid");
        lastTime = data.GetInt("lastTime");
        endTime = data.GetInt("endTime");
        if (UiSlgManager.Active)
        {
            UiSlgManager.Active.RefreshMonthCardReminder();
        }
    }

    /// <summary>
    /// Day indices count from 1970. For example, an end day of 20030 with today as 20000 gives 30,
    /// and 30 - 1 = 29. Results at or below 0 are returned as 0.
    /// </summary>
    public int GetMonthCardRemainingDay()
    {
        int day1 = GlobalFunction.GetDaySince1970FromTime(endTime);
        int day2 = GlobalFunction.GetDaySince1970FromTime((int)Global.GetCurServerTime());

        int lessDay = day1 - day2;  //开启月卡时，lessday是29，月卡持续30天
        lessDay = lessDay - 1;      //减1的作用是使得月卡持续时间比较好理解

        if (0 < lessDay)
        {
            return lessDay;
        }
        else
        {
            return 0;
        }
    }
}
