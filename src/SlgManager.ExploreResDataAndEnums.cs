using UnityEngine;
using System.Collections.Generic;

public partial class SlgManager : MonoBehaviour
{
    #region Explore Brief Data
    /// <summary>
    /// Snapshot of an exploration session: Init records the starting troop counts and clock, the
    /// Add methods accumulate gains, and GetChanged turns the snapshot into a brief of differences.
    /// </summary>
    public class ExploreResData
    {
        public float time;
        public int hcNum;
        public Dictionary<PlayerRes.RES_TYPE, int> resList = new Dictionary<PlayerRes.RES_TYPE, int>();  // resource change brief
        public Dictionary<Global.TROOP_TYPE, int> troopList = new Dictionary<Global.TROOP_TYPE, int>();
        public Dictionary<Global.TROOP_TYPE, int> troopChangeList = new Dictionary<Global.TROOP_TYPE, int>();
        public Dictionary<int, int> itemList = new Dictionary<int, int>();
        public List<string> equipList = new List<string>();

        public ExploreResData()
        {
        }

        public void Init()
        {
            // Replaces the dictionary rather than clearing it, so the starting troop counts come
            // from GetMyArmyTypeCount at the moment Init runs.
            troopList = GetMyArmyTypeCount();		// troop change brief
            troopChangeList.Clear();

            resList.Clear();
            // Gold and metal are seeded at zero so the brief always lists both, even when nothing
            // was gained.
            resList.Add(PlayerRes.RES_TYPE.GOLD, 0);
            resList.Add(PlayerRes.RES_TYPE.METAL, 0);

            itemList.Clear();
            equipList.Clear();
            hcNum = 0;
            // Uses real time so the session length is unaffected by time scale; GetChanged turns
            // this start stamp into a duration.
            time = Time.realtimeSinceStartup;	// Time start
        }

        public void AddRes(PlayerRes.RES_TYPE type, int num)
        {
            if (resList.ContainsKey(type))
            {
                resList[type] += num;
            }
            else
            {
                resList[type] = num;
            }
        }

        public void AddItem(int id, int num)
        {
            if (itemList.ContainsKey(id))
            {
                itemList[id] += num;
            }
            else
            {
                itemList[id] = num;
            }
        }

        public void AddEquip(string uuid)
        {
            equipList.Add(uuid);
        }

        // get first init data's Changes
        public ExploreResData GetChanged()
        {
            // A fresh instance taken now gives the current troop counts and time to compare
            // against the stored start.
            ExploreResData orgData = new ExploreResData();
            orgData.Init();		// get final status data

            foreach (Global.TROOP_TYPE key in orgData.troopList.Keys)
            {
                if (!troopList.ContainsKey(key))
                {
                    Debug.LogError("troop type compared error.");
                    continue;
                }
                // Stored minus current, so a loss of troops gives a positive value: 10 at start
                // and 7 now gives 3.
                int changeValue = troopList[key] - orgData.troopList[key];
                // Moves the baseline to the current count, so a later call only counts the change
                // since this one.
                troopList[key] = orgData.troopList[key];
                if (troopChangeList.ContainsKey(key))
                {
                    troopChangeList[key] += changeValue;
                }
                else
                {
                    troopChangeList[key] = changeValue;
                }
            }

            // After this, time holds elapsed seconds, not a start stamp; a second call would not
            // give a valid duration.
            time = orgData.time - time;		// Time to end
            // Returns this same instance, changed in place, not a copy.
            return this;
        }
    }
    #endregion

    #region enum definition
    public enum SlgMode
    {
        Network_NONE = -1,            // 위성 스캔 종료.
        Network_Myself_Terr_Mode = 0, // 내 부락 보호 모드.
        Network_Attack_Terr_Mode = 1, // 부락 침공 모드.
        Network_PVE_Mode = 2,         // 자원지역 공격 모드.
        Network_NVN_Mode = 3,         // 두 유저간 교전 모드.
    }

    // operation building type
    public enum OperationType
    {
        ArmyAndBuilding = 0,        // complete operation flow.
        ArmyOnly = 1,               // save army operation flow.
    }

    public enum FOOTHOLD_ARMY_RELATION
    {
        HAVE_ARMY = 0,      // City is occupied by the army.
        NEXT_TO_ARMY = 1,   // The city is close to the army.
        FAR_AWAY_ARMY = 2,  // The base is far away from the army.
    }

    public enum LossType
    {
        NONE,
        ARMY_LEVEL,
        ARMY_NUMBER,
    }
    #endregion
}
