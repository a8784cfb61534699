/*
 * Turns lists of game log records into .xls workbooks with the MyXls library and saves them to
 * disk. Each ExportToExcel overload handles one record type: it builds a workbook in memory, adds
 * its worksheets with localized titles, and then walks the list in order. For most record types
 * the overload parses each record's JSON detailInfo and switches on its opType to write one row
 * onto the sheet for that operation. The private Get* helpers turn table ids into display names
 * and levels through TableManager, and SaveFile writes the finished workbook and reports success.
 * Every overload reads lookup tables and label helpers from UiGm.Active, so that object must exist
 * before any export runs.
 */
using UnityEngine;
using System.Collections.Generic;
using org.in2bits.MyXls;
using System.IO;
using System.Text.RegularExpressions;
using VelbeRio.Table;
using Prime31;

/// <summary>
/// Holds no per-export state. Every overload builds and saves its own workbook from local
/// variables, so exports do not affect each other and can run in any order on one instance.
/// </summary>
public class ExcelUtil
{
	/// <summary>
	/// Backing field for Instance. It stays null until the getter is first read and is never reset
	/// afterwards.
	/// </summary>
	private static    ExcelUtil  	instance 	= null;
	/// <summary>
	/// Does nothing. An instance carries no fields of its own, so a separately constructed one
	/// behaves the same as Instance.
	/// </summary>
	public 		ExcelUtil()
	{
	}
	
	/// <summary>
	/// Created lazily on first access. The constructor is public, so other instances can still be
	/// made.
	/// </summary>
	public 		static 	ExcelUtil 	Instance 	
	{
		get
		{
			// The null test is the only guard. The first read creates the object, and every later
			// read returns that same object.
			if (instance == null)
			{
				instance 	= new ExcelUtil();
			}
			
			return instance;
		}
	}

	/// <summary>
	/// Exports HC consume logs to a workbook with seventeen sheets, one for each op type that the
	/// switch handles. Records whose op type matches none of the cases are skipped. If every record
	/// is skipped, the saved workbook has only blank sheets.
	/// </summary>
	public 		void 	ExportToExcel(List<GmDefine.HCConsumeLog> infoList)
	{
		// The workbook exists only in memory until SaveFile is called at the end, so an exception
		// partway through the loop leaves nothing on disk.
		XlsDocument		xls 		= new XlsDocument();
		
		// Sheet tabs appear in the order they are added, not the order of the switch cases. Each
		// sheet keeps its own row counter.
		Worksheet tabSheet1 = xls.Workbook.Worksheets.Add(Global.GetString(101651));
		// Each sheet has a Cells collection and a row counter, and the two are used together. A
		// case must write to the cells and bump the counter that belong to the same sheet, or rows
		// land on the wrong tab or overwrite each other.
		Cells sheetCells1   = tabSheet1.Cells;
		int line1 = 0;
		
		Worksheet tabSheet2 = xls.Workbook.Worksheets.Add(Global.GetString(101652));
		Cells sheetCells2   = tabSheet2.Cells;
		int line2 = 0;
		
		Worksheet tabSheet3 = xls.Workbook.Worksheets.Add(Global.GetString(101653));
		Cells sheetCells3   = tabSheet3.Cells;
		int line3 = 0;
		
		Worksheet tabSheet4 = xls.Workbook.Worksheets.Add(Global.GetString(101654));
		Cells sheetCells4   = tabSheet4.Cells;
		int line4 = 0;
		
		Worksheet tabSheet5 = xls.Workbook.Worksheets.Add(Global.GetString(101655));
		Cells sheetCells5   = tabSheet5.Cells;
		int line5 = 0;
		
		Worksheet tabSheet6 = xls.Workbook.Worksheets.Add(Global.GetString(101656));
		Cells sheetCells6   = tabSheet6.Cells;
		int line6 = 0;
		
		Worksheet tabSheet7 = xls.Workbook.Worksheets.Add(Global.GetString(101667));
		Cells sheetCells7   = tabSheet7.Cells;
		int line7 = 0;
		
		Worksheet tabSheet8 = xls.Workbook.Worksheets.Add(Global.GetString(101657));
		Cells sheetCells8   = tabSheet8.Cells;
		int line8 = 0;
		
		Worksheet tabSheet9 = xls.Workbook.Worksheets.Add(Global.GetString(101658));
		Cells sheetCells9   = tabSheet9.Cells;
		int line9 = 0;
		
		Worksheet tabSheet10 = xls.Workbook.Worksheets.Add(Global.GetString(101659));
		Cells sheetCells10   = tabSheet10.Cells;
		int line10 = 0;
		
		Worksheet tabSheet11 = xls.Workbook.Worksheets.Add(Global.GetString(101660));
		Cells sheetCells11   = tabSheet11.Cells;
		int line11 = 0;
		
		Worksheet tabSheet12 = xls.Workbook.Worksheets.Add(Global.GetString(101661));
		Cells sheetCells12   = tabSheet12.Cells;
		int line12 = 0;
		
		Worksheet tabSheet13 = xls.Workbook.Worksheets.Add(Global.GetString(101662));
		Cells sheetCells13   = tabSheet13.Cells;
		int line13 = 0;
		
		Worksheet tabSheet14 = xls.Workbook.Worksheets.Add(Global.GetString(101663));
		Cells sheetCells14   = tabSheet14.Cells;
		int line14 = 0;
		
		Worksheet tabSheet15 = xls.Workbook.Worksheets.Add(Global.GetString(101664));
		Cells sheetCells15   = tabSheet15.Cells;
		int line15 = 0;
		
		Worksheet tabSheet16 = xls.Workbook.Worksheets.Add(Global.GetString(101665));
		Cells sheetCells16   = tabSheet16.Cells;
		int line16 = 0;
		
		Worksheet tabSheet17 = xls.Workbook.Worksheets.Add(Global.GetString(101666));
		Cells sheetCells17   = tabSheet17.Cells;
		int line17 = 0;
		
		// The file is named after the first record's nickname, so the list is assumed to hold one
		// player. An empty list keeps this empty and still saves a workbook of blank sheets.
		string nickName = string.Empty;
		
		// Records are processed in list order and are never sorted. On every sheet the rows keep
		// the relative order in which the records appeared in the list.
		for (int i = 0; i < infoList.Count; i++)
		{
			// Only the first record sets nickName. Later records with another nickname still go
			// into the sheets under their own name, but the file is named after the first one.
			if (i == 0)
			{
				nickName = infoList[i].nickName;
			}
			// The log time is in Unix seconds. The DateTime built here has an unspecified kind,
			// which ToLocalTime treats as UTC, so the cell shows the exporting machine's local
			// time. A time of 0 shows as the UTC epoch moved into the local zone.
			System.DateTime dt = new System.DateTime(1970,1,1,0,0,0).AddSeconds(infoList[i].time).ToLocalTime();
			// In a custom .NET format the "/" and ":" characters stand for the current culture's
			// date and time separators. The exported text can therefore differ between machines
			// with different regional settings. HH is the 24-hour clock.
			string strTime = dt.ToString("yyyy/MM/dd HH:mm:ss");
			
			// Each case below reads its keys with the dictionary indexer and int.Parse or
			// bool.Parse. A missing key or a non-numeric value throws and ends the whole export,
			// so no file is saved for any record.
			Dictionary<string, object> detailInfoDic = JsonExtensions.dictionaryFromJson(infoList[i].detailInfo);
			
			// There is no default case. Op types not listed here add no row and raise no error.
			switch ((GmDefine.GameLogHcCostOpType)infoList[i].opType)
			{
			// VIP purchases use five columns. The shop item is identified only by detailInfo's
			// shopId.
			case GmDefine.GameLogHcCostOpType.BuyVip:
				
				// The header goes into row 1 only when this sheet gets its first record. Data rows
				// start at row 2, since cells are 1-based. A sheet with no matching records is
				// still added to the workbook, but it stays blank.
				if (line1 == 0)
				{
					// The headers are literal English text, while sheet titles and type labels
					// come from localized strings. A sheet can therefore mix languages.
					sheetCells1.Add(1,1,"Time");
					sheetCells1.Add(1,2,"Nickname");
					sheetCells1.Add(1,3,"Type");
					sheetCells1.Add(1,4,"Shop Item");
					sheetCells1.Add(1,5,"HC Num");
				}
				// The JSON value is turned into text and then parsed, so any numeric type the JSON
				// reader returns works as long as its text is a plain integer. A value such as
				// "12.5" makes int.Parse throw.
				int shopId1 = int.Parse(detailInfoDic["shopId"].ToString());
				// An unknown shop id gives an empty string, so the Shop Item cell is blank and the
				// row is still written.
				string shopName1 = GetShopName(shopId1);
				sheetCells1.Add(line1 + 2,1,strTime);
				sheetCells1.Add(line1 + 2,2,infoList[i].nickName);
				// The Type column holds the label that UiGm.Active.hcConsumeDic keeps for the raw
				// opType value. It is not the enum name, so editing that table changes this
				// column.
				sheetCells1.Add(line1 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells1.Add(line1 + 2,4,shopName1);
				sheetCells1.Add(line1 + 2,5,infoList[i].hcCost);
				// The counter counts data rows already written to this sheet, and the next row is
				// counter + 2. The third BuyVip record sees line1 = 2 and is written to row 4,
				// under the header in row 1.
				line1++;
				break;
			// Same five-column layout as the VIP sheet, on its own tab with its own counter.
			case GmDefine.GameLogHcCostOpType.BuyNormalPrivilege:
				
				if (line2 == 0)
				{
					sheetCells2.Add(1,1,"Time");
					sheetCells2.Add(1,2,"Nickname");
					sheetCells2.Add(1,3,"Type");
					sheetCells2.Add(1,4,"Shop Item");
					sheetCells2.Add(1,5,"HC Num");
				}
				int shopId2 = int.Parse(detailInfoDic["shopId"].ToString());
				string shopName2 = GetShopName(shopId2);
				sheetCells2.Add(line2 + 2,1,strTime);
				sheetCells2.Add(line2 + 2,2,infoList[i].nickName);
				sheetCells2.Add(line2 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells2.Add(line2 + 2,4,shopName2);
				sheetCells2.Add(line2 + 2,5,infoList[i].hcCost);
				line2++;
				break;
			// Adds a sixth column that expands detailInfo's resList into readable text.
			case GmDefine.GameLogHcCostOpType.BuyRes:
				
				if (line3 == 0)
				{
					sheetCells3.Add(1,1,"Time");
					sheetCells3.Add(1,2,"Nickname");
					sheetCells3.Add(1,3,"Type");
					sheetCells3.Add(1,4,"Shop Item");
					sheetCells3.Add(1,5,"HC Num");
					sheetCells3.Add(1,6,"Resource List");
				}
				int shopId3 = int.Parse(detailInfoDic["shopId"].ToString());
				string shopName3 = GetShopName(shopId3);
				// resList arrives as a string inside detailInfo. It is turned into an id-to-amount
				// map by UiGm.Active.StringToIntIntMap, which defines the string format.
				string resList3 = detailInfoDic["resList"].ToString();
				Dictionary<int, int> dicRes3 = UiGm.Active.StringToIntIntMap(resList3);
				string strRes3 = string.Empty;
				int index3 = 0;
				// Entries are listed in the map's enumeration order. Unlike the resource-item
				// export, no resource id is filtered out here.
				foreach (int id in dicRes3.Keys)
				{
					// The separator goes in front of every entry after the first, never at the
					// end. A map with entries 1→100 and 3→50 becomes "<name of 1>:100, <name of
					// 3>:50".
					if (index3 != 0)
					{
						strRes3 += ", ";
					}
					strRes3 += GetResourceName(id) + ":" + dicRes3[id];
					index3++;
				}
				sheetCells3.Add(line3 + 2,1,strTime);
				sheetCells3.Add(line3 + 2,2,infoList[i].nickName);
				sheetCells3.Add(line3 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells3.Add(line3 + 2,4,shopName3);
				sheetCells3.Add(line3 + 2,5,infoList[i].hcCost);
				sheetCells3.Add(line3 + 2,6,strRes3);
				line3++;
				break;
			// Command purchases add a sixth column, Command Num.
			case GmDefine.GameLogHcCostOpType.BuyCommond:
				
				if (line4 == 0)
				{
					sheetCells4.Add(1,1,"Time");
					sheetCells4.Add(1,2,"Nickname");
					sheetCells4.Add(1,3,"Type");
					sheetCells4.Add(1,4,"Shop Item");
					sheetCells4.Add(1,5,"HC Num");
					sheetCells4.Add(1,6,"Command Num");
				}
				int shopId4 = int.Parse(detailInfoDic["shopId"].ToString());
				string shopName4 = GetShopName(shopId4);
				// commondNum is copied as text, not parsed as a number, so any value is written
				// unchanged. A missing key still throws at the indexer.
				string commondNum4 = detailInfoDic["commondNum"].ToString();
				sheetCells4.Add(line4 + 2,1,strTime);
				sheetCells4.Add(line4 + 2,2,infoList[i].nickName);
				sheetCells4.Add(line4 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells4.Add(line4 + 2,4,shopName4);
				sheetCells4.Add(line4 + 2,5,infoList[i].hcCost);
				sheetCells4.Add(line4 + 2,6,commondNum4);
				line4++;
				break;
			// Same five-column layout as the other shop purchases.
			case GmDefine.GameLogHcCostOpType.BuyShield:
				
				if (line5 == 0)
				{
					sheetCells5.Add(1,1,"Time");
					sheetCells5.Add(1,2,"Nickname");
					sheetCells5.Add(1,3,"Type");
					sheetCells5.Add(1,4,"Shop Item");
					sheetCells5.Add(1,5,"HC Num");
				}
				int shopId5 = int.Parse(detailInfoDic["shopId"].ToString());
				string shopName5 = GetShopName(shopId5);
				sheetCells5.Add(line5 + 2,1,strTime);
				sheetCells5.Add(line5 + 2,2,infoList[i].nickName);
				sheetCells5.Add(line5 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells5.Add(line5 + 2,4,shopName5);
				sheetCells5.Add(line5 + 2,5,infoList[i].hcCost);
				line5++;
				break;
			// This sheet and every later HC sheet have no Shop Item column, so HC Num moves to
			// column 4 and the extra data starts in column 5.
			case GmDefine.GameLogHcCostOpType.ExRes:
				
				if (line6 == 0)
				{
					sheetCells6.Add(1,1,"Time");
					sheetCells6.Add(1,2,"Nickname");
					sheetCells6.Add(1,3,"Type");
					sheetCells6.Add(1,4,"HC Num");
					sheetCells6.Add(1,5,"Resource List");
				}
				string resList6 = detailInfoDic["resList"].ToString();
				Dictionary<int, int> dicRes6 = UiGm.Active.StringToIntIntMap(resList6);
				string strRes6 = string.Empty;
				int index6 = 0;
				// Builds the text the same way as the BuyRes case, with ", " between entries and
				// no filtering of ids.
				foreach (int id in dicRes6.Keys)
				{
					if (index6 != 0)
					{
						strRes6 += ", ";
					}
					strRes6 += GetResourceName(id) + ":" + dicRes6[id];
					index6++;
				}
				sheetCells6.Add(line6 + 2,1,strTime);
				sheetCells6.Add(line6 + 2,2,infoList[i].nickName);
				sheetCells6.Add(line6 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells6.Add(line6 + 2,4,infoList[i].hcCost);
				sheetCells6.Add(line6 + 2,5,strRes6);
				line6++;
				break;
			// Only the command count is added. It comes from the same commondNum key that the
			// BuyCommond case reads.
			case GmDefine.GameLogHcCostOpType.ExCommond:
				
				if (line7 == 0)
				{
					sheetCells7.Add(1,1,"Time");
					sheetCells7.Add(1,2,"Nickname");
					sheetCells7.Add(1,3,"Type");
					sheetCells7.Add(1,4,"HC Num");
					sheetCells7.Add(1,5,"Command Num");
				}
				string commondNum7 = detailInfoDic["commondNum"].ToString();
				sheetCells7.Add(line7 + 2,1,strTime);
				sheetCells7.Add(line7 + 2,2,infoList[i].nickName);
				sheetCells7.Add(line7 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells7.Add(line7 + 2,4,infoList[i].hcCost);
				sheetCells7.Add(line7 + 2,5,commondNum7);
				line7++;
				break;
			// The Stamina Num column reads the key "addNum" from detailInfo and writes it as text
			// without parsing it.
			case GmDefine.GameLogHcCostOpType.ExPhysicalstrength:
				
				if (line8 == 0)
				{
					sheetCells8.Add(1,1,"Time");
					sheetCells8.Add(1,2,"Nickname");
					sheetCells8.Add(1,3,"Type");
					sheetCells8.Add(1,4,"HC Num");
					sheetCells8.Add(1,5,"Stamina Num");
				}
				// No int.Parse is applied, so a non-numeric addNum is exported unchanged instead
				// of ending the export.
				string staminaNum8 = detailInfoDic["addNum"].ToString();
				sheetCells8.Add(line8 + 2,1,strTime);
				sheetCells8.Add(line8 + 2,2,infoList[i].nickName);
				sheetCells8.Add(line8 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells8.Add(line8 + 2,4,infoList[i].hcCost);
				sheetCells8.Add(line8 + 2,5,staminaNum8);
				line8++;
				break;
			// Skill level-up rows have eight columns: the four common ones, then skill name,
			// result text, old level and new level.
			case GmDefine.GameLogHcCostOpType.SkillLevelUpCost:
				
				if (line9 == 0)
				{
					sheetCells9.Add(1,1,"Time");
					sheetCells9.Add(1,2,"Nickname");
					sheetCells9.Add(1,3,"Type");
					sheetCells9.Add(1,4,"HC Num");
					sheetCells9.Add(1,5,"Skill Name");
					sheetCells9.Add(1,6,"Result");
					sheetCells9.Add(1,7,"Old Level");
					sheetCells9.Add(1,8,"New Level");
				}
				// The key is spelled "reuslt" here; the lookup must match the key name used in
				// detailInfo.
				int reuslt9 = int.Parse(detailInfoDic["reuslt"].ToString());
				// The skill before and after the level-up are separate item ids. The level shown
				// comes from whichever item id the row uses.
				int curItemId9 = int.Parse(detailInfoDic["curItemId"].ToString());
				int targetItemId9 = int.Parse(detailInfoDic["targetItemId"].ToString());
				// The result code is turned into display text by UiGm.Active.GetResultString. The
				// numeric code itself is not written.
				string reusltStr9 = UiGm.Active.GetResultString(reuslt9);
				// The skill name always comes from the current item, even when the level-up
				// succeeded and the item changed to the target.
				string itemName9 = GetItemName(curItemId9);
				// Uses the rank-folded level, so the old and new numbers here can be compared
				// across ranks.
				int itemOldLevel9 = GetItemLevelRank(curItemId9);
				// The target item's level is shown only when the result code is 1. Any other
				// result repeats the old level, because the item did not change.
				int itemNewLevel9 = reuslt9 == 1 ? GetItemLevelRank(targetItemId9) : itemOldLevel9;
				sheetCells9.Add(line9 + 2,1,strTime);
				sheetCells9.Add(line9 + 2,2,infoList[i].nickName);
				sheetCells9.Add(line9 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells9.Add(line9 + 2,4,infoList[i].hcCost);
				sheetCells9.Add(line9 + 2,5,itemName9);
				sheetCells9.Add(line9 + 2,6,reusltStr9);
				sheetCells9.Add(line9 + 2,7,itemOldLevel9);
				sheetCells9.Add(line9 + 2,8,itemNewLevel9);
				line9++;
				break;
			// Skill extraction rows name the army unit and the skill item, and show the item's
			// rank-folded level.
			case GmDefine.GameLogHcCostOpType.SkillExtractCost:
				
				if (line10 == 0)
				{
					sheetCells10.Add(1,1,"Time");
					sheetCells10.Add(1,2,"Nickname");
					sheetCells10.Add(1,3,"Type");
					sheetCells10.Add(1,4,"HC Num");
					sheetCells10.Add(1,5,"Army Name");
					sheetCells10.Add(1,6,"Skill Name");
					sheetCells10.Add(1,7,"Skill Level");
				}
				int unitId10 = int.Parse(detailInfoDic["unitId"].ToString());
				int itemId10 = int.Parse(detailInfoDic["itemId"].ToString());
				string unitName10 = GetUnitName(unitId10);
				string itemName10 = GetItemName(itemId10);
				// -1 appears in this column when itemId is not in the item table.
				int itemLevel10 = GetItemLevelRank(itemId10);
				sheetCells10.Add(line10 + 2,1,strTime);
				sheetCells10.Add(line10 + 2,2,infoList[i].nickName);
				sheetCells10.Add(line10 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells10.Add(line10 + 2,4,infoList[i].hcCost);
				sheetCells10.Add(line10 + 2,5,unitName10);
				sheetCells10.Add(line10 + 2,6,itemName10);
				sheetCells10.Add(line10 + 2,7,itemLevel10);
				line10++;
				break;
			// Only the four common columns are written. detailInfo is parsed earlier in the loop
			// but no key of it is read in this case.
			case GmDefine.GameLogHcCostOpType.GachaExtractCost:
				
				if (line11 == 0)
				{
					sheetCells11.Add(1,1,"Time");
					sheetCells11.Add(1,2,"Nickname");
					sheetCells11.Add(1,3,"Type");
					sheetCells11.Add(1,4,"HC Num");
				}
				sheetCells11.Add(line11 + 2,1,strTime);
				sheetCells11.Add(line11 + 2,2,infoList[i].nickName);
				sheetCells11.Add(line11 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells11.Add(line11 + 2,4,infoList[i].hcCost);
				line11++;
				break;
			// Material exchanges list items, not resources, so names come from GetItemName, and
			// bracketed markup is stripped from each name.
			case GmDefine.GameLogHcCostOpType.ExMaterial:
				
				if (line12 == 0)
				{
					sheetCells12.Add(1,1,"Time");
					sheetCells12.Add(1,2,"Nickname");
					sheetCells12.Add(1,3,"Type");
					sheetCells12.Add(1,4,"HC Num");
					sheetCells12.Add(1,5,"Item List");
				}
				string itemList12 = detailInfoDic["itemList"].ToString();
				Dictionary<int, int> dicItem12 = UiGm.Active.StringToIntIntMap(itemList12);
				string strItem12 = string.Empty;
				int index12 = 0;
				// Joined like the resource lists: "<item name>:<count>" pairs separated by ", ",
				// in the map's enumeration order.
				foreach (int id in dicItem12.Keys)
				{
					if (index12 != 0)
					{
						strItem12 += ", ";
					}
					strItem12 += GetItemName(id) + ":" + dicItem12[id];
					index12++;
				}
				sheetCells12.Add(line12 + 2,1,strTime);
				sheetCells12.Add(line12 + 2,2,infoList[i].nickName);
				sheetCells12.Add(line12 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells12.Add(line12 + 2,4,infoList[i].hcCost);
				sheetCells12.Add(line12 + 2,5,strItem12);
				
				line12++;
				break;
			// Node openings record the building before and after by name only. No level column is
			// written.
			case GmDefine.GameLogHcCostOpType.NodeOpenCost:
				
				if (line13 == 0)
				{
					sheetCells13.Add(1,1,"Time");
					sheetCells13.Add(1,2,"Nickname");
					sheetCells13.Add(1,3,"Type");
					sheetCells13.Add(1,4,"HC Num");
					sheetCells13.Add(1,5,"Old Build");
					sheetCells13.Add(1,6,"New Build");
				}
				// An unknown building id gives an empty name through GetBuildName, so the cell is
				// blank and the export still goes on.
				int curBuildId13 = int.Parse(detailInfoDic["curBuildId"].ToString());
				int targetBuildId13 = int.Parse(detailInfoDic["targetBuildId"].ToString());
				string oldBuildName13 = GetBuildName(curBuildId13);
				string newBuildName13 = GetBuildName(targetBuildId13);
				sheetCells13.Add(line13 + 2,1,strTime);
				sheetCells13.Add(line13 + 2,2,infoList[i].nickName);
				sheetCells13.Add(line13 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells13.Add(line13 + 2,4,infoList[i].hcCost);
				sheetCells13.Add(line13 + 2,5,oldBuildName13);
				sheetCells13.Add(line13 + 2,6,newBuildName13);
				line13++;
				break;
			// HC-paid army level-ups read curUnitId and targetUnitId with capital "Id". The name
			// column shows the current unit.
			case GmDefine.GameLogHcCostOpType.ArmyLevelUp:
				
				if (line14 == 0)
				{
					sheetCells14.Add(1,1,"Time");
					sheetCells14.Add(1,2,"Nickname");
					sheetCells14.Add(1,3,"Type");
					sheetCells14.Add(1,4,"HC Num");
					sheetCells14.Add(1,5,"Army Name");
					sheetCells14.Add(1,6,"Old Level");
					sheetCells14.Add(1,7,"New Level");
				}
				int curItemId14 = int.Parse(detailInfoDic["curUnitId"].ToString());
				int targetItemId14 = int.Parse(detailInfoDic["targetUnitId"].ToString());
				string unitName14 = GetUnitName(curItemId14);
				string targetName14 = GetUnitName(targetItemId14);
				// Both levels come from GetUnitLevel, so a unit missing from the table shows as -1
				// in its level column.
				int itemOldLevel14 = GetUnitLevel(curItemId14);
				int itemNewLevel14 = GetUnitLevel(targetItemId14);
				sheetCells14.Add(line14 + 2,1,strTime);
				sheetCells14.Add(line14 + 2,2,infoList[i].nickName);
				sheetCells14.Add(line14 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells14.Add(line14 + 2,4,infoList[i].hcCost);
				sheetCells14.Add(line14 + 2,5,unitName14);
				sheetCells14.Add(line14 + 2,6,itemOldLevel14);
				sheetCells14.Add(line14 + 2,7,itemNewLevel14);
				line14++;
				break;
			// Battle retries have only the four common columns.
			case GmDefine.GameLogHcCostOpType.BattleRetry:
				
				if (line15 == 0)
				{
					sheetCells15.Add(1,1,"Time");
					sheetCells15.Add(1,2,"Nickname");
					sheetCells15.Add(1,3,"Type");
					sheetCells15.Add(1,4,"HC Num");
				}
				sheetCells15.Add(line15 + 2,1,strTime);
				sheetCells15.Add(line15 + 2,2,infoList[i].nickName);
				sheetCells15.Add(line15 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells15.Add(line15 + 2,4,infoList[i].hcCost);
				line15++;
				break;
			// Hero slot purchases have only the four common columns.
			case GmDefine.GameLogHcCostOpType.BuyHeroSlot:
				
				if (line16 == 0)
				{
					sheetCells16.Add(1,1,"Time");
					sheetCells16.Add(1,2,"Nickname");
					sheetCells16.Add(1,3,"Type");
					sheetCells16.Add(1,4,"HC Num");
				}
				sheetCells16.Add(line16 + 2,1,strTime);
				sheetCells16.Add(line16 + 2,2,infoList[i].nickName);
				sheetCells16.Add(line16 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells16.Add(line16 + 2,4,infoList[i].hcCost);
				line16++;
				break;
			// Gacha resets have only the four common columns.
			case GmDefine.GameLogHcCostOpType.GachaResetCost:
				
				if (line17 == 0)
				{
					sheetCells17.Add(1,1,"Time");
					sheetCells17.Add(1,2,"Nickname");
					sheetCells17.Add(1,3,"Type");
					sheetCells17.Add(1,4,"HC Num");
				}
				sheetCells17.Add(line17 + 2,1,strTime);
				sheetCells17.Add(line17 + 2,2,infoList[i].nickName);
				sheetCells17.Add(line17 + 2,3,UiGm.Active.hcConsumeDic[infoList[i].opType]);
				sheetCells17.Add(line17 + 2,4,infoList[i].hcCost);
				line17++;
				break;
			}       
		}       
		
		// The name is the localized prefix, "-", the nickname, then the export time in the pattern
		// "-yyyyMMdd_HHmmss", followed by ".xls".
		string 	strFileName 	= Global.GetString(101533) + "-" + nickName + System.DateTime.Now.ToString("-yyyyMMdd_HHmmss") + ".xls";
		// Called even when no row was written, so an empty or unmatched list still produces a file
		// and the success alert.
		SaveFile(xls, strFileName);
	}
	
	/// <summary>
	/// Exports army operation logs onto four sheets: recruitment, dismissal, level-up and battle.
	/// It follows the same pattern of per-sheet counters, with the header written on a sheet's
	/// first record.
	/// </summary>
	public 		void 	ExportToExcel(List<GmDefine.ArmyOperator> infoList)
	{
		XlsDocument		xls 		= new XlsDocument();
		
		Worksheet tabSheet1 = xls.Workbook.Worksheets.Add(Global.GetString(102301));
		Cells sheetCells1   = tabSheet1.Cells;
		int line1 = 0;
		
		Worksheet tabSheet2 = xls.Workbook.Worksheets.Add(Global.GetString(102302));
		Cells sheetCells2   = tabSheet2.Cells;
		int line2 = 0;
		
		Worksheet tabSheet3 = xls.Workbook.Worksheets.Add(Global.GetString(102303));
		Cells sheetCells3   = tabSheet3.Cells;
		int line3 = 0;
		
		Worksheet tabSheet4 = xls.Workbook.Worksheets.Add(Global.GetString(102304));
		Cells sheetCells4   = tabSheet4.Cells;
		int line4 = 0;
		
		string nickName = string.Empty;
		
		for (int i = 0; i < infoList.Count; i++)
		{
			if (i == 0)
			{
				nickName = infoList[i].nickName;
			}
			// Same Unix-seconds to local-time conversion as the HC export. The time is formatted
			// once per record, before the switch.
			System.DateTime dt = new System.DateTime(1970,1,1,0,0,0).AddSeconds(infoList[i].time).ToLocalTime();
			string strTime = dt.ToString("yyyy/MM/dd HH:mm:ss");
			
			Dictionary<string, object> detailInfoDic = JsonExtensions.dictionaryFromJson(infoList[i].detailInfo);
			
			// Army logs use the GameLogArmyOperate enum and the armyOperatorDic label table. These
			// differ from the HC export's enum and table.
			switch ((GmDefine.GameLogArmyOperate)infoList[i].opType)
			{
			// Recruitment reads "AddNum" with a capital A, which differs from the "addNum" key
			// used by recruitment rows in the resource-item export.
			case GmDefine.GameLogArmyOperate.Conscribe_Army:
				
				if (line1 == 0)
				{
					sheetCells1.Add(1,1,"Time");
					sheetCells1.Add(1,2,"Nickname");
					sheetCells1.Add(1,3,"Type");
					sheetCells1.Add(1,4,"Army Name");
					sheetCells1.Add(1,5,"Add Num");
				}
				// Both numbers are parsed before the row is written, so if either key is missing,
				// nothing from this record reaches the sheet.
				int addNum1 = int.Parse(detailInfoDic["AddNum"].ToString());
				int unitId1 = int.Parse(detailInfoDic["unitId"].ToString());
				string armyName1 = GetUnitName(unitId1);
				sheetCells1.Add(line1 + 2,1,strTime);
				sheetCells1.Add(line1 + 2,2,infoList[i].nickName);
				sheetCells1.Add(line1 + 2,3,UiGm.Active.armyOperatorDic[infoList[i].opType]);
				sheetCells1.Add(line1 + 2,4,armyName1);
				sheetCells1.Add(line1 + 2,5,addNum1);
				line1++;
				break;
			// Dismissal reads "dismissNum" and writes it under the "Sub Num" header.
			case GmDefine.GameLogArmyOperate.Dismiss_Army:
				
				if (line2 == 0)
				{
					sheetCells2.Add(1,1,"Time");
					sheetCells2.Add(1,2,"Nickname");
					sheetCells2.Add(1,3,"Type");
					sheetCells2.Add(1,4,"Army Name");
					sheetCells2.Add(1,5,"Sub Num");
				}
				int subNum2 = int.Parse(detailInfoDic["dismissNum"].ToString());
				int unitId2 = int.Parse(detailInfoDic["unitId"].ToString());
				string armyName2 = GetUnitName(unitId2);
				sheetCells2.Add(line2 + 2,1,strTime);
				sheetCells2.Add(line2 + 2,2,infoList[i].nickName);
				sheetCells2.Add(line2 + 2,3,UiGm.Active.armyOperatorDic[infoList[i].opType]);
				sheetCells2.Add(line2 + 2,4,armyName2);
				sheetCells2.Add(line2 + 2,5,subNum2);
				line2++;
				break;
			// Level-up rows name only the current unit. The level before comes from curUnitid and
			// the level after from levelUnitid.
			case GmDefine.GameLogArmyOperate.ArmyLevelUp:
				
				if (line3 == 0)
				{
					sheetCells3.Add(1,1,"Time");
					sheetCells3.Add(1,2,"Nickname");
					sheetCells3.Add(1,3,"Type");
					sheetCells3.Add(1,4,"Army Name");
					sheetCells3.Add(1,5,"Old Level");
					sheetCells3.Add(1,6,"New Level");
				}
				// This export reads "curUnitid" and "levelUnitid" in lower case, which differs
				// from the keys used in the resource-item export.
				int curUnitId3 = int.Parse(detailInfoDic["curUnitid"].ToString());
				int levelUnitId3 = int.Parse(detailInfoDic["levelUnitid"].ToString());
				string curUnitName3 = GetUnitName(curUnitId3);
				// GetUnitLevel returns -1 for an id missing from the unit table, and that value is
				// written as is.
				int curUnitLevel3 = GetUnitLevel(curUnitId3);
				int setUnitLevel3 = GetUnitLevel(levelUnitId3);
				sheetCells3.Add(line3 + 2,1,strTime);
				sheetCells3.Add(line3 + 2,2,infoList[i].nickName);
				sheetCells3.Add(line3 + 2,3,UiGm.Active.armyOperatorDic[infoList[i].opType]);
				sheetCells3.Add(line3 + 2,4,curUnitName3);
				sheetCells3.Add(line3 + 2,5,curUnitLevel3);
				sheetCells3.Add(line3 + 2,6,setUnitLevel3);
				line3++;
				break;
			// Battle rows hold up to two of the player's units, the battle mode label, an end-type
			// label and a star text.
			case GmDefine.GameLogArmyOperate.ArmyBattle:
				
				if (line4 == 0)
				{
					sheetCells4.Add(1,1,"Time");
					sheetCells4.Add(1,2,"Nickname");
					sheetCells4.Add(1,3,"Type");
					sheetCells4.Add(1,4,"Army Info");
					sheetCells4.Add(1,5,"Battle Mode");
					sheetCells4.Add(1,6,"End Type");
					sheetCells4.Add(1,7,"Star");
				}
				// The trailing 4 marks this sheet's case. myUnitId14 means unit 1 on sheet 4, not
				// unit 14.
				int myUnitId14 = int.Parse(detailInfoDic["myUnit1Id"].ToString());
				int myUnitId24 = int.Parse(detailInfoDic["myUnit2Id"].ToString());
				int mdie14 = int.Parse(detailInfoDic["mdie1"].ToString());
				int mhurt14 = int.Parse(detailInfoDic["mhurt1"].ToString());
				int mdie24 = int.Parse(detailInfoDic["mdie2"].ToString());
				int mhurt24 = int.Parse(detailInfoDic["mhurt2"].ToString());
				// mode is a numeric code. Its label comes from UiGm.Active.GetModeName and not
				// from this file.
				int mode4 = int.Parse(detailInfoDic["mode"].ToString());
				int endType4 = int.Parse(detailInfoDic["endType"].ToString());
				string armyName14 = GetUnitName(myUnitId14);
				string armyName24 = GetUnitName(myUnitId24);
				string armyInfo = string.Empty;
				string strDie = Global.GetString(102120);
				string strHurt = Global.GetString(102121);
				// A second unit id of 0 or below leaves that unit out. When neither unit is set,
				// the Army Info cell is empty.
				if (myUnitId14 > 0)
				{
					// Each included unit adds one line of the form "name: <die label>(n), <hurt
					// label>(m)" ending with a newline. With both units set, the cell holds two
					// lines and a trailing newline.
					armyInfo += armyName14 + ": " + strDie + "(" + mdie14 + "), " + strHurt + "(" + mhurt14 + ")\n";
				}
				if (myUnitId24 > 0)
				{
					armyInfo += armyName24 + ": " + strDie + "(" + mdie24 + "), " + strHurt + "(" + mhurt24 + ")\n";
				}
				string mode = UiGm.Active.GetModeName(mode4);
				// Any endType above 0 picks the first label. The same endType value is also what
				// is formatted into the star text.
				string strEndType = endType4 > 0 ? Global.GetString(102127) : Global.GetString(102128);
				// The star text is the localized pattern with endType4 as its first argument.
				// endType 3 gives the first end label and a star text built with 3, while endType
				// 0 gives the second label and a star text built with 0.
				string strStar = string.Format(Global.GetString(102129), endType4);
				sheetCells4.Add(line4 + 2,1,strTime);
				sheetCells4.Add(line4 + 2,2,infoList[i].nickName);
				sheetCells4.Add(line4 + 2,3,UiGm.Active.armyOperatorDic[infoList[i].opType]);
				sheetCells4.Add(line4 + 2,4,armyInfo);
				sheetCells4.Add(line4 + 2,5,mode);
				sheetCells4.Add(line4 + 2,6,strEndType);
				sheetCells4.Add(line4 + 2,7,strStar);
				line4++;
				break;
			} 
		} 
		
		// The file name follows the HC export's pattern with a different localized prefix.
		string 	strFileName 	= Global.GetString(101534) + "-" + nickName + System.DateTime.Now.ToString("-yyyyMMdd_HHmmss") + ".xls";
		SaveFile(xls, strFileName);
	}
	
	/// <summary>
	/// Exports resource and item consumption logs onto thirteen sheets. Every row carries the
	/// record's resource and item lists in columns 4 and 5, and columns from 6 on depend on the op
	/// type.
	/// </summary>
	public 		void 	ExportToExcel(List<GmDefine.HCResItemConsumeLog> infoList)
	{
		XlsDocument		xls 		= new XlsDocument();
		
		Worksheet tabSheet1 = xls.Workbook.Worksheets.Add(Global.GetString(101601));
		Cells sheetCells1   = tabSheet1.Cells;
		int line1 = 0;
		
		Worksheet tabSheet2 = xls.Workbook.Worksheets.Add(Global.GetString(101602));
		Cells sheetCells2   = tabSheet2.Cells;
		int line2 = 0;
		
		Worksheet tabSheet3 = xls.Workbook.Worksheets.Add(Global.GetString(101603));
		Cells sheetCells3   = tabSheet3.Cells;
		int line3 = 0;
		
		Worksheet tabSheet4 = xls.Workbook.Worksheets.Add(Global.GetString(101604));
		Cells sheetCells4   = tabSheet4.Cells;
		int line4 = 0;
		
		Worksheet tabSheet5 = xls.Workbook.Worksheets.Add(Global.GetString(101605));
		Cells sheetCells5   = tabSheet5.Cells;
		int line5 = 0;
		
		Worksheet tabSheet6 = xls.Workbook.Worksheets.Add(Global.GetString(101606));
		Cells sheetCells6   = tabSheet6.Cells;
		int line6 = 0;
		
		Worksheet tabSheet7 = xls.Workbook.Worksheets.Add(Global.GetString(101607));
		Cells sheetCells7   = tabSheet7.Cells;
		int line7 = 0;
		
		Worksheet tabSheet8 = xls.Workbook.Worksheets.Add(Global.GetString(101608));
		Cells sheetCells8   = tabSheet8.Cells;
		int line8 = 0;
		
		Worksheet tabSheet9 = xls.Workbook.Worksheets.Add(Global.GetString(101609));
		Cells sheetCells9   = tabSheet9.Cells;
		int line9 = 0;
		
		Worksheet tabSheet10 = xls.Workbook.Worksheets.Add(Global.GetString(101610));
		Cells sheetCells10   = tabSheet10.Cells;
		int line10 = 0;
		
		Worksheet tabSheet11 = xls.Workbook.Worksheets.Add(Global.GetString(101611));
		Cells sheetCells11   = tabSheet11.Cells;
		int line11 = 0;
		
		Worksheet tabSheet12 = xls.Workbook.Worksheets.Add(Global.GetString(101612));
		Cells sheetCells12   = tabSheet12.Cells;
		int line12 = 0;
		
		Worksheet tabSheet13 = xls.Workbook.Worksheets.Add(Global.GetString(101613));
		Cells sheetCells13   = tabSheet13.Cells;
		int line13 = 0;
		
		string nickName = string.Empty;
		
		for (int i = 0; i < infoList.Count; i++)
		{
			if (i == 0)
			{
				nickName = infoList[i].nickName;
			}
			// Converted once per record, before the lists and the switch, so every case shares
			// strTime.
			System.DateTime dt = new System.DateTime(1970,1,1,0,0,0).AddSeconds(infoList[i].time).ToLocalTime();
			string strTime = dt.ToString("yyyy/MM/dd HH:mm:ss");
			
			Dictionary<string, object> detailInfoDic = JsonExtensions.dictionaryFromJson(infoList[i].detailInfo);
			
			// Both lists are built once per record and shared by whichever case matches. The
			// resource and item texts are joined with ", " and contain no leading separator.
			Dictionary<int, int> dicRes = UiGm.Active.StringToIntIntMap(infoList[i].resList);
			// These lists come from the record's own resList and itemList fields, not from
			// detailInfo as in the HC export.
			Dictionary<int, int> dicItem = UiGm.Active.StringToIntIntMap(infoList[i].itemList);
			// index counts only the entries actually written. Because of that, a skipped first
			// entry leaves no ", " at the start: a map with entries 2→5 and 3→20 gives just "<name
			// of 3>:20".
			int index = 0;
			string resList = string.Empty;
			string itemList = string.Empty;
			// Skips the loop for an empty map, leaving resList as an empty string in the cell.
			if (dicRes.Count > 0)
			{
				foreach (int id in dicRes.Keys)
				{
					// Resource id 2 is left out of the resource text for every op type in this
					// export.
					if (id == 2)
					{
						continue;
					}
					else
					{
						if (index != 0)
						{
							resList += ", ";
						}
						resList += GetResourceName(id) + ":" + dicRes[id];
						index++;
					}
				}
			}
			int itemIndex = 0;
			// No id is filtered from the item list. Every item entry is written with its stripped
			// name and count.
			if (dicItem.Count > 0)
			{
				foreach (int id in dicItem.Keys)
				{
					if (itemIndex != 0)
					{
						itemList += ", ";
					}
					itemList += GetItemName(id) + ":" + dicItem[id];
					itemIndex++;
				}
			}
			
			switch ((GmDefine.GameLogResItemOpType)infoList[i].opType)
			{
			// Relic level-ups use nine columns: the shared five, then the relic name, result text,
			// and old and new level.
			case GmDefine.GameLogResItemOpType.Relic_LevelUp:
				
				if (line1 == 0)
				{
					sheetCells1.Add(1,1,"Time");
					sheetCells1.Add(1,2,"Nickname");
					sheetCells1.Add(1,3,"Type");
					sheetCells1.Add(1,4,"Resource List");
					sheetCells1.Add(1,5,"Item List");
					sheetCells1.Add(1,6,"Relic Name");
					sheetCells1.Add(1,7,"Result");
					sheetCells1.Add(1,8,"Old Level");
					sheetCells1.Add(1,9,"New Level");
				}
				int reuslt1 = int.Parse(detailInfoDic["reuslt"].ToString());
				int curItemId1 = int.Parse(detailInfoDic["curItemId"].ToString());
				int targetItemId1 = int.Parse(detailInfoDic["targetItemId"].ToString());
				// Same result-code lookup as the HC skill level-up, so both sheets show the same
				// wording for the same code.
				string reusltStr1 = UiGm.Active.GetResultString(reuslt1);
				string itemName1 = GetItemName(curItemId1);
				int itemOldLevel1 = GetItemLevel(curItemId1);
				// This case uses the plain item LV, while the HC skill log uses the rank-folded
				// level. The two sheets' level numbers are therefore not on the same scale.
				int itemNewLevel1 = reuslt1 == 1 ? GetItemLevel(targetItemId1) : itemOldLevel1;
				sheetCells1.Add(line1 + 2,1,strTime);
				sheetCells1.Add(line1 + 2,2,infoList[i].nickName);
				// Type labels for this export come from UiGm.Active.resItemDic, keyed by the raw
				// opType.
				sheetCells1.Add(line1 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells1.Add(line1 + 2,4,resList);
				sheetCells1.Add(line1 + 2,5,itemList);
				sheetCells1.Add(line1 + 2,6,itemName1);
				sheetCells1.Add(line1 + 2,7,reusltStr1);
				sheetCells1.Add(line1 + 2,8,itemOldLevel1);
				sheetCells1.Add(line1 + 2,9,itemNewLevel1);
				line1++;
				break;
			// Relic charges add the relic's name and the amount read from detailInfo's lower-case
			// "addNum" key.
			case GmDefine.GameLogResItemOpType.Relic_Charge:
				
				if (line2 == 0)
				{
					sheetCells2.Add(1,1,"Time");
					sheetCells2.Add(1,2,"Nickname");
					sheetCells2.Add(1,3,"Type");
					sheetCells2.Add(1,4,"Resource List");
					sheetCells2.Add(1,5,"Item List");
					sheetCells2.Add(1,6,"Relic Name");
					sheetCells2.Add(1,7,"Add Num");
				}
				int itemId2 = int.Parse(detailInfoDic["itemId"].ToString());
				int addNum2 = int.Parse(detailInfoDic["addNum"].ToString());
				string itemName2 = GetItemName(itemId2);
				sheetCells2.Add(line2 + 2,1,strTime);
				sheetCells2.Add(line2 + 2,2,infoList[i].nickName);
				sheetCells2.Add(line2 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells2.Add(line2 + 2,4,resList);
				sheetCells2.Add(line2 + 2,5,itemList);
				sheetCells2.Add(line2 + 2,6,itemName2);
				sheetCells2.Add(line2 + 2,7,addNum2);
				line2++;
				break;
			// Skill reinforcement uses the same layout and level rule as relic level-ups. The
			// skill name comes from the item table.
			case GmDefine.GameLogResItemOpType.Skill_Reinforced:
				
				if (line3 == 0)
				{
					sheetCells3.Add(1,1,"Time");
					sheetCells3.Add(1,2,"Nickname");
					sheetCells3.Add(1,3,"Type");
					sheetCells3.Add(1,4,"Resource List");
					sheetCells3.Add(1,5,"Item List");
					sheetCells3.Add(1,6,"Skill Name");
					sheetCells3.Add(1,7,"Result");
					sheetCells3.Add(1,8,"Old Level");
					sheetCells3.Add(1,9,"New Level");
				}
				int reuslt3 = int.Parse(detailInfoDic["reuslt"].ToString());
				int curItemId3 = int.Parse(detailInfoDic["curItemId"].ToString());
				int targetItemId3 = int.Parse(detailInfoDic["targetItemId"].ToString());
				string reusltStr3 = UiGm.Active.GetResultString(reuslt3);
				string skillName3 = GetItemName(curItemId3);
				int itemOldLevel3 = GetItemLevel(curItemId3);
				// When the result code is not 1, both level columns show the current item's LV.
				int itemNewLevel3 = reuslt3 == 1 ? GetItemLevel(targetItemId3) : itemOldLevel3;
				sheetCells3.Add(line3 + 2,1,strTime);
				sheetCells3.Add(line3 + 2,2,infoList[i].nickName);
				sheetCells3.Add(line3 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells3.Add(line3 + 2,4,resList);
				sheetCells3.Add(line3 + 2,5,itemList);
				sheetCells3.Add(line3 + 2,6,skillName3);
				sheetCells3.Add(line3 + 2,7,reusltStr3);
				sheetCells3.Add(line3 + 2,8,itemOldLevel3);
				sheetCells3.Add(line3 + 2,9,itemNewLevel3);
				line3++;
				break;
			// Temporary guild creation writes only the shared five columns. detailInfo is not read
			// in this case.
			case GmDefine.GameLogResItemOpType.Create_TempGuild:
				
				if (line4 == 0)
				{
					sheetCells4.Add(1,1,"Time");
					sheetCells4.Add(1,2,"Nickname");
					sheetCells4.Add(1,3,"Type");
					sheetCells4.Add(1,4,"Resource List");
					sheetCells4.Add(1,5,"Item List");
				}
				sheetCells4.Add(line4 + 2,1,strTime);
				sheetCells4.Add(line4 + 2,2,infoList[i].nickName);
				sheetCells4.Add(line4 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells4.Add(line4 + 2,4,resList);
				sheetCells4.Add(line4 + 2,5,itemList);
				line4++;
				break;
			// Recruitment paid with resources reads the lower-case "addNum" key. The army export's
			// recruitment case reads "AddNum".
			case GmDefine.GameLogResItemOpType.Conscribe_Army:
				
				if (line5 == 0)
				{
					sheetCells5.Add(1,1,"Time");
					sheetCells5.Add(1,2,"Nickname");
					sheetCells5.Add(1,3,"Type");
					sheetCells5.Add(1,4,"Resource List");
					sheetCells5.Add(1,5,"Item List");
					sheetCells5.Add(1,6,"Army Name");
					sheetCells5.Add(1,7,"Add Num");
				}
				int unitId5 = int.Parse(detailInfoDic["unitId"].ToString());
				int addNum5 = int.Parse(detailInfoDic["addNum"].ToString());
				string unitName = GetUnitName(unitId5);
				sheetCells5.Add(line5 + 2,1,strTime);
				sheetCells5.Add(line5 + 2,2,infoList[i].nickName);
				sheetCells5.Add(line5 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells5.Add(line5 + 2,4,resList);
				sheetCells5.Add(line5 + 2,5,itemList);
				sheetCells5.Add(line5 + 2,6,unitName);
				sheetCells5.Add(line5 + 2,7,addNum5);
				line5++;
				break;
			// Soul burst rows name one army, and the id for it is read from detailInfo's
			// "dbSaveId".
			case GmDefine.GameLogResItemOpType.Soul_Burst:
				
				if (line6 == 0)
				{
					sheetCells6.Add(1,1,"Time");
					sheetCells6.Add(1,2,"Nickname");
					sheetCells6.Add(1,3,"Type");
					sheetCells6.Add(1,4,"Resource List");
					sheetCells6.Add(1,5,"Item List");
					sheetCells6.Add(1,6,"Army Name");
				}
				string unitName6 = string.Empty;
				int unitId6 = int.Parse(detailInfoDic["dbSaveId"].ToString());
				// dbSaveId is looked up first as an actor prefab. If that fails, it is read as a
				// troop save, and the name comes from the save's unit attribute.
				Tab_ActorPrefab tab1 = TableManager.GetActorPrefabByID(unitId6);
				if (tab1 != null)
				{
					// On this path the name comes straight from the prefab's costume name, with no
					// display-name fallback.
					unitName6 = Global.GetString(tab1.CostumeName);
				}
				else
				{
					// On this path the name goes through GetUnitName, which itself prefers the
					// unit's prefab costume name.
					Tab_DBArmyTroopSave tab2 = TableManager.GetDBArmyTroopSaveByID(unitId6);
					unitName6 = GetUnitName(tab2.UnitAttributeId);
				}
				sheetCells6.Add(line6 + 2,1,strTime);
				sheetCells6.Add(line6 + 2,2,infoList[i].nickName);
				sheetCells6.Add(line6 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells6.Add(line6 + 2,4,resList);
				sheetCells6.Add(line6 + 2,5,itemList);
				sheetCells6.Add(line6 + 2,6,unitName6);
				line6++;
				break;
			// Army level-up paid with resources names the current unit and shows both unit levels.
			case GmDefine.GameLogResItemOpType.Army_LevelUp:
				
				if (line7 == 0)
				{
					sheetCells7.Add(1,1,"Time");
					sheetCells7.Add(1,2,"Nickname");
					sheetCells7.Add(1,3,"Type");
					sheetCells7.Add(1,4,"Resource List");
					sheetCells7.Add(1,5,"Item List");
					sheetCells7.Add(1,6,"Army Name");
					sheetCells7.Add(1,7,"Old Level");
					sheetCells7.Add(1,8,"New Level");
				}
				int curUnitId7 = int.Parse(detailInfoDic["curUnitId"].ToString());
				int targetUnitId7 = int.Parse(detailInfoDic["targetUnitId"].ToString());
				string curUnitName7 = GetUnitName(curUnitId7);
				int curUnitLevel7 = GetUnitLevel(curUnitId7);
				int targetUnitLevel7 = GetUnitLevel(targetUnitId7);
				sheetCells7.Add(line7 + 2,1,strTime);
				sheetCells7.Add(line7 + 2,2,infoList[i].nickName);
				sheetCells7.Add(line7 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells7.Add(line7 + 2,4,resList);
				sheetCells7.Add(line7 + 2,5,itemList);
				sheetCells7.Add(line7 + 2,6,curUnitName7);
				sheetCells7.Add(line7 + 2,7,curUnitLevel7);
				sheetCells7.Add(line7 + 2,8,targetUnitLevel7);
				line7++;
				break;
			// Building level-ups show the current building's name, with its level and the target's
			// level from the building table.
			case GmDefine.GameLogResItemOpType.Build_LevelUp:
				
				if (line8 == 0)
				{
					sheetCells8.Add(1,1,"Time");
					sheetCells8.Add(1,2,"Nickname");
					sheetCells8.Add(1,3,"Type");
					sheetCells8.Add(1,4,"Resource List");
					sheetCells8.Add(1,5,"Item List");
					sheetCells8.Add(1,6,"Build Name");
					sheetCells8.Add(1,7,"Old Level");
					sheetCells8.Add(1,8,"New Level");
				}
				int curBuildId8 = int.Parse(detailInfoDic["curBuildId"].ToString());
				int targetBuildId8 = int.Parse(detailInfoDic["targetBuildId"].ToString());
				string curBuildName8 = GetBuildName(curBuildId8);
				// -1 appears here for a building id missing from the table.
				int curBuildLevel8 = GetBuildLevel(curBuildId8);
				int targetBuildLevel8 = GetBuildLevel(targetBuildId8);
				sheetCells8.Add(line8 + 2,1,strTime);
				sheetCells8.Add(line8 + 2,2,infoList[i].nickName);
				sheetCells8.Add(line8 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells8.Add(line8 + 2,4,resList);
				sheetCells8.Add(line8 + 2,5,itemList);
				sheetCells8.Add(line8 + 2,6,curBuildName8);
				sheetCells8.Add(line8 + 2,7,curBuildLevel8);
				sheetCells8.Add(line8 + 2,8,targetBuildLevel8);
				line8++;
				break;
			// Rebuilds write the old and new buildings with their own names and levels in columns
			// 6 to 9.
			case GmDefine.GameLogResItemOpType.Build_Rebuild:
				
				if (line9 == 0)
				{
					sheetCells9.Add(1,1,"Time");
					sheetCells9.Add(1,2,"Nickname");
					sheetCells9.Add(1,3,"Type");
					sheetCells9.Add(1,4,"Resource List");
					sheetCells9.Add(1,5,"Item List");
					sheetCells9.Add(1,6,"Old Build");
					sheetCells9.Add(1,7,"Old Level");
					sheetCells9.Add(1,8,"New Build");
					sheetCells9.Add(1,9,"New Level");
				}
				int curBuildId9 = int.Parse(detailInfoDic["curBuildId"].ToString());
				int targetBuildId9 = int.Parse(detailInfoDic["targetBuildId"].ToString());
				string curBuildName9 = GetBuildName(curBuildId9);
				string targetBuildName9 = GetBuildName(targetBuildId9);
				int curBuildLevel9 = GetBuildLevel(curBuildId9);
				int targetBuildLevel9 = GetBuildLevel(targetBuildId9);
				sheetCells9.Add(line9 + 2,1,strTime);
				sheetCells9.Add(line9 + 2,2,infoList[i].nickName);
				sheetCells9.Add(line9 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells9.Add(line9 + 2,4,resList);
				sheetCells9.Add(line9 + 2,5,itemList);
				sheetCells9.Add(line9 + 2,6,curBuildName9);
				sheetCells9.Add(line9 + 2,7,curBuildLevel9);
				sheetCells9.Add(line9 + 2,8,targetBuildName9);
				sheetCells9.Add(line9 + 2,9,targetBuildLevel9);
				line9++;
				break;
			// Model purchases write an actor name under the "Army Name" header. modelId is looked
			// up as an actor prefab id, and an unknown id leaves the cell empty.
			case GmDefine.GameLogResItemOpType.Soul_BuyMode:
				
				if (line10 == 0)
				{
					sheetCells10.Add(1,1,"Time");
					sheetCells10.Add(1,2,"Nickname");
					sheetCells10.Add(1,3,"Type");
					sheetCells10.Add(1,4,"Resource List");
					sheetCells10.Add(1,5,"Item List");
					sheetCells10.Add(1,6,"Army Name");
				}
				int modelId10 = int.Parse(detailInfoDic["modelId"].ToString());
				string modelName10 = GetActorName(modelId10);
				sheetCells10.Add(line10 + 2,1,strTime);
				sheetCells10.Add(line10 + 2,2,infoList[i].nickName);
				sheetCells10.Add(line10 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells10.Add(line10 + 2,4,resList);
				sheetCells10.Add(line10 + 2,5,itemList);
				sheetCells10.Add(line10 + 2,6,modelName10);
				line10++;
				break;
			// raidName is written as text from detailInfo, with no table lookup.
			case GmDefine.GameLogResItemOpType.RaidByOther:
				
				if (line11 == 0)
				{
					sheetCells11.Add(1,1,"Time");
					sheetCells11.Add(1,2,"Nickname");
					sheetCells11.Add(1,3,"Type");
					sheetCells11.Add(1,4,"Resource List");
					sheetCells11.Add(1,5,"Item List");
					sheetCells11.Add(1,6,"Attacker");
				}
				string raidInfo11 = detailInfoDic["raidName"].ToString();
				sheetCells11.Add(line11 + 2,1,strTime);
				sheetCells11.Add(line11 + 2,2,infoList[i].nickName);
				sheetCells11.Add(line11 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells11.Add(line11 + 2,4,resList);
				sheetCells11.Add(line11 + 2,5,itemList);
				sheetCells11.Add(line11 + 2,6,raidInfo11);
				line11++;
				break;
			// Raid searches write only the shared five columns.
			case GmDefine.GameLogResItemOpType.RaidSearch:
				
				if (line12 == 0)
				{
					sheetCells12.Add(1,1,"Time");
					sheetCells12.Add(1,2,"Nickname");
					sheetCells12.Add(1,3,"Type");
					sheetCells12.Add(1,4,"Resource List");
					sheetCells12.Add(1,5,"Item List");
				}
				sheetCells12.Add(line12 + 2,1,strTime);
				sheetCells12.Add(line12 + 2,2,infoList[i].nickName);
				sheetCells12.Add(line12 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells12.Add(line12 + 2,4,resList);
				sheetCells12.Add(line12 + 2,5,itemList);
				line12++;
				break;
			// Gacha resets write only the shared five columns.
			case GmDefine.GameLogResItemOpType.ResetGacha:
				
				if (line13 == 0)
				{
					sheetCells13.Add(1,1,"Time");
					sheetCells13.Add(1,2,"Nickname");
					sheetCells13.Add(1,3,"Type");
					sheetCells13.Add(1,4,"Resource List");
					sheetCells13.Add(1,5,"Item List");
				}
				sheetCells13.Add(line13 + 2,1,strTime);
				sheetCells13.Add(line13 + 2,2,infoList[i].nickName);
				sheetCells13.Add(line13 + 2,3,UiGm.Active.resItemDic[infoList[i].opType]);
				sheetCells13.Add(line13 + 2,4,resList);
				sheetCells13.Add(line13 + 2,5,itemList);
				line13++;
				break;
			}        
		}        
		
		// The file name follows the same pattern as the other exports, with its own localized
		// prefix.
		string 	strFileName 	= Global.GetString(101531) + "-" + nickName + System.DateTime.Now.ToString("-yyyyMMdd_HHmmss") + ".xls";
		SaveFile(xls, strFileName);
	}
	
	/// <summary>
	/// Exports raid logs onto two sheets, one for raids the player started and one for raids
	/// against the player. Both sheets use the same nine-column layout.
	/// </summary>
	public 		void 	ExportToExcel(List<GmDefine.RaidLogInfo> infoList)
	{
		XlsDocument		xls 		= new XlsDocument();
		
		Worksheet tabSheet1 = xls.Workbook.Worksheets.Add(Global.GetString(102401));
		Cells sheetCells1   = tabSheet1.Cells;
		int line1 = 0;
		
		Worksheet tabSheet2 = xls.Workbook.Worksheets.Add(Global.GetString(102402));
		Cells sheetCells2   = tabSheet2.Cells;
		int line2 = 0;
		
		string nickName = string.Empty;
		
		for (int i = 0; i < infoList.Count; i++)
		{
			if (i == 0)
			{
				nickName = infoList[i].nickName;
			}
			// Unlike the other per-op exports, no time is formatted before the switch. A record
			// whose op type is neither case is skipped without any date work.
			Dictionary<string, object> detailInfoDic = JsonExtensions.dictionaryFromJson(infoList[i].detailInfo);
			
			switch ((GmDefine.GameLogRaidInfo)infoList[i].opType)
			{
			case GmDefine.GameLogRaidInfo.Attack:
				
				if (line1 == 0)
				{
					sheetCells1.Add(1,1,"Time");
					sheetCells1.Add(1,2,"Nickname");
					sheetCells1.Add(1,3,"Type");
					sheetCells1.Add(1,4,"Opponent");
					sheetCells1.Add(1,5,"Begin Time");
					sheetCells1.Add(1,6,"End Time");
					sheetCells1.Add(1,7,"Resource Info");
					sheetCells1.Add(1,8,"Army Info");
					sheetCells1.Add(1,9,"Other Info");
				}
				// The opponent name is copied as text.
				string attackName1 = detailInfoDic["attackName"].ToString();
				// Begin and end times are parsed as 32-bit ints, so values outside int range
				// throw.
				int beginTime1 = int.Parse(detailInfoDic["beginTime"].ToString());
				int endTime1 = int.Parse(detailInfoDic["endTime"].ToString());
				// Attack rows read the add* keys for the four resource amounts. The defend case
				// reads sub* keys instead.
				int addGold1 = int.Parse(detailInfoDic["addGold"].ToString());
				int addWood1 = int.Parse(detailInfoDic["addWood"].ToString());
				int addMetal1 = int.Parse(detailInfoDic["addMetal"].ToString());
				int addSoul1 = int.Parse(detailInfoDic["addSoul"].ToString());
				// Three armies with two unit slots each. Every slot has an id and two counts, and
				// all 18 keys are parsed even for empty slots, so each must be present and
				// numeric.
				int army1unit1Id = int.Parse(detailInfoDic["army1unit1Id"].ToString());
				int army1unit1BeginNum = int.Parse(detailInfoDic["army1unit1BeginNum"].ToString());
				int army1unit1DieNum = int.Parse(detailInfoDic["army1unit1DieNum"].ToString());
				int army1unit2Id = int.Parse(detailInfoDic["army1unit2Id"].ToString());
				int army1unit2BeginNum = int.Parse(detailInfoDic["army1unit2BeginNum"].ToString());
				int army1unit2DieNum = int.Parse(detailInfoDic["army1unit2DieNum"].ToString());
				int army2unit1Id = int.Parse(detailInfoDic["army2unit1Id"].ToString());
				int army2unit1BeginNum = int.Parse(detailInfoDic["army2unit1BeginNum"].ToString());
				int army2unit1DieNum = int.Parse(detailInfoDic["army2unit1DieNum"].ToString());
				int army2unit2Id = int.Parse(detailInfoDic["army2unit2Id"].ToString());
				int army2unit2BeginNum = int.Parse(detailInfoDic["army2unit2BeginNum"].ToString());
				int army2unit2DieNum = int.Parse(detailInfoDic["army2unit2DieNum"].ToString());
				int army3unit1Id = int.Parse(detailInfoDic["army3unit1Id"].ToString());
				int army3unit1BeginNum = int.Parse(detailInfoDic["army3unit1BeginNum"].ToString());
				int army3unit1DieNum = int.Parse(detailInfoDic["army3unit1DieNum"].ToString());
				int army3unit2Id = int.Parse(detailInfoDic["army3unit2Id"].ToString());
				int army3unit2BeginNum = int.Parse(detailInfoDic["army3unit2BeginNum"].ToString());
				int army3unit2DieNum = int.Parse(detailInfoDic["army3unit2DieNum"].ToString());
				// bool.Parse accepts "True" or "False" in any letter case, with surrounding white
				// space. The numbers 0 and 1 are rejected and end the export.
				bool isLootCity = bool.Parse(detailInfoDic["isLootCity"].ToString());
				bool isLootWood = bool.Parse(detailInfoDic["isLootWood"].ToString());
				bool isLootMetal = bool.Parse(detailInfoDic["isLootMetal"].ToString());
				bool isLootGold = bool.Parse(detailInfoDic["isLootGold"].ToString());
				bool isEndNomral = bool.Parse(detailInfoDic["isEndNomral"].ToString());
				bool isRevenge = bool.Parse(detailInfoDic["isRevenge"].ToString());
				bool isDummy = bool.Parse(detailInfoDic["isDummy"].ToString());
				// Raid rows format their time inside the case, together with the begin and end
				// times. Those are also Unix seconds shown in local time.
				System.DateTime dt1 = new System.DateTime(1970,1,1,0,0,0).AddSeconds(infoList[i].time).ToLocalTime();
				// The row time comes from the record, while the begin and end times come from
				// detailInfo. All three use the same conversion and format.
				string strTime = dt1.ToString("yyyy/MM/dd HH:mm:ss");
				System.DateTime dt2 = new System.DateTime(1970,1,1,0,0,0).AddSeconds(beginTime1).ToLocalTime();
				string strBegin = dt2.ToString("yyyy/MM/dd HH:mm:ss");
				System.DateTime dt3 = new System.DateTime(1970,1,1,0,0,0).AddSeconds(endTime1).ToLocalTime();
				string strEnd = dt3.ToString("yyyy/MM/dd HH:mm:ss");
				// Resources are listed in the fixed id order 1, 3, 4, 10, and each one is shown
				// even when its amount is zero.
				string resInfo = GetResourceName(1) + ":" + addGold1 + ", " + GetResourceName(3) + ":" + addWood1 + ", " + GetResourceName(4) + ":" + addMetal1 + ", " + GetResourceName(10) + ":" + addSoul1;
				string armyCampInfo = string.Empty;
				string strDie = Global.GetString(102132);
				string strHurt = Global.GetString(102133);
				// A unit slot with id 0 or below is skipped. The numbered army heading is written
				// only together with that army's first unit, so if only unit 2 is present it
				// appears without a heading.
				if (army1unit1Id > 0)
				{
					// The heading is the localized army label followed by the army number and a
					// newline. The unit's own line follows it, so the cell ends up with several
					// lines.
					armyCampInfo += Global.GetString(102131) + "1\n" + GetUnitName(army1unit1Id) + ": " + strDie + "(" + army1unit1BeginNum + "), " + strHurt + "(" + army1unit1DieNum + ")\n";
				}
				// The second unit of an army never repeats the heading. It follows directly after
				// the line above it in the cell.
				if (army1unit2Id > 0)
				{
					armyCampInfo += GetUnitName(army1unit2Id) + ": " + strDie + "(" + army1unit2BeginNum + "), " + strHurt + "(" + army1unit2DieNum + ")\n";
				}
				if (army2unit1Id > 0)
				{
					armyCampInfo += Global.GetString(102131) + "2\n" + GetUnitName(army2unit1Id) + ": " + strDie + "(" + army2unit1BeginNum + "), " + strHurt + "(" + army2unit1DieNum + ")\n";
				}
				if (army2unit2Id > 0)
				{
					armyCampInfo += GetUnitName(army2unit2Id) + ": " + strDie + "(" + army2unit2BeginNum + "), " + strHurt + "(" + army2unit2DieNum + ")\n";
				}
				if (army3unit1Id > 0)
				{
					armyCampInfo += Global.GetString(102131) + "3\n" + GetUnitName(army3unit1Id) + ": " + strDie + "(" + army3unit1BeginNum + "), " + strHurt + "(" + army3unit1DieNum + ")\n";
				}
				if (army3unit2Id > 0)
				{
					armyCampInfo += GetUnitName(army3unit2Id) + ": " + strDie + "(" + army3unit2BeginNum + "), " + strHurt + "(" + army3unit2DieNum + ")\n";
				}
				// The booleans are written as the strings "True" and "False" produced by
				// bool.ToString.
				string otherInfo = Global.GetString(102134) + ":" + isLootCity + ", " + Global.GetString(102135) + ":" + isLootWood + ", " + Global.GetString(102136) + ":" + isLootMetal + ", " + Global.GetString(102137) + ":" + isLootGold + ", " + Global.GetString(102138) + ":" + isEndNomral + ", " + Global.GetString(102139) + ":" + isRevenge + ", " + Global.GetString(102140) + ":" + isDummy;
				// All nine cells are written only after every key has been parsed, so a row is
				// either written in full or not at all.
				sheetCells1.Add(line1 + 2,1,strTime);
				sheetCells1.Add(line1 + 2,2,infoList[i].nickName);
				sheetCells1.Add(line1 + 2,3,UiGm.Active.raidInfoDic[infoList[i].opType]);
				sheetCells1.Add(line1 + 2,4,attackName1);
				sheetCells1.Add(line1 + 2,5,strBegin);
				sheetCells1.Add(line1 + 2,6,strEnd);
				sheetCells1.Add(line1 + 2,7,resInfo);
				sheetCells1.Add(line1 + 2,8,armyCampInfo);
				sheetCells1.Add(line1 + 2,9,otherInfo);
				line1++;
				break;
			// Defend rows reuse the Attack layout. The third header reads "Action" here and "Type"
			// on the Attack sheet, though both cells come from raidInfoDic.
			case GmDefine.GameLogRaidInfo.Defend:
				
				if (line2 == 0)
				{
					sheetCells2.Add(1,1,"Time");
					sheetCells2.Add(1,2,"Nickname");
					sheetCells2.Add(1,3,"Action");
					sheetCells2.Add(1,4,"Opponent");
					sheetCells2.Add(1,5,"Begin Time");
					sheetCells2.Add(1,6,"End Time");
					sheetCells2.Add(1,7,"Resource Info");
					sheetCells2.Add(1,8,"Army Info");
					sheetCells2.Add(1,9,"Other Info");
				}
				// The opponent name uses the same "attackName" key as on the Attack sheet.
				string attackName2 = detailInfoDic["attackName"].ToString();
				int beginTime2 = int.Parse(detailInfoDic["beginTime"].ToString());
				int endTime2 = int.Parse(detailInfoDic["endTime"].ToString());
				// On defence the sub* amounts are read but go into the same resource text layout
				// as the attack gains.
				int addGold2 = int.Parse(detailInfoDic["subGold"].ToString());
				int addWood2 = int.Parse(detailInfoDic["subWood"].ToString());
				int addMetal2 = int.Parse(detailInfoDic["subMetal"].ToString());
				int addSoul2 = int.Parse(detailInfoDic["subSoul"].ToString());
				int army1unit1Id2 = int.Parse(detailInfoDic["army1unit1Id"].ToString());
				int army1unit1BeginNum2 = int.Parse(detailInfoDic["army1unit1BeginNum"].ToString());
				int army1unit1DieNum2 = int.Parse(detailInfoDic["army1unit1DieNum"].ToString());
				int army1unit2Id2 = int.Parse(detailInfoDic["army1unit2Id"].ToString());
				int army1unit2BeginNum2 = int.Parse(detailInfoDic["army1unit2BeginNum"].ToString());
				int army1unit2DieNum2 = int.Parse(detailInfoDic["army1unit2DieNum"].ToString());
				int army2unit1Id2 = int.Parse(detailInfoDic["army2unit1Id"].ToString());
				int army2unit1BeginNum2 = int.Parse(detailInfoDic["army2unit1BeginNum"].ToString());
				int army2unit1DieNum2 = int.Parse(detailInfoDic["army2unit1DieNum"].ToString());
				int army2unit2Id2 = int.Parse(detailInfoDic["army2unit2Id"].ToString());
				int army2unit2BeginNum2 = int.Parse(detailInfoDic["army2unit2BeginNum"].ToString());
				int army2unit2DieNum2 = int.Parse(detailInfoDic["army2unit2DieNum"].ToString());
				int army3unit1Id2 = int.Parse(detailInfoDic["army3unit1Id"].ToString());
				int army3unit1BeginNum2 = int.Parse(detailInfoDic["army3unit1BeginNum"].ToString());
				int army3unit1DieNum2 = int.Parse(detailInfoDic["army3unit1DieNum"].ToString());
				int army3unit2Id2 = int.Parse(detailInfoDic["army3unit2Id"].ToString());
				int army3unit2BeginNum2 = int.Parse(detailInfoDic["army3unit2BeginNum"].ToString());
				int army3unit2DieNum2 = int.Parse(detailInfoDic["army3unit2DieNum"].ToString());
				// The same seven flags are read as in the Attack case, under the same keys and
				// with the same parsing rules.
				bool isLootCity2 = bool.Parse(detailInfoDic["isLootCity"].ToString());
				bool isLootWood2 = bool.Parse(detailInfoDic["isLootWood"].ToString());
				bool isLootMetal2 = bool.Parse(detailInfoDic["isLootMetal"].ToString());
				bool isLootGold2 = bool.Parse(detailInfoDic["isLootGold"].ToString());
				bool isEndNomral2 = bool.Parse(detailInfoDic["isEndNomral"].ToString());
				bool isRevenge2 = bool.Parse(detailInfoDic["isRevenge"].ToString());
				bool isDummy2 = bool.Parse(detailInfoDic["isDummy"].ToString());
				System.DateTime dt2_1 = new System.DateTime(1970,1,1,0,0,0).AddSeconds(infoList[i].time).ToLocalTime();
				string strTime2 = dt2_1.ToString("yyyy/MM/dd HH:mm:ss");
				System.DateTime dt2_2 = new System.DateTime(1970,1,1,0,0,0).AddSeconds(beginTime2).ToLocalTime();
				string strBegin2 = dt2_2.ToString("yyyy/MM/dd HH:mm:ss");
				System.DateTime dt2_3 = new System.DateTime(1970,1,1,0,0,0).AddSeconds(endTime2).ToLocalTime();
				string strEnd2 = dt2_3.ToString("yyyy/MM/dd HH:mm:ss");
				string resInfo2 = GetResourceName(1) + ":" + addGold2 + ", " + GetResourceName(3) + ":" + addWood2 + ", " + GetResourceName(4) + ":" + addMetal2 + ", " + GetResourceName(10) + ":" + addSoul2;
				string armyCampInfo2 = string.Empty;
				string strDie2 = Global.GetString(102132);
				string strHurt2 = Global.GetString(102133);
				// The army block follows the same rules as the Attack case: a slot with id 0 or
				// below is skipped, and each army heading comes with its first unit.
				if (army1unit1Id2 > 0)
				{
					armyCampInfo2 += Global.GetString(102131) + "1\n" + GetUnitName(army1unit1Id2) + ": " + strDie2 + "(" + army1unit1BeginNum2 + "), " + strHurt2 + "(" + army1unit1DieNum2 + ")\n";
				}
				if (army1unit2Id2 > 0)
				{
					armyCampInfo2 += GetUnitName(army1unit2Id2) + ": " + strDie2 + "(" + army1unit2BeginNum2 + "), " + strHurt2 + "(" + army1unit2DieNum2 + ")\n";
				}
				if (army2unit1Id2 > 0)
				{
					armyCampInfo2 += Global.GetString(102131) + "2\n" + GetUnitName(army2unit1Id2) + ": " + strDie2 + "(" + army2unit1BeginNum2 + "), " + strHurt2 + "(" + army2unit1DieNum2 + ")\n";
				}
				if (army2unit2Id2 > 0)
				{
					armyCampInfo2 += GetUnitName(army2unit2Id2) + ": " + strDie2 + "(" + army2unit2BeginNum2 + "), " + strHurt2 + "(" + army2unit2DieNum2 + ")\n";
				}
				if (army3unit1Id2 > 0)
				{
					armyCampInfo2 += Global.GetString(102131) + "3\n" + GetUnitName(army3unit1Id2) + ": " + strDie2 + "(" + army3unit1BeginNum2 + "), " + strHurt2 + "(" + army3unit1DieNum2 + ")\n";
				}
				if (army3unit2Id2 > 0)
				{
					armyCampInfo2 += GetUnitName(army3unit2Id2) + ": " + strDie2 + "(" + army3unit2BeginNum2 + "), " + strHurt2 + "(" + army3unit2DieNum2 + ")\n";
				}
				string otherInfo2 = Global.GetString(102134) + ":" + isLootCity2 + ", " + Global.GetString(102135) + ":" + isLootWood2 + ", " + Global.GetString(102136) + ":" + isLootMetal2 + ", " + Global.GetString(102137) + ":" + isLootGold2 + ", " + Global.GetString(102138) + ":" + isEndNomral2 + ", " + Global.GetString(102139) + ":" + isRevenge2 + ", " + Global.GetString(102140) + ":" + isDummy2;
				// Written to the Defend sheet's own counter, so attack and defend rows are
				// numbered separately.
				sheetCells2.Add(line2 + 2,1,strTime2);
				sheetCells2.Add(line2 + 2,2,infoList[i].nickName);
				sheetCells2.Add(line2 + 2,3,UiGm.Active.raidInfoDic[infoList[i].opType]);
				sheetCells2.Add(line2 + 2,4,attackName2);
				sheetCells2.Add(line2 + 2,5,strBegin2);
				sheetCells2.Add(line2 + 2,6,strEnd2);
				sheetCells2.Add(line2 + 2,7,resInfo2);
				sheetCells2.Add(line2 + 2,8,armyCampInfo2);
				sheetCells2.Add(line2 + 2,9,otherInfo2);
				line2++;
				break;
			}
		}
		
		// The file name follows the same pattern as the other exports, with the raid prefix.
		string 	strFileName 	= Global.GetString(101535) + "-" + nickName + System.DateTime.Now.ToString("-yyyyMMdd_HHmmss") + ".xls";
		SaveFile(xls, strFileName);
	}
	
	/// <summary>
	/// Exports HC purchase records onto one sheet. There is no op-type switch, so every record
	/// becomes a row.
	/// </summary>
	public 		void 	ExportToExcel(List<GmDefine.HCChargeLog> infoList)
	{
		XlsDocument		xls 		= new XlsDocument();
		
		// The same localized string names both the sheet and the file prefix.
		Worksheet tabSheet = xls.Workbook.Worksheets.Add(Global.GetString(101532));
		Cells sheetCells1   = tabSheet.Cells;
		
		string nickName = string.Empty;
		
		for (int i = 0; i < infoList.Count; i++)
		{
			// This export has a single sheet, so the header is written with the first record. Rows
			// use i + 2 directly, with no separate counter.
			if (i == 0)
			{
				nickName = infoList[i].nickName;
				sheetCells1.Add(1,1,"Time");
				sheetCells1.Add(1,2,"Nickname");
				sheetCells1.Add(1,3,"Store");
				sheetCells1.Add(1,4,"Shop Item");
				sheetCells1.Add(1,5,"HC Num");
				sheetCells1.Add(1,6,"Money");
			}
			
			System.DateTime dt = new System.DateTime(1970,1,1,0,0,0).AddSeconds(infoList[i].time).ToLocalTime();
			string strTime = dt.ToString("yyyy/MM/dd HH:mm:ss");
			int shopId = infoList[i].shopId;
			// An unknown shop id leaves the Shop Item cell empty. The money lookup that follows
			// uses the raw id and not this name.
			string shopName = GetShopName(shopId);
			// The money table is keyed by the shop id as a string. An id that is not in the table
			// throws and stops the export.
			int moneyNum = UiGm.Active.shopIdMoneyDic[infoList[i].shopId.ToString()];
			
			// With one sheet and no skipping, rows follow the list index directly: record i goes
			// to row i + 2, so record 0 lands just under the header.
			sheetCells1.Add(i + 2,1,strTime);
			sheetCells1.Add(i + 2,2,infoList[i].nickName);
			sheetCells1.Add(i + 2,3,infoList[i].storeName);
			sheetCells1.Add(i + 2,4,shopName);
			sheetCells1.Add(i + 2,5,infoList[i].hcNum);
			sheetCells1.Add(i + 2,6,moneyNum);
		}
		
		string 	strFileName 	= Global.GetString(101532) + "-" + nickName + System.DateTime.Now.ToString("-yyyyMMdd_HHmmss") + ".xls";
		SaveFile(xls, strFileName);
	}
	
	/// <summary>
	/// Exports in-app purchase records onto one sheet, with one row per record, and adds the store,
	/// product, order number and price.
	/// </summary>
	public 		void 	ExportToExcel(List<GmDefine.IAPInfo> infoList)
	{
		XlsDocument		xls 		= new XlsDocument();
		
		// The same localized string names both the sheet and the file prefix.
		Worksheet tabSheet = xls.Workbook.Worksheets.Add(Global.GetString(102201));
		Cells sheetCells1   = tabSheet.Cells;
		
		string nickName = string.Empty;
		
		for (int i = 0; i < infoList.Count; i++)
		{
			if (i == 0)
			{
				// The header is written while the first record is handled. An empty list therefore
				// gives a blank sheet and a file name with no nickname.
				nickName = infoList[i].nickName;
				sheetCells1.Add(1,1,"Time");
				sheetCells1.Add(1,2,"Nickname");
				sheetCells1.Add(1,3,"Store");
				sheetCells1.Add(1,4,"Product Id");
				sheetCells1.Add(1,5,"Invoice Number");
				sheetCells1.Add(1,6,"HC Num");
				sheetCells1.Add(1,7,"Money");
			}
			
			// The time is written as given, with no Unix-seconds conversion, unlike the other
			// exports.
			sheetCells1.Add(i + 2,1,infoList[i].time);
			sheetCells1.Add(i + 2,2,infoList[i].nickName);
			// The store label comes from UiGm.Active.storeDic, keyed by the record's raw type
			// value.
			sheetCells1.Add(i + 2,3,UiGm.Active.storeDic[infoList[i].type]);
			sheetCells1.Add(i + 2,4,infoList[i].productId);
			// orderNumber is written under the "Invoice Number" header.
			sheetCells1.Add(i + 2,5,infoList[i].orderNumber);
			sheetCells1.Add(i + 2,6,infoList[i].hcNum);
			// The price depends on both the product id and the store type, because the same
			// product can be priced per store.
			sheetCells1.Add(i + 2,7,UiGm.Active.GetMoneyByStore(infoList[i].productId, (GmDefine.StoreType)infoList[i].type));
		}
		
		// The sheet title and the file prefix are the same localized string.
		string 	strFileName 	= Global.GetString(102201) + "-" + nickName + System.DateTime.Now.ToString("-yyyyMMdd_HHmmss") + ".xls";
		SaveFile(xls, strFileName);
	}
	
	/// <summary>
	/// Shared by every export as the last step. It resolves the folder, names the workbook, writes
	/// it, and then shows the alert, in that order.
	/// </summary>
	private void SaveFile(XlsDocument xls, string fileName)
	{
		// Files go to an "Excels" folder in the parent of Application.dataPath, and the folder is
		// created on first use.
		string 	strPath 	= System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.dataPath) , "Excels");
		// Directory.CreateDirectory also succeeds when the folder exists. The check only skips
		// that call on later exports.
		if (!System.IO.Directory.Exists(strPath))
		{
			System.IO.Directory.CreateDirectory(strPath);
		}
		
		// The name must be set on the document before Save, which writes the file under this name
		// inside strPath.
		xls.FileName 		= fileName;
		// With the second argument set to true, a file with the same name is overwritten. The
		// names carry a timestamp down to the second, so a clash needs two exports within the same
		// second.
		xls.Save(strPath, true);
		
		// The success alert is shown only after Save returns. If Save throws, the alert is not
		// shown.
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101028), Color.green);
	}
	
	/// <summary>
	/// Returns an empty string for an unknown unit. The costume name of the unit's prefab is
	/// preferred, and the display name is used only when there is no prefab.
	/// </summary>
	private string GetUnitName(int unitId)
	{
		// Starts empty and stays empty when the unit id is not in the unit table.
		string name = string.Empty;
		Tab_UnitAttribute tab = TableManager.GetUnitAttributeByID(unitId);
		if (tab != null)
		{
			// The unit's Prefab field is used as an actor prefab id, which links the two tables.
			Tab_ActorPrefab tabPre = TableManager.GetActorPrefabByID(tab.Prefab);
			if (tabPre != null)
			{
				name = Global.GetString(tabPre.CostumeName);
			}
			else
			{
				// Used only when the unit exists but its prefab id has no actor prefab entry.
				name = Global.GetString(tab.DisplayName);
			}
		}
		return name;
	}
	
	/// <summary>
	/// Returns an empty string when the model id has no prefab.
	/// </summary>
	private string GetActorName(int modelId)
	{
		// Used for ids that are actor prefab ids themselves, not unit ids. An id not in the table
		// gives an empty string.
		string name = string.Empty;
		Tab_ActorPrefab tabPre = TableManager.GetActorPrefabByID(modelId);
		if (tabPre != null)
		{
			name = Global.GetString(tabPre.CostumeName);
		}
		return name;
	}
	
	/// <summary>
	/// Returns -1 when the unit is not in the table, and that -1 is written to the sheet as the
	/// level.
	/// </summary>
	private int GetUnitLevel(int unitId)
	{
		// The start value -1 is returned whenever the lookup finds no unit, so a row shows -1 and
		// is not dropped.
		int level = -1;
		Tab_UnitAttribute tab = TableManager.GetUnitAttributeByID(unitId);
		if (tab != null)
		{
			// This is the level stored on the unit row. Units of different levels have separate
			// ids, which is why the before and after levels use two ids.
			level = tab.Level;
		}
		return level;
	}
	
	/// <summary>
	/// Returns an empty string for an unknown shop id, so the cell is left blank.
	/// </summary>
	private string GetShopName(int shopId)
	{
		// Starts empty and is replaced only when the shop exists.
		string name = string.Empty;
		Tab_Shop tab = TableManager.GetShopByID(shopId);
		if (tab != null)
		{
			name = Global.GetString(tab.Name);
		}
		return name;
	}
	
	/// <summary>
	/// Returns an empty string for an unknown resource id, so an entry reads ":amount".
	/// </summary>
	private string GetResourceName(int resId)
	{
		// Also used with the fixed ids 1, 3, 4 and 10 in the raid export. An unknown one leaves
		// only ":" and the amount.
		string name = string.Empty;
		Tab_ResourcesSetting tab = TableManager.GetResourcesSettingByID(resId);
		if (tab != null)
		{
			name = Global.GetString(tab.Name);
		}
		return name;
	}
	
	/// <summary>
	/// Returns the localized building name, or an empty string when the building id is not in the
	/// table.
	/// </summary>
	private string GetBuildName(int buildId)
	{
		string name = string.Empty;
		Tab_BuildingBase tab = TableManager.GetBuildingBaseByID(buildId);
		if (tab != null)
		{
			name = Global.GetString(tab.Name);
		}
		return name;
	}
	
	/// <summary>
	/// Returns -1 for an unknown building.
	/// </summary>
	private int GetBuildLevel(int buildId)
	{
		// The building row's level, or -1 when the id is unknown. Level-ups and rebuilds look up
		// the current and target ids separately.
		int level = -1;
		Tab_BuildingBase tab = TableManager.GetBuildingBaseByID(buildId);
		if (tab != null)
		{
			level = tab.Level;
		}
		return level;
	}
	
	/// <summary>
	/// Returns the localized item name with bracketed markup removed, or an empty string for an
	/// unknown item id. Skill and relic names also come from here.
	/// </summary>
	private string GetItemName(int itemId)
	{
		string name = string.Empty;
		// The item name is localized first, and the markup is stripped from the localized text.
		Tab_Item tab = TableManager.GetItemByID(itemId);
		if (tab != null)
		{
			// Removes square-bracketed runs of word characters followed by hyphens, such as "[-]"
			// or "[abc]", so only the plain name lands in the cell. Brackets holding other
			// characters are left as they are.
			name = Regex.Replace(Global.GetString(tab.Name), @"\[\w*\-*\]", string.Empty);
		}
		// A name such as "[ab12]Blade[-]" comes back as "Blade", while "[a-b]" stays as it is,
		// because the hyphens must come after all the word characters.
		return name;
	}
	
	/// <summary>
	/// Returns the raw LV of the item, or -1 when the item is unknown.
	/// </summary>
	private int GetItemLevel(int itemId)
	{
		// Used by the resource-item export for relic and skill levels, which show the plain LV and
		// not the rank-folded value.
		int level = -1;
		Tab_Item tab = TableManager.GetItemByID(itemId);
		if (tab != null)
		{
			level = tab.LV;
		}
		return level;
	}
	
	/// <summary>
	/// Used by the HC export for skill level-up and skill extraction rows. It returns rank and LV
	/// folded into one number, or -1 for an unknown item.
	/// </summary>
	private int GetItemLevelRank(int itemId)
	{
		// -1 is returned unchanged when the item is missing, so it cannot be mistaken for a folded
		// level, which is at least LV whenever Rank is 1 or more.
		int level = -1;
		Tab_Item tab = TableManager.GetItemByID(itemId);
		if (tab != null)
		{
			// Folds rank and level into one number, ten levels per rank. Rank 3 with LV 4 gives
			// (3-1)*10+4 = 24, and rank 1 with LV 7 gives 7. A missing item gives -1.
			level = (tab.Rank - 1 ) * 10 + tab.LV;
		}
		return level;
	}
}
