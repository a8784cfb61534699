/*
 * Keeps the client's hero data in step with lobby server messages and sends hero requests to the
 * server. Init registers three response handlers with LobbyNetworkManager. The update handler
 * snapshots LobbyNetworkManager.playerHero, reloads it from the message, and compares old with new
 * to raise unlock notices and log level-up analytics. It then resyncs the army and refreshes
 * whichever hero panels are open. The send methods pack their arguments into an SFSObject and pass
 * no callback, so each answer arrives later through a registered handler.
 */
using System.Collections.Generic;

using UnityEngine;

using Sfs2X.Entities.Data;
using VelbeRio.Table;

public class NetworkHero
{
	public static void Init()
	{
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_PlayerHero_Update, HandleHeroUpdate );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Hero_Limit_Change, HandleHeroChangeAttrLimit );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Hero_Use_ExpItem_Reuslt, HandleHeroUseExpItem );
	}
    public static void HandleHeroUpdate(ISFSObject dt)
    {
		// 复制一份upgrade前的英雄信息，用于前后比较
		PlayerHero ph = new PlayerHero();
		// ph is a separate PlayerHero filled from the serialized current state. It must be filled
		// before the reload below, because later comparisons read old levels from ph and new
		// levels from playerHero.
		ph.FromSFSArray(LobbyNetworkManager.playerHero.ToSFSArray());

		// 刷新hero信息
		LobbyNetworkManager.playerHero.FromSFSArray( dt.GetSFSArray("playerHero") );

		// 英雄可能多了
		foreach (NwHero upgradedHero in LobbyNetworkManager.playerHero.heroLists)
		{
			// A save id missing from the snapshot means the hero arrived in this update. For
			// example, snapshot ids {1,2} and updated ids {1,2,5} show a notice for 5 only.
			if (ph.GetHeroByDbSaveId(upgradedHero.HeroDbSaveId) == null)
			{
				UiUnlockMessage.Show(UiUnlockMessage.UnlockType.Hero, upgradedHero.HeroDbSaveId.ToString());
			}
		}

		// 等级
		Dictionary<int, int> heroLevelUpDict = new Dictionary<int, int>();		// 记录所有升级的情况，key:hero save id, value:upgrade level
		Dictionary<int, int> highestHeroLevelUpDic = new Dictionary<int, int>();	// 记录升级之前是最高级的英雄的情况，key:hero save id, value:upgrade level

		// Taken from the snapshot, so the highest-level test uses the maximum from before the
		// update.
		int previousHighestHeroLevel = ph.GetHighestHeroLevel();
          	foreach (NwHero oldLevelHero in ph.heroLists)
          	{
				// Only heroes from the snapshot are walked, so heroes added in this update never
				// produce level-up entries.
				Tab_DBHeroSave tabHeroSave = TableManager.GetDBHeroSaveByID(oldLevelHero.HeroDbSaveId);

				// 等级
				if (oldLevelHero.GetHeroLevel() < tabHeroSave.SkillUnlockLV &&
					LobbyNetworkManager.playerHero.GetHeroByDbSaveId(oldLevelHero.HeroDbSaveId).GetHeroLevel() >= tabHeroSave.SkillUnlockLV)
				{
					// Fires only when this update crosses SkillUnlockLV. With a threshold of 10,
					// old level 9 and new level 12 show the notice, while old level 10 does not
					// show it again.
					UiUnlockMessage.Show(UiUnlockMessage.UnlockType.HeroSkill, oldLevelHero.HeroDbSaveId.ToString());
				}

				if (oldLevelHero.GetHeroLevel() < tabHeroSave.AttributeUnlockLV &&
					LobbyNetworkManager.playerHero.GetHeroByDbSaveId(oldLevelHero.HeroDbSaveId).GetHeroLevel() >= tabHeroSave.AttributeUnlockLV)
				{
					// Same crossing test, against AttributeUnlockLV.
					UiUnlockMessage.Show(UiUnlockMessage.UnlockType.HeroAttribute, oldLevelHero.HeroDbSaveId.ToString());
				}

				int oldLevel = oldLevelHero.GetHeroLevel();
				int newLevel = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(oldLevelHero.HeroDbSaveId).GetHeroLevel();
				// For example, old level 3 and new level 5 give 2. A zero or negative difference
				// records nothing.
				int levelUp = newLevel - oldLevel;

				if (levelUp > 0) {
					heroLevelUpDict.Add(oldLevelHero.HeroDbSaveId, levelUp);
					// Every hero that was tied at the old maximum is recorded. With a maximum of
					// 8, two heroes at 8 that both level up give two entries.
					if (oldLevel == previousHighestHeroLevel) {
						highestHeroLevelUpDic.Add(oldLevelHero.HeroDbSaveId, levelUp);
					}
				}
          	}

			AnalyticsManager.LogEvent_Hero_LevelUp(heroLevelUpDict);
			AnalyticsManager.LogEvent_HeroHighestLevelDistribution(highestHeroLevelUpDic);

			// Runs after playerHero has been reloaded, so the army sees the new hero state.
			SlgManager.UpdateSlgArmyOnHeroChange();

		// refresh ui
		// 英雄面板
		if (UIHeroPanel.Active && UIHeroPanel.Active.gameObject.activeInHierarchy)
		{
			// Panel refresh, then arrow reset, then the tutorial arrow check, so any arrow shown
			// afterwards comes from the refreshed state.
			UIHeroPanel.Active.RefreshHeroInfo();
			UIHeroPanel.Active.HideAllArrow();
			UIHeroPanel.Active.CheckShowTutorialArrow();
		}

		// 英雄界面
		if (UIHeroGeneral.Active && UIHeroGeneral.Active.gameObject.activeInHierarchy)
		{
			UIHeroGeneral.Active.Refresh();
		}

		//-------------setting hero layout in laborary afer update----------
		if( SlgManager.IsInSelfMode() && PositionHero.Instance != null )
		{
			// Barrack heroes are repositioned only in self mode and only when a PositionHero
			// instance exists.
			PositionHero.Instance.UpdateBarrackHero();
		}
		//------------------------------------------------------------------

    }

	/// <summary>
	/// The id and the array are sent as given. The result comes back through HandleHeroUseExpItem.
	/// </summary>
	public static void SendHeroUseExpItem( int heroDbSaveID, int[] itemUseNum )
	{
		SFSObject dt = new SFSObject();

		dt.PutInt( "heroDbSaveID", heroDbSaveID );
		dt.PutIntArray( "itemUseNum", itemUseNum );

		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Lobby_C_S_Hero_Use_ExpItem, dt, null );
	}

	public static void HandleHeroUseExpItem( ISFSObject dt )
	{
		bool isOk = dt.GetBool("IsOk");

		// When IsOk is false nothing happens. When it is true, the exp panel is refreshed only if
		// it is active in the hierarchy.
		if( isOk  )
		{
			if (UIHeroExp.Active != null && UIHeroExp.Active.gameObject.activeInHierarchy)
			{
				UIHeroExp.Active.RefeshUIWhenHandleOk();
			}

		}
	}

	public static void SendHeroChangeAttrLimit( int heroDbSaveID, Global.HeroAttribute attrType, int attrItemId )
	{
		SFSObject dt = new SFSObject();

		dt.PutInt( "heroDbSaveID", heroDbSaveID );
		dt.PutInt( "attrType", (int)attrType );
		dt.PutInt( "attrItemId", attrItemId );

		// The server's reply is handled by HandleHeroChangeAttrLimit.
		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Lobby_C_S_Hero_Limit_Change, dt, null );
	}

	public static void HandleHeroChangeAttrLimit( ISFSObject dt )
	{
		bool isOk = dt.GetBool("IsOk");

		if( isOk  )
		{
			// Success is a separate flag from IsOk. IsOk gates the whole block, and Success
			// decides the outcome shown by HandleEvolveResult.
			bool isSuccess = dt.GetBool("Success");

			if (UIHeroLimitAttribute.Active && UIHeroLimitAttribute.Active.gameObject.activeInHierarchy)
			{
				UIHeroLimitAttribute.Active.HandleEvolveResult(isSuccess);
			}

			// analytics
			bool is_first = dt.ContainsKey("td_hero_firstAttrUp");
			AnalyticsManager.LogEvent_Hero_AttrUp(is_first);

			// hard currency usage intent
			if (dt.ContainsKey("td_hc_firstChargeIntent"))
			{
				// The int from the message is cast straight to the HC_FirstChargeIntent enum.
				int intentNum = dt.GetInt("td_hc_firstChargeIntent");
				AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)intentNum);
			}
		}
	}
}
