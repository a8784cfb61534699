/*
 * Holds two classes. NetworkItemDebug adds DebugProcess to LobbyNetworkManager.debugDelegate;
 * while DebugController.Inst.itemDebug is on, number keys send fixed item requests. NetworkItem
 * wires item-related server messages to ItemLogic handlers. It also offers senders that pack their
 * arguments into an SFSObject and send with no callback, so replies come back through those
 * ItemLogic handlers.
 */
using UnityEngine;

using Sfs2X.Entities.Data;

public class NetworkItemDebug
{
    public static void Init()
    {
        // Uses += on a delegate, so each call to Init adds DebugProcess again and a key press then
        // sends one request per registration.
        LobbyNetworkManager.debugDelegate += DebugProcess;
    }

    public static void DebugProcess()
    {
        // When the flag is off, no key is checked and nothing is sent.
        if (!DebugController.Inst.itemDebug)
        {
            return;
        }
        // Keys 1 and 2 trigger on release, while keys 3 and 4 use OnKeyPressed.
        if (GameInput.OnKeyReleased(KeyCode.Alpha1)) //一类标准装备
        {
            // Sends a lottery of type All at index 1 without hard currency.
            NetworkItem.Lottery(LotteryType.All, 1, false);
        }
        if (GameInput.OnKeyReleased(KeyCode.Alpha2)) //部队标准装备
        {
            NetworkItem.Lottery(LotteryType.Class, 1, false);
        }
        if (GameInput.OnKeyPressed(KeyCode.Alpha3) ) //丢弃
        {
            NetworkItem.AbandonLotteryItem();
        }
        if (GameInput.OnKeyPressed(KeyCode.Alpha4)) //装备武器
        {
            // Sends literal arguments: troop 1, the PassiveSkill equip type, and item id 1012.
            NetworkItem.ArmyTroopEquipItem( 1, ArmyTroopEquipType.PassiveSkill, 1012 );
        }
    }
}

public class NetworkItem
{
    public static void Init()
    {
        // Only wires commands to handlers. All parsing of the replies happens in ItemLogic.
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Item_Info, ItemLogic.HandleItemInfo);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Item_Sacristy, ItemLogic.HandleSacristy);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Item_Skill, ItemLogic.HandleSkill);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Item_Treasure, ItemLogic.HandleTreasure);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Item_Material, ItemLogic.HandleItemMaterial);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Item_Suite, ItemLogic.HandleSuiteItem);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Item_Reinforced, ItemLogic.HandleReinforcedItem);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Item_Lottery, ItemLogic.HandleLottery);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Army_Troop_EquipItem, ItemLogic.HandleEquipItem);
    }

    public static void SuiteItem(int _suiteid, int _auxiliarynum)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutInt("suiteid", _suiteid);
        dt.PutInt("auxiliarynum", _auxiliarynum);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Item_Suite, dt, null);
    }

    public static void ReinforcedItem(int _targetId, int _reinforcedid, int _targetgroup, bool isHeroSkill)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutInt("targetId", _targetId);
        dt.PutInt("reinforcedid", _reinforcedid);
        dt.PutInt("targetgroup", _targetgroup);
        // The hero-skill flag goes out as a bool beside the three int ids.
        dt.PutBool("isHeroSkill", isHeroSkill);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Item_Reinforced, dt, null);
    }

    public static void Lottery(LotteryType _lotteryId, int _lotteryIndex, bool _usehc)
    {
        ISFSObject dt = SFSObject.NewInstance();
        // The LotteryType enum is sent as its int value under the key lotteryid.
        dt.PutInt("lotteryid", (int)_lotteryId);
        dt.PutInt("lotteryindex", _lotteryIndex);
        dt.PutBool("usehc", _usehc);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Item_Lottery, dt, null);
    }

    public static void AbandonLotteryItem()
    {
        // The payload is empty. The command id alone identifies the request.
        ISFSObject dt = SFSObject.NewInstance();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Item_Abandon, dt, null);
    }

    public static void ArmyTroopEquipItem(int _armyTroopId, ArmyTroopEquipType _equipType, int _itemId)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutInt("armytroopid", _armyTroopId);
        // The equip type enum goes out as an int under the key type.
        dt.PutInt("type", (int)_equipType);
        dt.PutInt("itemid", _itemId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_Troop_EquipItem, dt, null);
    }
}
