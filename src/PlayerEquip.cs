/*
 * Keeps the player's equipment in one list, which is rebuilt from the server's equipItemArray and
 * searched by item id, uuid or part type. The capacity checks combine the list size with
 * PlayerMisc's equip size. AddEquip applies one of them to LobbyNetworkManager.playerMisc and also
 * requires IsValid.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class PlayerEquip 
{
    private List<EquipItem> equipItemList; 
	public PlayerEquip()
    {
        equipItemList = new List<EquipItem>();
    }

    /// <summary>
    /// Returns the internal list itself, so any change the caller makes alters this collection.
    /// </summary>
    public List<EquipItem> GetEquipList()
    {
        return equipItemList;
    }

    public bool CheckIsHaveEnoughSize(int num, PlayerMisc playerMisc)
    {
        int defaultSize = Global.GetGameConfigInt(Global.GameConfigType.EquipPackageSize, 2);
        // Free slots are the extra size plus the configured base size (fallback 2) minus the items
        // held. Example: 10 extra, a base of 20 and 28 items leave 2, so a request for 3 fails.
        int enableSize = playerMisc.GetEquipSize() + defaultSize - equipItemList.Count;

        if (enableSize >= num)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckIsFull_NotContainTemp(PlayerMisc playerMisc)
    {
        // Unlike CheckIsHaveEnoughSize, this ignores the configured base size and reports full
        // once the item count reaches GetEquipSize.
        int leftsize = playerMisc.GetEquipSize() - equipItemList.Count;
        if (leftsize > 0)
            return false;
        return true;
    }

    public EquipItem FindFirstEquipItemByItemId(int id)
    {
        EquipItem retValue = null;
        for (int i = 0; i < equipItemList.Count; ++i)
        {
            if (equipItemList[i].id == id)
            {
                retValue = equipItemList[i];
                break;
            }
        }

        return retValue;
    }

	public EquipItem GetEquipItemByUuid(string equipUuid)
    {
        EquipItem retValue = null;
        for (int i = 0; i < equipItemList.Count; ++i)
        {
            if (equipItemList[i].equipUuid == equipUuid)
            {
                retValue = equipItemList[i];
                break;
            }
        }

        return retValue;
    }

    /// <summary>
    /// Removes only the first item with that uuid; nothing changes when no item matches.
    /// </summary>
    public void RemoveEquipByUuid(string equipUuid)
    {
        for (int i = 0; i < equipItemList.Count; ++i)
        {
            if (equipItemList[i].equipUuid == equipUuid)
            {
                equipItemList.RemoveAt(i);
                break;
            }
        }
    }

    public bool AddEquip(EquipItem equip)
    {
        if (CheckIsHaveEnoughSize(1, LobbyNetworkManager.playerMisc) &&
            equip.IsValid())
        {
            equipItemList.Add(equip);

            return true;
        }
        return false;
    }

    public void FromSFSObject(ISFSObject data)
    {
        ISFSArray arrayData = data.GetSFSArray("equipItemArray");
        // Clearing first makes the list mirror the array exactly, duplicates included.
        equipItemList.Clear();
        for (int i = 0; i < arrayData.Size(); ++i)
        {
            EquipItem equipItem = new EquipItem();
            equipItem.FromSFSObject(arrayData.GetSFSObject(i));
            equipItemList.Add(equipItem);
        }
    }

    public int GetEquipStrengthenItemLevelByType(int type)
    {
        int result = 0;
        for (int i = 0; i < equipItemList.Count; i++)
        {
            EquipItem item = equipItemList[i];
            // Returns the highest totalEnforceTime among items whose part maps to the given type,
            // or 0 when no item matches.
            int itemType = GlobalFunction.EquipTypeTransformationToItemUseType(item.equipPart);
            int level = item.totalEnforceTime;

            if (itemType == type && level > result)
                result = level;
        }
        return result;
    }
}
