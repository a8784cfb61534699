/*
 * Describes one foothold on a map: id, default and current owning force, building ids, two active
 * flags, local position and rotation, links to other footholds as byte ids, and default and
 * additional function ids each with three string params. The same data moves through three forms:
 * a pipe-separated string (WriteDataToString and ReadDataFormString), a full SmartFoxServer object
 * (ToSFSObject and FromSFSObject), and a function-only object holding just the function fields. A
 * ClientFoothold attached by SetOwner is placed from the stored transform, and WriteDataToString
 * reads the transform back from it, so an owner must be set before writing the string. Clone
 * copies every field the SFS form carries, but not the owner or the attack flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

[Serializable]
public class NwFoothold
{
	public byte m_id = 0; 
	public Global.FthOwnerType m_defaultOwnerType = Global.FthOwnerType.Forces_0;
	public Global.FthOwnerType m_currentOwnerType = Global.FthOwnerType.Forces_0; 

	public int m_defaultBuildId = 0;	
	public int m_currentBuildId = 0;  
	public bool m_operatActive = true;
	public bool m_pathActive = true;
	
	/// <summary>
	/// Position and rotation are hidden from the Unity inspector but still serialised; they mirror
	/// the owner's local transform, pushed to it by SetOwner and ReadDataFormString and pulled from
	/// it by WriteDataToString.
	/// </summary>
	[HideInInspector]
	public float m_pX = 0.0f;
	[HideInInspector]
	public float m_pY = 0.0f;
	[HideInInspector]
	public float m_pZ = 0.0f;
	
	[HideInInspector]
	public float m_rX = 0.0f;
	[HideInInspector]
	public float m_rY = 0.0f;
	[HideInInspector]
	public float m_rZ = 0.0f;
    
	/// <summary>
	/// Linked foothold ids; every format stores them as single bytes, so each must fit in 0 to 255.
	/// </summary>
	public List<byte> m_linkFT = new List<byte>();
	
	[HideInInspector]
	public int FunctionDefaultId = 0;
	[HideInInspector]
	public int FunctionAdditionId = 0;
	
	[HideInInspector]
	public string FunctionDefaultP1 = string.Empty;
	[HideInInspector]
	public string FunctionDefaultP2 = string.Empty;
	[HideInInspector]
	public string FunctionDefaultP3 = string.Empty;
	
	[HideInInspector]
	public string FunctionAdditionP1 = string.Empty;
	[HideInInspector]
	public string FunctionAdditionP2 = string.Empty;
	[HideInInspector]
	public string FunctionAdditionP3 = string.Empty;	
	
	/// <summary>
	/// Set only by SetOwner and may be null; none of the write methods or Clone carry it, and the
	/// same goes for m_isAttacked.
	/// </summary>
	ClientFoothold m_owner = null;
	bool m_isAttacked = false;
		
	public void Clone(NwFoothold fh)
	{		
		this.m_id = fh.m_id;
		this.m_defaultOwnerType = fh.m_defaultOwnerType;
		this.m_currentOwnerType = fh.m_currentOwnerType;

		this.m_defaultBuildId = fh.m_defaultBuildId;
		this.m_currentBuildId = fh.m_currentBuildId;
		this.FunctionDefaultId = fh.FunctionDefaultId;
		this.FunctionAdditionId = fh.FunctionAdditionId;
		
		this.m_operatActive = fh.m_operatActive;
		this.m_pathActive = fh.m_pathActive;

		this.m_pX = fh.m_pX;
		this.m_pY = fh.m_pY;
		this.m_pZ = fh.m_pZ;

		this.m_rX = fh.m_rX;
		this.m_rY = fh.m_rY;
		this.m_rZ = fh.m_rZ;
		
		this.FunctionDefaultP1 = fh.FunctionDefaultP1;
		this.FunctionDefaultP2 = fh.FunctionDefaultP2;
		this.FunctionDefaultP3 = fh.FunctionDefaultP3;
		this.FunctionAdditionP1 = fh.FunctionAdditionP1;
		this.FunctionAdditionP2 = fh.FunctionAdditionP2;
		this.FunctionAdditionP3 = fh.FunctionAdditionP3;
		
		// Cleared and refilled from a copied array, so this foothold gets its own list and later
		// changes to fh's links do not show here.
		m_linkFT.Clear();		
		this.m_linkFT.AddRange(fh.m_linkFT.ToArray());
	}
	
	/// <summary>
	/// Null detaches the owner and leaves transforms alone; a non-null owner is moved at once to
	/// the stored local position and Euler rotation.
	/// </summary>
	public void SetOwner(ClientFoothold cfh)
	{
		m_owner = cfh;
		
		if(m_owner != null)
		{
			m_owner.transform.localPosition = new Vector3(m_pX,m_pY,m_pZ);
			m_owner.transform.localEulerAngles = new Vector3(m_rX,m_rY,m_rZ);	
		}	
	}
	
	public ClientFoothold GetOwner()
	{
		return m_owner;
	}
	
	public bool IsAttack
	{		
		get
		{
			return m_isAttacked;
		}				
		set
		{
			m_isAttacked = value;
		}		
	}
	
	/// <summary>
	/// Pulls the owner's current local transform into the fields first, so m_owner must be set. The
	/// string holds 13 fixed fields (id, owner types as ints, build ids, flags as True or False,
	/// position, rotation) and then each link id, with no separator after the last one; function
	/// fields are left out. E.g. id 3, types 0 and 1, both builds 10, both flags true, zero
	/// transform, links 4 and 5 give 3|0|1|10|10|True|True|0|0|0|0|0|0|4|5.
	/// </summary>
	public string WriteDataToString()
	{		
		m_pX = m_owner.transform.localPosition.x;
		m_pY = m_owner.transform.localPosition.y;
		m_pZ = m_owner.transform.localPosition.z;
		
		m_rX = m_owner.transform.localEulerAngles.x;
		m_rY = m_owner.transform.localEulerAngles.y;
		m_rZ = m_owner.transform.localEulerAngles.z;

		string strData = string.Empty;

		strData = strData + string.Empty + m_id + "|";
		strData = strData + string.Empty + (int)m_defaultOwnerType + "|";
		strData = strData + string.Empty + (int)m_currentOwnerType + "|";

		strData = strData + string.Empty + m_defaultBuildId + "|";
		strData = strData + string.Empty + m_currentBuildId + "|";
		strData = strData + string.Empty + m_operatActive + "|";
		strData = strData + string.Empty + m_pathActive + "|";
		
		strData = strData + string.Empty + m_pX + "|";
		strData = strData + string.Empty + m_pY + "|";
		strData = strData + string.Empty + m_pZ + "|";
		
		strData = strData + string.Empty + m_rX + "|";
		strData = strData + string.Empty + m_rY + "|";
		strData = strData + string.Empty + m_rZ + "|";

		// A foothold with no links only logs an error and is still written out.
		if(m_linkFT.Count <= 0)
		{
			Debug.LogError("ID:" + m_id + "Dont have any link!!!!!!!");
		}
		
		for(int i = 0; i < m_linkFT.Count; ++i)
		{			
			// The final link gets no trailing separator, so the string ends in a link id whenever
			// links exist.
			if(i != m_linkFT.Count - 1)
			{
				strData = strData + string.Empty + m_linkFT[i] + "|";
			}
			else
			{
				strData = strData + string.Empty + m_linkFT[i];				
			}
		}		
		
		return strData;
	}
		
	/// <summary>
	/// Reads the layout written by WriteDataToString by fixed position, so at least 13 fields are
	/// needed and each must parse as its type or Parse throws; function ids and params keep their
	/// current values.
	/// </summary>
	public void ReadDataFormString(string data)
	{
		string[] datas = data.Split('|');
		
		m_id = byte.Parse(datas[0]);
		m_defaultOwnerType = (Global.FthOwnerType)int.Parse(datas[1]);
		m_currentOwnerType = (Global.FthOwnerType)int.Parse(datas[2]);
		
		m_defaultBuildId = int.Parse(datas[3]);
		m_currentBuildId = int.Parse(datas[4]);		
		m_operatActive = bool.Parse(datas[5]);
		m_pathActive = bool.Parse(datas[6]);
		
		m_pX = float.Parse(datas[7]);
		m_pY = float.Parse(datas[8]);
		m_pZ = float.Parse(datas[9]);
		
		m_rX = float.Parse(datas[10]);
		m_rY = float.Parse(datas[11]);
		m_rZ = float.Parse(datas[12]);

		// An attached owner is moved to the values just read, matching what SetOwner does.
		if(m_owner != null)
		{
			m_owner.transform.localPosition = new Vector3(m_pX,m_pY,m_pZ);
			m_owner.transform.localEulerAngles = new Vector3(m_rX,m_rY,m_rZ);	
		}
		
		m_linkFT.Clear();
		
		// Every entry from index 13 must be a byte; the empty entry left by a foothold with no
		// links is skipped.
		for(int i = 13; i < datas.Length; ++i)
		{
			if(string.IsNullOrEmpty(datas[i]))
			{
				continue;
			}
			byte id = byte.Parse(datas[i]);
			m_linkFT.Add(id);
		}				
	}
	
	/// <summary>
	/// Owner types are narrowed to a byte here, whereas the string form writes them as ints; links
	/// go out as one raw byte array under the link key.
	/// </summary>
	public ISFSObject ToSFSObject()
	{
		ISFSObject sfsObject = new SFSObject();
		
		sfsObject.PutByte("id",m_id);
		sfsObject.PutByte("dot",(byte)m_defaultOwnerType);
		sfsObject.PutByte("cot",(byte)m_currentOwnerType);		
		sfsObject.PutInt("dbid",m_defaultBuildId);
		sfsObject.PutInt("cbid",m_currentBuildId);
		sfsObject.PutInt("fdid",FunctionDefaultId);
		sfsObject.PutInt("f1id",FunctionAdditionId);
		sfsObject.PutBool("oa",m_operatActive);
		sfsObject.PutBool("pa",m_pathActive);
		sfsObject.PutFloat("px",m_pX);
		sfsObject.PutFloat("py",m_pY);
		sfsObject.PutFloat("pz",m_pZ);
		sfsObject.PutFloat("rx",m_rX);
		sfsObject.PutFloat("ry",m_rY);
		sfsObject.PutFloat("rz",m_rZ);
		
		sfsObject.PutUtfString("fdp1",FunctionDefaultP1);
		sfsObject.PutUtfString("fdp2",FunctionDefaultP2);
		sfsObject.PutUtfString("fdp3",FunctionDefaultP3);
		sfsObject.PutUtfString("f1p1",FunctionAdditionP1);
		sfsObject.PutUtfString("f1p2",FunctionAdditionP2);
		sfsObject.PutUtfString("f1p3",FunctionAdditionP3);
		
		ByteArray byteArray = new ByteArray();
		byteArray.Bytes = m_linkFT.ToArray();
		sfsObject.PutByteArray("link",byteArray);
			
		return sfsObject;
	}
		
	/// <summary>
	/// Reads back every key ToSFSObject writes; unlike ReadDataFormString it does not move an
	/// attached owner, and the owner and attack flag are left untouched.
	/// </summary>
	public void FromSFSObject(ISFSObject data)
	{
		m_id = data.GetByte("id");
		m_defaultOwnerType = (Global.FthOwnerType)data.GetByte("dot");
		m_currentOwnerType = (Global.FthOwnerType)data.GetByte("cot");		
		
		m_defaultBuildId = data.GetInt("dbid");
		m_currentBuildId = data.GetInt("cbid");
		FunctionDefaultId = data.GetInt("fdid");
		FunctionAdditionId = data.GetInt("f1id");
		m_operatActive = data.GetBool("oa");
		m_pathActive = data.GetBool("pa");
		m_pX = data.GetFloat("px");
		m_pY = data.GetFloat("py");
		m_pZ = data.GetFloat("pz");
		m_rX = data.GetFloat("rx");
		m_rY = data.GetFloat("ry");
		m_rZ = data.GetFloat("rz");
		
		FunctionDefaultP1 = data.GetUtfString("fdp1");
		FunctionDefaultP2 = data.GetUtfString("fdp2");
		FunctionDefaultP3 = data.GetUtfString("fdp3");
		FunctionAdditionP1 = data.GetUtfString("f1p1");
		FunctionAdditionP2 = data.GetUtfString("f1p2");
		FunctionAdditionP3 = data.GetUtfString("f1p3");

		m_linkFT.Clear();
		// The link bytes replace the old list entirely, in the order received.
		m_linkFT.AddRange(data.GetByteArray("link").Bytes);
	}

	/// <summary>
	/// Carries only the function ids and their params, so they can be sent or updated without
	/// position, owner or link data; FromFunctionSFSObject reads exactly these keys back.
	/// </summary>
	public ISFSObject ToFunctionSFSObject()
	{
		ISFSObject sfsObject = new SFSObject();
				
		sfsObject.PutInt("fdid",FunctionDefaultId);
		sfsObject.PutInt("f1id",FunctionAdditionId);		
		sfsObject.PutUtfString("fdp1",FunctionDefaultP1);
		sfsObject.PutUtfString("fdp2",FunctionDefaultP2);
		sfsObject.PutUtfString("fdp3",FunctionDefaultP3);
		sfsObject.PutUtfString("f1p1",FunctionAdditionP1);
		sfsObject.PutUtfString("f1p2",FunctionAdditionP2);
		sfsObject.PutUtfString("f1p3",FunctionAdditionP3);
					
		return sfsObject;
	}
	
	/// <summary>
	/// Every field other than the function ids and params keeps its current value.
	/// </summary>
	public void FromFunctionSFSObject(ISFSObject data)
	{				
		FunctionDefaultId = data.GetInt("fdid");
		FunctionAdditionId = data.GetInt("f1id");
		
		FunctionDefaultP1 = data.GetUtfString("fdp1");
		FunctionDefaultP2 = data.GetUtfString("fdp2");
		FunctionDefaultP3 = data.GetUtfString("fdp3");
		FunctionAdditionP1 = data.GetUtfString("f1p1");
		FunctionAdditionP2 = data.GetUtfString("f1p2");
		FunctionAdditionP3 = data.GetUtfString("f1p3");
	}
	
	/// <summary>
	/// Forces_1 resolves to the local player's name through SlgManager, the other four listed
	/// forces get fixed labels, and any owner type outside these five returns an empty string.
	/// </summary>
	public string GetCurOwnerName()
	{
		switch (m_currentOwnerType)
		{
			case Global.FthOwnerType.Forces_0:
				{
					return "NPC";
				}
			case Global.FthOwnerType.Forces_1:
				{
					return SlgManager.GetMySelfName();
				}
			case Global.FthOwnerType.Forces_2:
				{
					return "Force2";
				}
			case Global.FthOwnerType.Forces_3:
				{
					return "Force3";
				}
			case Global.FthOwnerType.Forces_4:
				{
					return "Force4";
				}
		}
		
		return string.Empty;
	}
}
