/*
 * Holds one gift package offer as sent by the server: its ids, the gift id list, effect time,
 * title and description, three string params, a validity flag and three level fields.
 * FromSFSObject overwrites every field from the object.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class GiftPackage
{
	public string id = string.Empty;
	public string uuid = string.Empty;
	public List<int> giftList = new List<int>();
	public int effectTime = 0;
	public string title = string.Empty;
	public string desc = string.Empty;
	public string param1 = string.Empty;
	public string param2 = string.Empty;
	public string param3 = string.Empty;
	public int valid = 0;
	public int lordLevel = 0;
	public int cityLevel = 0;
	public int barrackLevel = 0;

	public void FromSFSObject(ISFSObject sfsobject)
	{
		id = sfsobject.GetUtfString("id");
		uuid = sfsobject.GetUtfString("uuid");
		int[] ids = sfsobject.GetIntArray("giftList");
		// Cleared before copying so a repeated read replaces the earlier gifts rather than adding
		// to them.
		giftList.Clear();
		for (int i = 0; i < ids.Length; ++i)
		{
			giftList.Add(ids[i]);
		}
		effectTime = sfsobject.GetInt("effectTime");
		title = sfsobject.GetUtfString("title");
		desc = sfsobject.GetUtfString("desc");
		param1 = sfsobject.GetUtfString("param1");
		param2 = sfsobject.GetUtfString("param2");
		param3 = sfsobject.GetUtfString("param3");
		valid = sfsobject.GetInt("valid");
		lordLevel = sfsobject.GetInt("lordLevel");
		cityLevel = sfsobject.GetInt("cityLevel");
		barrackLevel = sfsobject.GetInt("barrackLevel");
	}
}
