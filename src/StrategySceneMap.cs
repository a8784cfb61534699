/*
 * Builds and edits a graph of footholds for a strategy map, and holds the data behind a foothold's
 * build functions. StrategySceneMap keeps the foothold list, creates footholds with a numbered
 * label, and links or unlinks pairs by updating both ends; its static helpers find the map on the
 * GameObject named MapEditor. BuildFunctionClass turns table parameters into an ordered event list
 * and stage thresholds, then picks an event for the current exploration count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelbeRio.Table;

public class StrategySceneMap : MonoBehaviour {
	
	public static StrategySceneMap Active = null;
	
	public List<ClientFoothold> m_list = new List<ClientFoothold>();
	
	/// <summary>
	/// Gives each listed foothold an empty child object at its own origin before publishing this
	/// map as Active.
	/// </summary>
	private void Awake()
	{
        for (int i = 0; i < m_list.Count; i++)
        {
            GameObject obj = new GameObject();
            obj.transform.position = m_list[i].transform.position;
            obj.transform.parent = m_list[i].transform;
            obj.transform.localPosition = Vector3.zero;
 
        }
		   
		Active = this;
	}
	
	/// <summary>
	/// Creates a foothold with the lowest unused ID under the shared FootholdList root, which is
	/// created on first use, and adds a TextMesh label showing the ID 0.5 units above it.
	/// </summary>
	public ClientFoothold AddFoothold()
	{
		GameObject objList = GameObject.Find("FootholdList");
		if (objList == null)
		{
			objList = new GameObject();
			objList.name = "FootholdList";
			objList.transform.position = Vector3.zero;
		}
		
		GameObject obj = new GameObject();
		obj.transform.position = Vector3.zero;
		ClientFoothold cft = obj.AddComponent<ClientFoothold>();
		// GetCurFreeId is called again for the name; the list is unchanged until the Add below, so
		// both calls return the same ID.
		cft.data.m_id = GetCurFreeId();
		obj.name = "foothold_" + GetCurFreeId();
		obj.transform.parent = objList.transform;
		cft.m_obj = obj;
		cft.data.SetOwner(cft);
		m_list.Add(cft);
        GameObject origalNode = (GameObject)Resources.Load(SlgGame.ResNodeNum);
        GameObject objnode = (GameObject)MonoBehaviour.Instantiate(origalNode);
        objnode.transform.parent = obj.transform;
        objnode.transform.localPosition = new Vector3(0, 0.5f, 0);
        objnode.GetComponent<TextMesh>().text = string.Empty + cft.data.m_id;
		return cft;
	}
	
	/// <summary>
	/// The ID is cast to byte, so 257 is stored and labelled as 1, while the object name keeps 257;
	/// the label sits 1.5 units up.
	/// </summary>
	public ClientFoothold AddFoothold( int id )
	{
		GameObject objList = GameObject.Find("FootholdList");
		if (objList == null)
		{
			objList = new GameObject();
			objList.name = "FootholdList";
			objList.transform.position = Vector3.zero;
		}
		
		GameObject obj = new GameObject();
		obj.transform.position = Vector3.zero;
		ClientFoothold cft = obj.AddComponent<ClientFoothold>();
		cft.data.m_id = (byte)id;
		obj.name = "foothold_" + id;
		obj.transform.parent = objList.transform;
		cft.m_obj = obj;
		cft.data.SetOwner(cft);
		m_list.Add(cft);
        GameObject origalNode = (GameObject)Resources.Load(SlgGame.ResNodeNum);
        GameObject objnode = (GameObject)MonoBehaviour.Instantiate(origalNode);
        objnode.transform.parent = obj.transform;
        objnode.transform.localPosition = new Vector3(0, 1.5f, 0);
        objnode.GetComponent<TextMesh>().text = string.Empty + cft.data.m_id;
		return cft;
	}
	
	/// <summary>
	/// Strips the ID from every foothold's links, then removes and immediately destroys the
	/// matching foothold; an unknown ID only clears links.
	/// </summary>
	public static void DelFoothold(int id)
	{
		GameObject objMap = GameObject.Find("MapEditor");
		StrategySceneMap sMap = objMap.GetComponent<StrategySceneMap>();
		
		if (sMap != null)
		{
			ClientFoothold fh = null;
			
			foreach (ClientFoothold item in sMap.m_list)
			{
				if (item != null && item.data.m_id == id)
				{
					fh = item;
					break;
				}
			}
			
			foreach (ClientFoothold item in sMap.m_list)
			{
				item.RemoveLinkFtWithId(id);
			}
		
			if (fh != null)
			{
				sMap.m_list.Remove(fh);
				GameObject.DestroyImmediate(fh.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Each foothold records the other, so the link is undirected; equal IDs or IDs without a
	/// foothold change nothing.
	/// </summary>
	public static void AddLinkId(int id1, int id2)
	{
		if (id1 == id2)
			return;
		GameObject objMap = GameObject.Find("MapEditor");
		StrategySceneMap sMap = objMap.GetComponent<StrategySceneMap>();
		
		if (sMap != null)
		{
			ClientFoothold fh1 = sMap.GetFootholdObjWithId(id1);
			ClientFoothold fh2 = sMap.GetFootholdObjWithId(id2);

			if (fh1 != null && fh2 != null)
			{
				fh1.AddLinkId((byte)id2);
				fh2.AddLinkId((byte)id1);
			}
		}
	}
	public static void RemoveLinkId(int id1, int id2)
	{
		if (id1 == id2)
			return;
		GameObject objMap = GameObject.Find("MapEditor");
		StrategySceneMap sMap = objMap.GetComponent<StrategySceneMap>();
		
		if (sMap != null)
		{
			ClientFoothold fh1 = sMap.GetFootholdObjWithId(id1);
			ClientFoothold fh2 = sMap.GetFootholdObjWithId(id2);

			if (fh1 != null && fh2 != null)
			{
				fh1.RemoveLinkFtWithId((byte)id2);
				fh2.RemoveLinkFtWithId((byte)id1);
			}
		}
	}
	
	private ClientFoothold GetFootholdObjWithId(int id)
	{
		foreach (ClientFoothold item in m_list)
		{
			if (item != null && item.data.m_id == id)
			{
				return item;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Tries IDs from 1 upward; with IDs 1, 2 and 4 in a three-item list it returns 3. If 1 through
	/// Count are all taken, every entry holds one of them, so Count + 1 is returned unchecked as
	/// free.
	/// </summary>
	private byte GetCurFreeId()
	{
		byte initId = (byte)1;
		
		for (int i = 0; i < m_list.Count; i++)
		{
			if (!IsHaveId(initId))
				return initId;
			initId++;
		}
		
		return initId;
	}
	
	private bool IsHaveId(int id)
	{
		foreach (ClientFoothold item in m_list)
		{
			if (item != null && item.data.m_id == id)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// For each link that resolves to a foothold, draws a green line between the two m_obj
	/// positions plus four copies shifted 0.1 along X and Z to look thicker. AddLinkId stores a
	/// link on both ends, so such a pair is drawn twice.
	/// </summary>
	private void OnDrawGizmos()
	{
		foreach (ClientFoothold item in m_list)
		{
			if (item != null)
			{
				for (int i = 0; i < item.data.m_linkFT.Count; i++)
				{
					// Link ID 0 is skipped; generated IDs start at 1.
					if (item.data.m_linkFT[i] != 0)
					{
						ClientFoothold itemLink = GetFootholdObjWithId(item.data.m_linkFT[i]);
						if (itemLink != null)
						{
							Gizmos.color = Color.green;
							Vector3 pos1 = item.m_obj.transform.position;
							Vector3 pos2 = itemLink.m_obj.transform.position;
							Gizmos.DrawLine(pos1, pos2);
							Gizmos.DrawLine(pos1 - Vector3.left * 0.1f, pos2 - Vector3.left * 0.1f);
							Gizmos.DrawLine(pos1 + Vector3.left * 0.1f, pos2 + Vector3.left * 0.1f);
							Gizmos.DrawLine(pos1 - Vector3.forward * 0.1f, pos2 - Vector3.forward * 0.1f);
							Gizmos.DrawLine(pos1 + Vector3.forward * 0.1f, pos2 + Vector3.forward * 0.1f);
						}
					}
				}
			}
		}
		
	}
}



/// <summary>
/// m_TableData must be set before InitExploreParam, and before InitParam when isServer is false,
/// since those paths read it.
/// </summary>
public class BuildFunctionClass
{
	public enum BuildFunctionIndex
	{
		A1,
		A2,
		B1,
		B2,
		C1,
		C2,
		
		EXPLORE1,
		EXPLORE2,
		EXPLORE_TRIGGER1,
		EXPLORE_TRIGGER2,
		WAR,
		WAR_TRIGGER1,
		WAR_TRIGGER2,
	}
	public int m_fhId;
	public int m_tableId;
	public Global.BF_Trigger m_triggerType;
	public Global.BF_Condition m_conditionType;
	public VelbeRio.Table.Tab_NodeFunction m_TableData;
	public BuildFunctionIndex m_funIndex;
	
	public bool isServerFunction = false;
	
	public bool CheckCoolingTime = false;
	public long m_coolingTime;
	
	public bool CheckCount = false;
	public int m_count;
	
	public bool CheckLifeTime = false;
	public long m_lifeTime;

    public long CDTime = 0;

	public bool isPVEFunction;
	public int exploreLimit;
	public int curExploreCount;
	public List< int > stageList = new List< int >();
	public List< int > eventList = new List< int >();
	
	static private bool isExploreFinished = true;
	static public bool ExploreFinished
	{
		get
		{
			return isExploreFinished;
		}
		set
		{
			isExploreFinished = value;
		}
	}
	
	/// <summary>
	/// InitEventList has to run first, because InitStageList sizes its stages from the event count;
	/// exploreLimit should already be set.
	/// </summary>
	public void InitExploreParam( bool isPVE, BuildFunctionIndex type )
	{
		isPVEFunction = isPVE;
		m_funIndex = type;
		InitEventList();
		InitStageList();
	}
	
	/// <summary>
	/// Weights are stored as running totals: types 5 and 7 weighted 30 and 70 become 5→30 and
	/// 7→100, so a roll of 0–29 picks 5 and 30–99 picks 7. Reading stops at the first zero type;
	/// with no entries or a total weight of 0, the first type is returned.
	/// </summary>
	public int GetRandomEvent()
	{
		int eventID = GetEventID();
		if( eventID == 0 )
			return 0;
		else
		{
			Tab_MapEvent mapEvent = TableManager.GetMapEventByID( eventID );
			Dictionary< int, int > dictEvent = new Dictionary< int, int >();
			int eventWeight = 0;
			for( int i = 0; i < mapEvent.GetEventCount(); i++ )
			{
				int eventType = mapEvent.GetEventbyIndex( i );
				if( eventType == 0 )
					break;
				eventWeight += mapEvent.GetWeightbyIndex( i );
				dictEvent.Add( eventType, eventWeight );
			}
			
			if( dictEvent.Count != 0 )
			{
				// With int arguments the maximum is excluded, so rd runs from 0 to eventWeight -
				// 1.
				int rd = UnityEngine.Random.Range( 0, eventWeight );
				foreach( int type in dictEvent.Keys )
				{
					if( rd < dictEvent[type] )
						return type;
				}
			}
			
			return mapEvent.GetEventbyIndex( 0 );
		}	
	}
	
	/// <summary>
	/// Maps the next exploration, curExploreCount + 1, to an event ID. If exploreLimit is at most
	/// the event count, the n-th exploration takes the n-th event. Otherwise, with events A, B, C
	/// and limit 10, the stages are 6 and 10: counts 1–5 give A, 6 gives B, and 7–10 give C. Counts
	/// past the last stage give 0.
	/// </summary>
	public int GetEventID()
	{
		int curCount = curExploreCount + 1;
		if( exploreLimit <= eventList.Count )
		{
			int index = curCount - 1;
			if( index >= 0 && index < eventList.Count )
				return eventList[index];
			return 0;
		}
		else
		{
			for( int i = 0; i < stageList.Count; i++ )
			{
				if( curCount < stageList[i] )
					return eventList[2 * i];
				else if( curCount == stageList[i] )
				{
					if( 2 * i + 1 == eventList.Count )
						return eventList[2 * i];
					return eventList[2 * i + 1];
				}
			}
		}
		
		return 0;
	}
	
	private void InitStageList()
	{
		if( eventList.Count > 0 )
		{
			int count = 0;
			if( exploreLimit <= eventList.Count )
				count = exploreLimit;
			else
			{
				// One stage per pair of events, rounded up: 1–2 events give 1 stage, 3–4 give 2,
				// and 7–8 give 4.
				count = (int)( eventList.Count / 2.0f + 0.5f );
				int stage1 = 0;
				int stage2 = 0;
				int stage3 = 0;
				int stage4 = 0;
				switch( count )
				{
				case 1:
					stage1 = exploreLimit;
					stageList.Add( stage1 );
					break;
				case 2:
					stage1 = (int)( exploreLimit * 0.6 + 0.5 );
					stage2 = exploreLimit;
					stageList.Add( stage1 );
					stageList.Add( stage2 );
					break;
				case 3:
					stage1 = (int)( exploreLimit * 0.4 + 0.5 );
					stage2 = (int)( exploreLimit * 0.75 + 0.5 );
					stage3 = exploreLimit;
					stageList.Add( stage1 );
					stageList.Add( stage2 );
					stageList.Add( stage3 );
					break;
				case 4:
					// Stage ends are fractions of exploreLimit rounded to nearest; a limit of 20
					// gives 5, 11, 16 and 20.
					stage1 = (int)( exploreLimit * 0.25 + 0.5 );
					stage2 = (int)( exploreLimit * 0.55 + 0.5 );
					stage3 = (int)( exploreLimit * 0.8 + 0.5 );
					stage4 = exploreLimit;
					stageList.Add( stage1 );
					stageList.Add( stage2 );
					stageList.Add( stage3 );
					stageList.Add( stage4 );
					break;
				}
			}		
		}
	}
		
	/// <summary>
	/// Copies table parameters 0–7 in order and stops at the first one that is not positive, so
	/// eventList holds up to eight event IDs with no gaps.
	/// </summary>
	private void InitEventList()
	{
		if( m_TableData.GetParbyIndex( 0 ) > 0 )
			eventList.Add( m_TableData.GetParbyIndex( 0 ) );
		else
			return;
			
		if( m_TableData.GetParbyIndex( 1 ) > 0 )
			eventList.Add( m_TableData.GetParbyIndex( 1 ) );	
		else
			return;
			
		if( m_TableData.GetParbyIndex( 2 ) > 0 )
			eventList.Add( m_TableData.GetParbyIndex( 2 ) );	
		else
			return;
			
		if( m_TableData.GetParbyIndex( 3 ) > 0 )
			eventList.Add( m_TableData.GetParbyIndex( 3 ) );	
		else
			return;
			
		if( m_TableData.GetParbyIndex( 4 ) > 0 )
			eventList.Add( m_TableData.GetParbyIndex( 4 ) );	
		else
			return;
			
		if( m_TableData.GetParbyIndex( 5 ) > 0 )
			eventList.Add( m_TableData.GetParbyIndex( 5 ) );	
		else
			return;
			
		if( m_TableData.GetParbyIndex( 6 ) > 0 )
			eventList.Add( m_TableData.GetParbyIndex( 6 ) );	
		else
			return;
			
		if( m_TableData.GetParbyIndex( 7 ) > 0 )
			eventList.Add( m_TableData.GetParbyIndex( 7 ) );			
	}
		
	/// <summary>
	/// On the server path, each limit is switched on when its argument is positive. On the client
	/// path, the table's CoolingTime, Counter and Lifespan decide which checks are on, while the
	/// stored limits still come from the arguments.
	/// </summary>
	public void InitParam(bool isServer, long coolingTime, int count, long lifeTime , BuildFunctionIndex type)
	{
		isServerFunction = isServer;
		m_funIndex = type;
		
		if( isServer )
		{
			if( coolingTime > 0 )
			{
				m_coolingTime = coolingTime;
				CheckCoolingTime = true;
			}
			
			if( count > 0 )
			{
				m_count = count;
				CheckCount = true;
			}
			
			if( lifeTime > 0 )
			{
				m_lifeTime = lifeTime;
				CheckLifeTime = true;
			}
		}
		else
		{
			if( m_TableData.CoolingTime > 0 )
			{
				m_coolingTime = coolingTime;
				CheckCoolingTime = true;
			}
			
			if( m_TableData.Counter > 0 )
			{
				m_count = count;
				CheckCount = true;
			}
			
			if( m_TableData.Lifespan > 0 )
			{
				m_lifeTime = lifeTime;
				CheckLifeTime = true;
			}

		}
	}
}

public class BuildEventParam
{
	public int fhid;
	public int tableId;
	public int count;
	public NwSlgArmy army;
	public NwFoothold fh;
	public BuildFunctionClass.BuildFunctionIndex funIndex;
}
