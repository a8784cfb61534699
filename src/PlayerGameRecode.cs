/*
 * Keeps three integer-to-integer record maps parsed from comma-separated strings in the server
 * data and answers checks against them. dyndata serves GetRecodeValueWithType, and activityDyndata
 * serves CheckActivityIndexIsValid. activityDyn2data serves the buy-number getters and the daily
 * claim check through fixed keys.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

public class PlayerGameRecode 
{
    public Dictionary<int, int> dyndata;
    public Dictionary<int, int> activityDyndata;
    public Dictionary<int, int> activityDyn2data;

    private bool canResetHcNum = true;

	public PlayerGameRecode() 
    {
        dyndata = new Dictionary<int, int>();
        activityDyndata = new Dictionary<int, int>();
        activityDyn2data = new Dictionary<int, int>();
	}

    public void FromSFSObject(ISFSObject data)
    {
        // All three maps are emptied first, so a field that arrives empty leaves its map empty.
        dyndata.Clear();
        activityDyndata.Clear();
        activityDyn2data.Clear();

        string recodeStr = data.GetUtfString("dyndata");
        if (!recodeStr.Equals(string.Empty))
        {
            // The string alternates key and value, so "3,10,5,2" gives {3: 10, 5: 2}. For a
            // repeated key the first value wins. An odd element count throws
            // IndexOutOfRangeException, and a non-numeric entry throws FormatException.
            string[] recodes = recodeStr.Split(',');
            for (int i = 0; i < recodes.Length; i += 2)
            {
                int key = int.Parse(recodes[i]);
                int value = int.Parse(recodes[i + 1]);
                if (!dyndata.ContainsKey(key))
                {
                    dyndata.Add(key, value);
                }
            }
        }

        string activityRecodeStr = data.GetUtfString("activityDyndata");
        if (!activityRecodeStr.Equals(string.Empty))
        {
            string[] recodes = activityRecodeStr.Split(',');
            for (int i = 0; i < recodes.Length; i += 2)
            {
                int key = int.Parse(recodes[i]);
                int value = int.Parse(recodes[i + 1]);
                if (!activityDyndata.ContainsKey(key))
                {
                    activityDyndata.Add(key, value);
                }
            }
        }

        string activityRecode2Str = data.GetUtfString("activityDyn2data");
        if (!activityRecode2Str.Equals(string.Empty))
        {
            string[] recodes = activityRecode2Str.Split(',');
            for (int i = 0; i < recodes.Length; i += 2)
            {
                int key = int.Parse(recodes[i]);
                int value = int.Parse(recodes[i + 1]);
                if (!activityDyn2data.ContainsKey(key))
                {
                    activityDyn2data.Add(key, value);
                }
            }
        }
    }

    public bool CheckActivityIndexIsValid(int type , int index)
    {
        // True when there is no record for the type or the stored index is below the given one.
        // Example: a stored 4 allows index 5 but not index 4.
        if (activityDyndata.ContainsKey(type))
        {
            int tempIndex = activityDyndata[type];
            if (tempIndex < index)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    public int GetRecodeValueWithType(GameRecodeType key)
    {
        // A missing key reads as 0.
        if (dyndata.ContainsKey((int)key))
        {
            return dyndata[(int)key];
        }
        return 0;
    }

    public int GetHcNumActivityBuyNum()
    {
        int num = 0;
        int levelType = 10;
        // Reads fixed key 10 in activityDyn2data, or 0 when it is absent; the next getter does the
        // same with key 11.
        if (activityDyn2data.ContainsKey(levelType))
        {
            num = activityDyn2data[levelType];
        }
        return num;
    }

    public int GetHcNumActivityBuyNumIndex()
    {
        int index = 0;
        int levelType = 11;
        if (activityDyn2data.ContainsKey(levelType))
        {
            index = activityDyn2data[levelType];
        }
        return index;
    }
    
    public bool CheckCpActivityCpCanGet(int type ,int curTime)
    {
        bool retValue = false;
        // Only types 14 and 15 can return true; any other type returns false.
        if (type == 14 || type == 15)
        {
            if (activityDyn2data.ContainsKey(type))
            {
                int tempTime = activityDyn2data[type];
                int curDay = GlobalFunction.GetDayOfYearFromTime(curTime);
                // The stored value is compared with curTime's day of year, so a value recorded for
                // today blocks the claim, while a missing record allows it.
                retValue = !(tempTime == curDay);
            }
            else
            {
                retValue = true;
            }
        }
        
        return retValue;
    }
}
