/*
 * Turns rows from seven game data files into typed records, one class per file, all built on the
 * same pattern. Each class pairs a private enum of raw column positions with a file path constant.
 * Its static LoadTable hands that path, a delegate wrapping its own SerializableTable, and the
 * caller's dictionary to TableManager.ReaderPList. SerializableTable checks the row length against
 * MAX_RECORD, converts the string at each enum index to an int or a float, and adds the finished
 * record under the key it was given. The classes share no state, and callers read values through
 * plain getters and bounded index accessors.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


namespace VelbeRio.Table
{
	/// <summary>
	/// One row of the skill command table; all fields are read-only once loaded.
	/// </summary>
	[System.Serializable]
    public class Tab_SkillCommond
    {
        /// <summary>
        /// The constructor sets nothing, so a record made here rather than in SerializableTable
        /// reads every ID as 0 and both two-slot arrays as zeros.
        /// </summary>
        public Tab_SkillCommond()
        {
        }


        /// <summary>
        /// Each member is cast to int and used directly as a valuesList index. Its numeric value
        /// picks the column; its name and its place in the list do not.
        /// </summary>
        enum _ID
        {
            INVLAID_INDEX =-1,
            /// <summary>
            /// Column 1 has no entry here and is never read; indexes below are raw column positions
            /// in the row, not a packed field order.
            /// </summary>
            ID_ID = 0,
            /// <summary>
            /// Columns 2 to 7 hold three pairs of action ID and skill event ID, in ready, cast and
            /// end order. Each pair feeds two of the plain getters below.
            /// </summary>
            ID_READYACTIONID = 2,
            ID_READYSKILLEVENTID = 3,
            ID_CASTACTIONID = 4,
            ID_CASTSKILLEVENTID = 5,
            ID_ENDACTIONID = 6,
            ID_ENDSKILLEVENTID = 7,
            /// <summary>
            /// Stored as an int taken straight from column 8; no unit conversion is done here.
            /// </summary>
            ID_EXECUTETIME = 8,
            ID_LINKCONDITION = 9,
            ID_DEFAULTLINKCOMMAND = 10,
            /// <summary>
            /// Column 11 fills m_ConditionPar[0] and column 12 fills m_ConditionPar[1].
            /// </summary>
            ID_CONDITIONPAR_1 = 11,
            ID_CONDITIONPAR_2 = 12,
            /// <summary>
            /// Column 13 fills m_LinkCommand[0] and column 14 fills m_LinkCommand[1]. As the
            /// highest index, 14 is what sets MAX_RECORD to 15.
            /// </summary>
            ID_LINKCOMMAND_1 = 13,
            ID_LINKCOMMAND_2 = 14,
            /// <summary>
            /// MAX_RECORD has no explicit value, so it is always one more than the member just
            /// above it. A new column needs its own explicit index and must be declared above
            /// MAX_RECORD. The member just above MAX_RECORD must hold the highest index, or the
            /// length check in SerializableTable will not cover every column that is read.
            /// </summary>
            MAX_RECORD
        };

        /// <summary>
        /// The path is handed unchanged to TableManager.ReaderPList and is also the file name shown
        /// in both error messages.
        /// </summary>
        private const string TAB_FILE_DATA="Table/client/skill/SkillCommond.txt";
        
        /// <summary>
        /// All fields are private and have no setters; only the static SerializableTable of this
        /// class writes them, once, while it builds the record.
        /// </summary>
        private int m_CastActionID;
        private int m_CastSkillEventID;
        /// <summary>
        /// The initializer gives every instance its own two-slot array, and SerializableTable
        /// writes into these slots instead of replacing the array.
        /// </summary>
        private int[] m_ConditionPar = new int[2];
        private int m_DefaultLinkCommand;
        private int m_EndActionID;
        private int m_EndSkillEventID;
        private int m_ExecuteTime;
        private int m_ID;
        private int[] m_LinkCommand = new int[2];
        private int m_LinkCondition;
        private int m_ReadyActionID;
        private int m_ReadySkillEventID;
        
        /// <summary>
        /// It is static so that the static LoadTable and SerializableTable can name the file
        /// without an instance; it returns the constant unchanged.
        /// </summary>
        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        

        /// <summary>
        /// Like the other plain getters here, it returns the converted column value with no range
        /// check or lookup.
        /// </summary>
        public int  CastActionID
        {
            get
            {
                return m_CastActionID;
            }
        }
        
        public int  CastSkillEventID
        {
            get
            {
                return m_CastSkillEventID;
            }
        }
        
        /// <summary>
        /// Out-of-range indexes return -1 instead of throwing, so a caller cannot tell a bad index
        /// from a stored -1.
        /// </summary>
        public int GetConditionParbyIndex( int idx )
        {
            // For example, idx 1 returns the value read from column 12, while idx 2 or -1 returns
            // -1 without touching the array.
            if( idx < 0 || idx >= 2 )
            {
                return -1;
            }
            return m_ConditionPar[ idx ];
        }
        /// <summary>
        /// Fixed at 2 to match the m_ConditionPar array size and the two CONDITIONPAR columns;
        /// these three must change together.
        /// </summary>
        public int GetConditionParCount()
        {
            return 2;
        }
        
        public int  DefaultLinkCommand
        {
            get
            {
                return m_DefaultLinkCommand;
            }
        }
        
        public int  EndActionID
        {
            get
            {
                return m_EndActionID;
            }
        }
        
        public int  EndSkillEventID
        {
            get
            {
                return m_EndSkillEventID;
            }
        }
        
        public int  ExecuteTime
        {
            get
            {
                return m_ExecuteTime;
            }
        }
        
        public int  ID
        {
            get
            {
                return m_ID;
            }
        }
        
        /// <summary>
        /// Out-of-range indexes return -1, the same as the condition parameter getter.
        /// </summary>
        public int GetLinkCommandbyIndex( int idx )
        {
            // For example, idx 0 returns the value from column 13, and idx 2 returns -1.
            if( idx < 0 || idx >= 2 )
            {
                return -1;
            }
            return m_LinkCommand[ idx ];
        }
        /// <summary>
        /// Fixed at 2 to match the m_LinkCommand array size and the LINKCOMMAND_1 and LINKCOMMAND_2
        /// columns.
        /// </summary>
        public int GetLinkCommandCount()
        {
            return 2;
        }
        
        public int  LinkCondition
        {
            get
            {
                return m_LinkCondition;
            }
        }
        
        public int  ReadyActionID
        {
            get
            {
                return m_ReadyActionID;
            }
        }
        
        public int  ReadySkillEventID
        {
            get
            {
                return m_ReadySkillEventID;
            }
        }
        

         /// <summary>
         /// The parsing itself is left to TableManager.ReaderPList, which calls SerializableTable
         /// once per row. A false result is turned into an exception, so this method only ever
         /// returns true.
         /// </summary>
         public static bool LoadTable( Dictionary<int, object> _tab )
        {
            // LoadTable never touches _tab itself; it passes _tab to ReaderPList with the path and
            // a delegate over SerializableTable, whose Add calls fill the dictionary. Whether
            // exceptions thrown inside SerializableTable reach this caller depends on ReaderPList.
            if( !TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab) )
            {
                // The message names the file returned by GetInstanceFile, so a failed load reports
                // the same path that was read.
                throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
            }



            return	true;
        }
        
        
        /// <summary>
        /// Builds one record from a row and stores it under nkey. The fields are read by enum
        /// index, so the order of the assignments below does not matter.
        /// </summary>
        public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
	        
            // The check only rejects rows that are too short; extra trailing columns are accepted
            // and ignored. MAX_RECORD is 15 because the enum counts on from 14, so a row needs at
            // least 15 values even though column 1 is never read.
            if( (int)Tab_SkillCommond._ID.MAX_RECORD > valuesList.Count )
            {
                // For example, a row of 12 values fails here, since MAX_RECORD is 15 and
                // valuesList[14] would be out of range. Reporting both numbers shows how many
                // columns are missing.
                throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
                                                    GetInstanceFile(), 
                                                    Tab_SkillCommond._ID.MAX_RECORD,
                                                    valuesList.Count );
            }
				// The record is built in full before it is stored, so if a later conversion
				// throws, this object is dropped and the dictionary gains nothing for the row.
				Tab_SkillCommond _SkillCommond = new Tab_SkillCommond();
					// Each value is taken with "as string", so a non-string entry becomes null and
					// Convert.ToInt32(null) yields 0 rather than failing. A non-numeric string
					// throws FormatException, and a value outside the int range throws
					// OverflowException.
					_SkillCommond.m_CastActionID = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_CASTACTIONID] as string));
					_SkillCommond.m_CastSkillEventID = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_CASTSKILLEVENTID] as string));
						// The array slots go through named temporaries but follow the same
						// conversion rules as the direct assignments.
						string sConditionPar1 = valuesList[(int)Tab_SkillCommond._ID.ID_CONDITIONPAR_1] as string;
					_SkillCommond.m_ConditionPar[0] = Convert.ToInt32(  sConditionPar1  );
						string sConditionPar2 = valuesList[(int)Tab_SkillCommond._ID.ID_CONDITIONPAR_2] as string;
					_SkillCommond.m_ConditionPar[1] = Convert.ToInt32(  sConditionPar2  );
					_SkillCommond.m_DefaultLinkCommand = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_DEFAULTLINKCOMMAND] as string));
					_SkillCommond.m_EndActionID = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_ENDACTIONID] as string));
					_SkillCommond.m_EndSkillEventID = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_ENDSKILLEVENTID] as string));
					_SkillCommond.m_ExecuteTime = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_EXECUTETIME] as string));
					// m_ID comes from column 0 and is separate from nkey, which is the dictionary
					// key; nothing here checks that the two agree.
					_SkillCommond.m_ID = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_ID] as string));
						string sLinkCommand1 = valuesList[(int)Tab_SkillCommond._ID.ID_LINKCOMMAND_1] as string;
					_SkillCommond.m_LinkCommand[0] = Convert.ToInt32(  sLinkCommand1  );
						string sLinkCommand2 = valuesList[(int)Tab_SkillCommond._ID.ID_LINKCOMMAND_2] as string;
					_SkillCommond.m_LinkCommand[1] = Convert.ToInt32(  sLinkCommand2  );
					// Like every other value in this row, column 9 is parsed as a bare int. This
					// method does not relate it to the condition parameters or link commands, and
					// it does not range-check it.
					_SkillCommond.m_LinkCondition = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_LINKCONDITION] as string));
					_SkillCommond.m_ReadyActionID = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_READYACTIONID] as string));
					_SkillCommond.m_ReadySkillEventID = Convert.ToInt32((valuesList[(int)Tab_SkillCommond._ID.ID_READYSKILLEVENTID] as string));

            // A repeated key is only logged; the Add below still throws ArgumentException for it,
            // so a duplicate key stops this row from loading.
            if ( _object.ContainsKey(nkey) )
              Debug.Log(nkey.ToString());

            // When this Add throws on a repeated key, the record already stored under that key
            // stays as it was.
            _object.Add( nkey, _SkillCommond );
        }
    }
}

namespace VelbeRio.Table
{
	/// <summary>
	/// One row of the per-hero skill weight table. It has the same layout as Tab_SkillMageHero but
	/// reads a different file.
	/// </summary>
	[System.Serializable]
    public class Tab_SkillDwarfHero
    {
        /// <summary>
        /// Without loading, every weight, the skill type and the skill ID read as 0.
        /// </summary>
        public Tab_SkillDwarfHero()
        {
        }


        /// <summary>
        /// Same positional scheme as in the other tables: each value is cast to int and used as the
        /// valuesList index.
        /// </summary>
        enum _ID
        {
            INVLAID_INDEX =-1,
            /// <summary>
            /// Column 1 is skipped. MAX_RECORD comes to 11, so each row needs at least 11 values.
            /// </summary>
            ID_SKILL_ID = 0,
            /// <summary>
            /// Column 2 holds the skill type as an int; this class does not interpret it.
            /// </summary>
            ID_SKILL_TYPE = 2,
            /// <summary>
            /// From here the columns come in A-then-T pairs for each colour: white 3 and 4, blue 5
            /// and 6, purple 7 and 8, gold 9 and 10.
            /// </summary>
            ID_A_SKILL_WEIGHT_WHITE = 3,
            ID_T_SKILL_WEIGHT_WHITE = 4,
            ID_A_SKILL_WEIGHT_BLUE = 5,
            ID_T_SKILL_WEIGHT_BLUE = 6,
            ID_A_SKILL_WEIGHT_PURPLE = 7,
            ID_T_SKILL_WEIGHT_PURPLE = 8,
            ID_A_SKILL_WEIGHT_GOLD = 9,
            ID_T_SKILL_WEIGHT_GOLD = 10,
            MAX_RECORD
        };

        /// <summary>
        /// This path is the only thing that separates the class from Tab_SkillMageHero, so the two
        /// classes read different files with identical parsing.
        /// </summary>
        private const string TAB_FILE_DATA="Table/client/hero/Skill_Dwarf_Hero.txt";
        
        /// <summary>
        /// Ten int fields, one per column read. With no arrays, the class has no index getters.
        /// </summary>
        private int m_ASkillWeightBlue;
        private int m_ASkillWeightGold;
        private int m_ASkillWeightPurple;
        private int m_ASkillWeightWhite;
        private int m_SkillType;
        private int m_SkillId;
        private int m_TSkillWeightBlue;
        private int m_TSkillWeightGold;
        private int m_TSkillWeightPurple;
        private int m_TSkillWeightWhite;
        
        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        

        /// <summary>
        /// Returns the A weight read from column 5.
        /// </summary>
        public int  ASkillWeightBlue
        {
            get
            {
                return m_ASkillWeightBlue;
            }
        }
        
        /// <summary>
        /// Returns the A weight read from column 9, the highest A column.
        /// </summary>
        public int  ASkillWeightGold
        {
            get
            {
                return m_ASkillWeightGold;
            }
        }
        
        public int  ASkillWeightPurple
        {
            get
            {
                return m_ASkillWeightPurple;
            }
        }
        
        public int  ASkillWeightWhite
        {
            get
            {
                return m_ASkillWeightWhite;
            }
        }
        
        /// <summary>
        /// Returns the column 2 value as stored.
        /// </summary>
        public int  SkillType
        {
            get
            {
                return m_SkillType;
            }
        }
        
        /// <summary>
        /// Returns the column 0 value, which is not necessarily the key the record is stored under.
        /// </summary>
        public int  SkillId
        {
            get
            {
                return m_SkillId;
            }
        }
        
        public int  TSkillWeightBlue
        {
            get
            {
                return m_TSkillWeightBlue;
            }
        }
        
        public int  TSkillWeightGold
        {
            get
            {
                return m_TSkillWeightGold;
            }
        }
        
        public int  TSkillWeightPurple
        {
            get
            {
                return m_TSkillWeightPurple;
            }
        }
        
        public int  TSkillWeightWhite
        {
            get
            {
                return m_TSkillWeightWhite;
            }
        }
        

         /// <summary>
         /// Same flow as the other LoadTable methods: the path and a delegate over this class's
         /// SerializableTable go to ReaderPList, and a false result becomes a TableException.
         /// </summary>
         public static bool LoadTable( Dictionary<int, object> _tab )
        {
            if( !TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab) )
            {
                throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
            }



            return	true;
        }
        
        
        public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
	        
            // Short rows throw; longer rows are accepted. The error text says "not Equal", but
            // only too few columns fail the check.
            if( (int)Tab_SkillDwarfHero._ID.MAX_RECORD > valuesList.Count )
            {
                // For example, a 10-value row throws here because valuesList[10] would hold the
                // gold T weight; a row of 11 or more values passes.
                throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
                                                    GetInstanceFile(), 
                                                    Tab_SkillDwarfHero._ID.MAX_RECORD,
                                                    valuesList.Count );
            }
				// Built in full before the Add, so a failed conversion leaves the dictionary
				// without this row.
				Tab_SkillDwarfHero _SkillDwarfHero = new Tab_SkillDwarfHero();
					// Weights must be whole-number text. A cell such as 2.5 makes Convert.ToInt32
					// throw FormatException, because this overload accepts only integer text.
					_SkillDwarfHero.m_ASkillWeightBlue = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_A_SKILL_WEIGHT_BLUE] as string));
					_SkillDwarfHero.m_ASkillWeightGold = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_A_SKILL_WEIGHT_GOLD] as string));
					_SkillDwarfHero.m_ASkillWeightPurple = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_A_SKILL_WEIGHT_PURPLE] as string));
					_SkillDwarfHero.m_ASkillWeightWhite = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_A_SKILL_WEIGHT_WHITE] as string));
					_SkillDwarfHero.m_SkillType = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_SKILL_TYPE] as string));
					// SkillId comes from column 0 and is separate from nkey, the dictionary key.
					_SkillDwarfHero.m_SkillId = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_SKILL_ID] as string));
					_SkillDwarfHero.m_TSkillWeightBlue = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_T_SKILL_WEIGHT_BLUE] as string));
					_SkillDwarfHero.m_TSkillWeightGold = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_T_SKILL_WEIGHT_GOLD] as string));
					_SkillDwarfHero.m_TSkillWeightPurple = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_T_SKILL_WEIGHT_PURPLE] as string));
					_SkillDwarfHero.m_TSkillWeightWhite = Convert.ToInt32((valuesList[(int)Tab_SkillDwarfHero._ID.ID_T_SKILL_WEIGHT_WHITE] as string));

            // Only logged; the Add below throws on a duplicate key.
            if ( _object.ContainsKey(nkey) )
              Debug.Log(nkey.ToString());

            // For a repeated key the dictionary keeps the first record, because this Add throws
            // instead of replacing it.
            _object.Add( nkey, _SkillDwarfHero );
        }
    }
}

namespace VelbeRio.Table
{
	/// <summary>
	/// One row of the skill event table, holding three Active slots read from consecutive columns.
	/// </summary>
	[System.Serializable]
    public class Tab_SkillEvent
    {
        /// <summary>
        /// A default record reads Hit, ID and SkillActive as 0, and all three Active slots as 0.
        /// </summary>
        public Tab_SkillEvent()
        {
        }


        /// <summary>
        /// ID_ID sits at column 0 and the remaining members start at column 2.
        /// </summary>
        enum _ID
        {
            INVLAID_INDEX =-1,
            /// <summary>
            /// Column 1 is skipped; MAX_RECORD is 7.
            /// </summary>
            ID_ID = 0,
            /// <summary>
            /// Hit is column 2 and SkillActive is column 3, both single ints.
            /// </summary>
            ID_HIT = 2,
            ID_SKILLACTIVE = 3,
            /// <summary>
            /// Column 4 + k fills m_Active[k] for k from 0 to 2. ACTIVE3 at column 6 makes
            /// MAX_RECORD 7.
            /// </summary>
            ID_ACTIVE1 = 4,
            ID_ACTIVE2 = 5,
            ID_ACTIVE3 = 6,
            MAX_RECORD
        };

        /// <summary>
        /// This file sits in the same client/skill folder as SkillCommond.txt and SkillShape.txt.
        /// </summary>
        private const string TAB_FILE_DATA="Table/client/skill/SkillEvent.txt";
        
        /// <summary>
        /// Each instance gets its own three-slot array, and SerializableTable fills all three
        /// slots.
        /// </summary>
        private int[] m_Active = new int[3];
        private int m_Hit;
        private int m_ID;
        private int m_SkillActive;
        
        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        

        /// <summary>
        /// Out-of-range indexes return -1 instead of throwing.
        /// </summary>
        public int GetActivebyIndex( int idx )
        {
            // For example, idx 2 returns the value from column 6, and idx 3 returns -1.
            if( idx < 0 || idx >= 3 )
            {
                return -1;
            }
            return m_Active[ idx ];
        }
        /// <summary>
        /// Fixed at 3 to match the m_Active size and the ACTIVE1 to ACTIVE3 columns.
        /// </summary>
        public int GetActiveCount()
        {
            return 3;
        }
        
        /// <summary>
        /// Returns the column 2 value as stored.
        /// </summary>
        public int  Hit
        {
            get
            {
                return m_Hit;
            }
        }
        
        public int  ID
        {
            get
            {
                return m_ID;
            }
        }
        
        public int  SkillActive
        {
            get
            {
                return m_SkillActive;
            }
        }
        

         public static bool LoadTable( Dictionary<int, object> _tab )
        {
            // A false result from ReaderPList is turned into a TableException that names this
            // table's file.
            if( !TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab) )
            {
                throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
            }



            return	true;
        }
        
        
        public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
	        
            // A row of 6 values fails here. Without this check, reading valuesList[6] for ACTIVE3
            // would throw ArgumentOutOfRangeException instead of this TableException.
            if( (int)Tab_SkillEvent._ID.MAX_RECORD > valuesList.Count )
            {
                throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
                                                    GetInstanceFile(), 
                                                    Tab_SkillEvent._ID.MAX_RECORD,
                                                    valuesList.Count );
            }
				// If any conversion below throws, this instance is never added.
				Tab_SkillEvent _SkillEvent = new Tab_SkillEvent();
						// The slots are filled in column order 4, 5 and 6, which matches array
						// indexes 0, 1 and 2.
						string sActive1 = valuesList[(int)Tab_SkillEvent._ID.ID_ACTIVE1] as string;
					_SkillEvent.m_Active[0] = Convert.ToInt32(  sActive1  );
						string sActive2 = valuesList[(int)Tab_SkillEvent._ID.ID_ACTIVE2] as string;
					_SkillEvent.m_Active[1] = Convert.ToInt32(  sActive2  );
						string sActive3 = valuesList[(int)Tab_SkillEvent._ID.ID_ACTIVE3] as string;
					_SkillEvent.m_Active[2] = Convert.ToInt32(  sActive3  );
					_SkillEvent.m_Hit = Convert.ToInt32((valuesList[(int)Tab_SkillEvent._ID.ID_HIT] as string));
					// ID is column 0; the dictionary is keyed by nkey, not by this value.
					_SkillEvent.m_ID = Convert.ToInt32((valuesList[(int)Tab_SkillEvent._ID.ID_ID] as string));
					_SkillEvent.m_SkillActive = Convert.ToInt32((valuesList[(int)Tab_SkillEvent._ID.ID_SKILLACTIVE] as string));

            // Only logged; the Add below throws on a duplicate key.
            if ( _object.ContainsKey(nkey) )
              Debug.Log(nkey.ToString());

            // A repeated nkey leaves the earlier event in place, and this Add throws.
            _object.Add( nkey, _SkillEvent );
        }
    }
}

namespace VelbeRio.Table
{
	/// <summary>
	/// One row of the lottery settings table, read from the public table folder rather than the
	/// client one.
	/// </summary>
	[System.Serializable]
    public class Tab_SkillLotteryConfig
    {
        /// <summary>
        /// A default record has every setting at 0.
        /// </summary>
        public Tab_SkillLotteryConfig()
        {
        }


        /// <summary>
        /// Only columns 0, 2, 3 and 4 are read.
        /// </summary>
        enum _ID
        {
            INVLAID_INDEX =-1,
            /// <summary>
            /// Column 1 is skipped; MAX_RECORD is 5.
            /// </summary>
            ID_ID = 0,
            /// <summary>
            /// FreeChance is column 2, CDMinute column 3 and HCCost column 4, each a single int.
            /// </summary>
            ID_FREECHANCE = 2,
            ID_CD_MINUTE = 3,
            ID_HC_COST = 4,
            MAX_RECORD
        };

        private const string TAB_FILE_DATA="Table/public/skill/Skill_Lottery_Config.txt";
        
        /// <summary>
        /// Four ints, one per column read; there are no arrays in this class.
        /// </summary>
        private int m_CDMinute;
        private int m_FreeChance;
        private int m_HCCost;
        private int m_ID;
        
        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        

        /// <summary>
        /// Returns column 3 as a plain int. No conversion to seconds or to a TimeSpan happens here.
        /// </summary>
        public int  CDMinute
        {
            get
            {
                return m_CDMinute;
            }
        }
        
        public int  FreeChance
        {
            get
            {
                return m_FreeChance;
            }
        }
        
        /// <summary>
        /// Returns column 4 as stored; this class applies no sign or range check.
        /// </summary>
        public int  HCCost
        {
            get
            {
                return m_HCCost;
            }
        }
        
        public int  ID
        {
            get
            {
                return m_ID;
            }
        }
        

         /// <summary>
         /// The dictionary passed in receives one record for each successful SerializableTable
         /// call.
         /// </summary>
         public static bool LoadTable( Dictionary<int, object> _tab )
        {
            if( !TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab) )
            {
                throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
            }



            return	true;
        }
        
        
        public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
	        
            // A 4-value row fails here because valuesList[4] would hold HC_COST.
            if( (int)Tab_SkillLotteryConfig._ID.MAX_RECORD > valuesList.Count )
            {
                throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
                                                    GetInstanceFile(), 
                                                    Tab_SkillLotteryConfig._ID.MAX_RECORD,
                                                    valuesList.Count );
            }
				// The record is stored only after all four cells convert, so a bad cell leaves no
				// partial entry.
				Tab_SkillLotteryConfig _SkillLotteryConfig = new Tab_SkillLotteryConfig();
					// Only whole-number text is accepted; a cell such as 1.5 in any of these
					// columns throws FormatException.
					_SkillLotteryConfig.m_CDMinute = Convert.ToInt32((valuesList[(int)Tab_SkillLotteryConfig._ID.ID_CD_MINUTE] as string));
					_SkillLotteryConfig.m_FreeChance = Convert.ToInt32((valuesList[(int)Tab_SkillLotteryConfig._ID.ID_FREECHANCE] as string));
					_SkillLotteryConfig.m_HCCost = Convert.ToInt32((valuesList[(int)Tab_SkillLotteryConfig._ID.ID_HC_COST] as string));
					// The ID from column 0 is kept apart from nkey.
					_SkillLotteryConfig.m_ID = Convert.ToInt32((valuesList[(int)Tab_SkillLotteryConfig._ID.ID_ID] as string));

            // Only logged; the Add below throws on a duplicate key.
            if ( _object.ContainsKey(nkey) )
              Debug.Log(nkey.ToString());

            // On a repeated nkey this throws, and the row stored earlier stays.
            _object.Add( nkey, _SkillLotteryConfig );
        }
    }
}

namespace VelbeRio.Table
{
	/// <summary>
	/// Has the same layout and parsing as Tab_SkillDwarfHero; only the file path differs, so
	/// changes to the columns must be made in both.
	/// </summary>
	[System.Serializable]
    public class Tab_SkillMageHero
    {
        /// <summary>
        /// With no loading, every field reads 0.
        /// </summary>
        public Tab_SkillMageHero()
        {
        }


        /// <summary>
        /// The indexes match Tab_SkillDwarfHero's enum one for one.
        /// </summary>
        enum _ID
        {
            INVLAID_INDEX =-1,
            /// <summary>
            /// Column 1 is skipped here as well, and the highest index, 10, makes MAX_RECORD 11.
            /// </summary>
            ID_SKILL_ID = 0,
            ID_SKILL_TYPE = 2,
            ID_A_SKILL_WEIGHT_WHITE = 3,
            ID_T_SKILL_WEIGHT_WHITE = 4,
            ID_A_SKILL_WEIGHT_BLUE = 5,
            ID_T_SKILL_WEIGHT_BLUE = 6,
            ID_A_SKILL_WEIGHT_PURPLE = 7,
            ID_T_SKILL_WEIGHT_PURPLE = 8,
            ID_A_SKILL_WEIGHT_GOLD = 9,
            ID_T_SKILL_WEIGHT_GOLD = 10,
            MAX_RECORD
        };

        /// <summary>
        /// Only this path differs from Tab_SkillDwarfHero.
        /// </summary>
        private const string TAB_FILE_DATA="Table/client/hero/Skill_Mage_Hero.txt";
        
        /// <summary>
        /// Ten ints, matching the dwarf class field for field, with the same column sources.
        /// </summary>
        private int m_ASkillWeightBlue;
        private int m_ASkillWeightGold;
        private int m_ASkillWeightPurple;
        private int m_ASkillWeightWhite;
        private int m_SkillType;
        private int m_SkillId;
        private int m_TSkillWeightBlue;
        private int m_TSkillWeightGold;
        private int m_TSkillWeightPurple;
        private int m_TSkillWeightWhite;
        
        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        

        /// <summary>
        /// Returns the A weight from column 5.
        /// </summary>
        public int  ASkillWeightBlue
        {
            get
            {
                return m_ASkillWeightBlue;
            }
        }
        
        public int  ASkillWeightGold
        {
            get
            {
                return m_ASkillWeightGold;
            }
        }
        
        public int  ASkillWeightPurple
        {
            get
            {
                return m_ASkillWeightPurple;
            }
        }
        
        public int  ASkillWeightWhite
        {
            get
            {
                return m_ASkillWeightWhite;
            }
        }
        
        public int  SkillType
        {
            get
            {
                return m_SkillType;
            }
        }
        
        /// <summary>
        /// Returns column 0, which is separate from the dictionary key.
        /// </summary>
        public int  SkillId
        {
            get
            {
                return m_SkillId;
            }
        }
        
        public int  TSkillWeightBlue
        {
            get
            {
                return m_TSkillWeightBlue;
            }
        }
        
        public int  TSkillWeightGold
        {
            get
            {
                return m_TSkillWeightGold;
            }
        }
        
        public int  TSkillWeightPurple
        {
            get
            {
                return m_TSkillWeightPurple;
            }
        }
        
        public int  TSkillWeightWhite
        {
            get
            {
                return m_TSkillWeightWhite;
            }
        }
        

         /// <summary>
         /// ReaderPList receives this class's path and its own SerializableTable, so the mage file
         /// is never parsed by the dwarf class's code.
         /// </summary>
         public static bool LoadTable( Dictionary<int, object> _tab )
        {
            if( !TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab) )
            {
                throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
            }



            return	true;
        }
        
        
        public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
	        
            // For example, 10 values fail and 11 pass.
            if( (int)Tab_SkillMageHero._ID.MAX_RECORD > valuesList.Count )
            {
                throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
                                                    GetInstanceFile(), 
                                                    Tab_SkillMageHero._ID.MAX_RECORD,
                                                    valuesList.Count );
            }
				// Fully built before the Add, so a conversion error stores nothing for the row.
				Tab_SkillMageHero _SkillMageHero = new Tab_SkillMageHero();
					_SkillMageHero.m_ASkillWeightBlue = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_A_SKILL_WEIGHT_BLUE] as string));
					_SkillMageHero.m_ASkillWeightGold = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_A_SKILL_WEIGHT_GOLD] as string));
					_SkillMageHero.m_ASkillWeightPurple = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_A_SKILL_WEIGHT_PURPLE] as string));
					_SkillMageHero.m_ASkillWeightWhite = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_A_SKILL_WEIGHT_WHITE] as string));
					_SkillMageHero.m_SkillType = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_SKILL_TYPE] as string));
					// SkillId comes from column 0; nkey is the dictionary key and is not compared
					// with it.
					_SkillMageHero.m_SkillId = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_SKILL_ID] as string));
					_SkillMageHero.m_TSkillWeightBlue = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_T_SKILL_WEIGHT_BLUE] as string));
					_SkillMageHero.m_TSkillWeightGold = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_T_SKILL_WEIGHT_GOLD] as string));
					_SkillMageHero.m_TSkillWeightPurple = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_T_SKILL_WEIGHT_PURPLE] as string));
					_SkillMageHero.m_TSkillWeightWhite = Convert.ToInt32((valuesList[(int)Tab_SkillMageHero._ID.ID_T_SKILL_WEIGHT_WHITE] as string));

            // Only logged; the Add below throws on a duplicate key.
            if ( _object.ContainsKey(nkey) )
              Debug.Log(nkey.ToString());

            // The first record under a key is kept if a later row repeats that key, because Add
            // throws.
            _object.Add( nkey, _SkillMageHero );
        }
    }
}

namespace VelbeRio.Table
{
	/// <summary>
	/// One row of the hit shape table. The Par and Para values are floats, unlike the other tables
	/// here.
	/// </summary>
	[System.Serializable]
    public class Tab_SkillShape
    {
        /// <summary>
        /// A default record has ID and ShapeType at 0 and all six floats at 0.0f.
        /// </summary>
        public Tab_SkillShape()
        {
        }


        enum _ID
        {
            INVLAID_INDEX =-1,
            /// <summary>
            /// Column 1 is skipped; MAX_RECORD is 9.
            /// </summary>
            ID_ID = 0,
            /// <summary>
            /// ShapeType, column 2, is the only int column besides ID.
            /// </summary>
            ID_SHAPETYPE = 2,
            /// <summary>
            /// PAR_1 to PAR_3 are columns 3 to 5 and fill m_Par[0] to m_Par[2].
            /// </summary>
            ID_PAR_1 = 3,
            ID_PAR_2 = 4,
            ID_PAR_3 = 5,
            /// <summary>
            /// PARA1 to PARA3, spelled without an underscore, are separate columns 6 to 8 and fill
            /// m_Para[0] to m_Para[2].
            /// </summary>
            ID_PARA1 = 6,
            ID_PARA2 = 7,
            ID_PARA3 = 8,
            MAX_RECORD
        };

        private const string TAB_FILE_DATA="Table/client/skill/SkillShape.txt";
        
        private int m_ID;
        /// <summary>
        /// Two separate three-slot float arrays, one for the Par columns and one for the Para
        /// columns.
        /// </summary>
        private float[] m_Par = new float[3];
        private float[] m_Para = new float[3];
        private int m_ShapeType;
        
        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        

        public int  ID
        {
            get
            {
                return m_ID;
            }
        }
        
        /// <summary>
        /// Out-of-range indexes return 0.0f, not -1 as the int getters do, so an out-of-range read
        /// cannot be told apart from a real zero.
        /// </summary>
        public float GetParbyIndex( int idx )
        {
            // For example, GetParbyIndex(0) returns the value from column 3, and GetParbyIndex(3)
            // returns 0.0f.
            if( idx < 0 || idx >= 3 )
            {
                return 0.0f;
            }
            return m_Par[ idx ];
        }
        /// <summary>
        /// Returns 3, which matches the length of m_Par and the PAR_1 to PAR_3 columns.
        /// </summary>
        public int GetParCount()
        {
            return 3;
        }
        
        /// <summary>
        /// Out-of-range indexes return 0.0f, the same as GetParbyIndex.
        /// </summary>
        public float GetParabyIndex( int idx )
        {
            // For example, GetParabyIndex(2) returns the value from column 8.
            if( idx < 0 || idx >= 3 )
            {
                return 0.0f;
            }
            return m_Para[ idx ];
        }
        /// <summary>
        /// Returns 3, which matches the length of m_Para and the PARA1 to PARA3 columns.
        /// </summary>
        public int GetParaCount()
        {
            return 3;
        }
        
        /// <summary>
        /// Returns the column 2 value as stored.
        /// </summary>
        public int  ShapeType
        {
            get
            {
                return m_ShapeType;
            }
        }
        

         public static bool LoadTable( Dictionary<int, object> _tab )
        {
            if( !TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab) )
            {
                throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
            }



            return	true;
        }
        
        
        public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
	        
            // A row of 8 values fails here because valuesList[8] would hold PARA3.
            if( (int)Tab_SkillShape._ID.MAX_RECORD > valuesList.Count )
            {
                throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
                                                    GetInstanceFile(), 
                                                    Tab_SkillShape._ID.MAX_RECORD,
                                                    valuesList.Count );
            }
				// All six floats and both ints must convert before the Add, or nothing is stored
				// for this row.
				Tab_SkillShape _SkillShape = new Tab_SkillShape();
					_SkillShape.m_ID = Convert.ToInt32((valuesList[(int)Tab_SkillShape._ID.ID_ID] as string));
						// Convert.ToSingle with the invariant culture reads a decimal point the same on
						// systems that use a comma. A null value gives 0.
						string sPar1 = valuesList[(int)Tab_SkillShape._ID.ID_PAR_1] as string;
					// For example, 0.75 stores 0.75f, and 1e2 stores 100f, because
					// Convert.ToSingle with a provider accepts exponents. A blank cell throws
					// FormatException rather than giving 0.
					_SkillShape.m_Par[0] = Convert.ToSingle(  sPar1, CultureInfo.InvariantCulture  );
						string sPar2 = valuesList[(int)Tab_SkillShape._ID.ID_PAR_2] as string;
					_SkillShape.m_Par[1] = Convert.ToSingle(  sPar2, CultureInfo.InvariantCulture  );
						string sPar3 = valuesList[(int)Tab_SkillShape._ID.ID_PAR_3] as string;
					_SkillShape.m_Par[2] = Convert.ToSingle(  sPar3, CultureInfo.InvariantCulture  );
						string sPara1 = valuesList[(int)Tab_SkillShape._ID.ID_PARA1] as string;
					_SkillShape.m_Para[0] = Convert.ToSingle(  sPara1, CultureInfo.InvariantCulture  );
						string sPara2 = valuesList[(int)Tab_SkillShape._ID.ID_PARA2] as string;
					_SkillShape.m_Para[1] = Convert.ToSingle(  sPara2, CultureInfo.InvariantCulture  );
						string sPara3 = valuesList[(int)Tab_SkillShape._ID.ID_PARA3] as string;
					_SkillShape.m_Para[2] = Convert.ToSingle(  sPara3, CultureInfo.InvariantCulture  );
					// Unlike the floats, this int is parsed by Convert.ToInt32 with no culture
					// argument, so it follows the current culture.
					_SkillShape.m_ShapeType = Convert.ToInt32((valuesList[(int)Tab_SkillShape._ID.ID_SHAPETYPE] as string));

            // Only logged; the Add below throws on a duplicate key.
            if ( _object.ContainsKey(nkey) )
              Debug.Log(nkey.ToString());

            // A repeated nkey throws here and leaves the earlier shape stored.
            _object.Add( nkey, _SkillShape );
        }
    }
}

namespace VelbeRio.Table
{
	/// <summary>
	/// One set-item crafting recipe. The auxiliary item, item number and success rate entries at
	/// the same index describe one auxiliary slot.
	/// </summary>
	[System.Serializable]
    public class Tab_SuiteItem
    {
        /// <summary>
        /// A default recipe has every int at 0 and all five rates at 0.0f.
        /// </summary>
        public Tab_SuiteItem()
        {
        }


        enum _ID
        {
            INVLAID_INDEX =-1,
            /// <summary>
            /// Column 1 is skipped; MAX_RECORD is 23.
            /// </summary>
            ID_ID = 0,
            /// <summary>
            /// MainItem is column 2, SuiteVoidIcon column 3 and NecessaryItemNum column 4, each a
            /// single int.
            /// </summary>
            ID_MAINITEM = 2,
            ID_SUITEVOIDICON = 3,
            ID_NECESSARYITEMNUM = 4,
            /// <summary>
            /// Each auxiliary slot takes three columns in a row, item then count then rate. For
            /// example, slot 2 uses columns 8, 9 and 10.
            /// </summary>
            ID_AUXILIARYITEM_1 = 5,
            ID_ITEMNUMBER_1 = 6,
            ID_SUCCESSRATEADD_1 = 7,
            ID_AUXILIARYITEM_2 = 8,
            ID_ITEMNUMBER_2 = 9,
            ID_SUCCESSRATEADD_2 = 10,
            ID_AUXILIARYITEM_3 = 11,
            ID_ITEMNUMBER_3 = 12,
            ID_SUCCESSRATEADD_3 = 13,
            ID_AUXILIARYITEM_4 = 14,
            ID_ITEMNUMBER_4 = 15,
            ID_SUCCESSRATEADD_4 = 16,
            ID_AUXILIARYITEM_5 = 17,
            ID_ITEMNUMBER_5 = 18,
            ID_SUCCESSRATEADD_5 = 19,
            /// <summary>
            /// After the five slots come USERESOURCETYPE at 20 and USERESOURCENUMBER at 21.
            /// TARGETITEM at 22 is the highest index, which gives MAX_RECORD 23.
            /// </summary>
            ID_USERESOURCETYPE = 20,
            ID_USERESOURCENUMBER = 21,
            ID_TARGETITEM = 22,
            MAX_RECORD
        };

        private const string TAB_FILE_DATA="Table/public/item/SuiteItem.txt";
        
        /// <summary>
        /// Slot k, counting from 0, is at index k in m_AuxiliaryItem, m_ItemNumber and
        /// m_SuccessRateAdd alike.
        /// </summary>
        private int[] m_AuxiliaryItem = new int[5];
        private int m_ID;
        private int[] m_ItemNumber = new int[5];
        private int m_MainItem;
        private int m_NecessaryItemNum;
        /// <summary>
        /// The rates are floats, unlike the two int slot arrays.
        /// </summary>
        private float[] m_SuccessRateAdd = new float[5];
        private int m_SuiteVoidIcon;
        private int m_TargetItem;
        private int m_UseResourceNumber;
        private int m_UseResourceType;
        
        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        

        /// <summary>
        /// Out-of-range indexes return -1.
        /// </summary>
        public int GetAuxiliaryItembyIndex( int idx )
        {
            // Index k reads column 5 + 3k. For example, idx 4 gives column 17, and idx 5 returns
            // -1.
            if( idx < 0 || idx >= 5 )
            {
                return -1;
            }
            return m_AuxiliaryItem[ idx ];
        }
        /// <summary>
        /// Fixed at 5, as are the ItemNumber and SuccessRateAdd arrays; all three must stay the
        /// same length.
        /// </summary>
        public int GetAuxiliaryItemCount()
        {
            return 5;
        }
        
        public int  ID
        {
            get
            {
                return m_ID;
            }
        }
        
        /// <summary>
        /// Index k reads column 6 + 3k. For example, idx 1 gives column 9; an index outside 0 to 4
        /// returns -1.
        /// </summary>
        public int GetItemNumberbyIndex( int idx )
        {
            if( idx < 0 || idx >= 5 )
            {
                return -1;
            }
            return m_ItemNumber[ idx ];
        }
        /// <summary>
        /// Returns 5, the same as the other two slot counts.
        /// </summary>
        public int GetItemNumberCount()
        {
            return 5;
        }
        
        public int  MainItem
        {
            get
            {
                return m_MainItem;
            }
        }
        
        public int  NecessaryItemNum
        {
            get
            {
                return m_NecessaryItemNum;
            }
        }
        
        /// <summary>
        /// Out-of-range indexes return 0.0f, so a bad index reads as no added rate.
        /// </summary>
        public float GetSuccessRateAddbyIndex( int idx )
        {
            // Index k reads column 7 + 3k. For example, idx 0 gives column 7 and idx 4 gives
            // column 19.
            if( idx < 0 || idx >= 5 )
            {
                return 0.0f;
            }
            return m_SuccessRateAdd[ idx ];
        }
        public int GetSuccessRateAddCount()
        {
            return 5;
        }
        
        public int  SuiteVoidIcon
        {
            get
            {
                return m_SuiteVoidIcon;
            }
        }
        
        public int  TargetItem
        {
            get
            {
                return m_TargetItem;
            }
        }
        
        /// <summary>
        /// Returns the column 21 value.
        /// </summary>
        public int  UseResourceNumber
        {
            get
            {
                return m_UseResourceNumber;
            }
        }
        
        /// <summary>
        /// Returns the column 20 value.
        /// </summary>
        public int  UseResourceType
        {
            get
            {
                return m_UseResourceType;
            }
        }
        

         public static bool LoadTable( Dictionary<int, object> _tab )
        {
            // The path passed here is the public/item file, and a false result from ReaderPList is
            // turned into a TableException naming it.
            if( !TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab) )
            {
                throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
            }



            return	true;
        }
        
        
        public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
	        
            // Short rows throw before any field is read, so no partial record is stored.
            if( (int)Tab_SuiteItem._ID.MAX_RECORD > valuesList.Count )
            {
                // For example, a 22-value row fails because valuesList[22] would be TARGETITEM.
                throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
                                                    GetInstanceFile(), 
                                                    Tab_SuiteItem._ID.MAX_RECORD,
                                                    valuesList.Count );
            }
				// Every one of the 22 cells read must convert before the Add, or the dictionary
				// gets nothing for this recipe.
				Tab_SuiteItem _SuiteItem = new Tab_SuiteItem();
						// The slots are filled field by field, not slot by slot: first all five
						// auxiliary items, then all item numbers, then all rates. A slot's three
						// values are linked only by their shared array index.
						string sAuxiliaryItem1 = valuesList[(int)Tab_SuiteItem._ID.ID_AUXILIARYITEM_1] as string;
					_SuiteItem.m_AuxiliaryItem[0] = Convert.ToInt32(  sAuxiliaryItem1  );
						string sAuxiliaryItem2 = valuesList[(int)Tab_SuiteItem._ID.ID_AUXILIARYITEM_2] as string;
					_SuiteItem.m_AuxiliaryItem[1] = Convert.ToInt32(  sAuxiliaryItem2  );
						string sAuxiliaryItem3 = valuesList[(int)Tab_SuiteItem._ID.ID_AUXILIARYITEM_3] as string;
					_SuiteItem.m_AuxiliaryItem[2] = Convert.ToInt32(  sAuxiliaryItem3  );
						string sAuxiliaryItem4 = valuesList[(int)Tab_SuiteItem._ID.ID_AUXILIARYITEM_4] as string;
					_SuiteItem.m_AuxiliaryItem[3] = Convert.ToInt32(  sAuxiliaryItem4  );
						string sAuxiliaryItem5 = valuesList[(int)Tab_SuiteItem._ID.ID_AUXILIARYITEM_5] as string;
					_SuiteItem.m_AuxiliaryItem[4] = Convert.ToInt32(  sAuxiliaryItem5  );
					// ID is column 0 and is not compared with nkey.
					_SuiteItem.m_ID = Convert.ToInt32((valuesList[(int)Tab_SuiteItem._ID.ID_ID] as string));
						string sItemNumber1 = valuesList[(int)Tab_SuiteItem._ID.ID_ITEMNUMBER_1] as string;
					_SuiteItem.m_ItemNumber[0] = Convert.ToInt32(  sItemNumber1  );
						string sItemNumber2 = valuesList[(int)Tab_SuiteItem._ID.ID_ITEMNUMBER_2] as string;
					_SuiteItem.m_ItemNumber[1] = Convert.ToInt32(  sItemNumber2  );
						string sItemNumber3 = valuesList[(int)Tab_SuiteItem._ID.ID_ITEMNUMBER_3] as string;
					_SuiteItem.m_ItemNumber[2] = Convert.ToInt32(  sItemNumber3  );
						string sItemNumber4 = valuesList[(int)Tab_SuiteItem._ID.ID_ITEMNUMBER_4] as string;
					_SuiteItem.m_ItemNumber[3] = Convert.ToInt32(  sItemNumber4  );
						string sItemNumber5 = valuesList[(int)Tab_SuiteItem._ID.ID_ITEMNUMBER_5] as string;
					_SuiteItem.m_ItemNumber[4] = Convert.ToInt32(  sItemNumber5  );
					// MainItem comes from column 2 and NecessaryItemNum from column 4.
					_SuiteItem.m_MainItem = Convert.ToInt32((valuesList[(int)Tab_SuiteItem._ID.ID_MAINITEM] as string));
					_SuiteItem.m_NecessaryItemNum = Convert.ToInt32((valuesList[(int)Tab_SuiteItem._ID.ID_NECESSARYITEMNUM] as string));
						// The rates are parsed with the invariant culture, the same as the shape
						// parameters.
						string sSuccessRateAdd1 = valuesList[(int)Tab_SuiteItem._ID.ID_SUCCESSRATEADD_1] as string;
					// For example, 0.05 stores 0.05f. A blank cell throws FormatException; only a
					// non-string cell, which becomes null, stores 0.
					_SuiteItem.m_SuccessRateAdd[0] = Convert.ToSingle(  sSuccessRateAdd1, CultureInfo.InvariantCulture  );
						string sSuccessRateAdd2 = valuesList[(int)Tab_SuiteItem._ID.ID_SUCCESSRATEADD_2] as string;
					_SuiteItem.m_SuccessRateAdd[1] = Convert.ToSingle(  sSuccessRateAdd2, CultureInfo.InvariantCulture  );
						string sSuccessRateAdd3 = valuesList[(int)Tab_SuiteItem._ID.ID_SUCCESSRATEADD_3] as string;
					_SuiteItem.m_SuccessRateAdd[2] = Convert.ToSingle(  sSuccessRateAdd3, CultureInfo.InvariantCulture  );
						string sSuccessRateAdd4 = valuesList[(int)Tab_SuiteItem._ID.ID_SUCCESSRATEADD_4] as string;
					_SuiteItem.m_SuccessRateAdd[3] = Convert.ToSingle(  sSuccessRateAdd4, CultureInfo.InvariantCulture  );
						string sSuccessRateAdd5 = valuesList[(int)Tab_SuiteItem._ID.ID_SUCCESSRATEADD_5] as string;
					_SuiteItem.m_SuccessRateAdd[4] = Convert.ToSingle(  sSuccessRateAdd5, CultureInfo.InvariantCulture  );
					_SuiteItem.m_SuiteVoidIcon = Convert.ToInt32((valuesList[(int)Tab_SuiteItem._ID.ID_SUITEVOIDICON] as string));
					// TargetItem, column 22, is the last column read.
					_SuiteItem.m_TargetItem = Convert.ToInt32((valuesList[(int)Tab_SuiteItem._ID.ID_TARGETITEM] as string));
					_SuiteItem.m_UseResourceNumber = Convert.ToInt32((valuesList[(int)Tab_SuiteItem._ID.ID_USERESOURCENUMBER] as string));
					_SuiteItem.m_UseResourceType = Convert.ToInt32((valuesList[(int)Tab_SuiteItem._ID.ID_USERESOURCETYPE] as string));

            // Only logged; the Add below throws on a duplicate key.
            if ( _object.ContainsKey(nkey) )
              Debug.Log(nkey.ToString());

            // If nkey is already present, this throws and the recipe stored earlier stays.
            _object.Add( nkey, _SuiteItem );
        }
    }
}
