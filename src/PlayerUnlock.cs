/*
 * Holds five lists of ids the player has unlocked or already seen, and round-trips them with the
 * server under matching keys. For soldiers, missions and the sacristy the lists record what has
 * been seen, so the IsNew checks return true for ids not yet in them. FromSFSObject refills each
 * existing list in place rather than swapping in new list instances.
 */
using System;
using System.Collections.Generic;

using Sfs2X.Entities.Data;

// 玩家解锁相关的数据
public class PlayerUnlock
{
    public List<int> achievementUnlock;

    public List<int> otherUnlock;

    public List<int> soldierUnlock;

    public List<int> missionUnlock;

    public List<int> sacristyUnlock;

    public PlayerUnlock()
    {
        achievementUnlock = new List<int>();
        otherUnlock = new List<int>();
        soldierUnlock = new List<int>();
        missionUnlock = new List<int>();
        sacristyUnlock = new List<int>();
    }

    public ISFSObject ToSFSObject()
    {
        ISFSObject data = SFSObject.NewInstance();

        data.PutIntArray("achievementUnlock", achievementUnlock.ToArray());
        data.PutIntArray("otherUnlock", otherUnlock.ToArray());
        data.PutIntArray("soldierUnlock", soldierUnlock.ToArray());
        data.PutIntArray("missionUnlock", missionUnlock.ToArray());
        data.PutIntArray("sacristyUnlock", sacristyUnlock.ToArray());
        return data;
    }

    public void FromSFSObject(ISFSObject data)
    {
        // 成就
        ReadList(data, "achievementUnlock", achievementUnlock);
        // 其他
        ReadList(data, "otherUnlock", otherUnlock);
        // 兵种
        ReadList(data, "soldierUnlock", soldierUnlock);
        // 任务
        ReadList(data, "missionUnlock", missionUnlock);
        // 神殿
        ReadList(data, "sacristyUnlock", sacristyUnlock);
    }


    private void ReadList(ISFSObject data, string key, List<int> list)
    {
        // Clears the target list and then refills it, so anyone holding a reference to the same
        // List object sees the new contents.
        int[] intArray = data.GetIntArray(key);
        list.Clear();
        for (int i = 0; i < intArray.Length; i++)
        {
            list.Add(intArray[i]);
        }
    }

    // 成就是否解锁
    public bool AchievementUnlock(int id)
    {
        return achievementUnlock.Contains(id);
    }

    // 是否解锁城风商店
    public bool CityUnlock(int id)
    {
        return otherUnlock.Contains(id);
    }


    // 兵种是否是新的
    public bool SoldierIsNew(int id)
    {
        return !soldierUnlock.Contains(id);
    }

    // 设置兵种是不是新的
    public void SetSoldierNotNew(int id)
    {
        // Adds the id only when it is absent, keeping the list free of duplicates; the change is
        // held only in this local list.
        if (!soldierUnlock.Contains(id))
        {
            soldierUnlock.Add(id);
        }
    }

    // 任务是否展示红点
    public bool MissionIsNew(int id)
    {
        return !missionUnlock.Contains(id);
    }

    // 神殿展示红点
    public bool SacristyIsNew(int id)
    {
        return !sacristyUnlock.Contains(id);
    }
}
