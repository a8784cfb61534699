/*
 * Turns one row of the lord-level table into an object whose values are exposed only through
 * getters, and files it in a shared dictionary. LoadTable hands the file path and
 * SerializableTable, as a callback, to TableManager.ReaderPList together with the target
 * dictionary. SerializableTable checks the row width, converts each column into a private field
 * using the _ID indices, and adds the object under the key it is given. The six resource numbers
 * sit in one array that is read by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_LordLvAttribute
    {
        /// <summary>
        /// Each member is the zero-based column of its value in a row. Column 1 has no member and
        /// is never read. MAX_RECORD takes the value after the last column, 31, so it is 32, and it
        /// serves as the minimum row width checked in SerializableTable. A column appended after
        /// ID_HEROLEVELUPPER raises it automatically.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,

            ID_LVID = 0,
			ID_HEROLEVELLIMIT = 2,
			ID_EXP = 3,
			ID_COMMAND = 4,
			ID_DECREENUMBER = 5,
			ID_HERONUM = 6,
			ID_TOWNNUM = 7,
			ID_EXCHANGEMETAL = 8,
			ID_REWARDCOIN = 9,
			ID_REWARDMETAL = 10,
			ID_REWARDEXP = 11,
			ID_REWARDSOULSTONE = 12,
			ID_RESNUM1 = 13,
			ID_RESNUM2 = 14,
			ID_RESNUM3 = 15,
			ID_RESNUM4 = 16,
			ID_RESNUM5 = 17,
			ID_RESNUM6 = 18,
			ID_COMMANDRESTORE = 19,
			ID_COMMANDCONSUMEBUILD = 20,
			ID_COMMANDCONSUMEUPGRADE = 21,
			ID_COMMANDCONSUMERAID = 22,
			ID_COMMANDCONSUMEPVE = 23,
			ID_COMMANDCONSUMENVN = 24,
			ID_COMMANDCONSUMETOWER = 25,
			ID_BASEHITPOINT = 26,
			ID_RAIDSEARCHGOLDCOST = 27,
			ID_CRAFTSMANPOWER = 28,
			ID_RAIDEQUIPMENTDROP = 29,
			ID_HEROLEVELLOWER = 30,
			ID_HEROLEVELUPPER = 31,

            MAX_RECORD
        };

        /// <summary>
        /// Path handed to the table reader and quoted in both load error messages.
        /// </summary>
        const string TAB_FILE_DATA = "Table/public/lord/LordLvAttribute.txt";

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }
        
        public int CraftsmanPower { get { return m_CraftsmanPower; } }
        private int m_CraftsmanPower;
        public int DecreeNumber { get { return m_DecreeNumber; } }
        private int m_DecreeNumber;
        public int ExchangeMetal { get { return m_ExchangeMetal; } }
        private int m_ExchangeMetal;
        public int HeroLevelLimit { get { return m_HeroLevelLimit; } }
        private int m_HeroLevelLimit;
        public int RewardCoin { get { return m_RewardCoin; } }
        private int m_RewardCoin;
        public int RewardExp { get { return m_RewardExp; } }
        private int m_RewardExp;
        public int RewardMetal { get { return m_RewardMetal; } }
        private int m_RewardMetal;
        public int RewardSoulStone { get { return m_RewardSoulStone; } }
        private int m_RewardSoulStone;
        public int BaseHitpoint { get { return m_BaseHitpoint; } }
        private int m_BaseHitpoint;
        public int Command { get { return m_Command; } }
        private int m_Command;
        public int CommandConsumeBuild { get { return m_CommandConsumeBuild; } }
        private int m_CommandConsumeBuild;
        public int CommandConsumeNvn { get { return m_CommandConsumeNvn; } }
        private int m_CommandConsumeNvn;
        public int CommandConsumePve { get { return m_CommandConsumePve; } }
        private int m_CommandConsumePve;
        public int CommandConsumeRaid { get { return m_CommandConsumeRaid; } }
        private int m_CommandConsumeRaid;
        public int CommandConsumeTower { get { return m_CommandConsumeTower; } }
        private int m_CommandConsumeTower;
        public int CommandConsumeUpgrade { get { return m_CommandConsumeUpgrade; } }
        private int m_CommandConsumeUpgrade;
        public int CommandRestore { get { return m_CommandRestore; } }
        private int m_CommandRestore;
        public int Exp { get { return m_Exp; } }
        private int m_Exp;
        public int HeroLevelLower { get { return m_HeroLevelLower; } }
        private int m_HeroLevelLower;
        public int HeroLevelUpper { get { return m_HeroLevelUpper; } }
        private int m_HeroLevelUpper;
        public int HeroNum { get { return m_HeroNum; } }
        private int m_HeroNum;
        public int LvID { get { return m_LvID; } }
        private int m_LvID;
        public int RaidEquipmentDrop { get { return m_RaidEquipmentDrop; } }
        private int m_RaidEquipmentDrop;
        public int RaidSearchGoldCost { get { return m_RaidSearchGoldCost; } }
        private int m_RaidSearchGoldCost;

        /// <summary>
        /// Holds the six RESNUM columns in order, from m_ResNum[0] out of column 13 (ID_RESNUM1) to
        /// m_ResNum[5] out of column 18. The array length, the bound in GetResNumbyIndex and the
        /// constant in GetResNumCount all say 6 and must change together.
        /// </summary>
        private int[] m_ResNum = new int[6];
        /// <summary>
        /// Any index outside 0 to 5, such as 6 or -1, returns -1 instead of throwing, so a stored
        /// value of -1 reads the same as a bad index.
        /// </summary>
        public int GetResNumbyIndex(int idx)
        {
            if (idx >= 0 && idx < 6)
            {
                return m_ResNum[idx];
            }
            return -1;
        }
        public int GetResNumCount()
        {
            return 6;
        }
        public int TownNum { get { return m_TownNum; } }
        private int m_TownNum;

        public Tab_LordLvAttribute()
        {
        }


        /// <summary>
        /// A false result from ReaderPList becomes a TableException, so this method either returns
        /// true or throws, and callers never see false.
        /// </summary>
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
            {
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
            }
            return true;
        }

        /// <summary>
        /// nkey is supplied by the caller and becomes the dictionary key. It is not taken from the
        /// LvID column, so the two can differ.
        /// </summary>
        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
                // Only short rows are rejected. A row of 31 values fails against MAX_RECORD of 32,
                // while a row of 40 passes and its extra columns are ignored, whatever the message
                // wording says.
                if (valuesList.Count < ((int)_ID.MAX_RECORD))
                {
                    throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), Tab_LordLvAttribute._ID.MAX_RECORD, valuesList.Count);
                }
                Tab_LordLvAttribute tab_lordlvattribute = new Tab_LordLvAttribute();
                
				// Columns are read by their _ID index, so the order of these assignments doesn't
				// matter. Convert.ToInt32 turns a null into 0, including a cell that isn't a
				// string and so becomes null through as. It throws FormatException or
				// OverflowException on text such as "abc" or "3000000000", which ends this row
				// before the object is stored.
				tab_lordlvattribute.m_CraftsmanPower = Convert.ToInt32(valuesList[(int) _ID.ID_CRAFTSMANPOWER] as string);
				tab_lordlvattribute.m_DecreeNumber = Convert.ToInt32(valuesList[(int) _ID.ID_DECREENUMBER] as string);
				tab_lordlvattribute.m_ExchangeMetal = Convert.ToInt32(valuesList[(int) _ID.ID_EXCHANGEMETAL] as string);
				tab_lordlvattribute.m_HeroLevelLimit = Convert.ToInt32(valuesList[(int) _ID.ID_HEROLEVELLIMIT] as string);
				tab_lordlvattribute.m_RewardCoin = Convert.ToInt32(valuesList[(int) _ID.ID_REWARDCOIN] as string);
				tab_lordlvattribute.m_RewardExp = Convert.ToInt32(valuesList[(int) _ID.ID_REWARDEXP] as string);
				tab_lordlvattribute.m_RewardMetal = Convert.ToInt32(valuesList[(int) _ID.ID_REWARDMETAL] as string);
				tab_lordlvattribute.m_RewardSoulStone = Convert.ToInt32(valuesList[(int) _ID.ID_REWARDSOULSTONE] as string);
				tab_lordlvattribute.m_BaseHitpoint = Convert.ToInt32(valuesList[(int) _ID.ID_BASEHITPOINT] as string);
				tab_lordlvattribute.m_Command = Convert.ToInt32(valuesList[(int) _ID.ID_COMMAND] as string);
				tab_lordlvattribute.m_CommandConsumeBuild = Convert.ToInt32(valuesList[(int) _ID.ID_COMMANDCONSUMEBUILD] as string);
				tab_lordlvattribute.m_CommandConsumeNvn = Convert.ToInt32(valuesList[(int) _ID.ID_COMMANDCONSUMENVN] as string);
				tab_lordlvattribute.m_CommandConsumePve = Convert.ToInt32(valuesList[(int) _ID.ID_COMMANDCONSUMEPVE] as string);
				tab_lordlvattribute.m_CommandConsumeRaid = Convert.ToInt32(valuesList[(int) _ID.ID_COMMANDCONSUMERAID] as string);
				tab_lordlvattribute.m_CommandConsumeTower = Convert.ToInt32(valuesList[(int) _ID.ID_COMMANDCONSUMETOWER] as string);
				tab_lordlvattribute.m_CommandConsumeUpgrade = Convert.ToInt32(valuesList[(int) _ID.ID_COMMANDCONSUMEUPGRADE] as string);
				tab_lordlvattribute.m_CommandRestore = Convert.ToInt32(valuesList[(int) _ID.ID_COMMANDRESTORE] as string);
				tab_lordlvattribute.m_Exp = Convert.ToInt32(valuesList[(int) _ID.ID_EXP] as string);
				tab_lordlvattribute.m_HeroLevelLower = Convert.ToInt32(valuesList[(int) _ID.ID_HEROLEVELLOWER] as string);
				tab_lordlvattribute.m_HeroLevelUpper = Convert.ToInt32(valuesList[(int) _ID.ID_HEROLEVELUPPER] as string);
				tab_lordlvattribute.m_HeroNum = Convert.ToInt32(valuesList[(int) _ID.ID_HERONUM] as string);
				tab_lordlvattribute.m_LvID = Convert.ToInt32(valuesList[(int) _ID.ID_LVID] as string);
				tab_lordlvattribute.m_RaidEquipmentDrop = Convert.ToInt32(valuesList[(int) _ID.ID_RAIDEQUIPMENTDROP] as string);
				tab_lordlvattribute.m_RaidSearchGoldCost = Convert.ToInt32(valuesList[(int) _ID.ID_RAIDSEARCHGOLDCOST] as string);
				tab_lordlvattribute.m_ResNum[0] = Convert.ToInt32(valuesList[(int) _ID.ID_RESNUM1] as string);
				tab_lordlvattribute.m_ResNum[1] = Convert.ToInt32(valuesList[(int) _ID.ID_RESNUM2] as string);
				tab_lordlvattribute.m_ResNum[2] = Convert.ToInt32(valuesList[(int) _ID.ID_RESNUM3] as string);
				tab_lordlvattribute.m_ResNum[3] = Convert.ToInt32(valuesList[(int) _ID.ID_RESNUM4] as string);
				tab_lordlvattribute.m_ResNum[4] = Convert.ToInt32(valuesList[(int) _ID.ID_RESNUM5] as string);
				tab_lordlvattribute.m_ResNum[5] = Convert.ToInt32(valuesList[(int) _ID.ID_RESNUM6] as string);
				tab_lordlvattribute.m_TownNum = Convert.ToInt32(valuesList[(int) _ID.ID_TOWNNUM] as string);
				// A repeated key is only logged here. The Add below then throws ArgumentException
				// from Dictionary, so the entry already stored under that key stays in place and
				// this call ends with the exception.
				if (_object.ContainsKey(nkey))
				{
					UnityEngine.Debug.Log(nkey.ToString());
				}
				_object.Add(nkey, tab_lordlvattribute);
        }
    }

}
