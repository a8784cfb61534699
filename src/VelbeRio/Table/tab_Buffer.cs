/*
 * Loads the buffer skill table into Tab_Buffer records, one per row, with read-only properties
 * plus a five-slot parameter array. LoadTable gives TableManager.ReaderPList the path from
 * GetInstanceFile and a delegate wrapping SerializableTable. SerializableTable takes one row's
 * cells, a key and a target dictionary. It requires at least MAX_RECORD cells, parses each named
 * column, fills the array from columns 20 to 24 and adds the record under the key. Nothing changes
 * a record after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable()]
	public class Tab_Buffer
	{
		private const string TAB_FILE_DATA = "Table/client/skill/Buffer.txt";
		/// <summary>
		/// Column layout: ID_ID is 0 and ID_BUFFTYPE is pinned to 2, leaving column 1 unread. The
		/// rest count up from there, so ID_NODENAME is 18, ID_PARAM_1 to ID_PARAM_5 are 20 to 24,
		/// and MAX_RECORD is 25.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_BUFFTYPE = 2,
			ID_BUFFTIME,
			ID_OTCOUNT,
			ID_ISBUFF,
			ID_BUFFGROUPID,
			ID_PRIORITY,
			ID_SAMEPRIORITYREFRESH,
			ID_DESTROYTYPE,
			ID_LOOPEFFECTID,
			ID_BUFFADDSUCEEFULLEFFECT,
			ID_BUFFADDSUCEEFULLANIMATION,
			ID_BUFFADDSUCEEFULLDYMICTEXT,
			ID_BUFFDESTROYSUCEEFULLEFFECT,
			ID_BUFFDESTROYSUCEEFULLANIMATION,
			ID_DOTEFFECT,
			ID_DOTDETONATEEFFECT,
			ID_NODENAME,
			ID_BUFFEFFECTTYPE,
			ID_PARAM_1,
			ID_PARAM_2,
			ID_PARAM_3,
			ID_PARAM_4,
			ID_PARAM_5,
			MAX_RECORD,
		};
		private int m_BuffAddSuceefullAnimation;
		public int BuffAddSuceefullAnimation
		{
			get
			{
				return m_BuffAddSuceefullAnimation;
				
			}
		}
		private int m_BuffAddSuceefullDymicText;
		public int BuffAddSuceefullDymicText
		{
			get
			{
				return m_BuffAddSuceefullDymicText;
				
			}
		}
		private int m_BuffAddSuceefullEffect;
		public int BuffAddSuceefullEffect
		{
			get
			{
				return m_BuffAddSuceefullEffect;
				
			}
		}
		private int m_BuffDestroySuceefullAnimation;
		public int BuffDestroySuceefullAnimation
		{
			get
			{
				return m_BuffDestroySuceefullAnimation;
				
			}
		}
		private int m_BuffDestroySuceefullEffect;
		public int BuffDestroySuceefullEffect
		{
			get
			{
				return m_BuffDestroySuceefullEffect;
				
			}
		}
		private int m_BuffEffectType;
		public int BuffEffectType
		{
			get
			{
				return m_BuffEffectType;
				
			}
		}
		private int m_BuffGroupID;
		public int BuffGroupID
		{
			get
			{
				return m_BuffGroupID;
				
			}
		}
		/// <summary>
		/// Parsed with Convert.ToSingle under the invariant culture, so the file must use a point
		/// as the decimal separator.
		/// </summary>
		private float m_BuffTime;
		public float BuffTime
		{
			get
			{
				return m_BuffTime;
				
			}
		}
		private int m_BuffType;
		public int BuffType
		{
			get
			{
				return m_BuffType;
				
			}
		}
		private int m_DOTDetonateEffect;
		public int DOTDetonateEffect
		{
			get
			{
				return m_DOTDetonateEffect;
				
			}
		}
		private int m_DOTEffect;
		public int DOTEffect
		{
			get
			{
				return m_DOTEffect;
				
			}
		}
		private int m_DestroyType;
		public int DestroyType
		{
			get
			{
				return m_DestroyType;
				
			}
		}
		private int m_ID;
		public int ID
		{
			get
			{
				return m_ID;
				
			}
		}
		private int m_IsBuff;
		public int IsBuff
		{
			get
			{
				return m_IsBuff;
				
			}
		}
		private int m_LoopEffectId;
		public int LoopEffectId
		{
			get
			{
				return m_LoopEffectId;
				
			}
		}
		/// <summary>
		/// The only text column. It holds the cell as-is, or null if the cell is not a string.
		/// </summary>
		private string m_NodeName;
		public string NodeName
		{
			get
			{
				return m_NodeName;
				
			}
		}
		private int m_OtCount;
		public int OtCount
		{
			get
			{
				return m_OtCount;
				
			}
		}
		/// <summary>
		/// Slot i holds column ID_PARAM_1 + i, so slot 0 is column 20 and slot 4 is column 24. The
		/// length of 5 matches GetParamCount.
		/// </summary>
		private int[] m_Param = new int[5];
		/// <summary>
		/// Returns slot idx for 0 to 4 and -1 for anything else, so idx 5 and idx -1 both give -1.
		/// A parsed cell may also be -1, so check idx against GetParamCount when the two cases must
		/// be told apart.
		/// </summary>
		public int GetParambyIndex(int idx)
		{
			if( idx >= 0 && idx < 5 )
			{
				return m_Param[idx];
			}
			
			return -1;
		}
		/// <summary>
		/// Fixed at 5, the array length, so a loop bounded by it stays within the slots
		/// GetParambyIndex returns.
		/// </summary>
		public int GetParamCount()
		{
			return 5;
		}
		
		private int m_Priority;
		public int Priority
		{
			get
			{
				return m_Priority;
				
			}
		}
		private int m_SamePriorityRefresh;
		public int SamePriorityRefresh
		{
			get
			{
				return m_SamePriorityRefresh;
				
			}
		}
		
		/// <summary>
		/// Returns the relative path constant used for reading the file and in error text.
		/// </summary>
		public static string GetInstanceFile()
		{
			return global::VelbeRio.Table.Tab_Buffer.TAB_FILE_DATA;
		}	
		
		/// <summary>
		/// Returns true or throws: a false result from ReaderPList becomes a TableException naming
		/// the file, so false is never returned.
		/// </summary>
		public static bool LoadTable( Dictionary<int, object> _tab )
		{
			if( !TableManager.ReaderPList( global::VelbeRio.Table.Tab_Buffer.GetInstanceFile(), new SerializableTable( global::VelbeRio.Table.Tab_Buffer.SerializableTable ), _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", new object[] { global::VelbeRio.Table.Tab_Buffer.GetInstanceFile() } );
			}
			
			return true;
		}

		/// <summary>
		/// Builds one Tab_Buffer from a row's cells and stores it in _object under nkey. Integer
		/// columns use Convert.ToInt32, which rejects empty or non-numeric text with
		/// FormatException and out-of-range numbers with OverflowException. A cell that is not a
		/// string turns into null through "as string" and parses as 0.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			// A row shorter than 25 cells throws; longer rows are accepted and their extra cells
			// skipped.
			if( ( int )( global::VelbeRio.Table.Tab_Buffer._ID.MAX_RECORD	 )	> valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[] { global::VelbeRio.Table.Tab_Buffer.GetInstanceFile(), global::VelbeRio.Table.Tab_Buffer._ID.MAX_RECORD, valuesList.Count } );
			}

			Tab_Buffer temp = new Tab_Buffer();
			temp.m_BuffAddSuceefullAnimation	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_BUFFADDSUCEEFULLANIMATION	 ]	as string);
			temp.m_BuffAddSuceefullDymicText	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_BUFFADDSUCEEFULLDYMICTEXT	 ]	as string);
			temp.m_BuffAddSuceefullEffect	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_BUFFADDSUCEEFULLEFFECT	 ]	as string);
			temp.m_BuffDestroySuceefullAnimation	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_BUFFDESTROYSUCEEFULLANIMATION	 ]	as string);
			temp.m_BuffDestroySuceefullEffect	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_BUFFDESTROYSUCEEFULLEFFECT	 ]	as string);
			temp.m_BuffEffectType	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_BUFFEFFECTTYPE	 ]	as string);
			temp.m_BuffGroupID	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_BUFFGROUPID	 ]	as string);
			// BuffTime is the one float column. A decimal such as "0.5" placed in an integer
			// column like Priority would throw instead.
			temp.m_BuffTime	= Convert.ToSingle(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_BUFFTIME	 ]	as string, System.Globalization.CultureInfo.InvariantCulture);
			temp.m_BuffType	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_BUFFTYPE	 ]	as string);
			temp.m_DOTDetonateEffect	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_DOTDETONATEEFFECT	 ]	as string);
			temp.m_DOTEffect	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_DOTEFFECT	 ]	as string);
			temp.m_DestroyType	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_DESTROYTYPE	 ]	as string);
			temp.m_ID	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_ID	 ]	as string);
			temp.m_IsBuff	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_ISBUFF	 ]	as string);
			temp.m_LoopEffectId	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_LOOPEFFECTID	 ]	as string);
			temp.m_NodeName	= valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_NODENAME	 ]	as string;
			temp.m_OtCount	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_OTCOUNT	 ]	as string);
			// Params are indexed straight by their _ID value, so column 20 lands in slot 0 and
			// column 24 in slot 4.
			temp.m_Param[0]	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_PARAM_1	 ]	as string);
			temp.m_Param[1]	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_PARAM_2	 ]	as string);
			temp.m_Param[2]	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_PARAM_3	 ]	as string);
			temp.m_Param[3]	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_PARAM_4	 ]	as string);
			temp.m_Param[4]	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_PARAM_5	 ]	as string);
			temp.m_Priority	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_PRIORITY	 ]	as string);
			temp.m_SamePriorityRefresh	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_Buffer._ID.ID_SAMEPRIORITYREFRESH	 ]	as string);
			
			// On a duplicate key, the key is logged and then Add throws ArgumentException, leaving
			// the earlier record in place.
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log( nkey.ToString() );
			}
			
			_object.Add( nkey, temp );
		}
	}
}
