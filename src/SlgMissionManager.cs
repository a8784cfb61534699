/*
 * Holds the scene's missions and feeds them events. Each frame every mission gets a NONE check,
 * then queued delayed events count down and fire through MissionTriggerEvent. Active points to the
 * most recently awakened instance.
 */
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class SlgMissionManager : MonoBehaviour
{
	public static SlgMissionManager Active = null;
	
	public List< SlgMission > m_missionList = new List< SlgMission >();
	
	/// <summary>
	/// Entry i of delayType, delayParam and delayTimer together describe one pending event, so the
	/// three lists are always added to and removed from as a set.
	/// </summary>
	private List< SlgMission.EventType > delayType 	= new List< SlgMission.EventType >();
	private List< object > 				 delayParam = new List< object >();
	private List< float > 				 delayTimer = new List< float >();
	
	private void Awake()
	{
		Active = this;
	}
	
	void Start()
	{
	}
	
	void Update() 
	{
		MissionUpdate();
	}
	
	public void MissionUpdate()
	{
		for( int i = 0; i < m_missionList.Count; i++ )
		{
			if( m_missionList[i] != null ) m_missionList[i].UpdateCheck( SlgMission.EventType.NONE, null );
		}
		
		UpdateDelayMissionTriggerEvent();
	}
	
	public void DelayMissionTriggerEvent( SlgMission.EventType type, object param, float time )
	{
		delayType.Add( type );
		delayParam.Add( param );
		delayTimer.Add( time );
	}
	
	/// <summary>
	/// Counts each positive timer down by the frame time. At most one event fires per frame,
	/// because the loop breaks right after the removal shifts the indices.
	/// </summary>
	private void UpdateDelayMissionTriggerEvent()
	{
		for( int i = 0; i < delayTimer.Count; i++ )
		{
			if( delayTimer[i] > 0.0f )
			{
				delayTimer[i] -= Time.deltaTime;
				if( delayTimer[i] <= 0.0f )
				{
					MissionTriggerEvent( delayType[i], delayParam[i] );
					
					delayType.RemoveAt( i );
					delayParam.RemoveAt( i );
					delayTimer.RemoveAt( i );
					
					break;
				}
			}
		}
	}
	
	public void MissionTriggerEvent( SlgMission.EventType type, object param )
	{
		if( Tutorial.TutorialFinished() && FeatureTutorial.selectedFootholdId == 0 )
		{
			return;
		}
		
		for( int i = 0; i < m_missionList.Count; i++ )
		{
			if( m_missionList[i] != null ) m_missionList[i].UpdateCheck( type, param );
		}
	}
}
