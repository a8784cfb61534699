/*
 * Carries one command slot's state. FromSFSObject fills it from the server, SaveAsString and
 * FromString turn it into tab-separated key/value text and back, and GetLeftTimeFixed and
 * GetProgress measure the startTime to endTime window against Global's current server time. Equals
 * compares only id, the three int params and the two string params, so slots that differ in uuid,
 * index, use flag, type or times still match.
 */
using System;
using Sfs2X.Entities.Data;

public class CommandSlot
{
	public string uuid;
	public int slotIndex;
	public int isUse;
	public int type;
	public int startTime;
	/// <summary>
	/// Private, so it is set only by FromSFSObject or FromString and read only inside this class.
	/// </summary>
	int endTime;	
	public int id;
	public int param1, param2, param3;
	public string strParam1, strParam2;

	public void FromSFSObject(ISFSObject sfsobject)
	{
		uuid = sfsobject.GetUtfString("uuid");
		slotIndex = sfsobject.GetInt("slotIndex");
		isUse = sfsobject.GetInt("isUse");
		type = sfsobject.GetInt("type");
		startTime = sfsobject.GetInt("startTime");
		endTime = sfsobject.GetInt("endTime");
		id = sfsobject.GetInt("id");
		param1 = sfsobject.GetInt("param1");
		param2 = sfsobject.GetInt("param2");
		param3 = sfsobject.GetInt("param3");
		strParam1 = sfsobject.GetUtfString("strParam1");
		strParam2 = sfsobject.GetUtfString("strParam2");
	}

	/// <summary>
	/// cs is dereferenced directly, so it must not be null; string params are compared by value.
	/// </summary>
	public bool Equals(CommandSlot cs)
	{
		return cs.id == this.id && cs.param1 == this.param1 && cs.param2 == this.param2 && cs.param3 == this.param3
			&& cs.strParam1 == this.strParam1 && cs.strParam2 == this.strParam2;
	}

	/// <summary>
	/// Keys and values alternate with tab separators, so after splitting every key sits at an even
	/// index, which FromString depends on.
	/// </summary>
	public string SaveAsString()
	{
		string str = string.Empty;
		str += "uuid\t" + uuid;
		str += "\tslotIndex\t" + slotIndex;
		str += "\tisUse\t" + isUse;
		str += "\ttype\t" + type;
		str += "\tstartTime\t" + startTime;
		str += "\tendTime\t" + endTime;
		str += "\tid\t" + id;
		str += "\tparam1\t" + param1;
		str += "\tparam2\t" + param2;
		str += "\tparam3\t" + param3;
		str += "\tstrParam1\t" + strParam1;
		str += "\tstrParam2\t" + strParam2;
		return str;
	}

	public void FromString(string str)
	{
		string[] strs = str.Split('\t');
		for (int i = 0; i < strs.Length; ++i)
		{
			// Only even indices are read as keys; the second test skips a trailing key that has no
			// value. Unknown keys are ignored, fields whose keys are missing keep their current
			// values, and int.Parse throws on a value that is not a number.
			if (i % 2 == 0 && i < strs.Length - 1)
			{
				if (strs[i].Equals("uuid"))
				{
					uuid = strs[i + 1];
				}
				else if (strs[i].Equals("slotIndex"))
				{
					slotIndex = int.Parse(strs[i + 1]);
				}
				else if (strs[i].Equals("isUse"))
				{
					isUse = int.Parse(strs[i + 1]);
				}
				else if (strs[i].Equals("type"))
				{
					type = int.Parse(strs[i + 1]);
				}
				else if (strs[i].Equals("startTime"))
				{
					startTime = int.Parse(strs[i + 1]);
				}
				else if (strs[i].Equals("endTime"))
				{
					endTime = int.Parse(strs[i + 1]);
				}
				else if (strs[i].Equals("id"))
				{
					id = int.Parse(strs[i + 1]);
				}
				else if (strs[i].Equals("param1"))
				{
					param1 = int.Parse(strs[i + 1]);
				}
				else if (strs[i].Equals("param2"))
				{
					param2 = int.Parse(strs[i + 1]);
				}
				else if (strs[i].Equals("param3"))
				{
					param3 = int.Parse(strs[i + 1]);
				}
				else if (strs[i].Equals("strParam1"))
				{
					strParam1 = strs[i + 1];
				}
				else if (strs[i].Equals("strParam2"))
				{
					strParam2 = strs[i + 1];
				}
			}
		}
	}
		
	/// <summary>
	/// Before the window starts this returns the whole duration, afterwards the time still left,
	/// which goes negative past endTime. With start 100 and end 160: at 90 it gives 60, at 130
	/// gives 30, at 170 gives -10.
	/// </summary>
	public int GetLeftTimeFixed()
	{
		int leftTime = 0;
		int curServerTime = (int)Global.GetCurServerTime();
		if (curServerTime < startTime)
		{
			leftTime = endTime - startTime;
		}
		else
		{
			leftTime = endTime - curServerTime;
		}
		return leftTime;
	}

	/// <summary>
	/// Clamped to 0 before the start and 1 after the end; in between it is linear, e.g. start 100,
	/// end 200, now 150 gives 50 / 100 = 0.5.
	/// </summary>
	public float GetProgress()
	{
		float progress = 0f;
		int curServerTime = (int)Global.GetCurServerTime();
		if (curServerTime < startTime)
		{
			progress = 0f;
		}
		else if (curServerTime > endTime)
		{
			progress = 1f;
		}
		else
		{
			progress = (float)(curServerTime - startTime) / (float)(endTime - startTime);
		}
		return progress;
	}
}
