/*
 * Holds one tower floor's enemy as read from a SmartFoxServer object: floor number, received,
 * passed and boss flags, power, guild name, the enemy formation and the kill reward. FromSFSObject
 * fills every field in one pass, building a fresh NwSlgArmy from the nested armyData object and
 * splitting the nested rewardData object into id and count arrays plus a list of EquipItem
 * objects.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class AncientTowerEnemy
{
	public string uuid;
	public int floorNum; //楼层
	public string dataText; //SlgParser之前的数据
	public string reward; //击杀奖励，兵魂，杀戮都可能有
	public int received; //是否已经领取
	public int passed; //是否打通此楼
	public int isBoss; //是否是Boss
	public int power; //战力
	public string guildName; //公会名
	public NwSlgArmy armyData = null; //阵型数据
	public int[] resList = null;

	public int[] resNumList = null;

	public int[] itemList = null;

	public int[] itemNumList = null;

	public int[] equipIdList = null;

	public int[] equipNumList = null;

	public List<EquipItem> equipItemList = new List<EquipItem>();
	
	public void FromSFSObject(ISFSObject sfsobject)
	{
		uuid = sfsobject.GetUtfString("uuid");
		floorNum = sfsobject.GetInt("floorNum");
		dataText = sfsobject.GetUtfString("dataText");
		reward = sfsobject.GetUtfString("reward");
		received = sfsobject.GetInt("received");
		passed = sfsobject.GetInt("passed");
		isBoss = sfsobject.GetInt("isBoss");
		power = sfsobject.GetInt("power");
		guildName = sfsobject.GetUtfString("guildName");
		armyData = new NwSlgArmy();
		armyData.FromSFSObject(sfsobject.GetSFSObject("armyData"));
		// Unlike equipItemArray below, rewardData is used without a ContainsKey check.
		ISFSObject rewardData = sfsobject.GetSFSObject("rewardData");
		// Each array is stored exactly as received; nothing checks that an id array and its count
		// array have the same length.
		resList = rewardData.GetIntArray("resId");
		resNumList = rewardData.GetIntArray("resNum");
		itemList = rewardData.GetIntArray("itemId");
		itemNumList = rewardData.GetIntArray("itemNum");
		equipIdList = rewardData.GetIntArray("equipId");
		equipNumList = rewardData.GetIntArray("equipNum");
		// Cleared first so a second FromSFSObject call replaces the equipment from an earlier read
		// instead of appending to it; if equipItemArray is absent the list stays empty.
		equipItemList.Clear();
		if (rewardData.ContainsKey("equipItemArray"))
		{
			ISFSArray arrayObj = rewardData.GetSFSArray("equipItemArray");
			foreach (ISFSObject equipObj in arrayObj)
			{
				EquipItem equip = new EquipItem();
				equip.FromSFSObject(equipObj);
				equipItemList.Add(equip);
			}
		}
	}
}
