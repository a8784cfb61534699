/*
 * Decodes the server's PvE save list into a map from save id to the item ids dropped for that
 * save. Each read replaces the whole map, and when a save id appears twice, the first entry is
 * kept.
 */
using System.Collections.Generic;

using Sfs2X.Entities.Data;

public class PlayerPvEInfo
{
    public Dictionary<int, List<int>> playerPveDropItemInfo = new Dictionary<int, List<int>>();

    public void FromSfsArray(ISFSArray arrayData)
    {
        playerPveDropItemInfo.Clear();
        for (int i = 0; i < arrayData.Count; i++)
        {
            ISFSObject saveSFSObject = arrayData.GetSFSObject(i);
            int saveId = saveSFSObject.GetInt("saveid");
            int[] itemArray = saveSFSObject.GetIntArray("dropItemList");
            List<int> itemList = new List<int>();
            for (int j = 0; j < itemArray.Length; j++)
            {
                itemList.Add(itemArray[j]);
            }

            if (!playerPveDropItemInfo.ContainsKey(saveId))
            {
                playerPveDropItemInfo.Add(saveId, itemList);
            }
        }
    }
}
