/*
 * Sends costume purchase and equip requests on one command, told apart by the "equip" flag, and
 * routes the costume reply straight to UIArmyTroopCostume.AfterBuyCostume. Equip requests leave
 * out isTimedBuy.
 */
using UnityEngine;
using Sfs2X.Entities.Data;


public class NetworkCostume
{
	public static void Init()
	{
		LobbyNetworkManager.RegisterResponseHandler (GameMessageDefine.CMD_Lobby_S_C_Costume, UIArmyTroopCostume.AfterBuyCostume);
	}
	
	public static void BuyCostume(int id, bool isTimedBuy)
	{
		ISFSObject args = SFSObject.NewInstance();
		args.PutInt("id", id);
		args.PutBool("equip", false);
		args.PutBool("isTimedBuy", isTimedBuy);
		
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Costume, args);
	}
	
	public static void EquipCostume(int id)
	{
		ISFSObject args = SFSObject.NewInstance();
		args.PutInt("id", id);
		args.PutBool("equip", true);
		
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Costume, args);
	}
}
