/*
 * Holds the extra-enemy records from the server in a list. FormSfsArray clears and rebuilds it
 * with one NwPlayerExtraEnemy per array element, and GetDataByEnemyId returns the first record
 * with a matching extraEnemyId.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

public class PlayerExtraEnemyData
{
    private List<NwPlayerExtraEnemy> dataList = new List<NwPlayerExtraEnemy>();

	public PlayerExtraEnemyData() 
    {	
    }

    public List<NwPlayerExtraEnemy> GetDataList()
    {
        return dataList;
    }

    public NwPlayerExtraEnemy GetDataByEnemyId(int id)
    {
        return dataList.Find(s => s.extraEnemyId == id);
    }

    public void FormSfsArray(ISFSArray arrayData)
    {
        dataList.Clear();
        for (int i = 0; i < arrayData.Size(); ++i)
        {
            ISFSObject sfsObj = arrayData.GetSFSObject(i);
            NwPlayerExtraEnemy data = new NwPlayerExtraEnemy();
            data.FromSFSObject(sfsObj);
            dataList.Add(data);
        }
    }
}
