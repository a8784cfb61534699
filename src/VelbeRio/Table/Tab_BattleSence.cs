/*
 * Loads the battle scene table into Tab_BattleSence records. Each record has an ID, day and night
 * scene name strings, and four day and four night scene effect IDs held in fixed arrays. LoadTable
 * gives TableManager.ReaderPList the path, the target dictionary and SerializableTable, and throws
 * a TableException on a false result. SerializableTable needs at least 12 columns, converts the ID
 * and effect cells with Convert.ToInt32, keeps the two name cells as raw strings and adds the
 * record under the supplied key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


///*********************************
///***战斗场景/BattleSence.txt			
///*********************************
namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_BattleSence
    {
        private const string TAB_FILE_DATA = "Table/client/map/BattleSence.txt";
        private int m_ID;
        private string m_SenceName;
        private string m_SenceNameNight;
        /// <summary>
        /// Both arrays are fixed at four entries; the index checks and the Count methods hard-code
        /// 4 to match.
        /// </summary>
        private int[] m_SceneEffectID = new int[4];
        private int[] m_SceneEffectNightID = new int[4];
        /// <summary>
        /// Column positions: ID at 0, column 1 skipped, day and night names at 2 and 3, day effects
        /// at 4 to 7 and night effects at 8 to 11. MAX_RECORD is 12.
        /// </summary>
        private enum _ID
        {	//【本表字段的最大数量】
            INVLAID_INDEX = -1,
            ID_ID = 0, //0
            ID_SENCENAME = 2, //2
            ID_SENCENAME_NIGHT, //3
            ID_SCENEEFFECT_ID_1, //4
            ID_SCENEEFFECT_ID_2, //5
            ID_SCENEEFFECT_ID_3, //6
            ID_SCENEEFFECT_ID_4, //7
            ID_SCENEEFFECT_NIGHT_ID_1, //8
            ID_SCENEEFFECT_NIGHT_ID_2, //9
            ID_SCENEEFFECT_NIGHT_ID_3, //10
            ID_SCENEEFFECT_NIGHT_ID_4, //11
            MAX_RECORD, //12
        }

        public Tab_BattleSence()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        /// <summary>
        /// Returns -1 for any index outside 0 to 3. For example, idx 3 gives the value from column
        /// 7, while idx 4 gives -1.
        /// </summary>
        public int GetSceneEffectIDbyIndex(int idx)
        {
            if (idx >= 0 && idx < 4)
            {
                return m_SceneEffectID[idx];
            }
            return -1;
        }

        public int GetSceneEffectIDCount()
        {
            return 4;
        }

        /// <summary>
        /// Uses the same bounds as the day lookup; idx 0 returns the value read from column 8.
        /// </summary>
        public int GetSceneEffectNightIDbyIndex(int idx)
        {
            if (idx >= 0 && idx < 4)
            {
                return m_SceneEffectNightID[idx];
            }
            return -1;
        }

        public int GetSceneEffectNightIDCount()
        {
            return 4;
        }

        public string SenceName
        {
            get
            {
                return m_SenceName;
            }
        }

        public string SenceNameNight
        {
            get
            {
                return m_SenceNameNight;
            }
        }
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            if (TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
            {
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
            }
            return true;
        }

        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {

            // A row with fewer than 12 cells throws; extra cells are ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
            }
            Tab_BattleSence _param = new Tab_BattleSence();
            
            _param.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            _param.m_SceneEffectID[0] = Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_ID_1] as string);
            _param.m_SceneEffectID[1] = Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_ID_2] as string);
            _param.m_SceneEffectID[2] = Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_ID_3] as string);
            _param.m_SceneEffectID[3] = Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_ID_4] as string);
            _param.m_SceneEffectNightID[0] = Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_NIGHT_ID_1] as string);
            _param.m_SceneEffectNightID[1] = Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_NIGHT_ID_2] as string);
            _param.m_SceneEffectNightID[2] = Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_NIGHT_ID_3] as string);
            _param.m_SceneEffectNightID[3] = Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_NIGHT_ID_4] as string);
            // Names keep the cell text as is. A non-string cell leaves a name null, whereas a
            // non-string effect cell converts to 0.
            _param.m_SenceName = valuesList[(int)_ID.ID_SENCENAME] as string;
            _param.m_SenceNameNight = valuesList[(int)_ID.ID_SENCENAME_NIGHT] as string;
            // A duplicate key is logged, and then Add throws ArgumentException.
            if (_object.ContainsKey(nkey))
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, _param);
        }
    }
}
