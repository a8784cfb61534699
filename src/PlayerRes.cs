/*
 * Stores the player's resource amounts in an int array indexed by RES_TYPE and copies the whole
 * array to and from the server under "res". AddResNum and SubResNum reject types outside GOLD
 * through HC and refuse a change that would leave a negative amount. SetResNum and GetResNum index
 * the array directly.
 */
using UnityEngine;
using System.Collections.Generic;

using Sfs2X.Entities.Data;

public class PlayerRes
{
	public enum RES_TYPE
	{
		NONE = 0,
		GOLD = 1,			//城镇金币，对应数据库中coin字段
		STONE = 2,			//城镇石头，对应数据库中stone字段
		WOOD = 3,			//城镇木头，对应数据库中wood字段
		METAL = 4,			//城镇铁，对应数据库中metal字段
		SOLDIER = 5,		//城镇兵，对应数据库中soldier字段
		EXP = 6,			//城镇 主城经验
		LORD_EXP = 7,		//玩家成长属性的经验值
		COMMOND_POINT = 8,	//联赛后获得的指挥分
		TREASURE = 9,
		SOUL_GEM = 10,		//魂晶
		BUILD_CD = 11,		//建筑CD
		KNIGHT_RES = 12,	//骑士Res
		CATAPULT_RES = 13,	//召唤卷轴Res
		OTHER = 14,			//补偿物品id 108
		RAID_AVALIBAL_GLOD = 15,	//恢复后的金币 v2.7
		RAID_AVALIBAL_STONE = 16,	//恢复后的石头 v2.7
		RAID_AVALIBAL_WOOD = 17,	//恢复后的木头 v2.7
		RAID_AVALIBAL_METAL = 18,	//恢复后的金属 v2.7
		HC = 19,						//钻石
		MAX_NUM = 20,
	}

	//-------------------------
	//	资源对应数组
	private int[] m_resNum = new int[(int)RES_TYPE.MAX_NUM];	//资源数量
	//-------------------------
	// 构造函数
	public PlayerRes()
	{
		for (int i = 0; i < m_resNum.Length; ++i)
		{
			m_resNum[i] = i;
		}

	}
	public PlayerRes(PlayerRes res)
	{
		for (int i = 0; i < m_resNum.Length; ++i)
		{
			m_resNum[i] = res.m_resNum[i];
		}
	}

	// 深度拷贝
	public void Clone(PlayerRes res)
	{
		for (int i = 0; i < m_resNum.Length; ++i)
		{
			m_resNum[i] = res.m_resNum[i];
		}

	}

	public bool SetResNum(RES_TYPE type, int num)
	{
		// There is no range check here: a type of MAX_NUM or beyond throws
		// IndexOutOfRangeException.
		m_resNum[(int)type] = num;
		return true;
	}

	//-------------------------
	// 资源数目接口
	public int GetResNum(RES_TYPE type)
	{
		return m_resNum[(int)type];
	}

	public bool AddResNum(RES_TYPE type, int value)
	{
		//检查
		int typei = (int)type;
		if (typei < (int)RES_TYPE.GOLD || typei >= (int)RES_TYPE.MAX_NUM)
		{
			return false;
		}

		//添加
		if (value > 0)
		{
			// Zero or negative values skip this block and return true with nothing changed.
			int num = m_resNum[typei];
			num += value;
			// A sum that wraps past int.MaxValue turns negative and is rejected, leaving the
			// stored amount as it was.
			if (num >= 0)
			{
				m_resNum[typei] = num;
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	public bool SubResNum(RES_TYPE type, int value)
	{
		//检查
		int typei = (int)type;
		if (typei < (int)RES_TYPE.GOLD || typei >= (int)RES_TYPE.MAX_NUM)
		{
			return false;
		}

		//扣除
		if (value > 0)
		{
			int num = m_resNum[typei];
			num -= value;

			// Refuses to go below zero: holding 30 and subtracting 50 gives -20, so it returns
			// false and keeps 30.
			if (num >= 0)
			{
				m_resNum[typei] = num;
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	public ISFSObject ToSFSObject()
	{
		ISFSObject sfsObject = new SFSObject();

        List<int> resList = new List<int>();
        for(int i = 0; i < m_resNum.Length; i++)
        {
            resList.Add(m_resNum[i]);
        }

        sfsObject.PutIntArray("res", resList.ToArray());
		return sfsObject;
	}

	public void FromSFSObject(ISFSObject data)
	{
        int[] arrayInt = data.GetIntArray("res");

        // Copies only indices that fit the array: extra server entries are dropped, and a shorter
        // array leaves the remaining slots untouched.
        for(int i = 0; i < arrayInt.Length; i++)
        {
            if(i >= 0 && i < m_resNum.Length)
            {
                m_resNum[i] = arrayInt[i];
            }
        }
	}
}
