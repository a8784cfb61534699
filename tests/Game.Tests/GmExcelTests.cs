/*
 * Tests the GM console's export of query results to .xls workbooks, which are read back with NPOI.
 * Each test drives the screen with button presses, answers the recorded requests with queued
 * server replies, presses an export button, then opens the one new file in the Excels folder. The
 * constructor snapshots that folder so NewFiles can tell which files the test wrote, and Dispose
 * deletes only those. Row flattens a sheet row to strings, so numeric and text cells compare
 * alike.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// GM logs to Excel
public class GmExcelTests : GmScreenTest
{
	// Where the exports go: an Excels folder beside the data folder.
	private readonly string folder = Path.Combine(Path.GetDirectoryName(Application.dataPath), "Excels");
	/// <summary>
	/// Files present before the test; an empty set when the folder does not yet exist, so every
	/// later file counts as new.
	/// </summary>
	private readonly HashSet<string> before;

	public GmExcelTests()
	{
		before = Directory.Exists(folder) ? new HashSet<string>(Directory.GetFiles(folder)) : new HashSet<string>();
	}

	public override void Dispose()
	{
		foreach (string file in NewFiles())
		{
			File.Delete(file);
		}
		base.Dispose();
	}

	private List<string> NewFiles()
	{
		return Directory.Exists(folder) ? Directory.GetFiles(folder).Where(f => !before.Contains(f)).ToList() : new List<string>();
	}

	/// <summary>The one workbook the export wrote, read back; its file name starts with the prefix.</summary>
	private HSSFWorkbook Exported(string prefix)
	{
		// Fails on zero or several new files; files that were there before the test are left out
		// by the snapshot.
		string file = Assert.Single(NewFiles());
		Assert.StartsWith(prefix + "-", Path.GetFileName(file));
		Assert.EndsWith(".xls", file);
		// The workbook is built from the stream inside the using block, so the file is closed
		// again and Dispose can delete it.
		using (FileStream stream = File.OpenRead(file))
		{
			return new HSSFWorkbook(stream);
		}
	}

	private static string[] Row(ISheet sheet, int index)
	{
		// Numeric cells go through double.ToString, so 300.0 becomes "300" and expected rows can
		// be plain strings; every other cell is read through StringCellValue.
		return sheet.GetRow(index).Cells.Select(c => c.CellType == CellType.Numeric ? c.NumericCellValue.ToString() : c.StringCellValue).ToArray();
	}

	[Fact]
	public void OrderInquiryExportWritesTheOrdersWithStoreAndPrice()
	{
		StandInConnection c = LogIn();
		GmStage.Press(gm, "ShowOrderInquiry");
		gm.OrderInquiryName.text = "alice";
		GmStage.Press(gm, "OrderInquiryByName");
		Assert.True(RunUntil(() => GmStage.Last(c, "Cs_GM_Order_Inquiry") != null));
		ISFSObject asked = GmStage.Last(c, "Cs_GM_Order_Inquiry").Parameters;
		Assert.Equal("alice", asked.GetUtfString("playerName"));
		// No store was chosen on the screen, yet the request is expected to carry GooglePlay as
		// the store type.
		Assert.Equal((int)GmDefine.OrderInquiryType.SearchByName, asked.GetInt("inquiryType"));
		Assert.Equal((int)GmDefine.StoreType.GooglePlay, asked.GetInt("type"));

		SFSArray orders = new SFSArray();
		orders.AddSFSObject(Reply("uuid", "u1", "nickName", "alice", "orderNumber", "GPA.1234", "productId", "yesmylord13",
			"hcNum", 300, "type", (int)GmDefine.StoreType.GooglePlay, "time", "2014-02-25 13:30:00"));
		// The reply holds one order; RunUntil then waits for the screen to show its result panel.
		c.QueueExtensionResponse("Sc_GM_Player_Order_Inquiry", Reply("inquiryType", 0, "result", orders));
		Assert.True(RunUntil(() => gm.OrderInquiryResult.activeSelf));

		GmStage.Press(gm, "OnExportOrderInfoToExcel");

		// The file name is expected to be the order-inquiry title, a dash and the searched name;
		// Exported adds a further dash to the prefix and checks the .xls ending.
		HSSFWorkbook book = Exported(Global.GetString(102201) + "-alice");
		Assert.Equal(1, book.NumberOfSheets);
		ISheet sheet = book.GetSheetAt(0);
		Assert.Equal(Global.GetString(102201), sheet.SheetName);
		Assert.Equal(new[] { "Time", "Nickname", "Store", "Product Id", "Invoice Number", "HC Num", "Money" }, Row(sheet, 0));
		// The reply has no money field, so the 5500 must come from the export itself, while hcNum
		// 300 goes to HC Num unchanged.
		Assert.Equal(new[] { "2014-02-25 13:30:00", "alice", "GooglePlay", "yesmylord13", "GPA.1234", "300", "5500" }, Row(sheet, 1));
		// A finished export also raises an alert with language row 101028.
		Assert.Contains(Global.GetString(101028), StartupStage.Alerts());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ConsumeExportPutsEachRecordOnTheSheetOfItsType()
	{
		StandInConnection c = LogIn();
		GmStage.Press(gm, "ShowPlayerStats");
		gm.PlayerStatsName.text = "bob";
		// The log type is chosen by passing its numeric value as the button parameter.
		GmStage.Press(gm, "OnChoosePSLogType", ((int)GmDefine.GameLogType.HC_CONSUME).ToString());
		GmStage.Press(gm, "OnGetPlayerStats");
		Assert.True(RunUntil(() => GmStage.Last(c, "Cs_GM_Player_Stats") != null));

		SFSArray rows = new SFSArray();
		rows.AddSFSObject(Reply("uuid", "u1", "nickName", "bob", "hcCost", 50, "opType", (int)GmDefine.GameLogHcCostOpType.ExCommond,
			"detailInfo", "{\"commondNum\":5}", "time", 1400000000123L));
		rows.AddSFSObject(Reply("uuid", "u1", "nickName", "bob", "hcCost", 80, "opType", (int)GmDefine.GameLogHcCostOpType.GachaExtractCost,
			"detailInfo", "{}", "time", 1400000600000L));
		// Troop 28 raised from its level 1 unit to its level 2 unit (Unit_Attribute 2801, 2802), named by their prefab
		// row (ActorPrefab 8801), in its name colour on the screen.
		rows.AddSFSObject(Reply("uuid", "u1", "nickName", "bob", "hcCost", 30, "opType", (int)GmDefine.GameLogHcCostOpType.ArmyLevelUp,
			"detailInfo", "{\"curUnitId\":2801,\"targetUnitId\":2802}", "time", 1400001200000L));
		c.QueueExtensionResponse("Sc_GM_Player_Stats_Response",
			Reply("logType", (int)GmDefine.GameLogType.HC_CONSUME, "curPageNum", 1, "rowNum", 61L, "result", rows));
		Assert.True(RunUntil(() => gm.PlayerStatsResult.activeSelf));
		// 61 rows at 30 a page.
		Assert.Equal("1/3", gm.psPageLabel.text);
		// The level-up record is expected on screen with the unit name inside a white colour tag
		// and the levels written as 1->2.
		Assert.Contains(Global.GetString(102111) + ":[ffffff]" + Global.GetString(8202) + "[-]," + Global.GetString(102113) + ":1->2", gm.resultLabel.text);

		GmStage.Press(gm, "OnExportPlayerStatsToExcel");

		HSSFWorkbook book = Exported(Global.GetString(101533) + "-bob");
		// The workbook holds all these sheets in this order though only three get records; 101667
		// sits out of numeric order, between 101656 and 101657.
		int[] sheetIds = { 101651, 101652, 101653, 101654, 101655, 101656, 101667, 101657, 101658, 101659, 101660, 101661, 101662, 101663, 101664, 101665, 101666 };
		Assert.Equal(sheetIds.Select(Global.GetString), Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetName(i)));

		// Times are the server's milliseconds as seconds, shown in local time.
		string Local(long seconds) => new DateTime(1970, 1, 1).AddSeconds(seconds).ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
		ISheet command = book.GetSheet(Global.GetString(101667));
		Assert.Equal(new[] { "Time", "Nickname", "Type", "HC Num", "Command Num" }, Row(command, 0));
		Assert.Equal(new[] { Local(1400000000), "bob", Global.GetString(101667), "50", "5" }, Row(command, 1));
		ISheet gacha = book.GetSheet(Global.GetString(101660));
		Assert.Equal(new[] { Local(1400000600), "bob", Global.GetString(101660), "80" }, Row(gacha, 1));
		ISheet levelUp = book.GetSheet(Global.GetString(101663));
		Assert.Equal(new[] { Local(1400001200), "bob", Global.GetString(101663), "30", Global.GetString(8202), "1", "2" }, Row(levelUp, 1));
		// Only the three sheets with records have any rows, so an empty sheet carries not even a
		// header row.
		Assert.Equal(3, Enumerable.Range(0, book.NumberOfSheets).Count(i => book.GetSheetAt(i).PhysicalNumberOfRows > 0));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A raid by another player: the record names the raider, who shows on the screen and on the raid sheet.
	[Fact]
	public void ARaidByOtherRecordShowsAndExportsTheRaidersName()
	{
		StandInConnection c = LogIn();
		GmStage.Press(gm, "ShowPlayerStats");
		gm.PlayerStatsName.text = "bob";
		GmStage.Press(gm, "OnChoosePSLogType", ((int)GmDefine.GameLogType.RES_ITEM_CONSUME).ToString());
		GmStage.Press(gm, "OnGetPlayerStats");
		Assert.True(RunUntil(() => GmStage.Last(c, "Cs_GM_Player_Stats") != null));

		SFSArray rows = new SFSArray();
		rows.AddSFSObject(Reply("uuid", "u1", "nickName", "bob", "opType", (int)GmDefine.GameLogResItemOpType.RaidByOther,
			"resList", "", "itemList", "", "detailInfo", "{\"raidName\":\"carol\"}", "time", 1400000000123L));
		c.QueueExtensionResponse("Sc_GM_Player_Stats_Response",
			Reply("logType", (int)GmDefine.GameLogType.RES_ITEM_CONSUME, "curPageNum", 1, "rowNum", 1L, "result", rows));
		Assert.True(RunUntil(() => gm.PlayerStatsResult.activeSelf));
		// The screen text is expected to hold the raider's name after a language-row label and
		// before a closing parenthesis.
		Assert.Contains(Global.GetString(101502) + ":carol)", gm.resultLabel.text);

		GmStage.Press(gm, "OnExportPlayerStatsToExcel");

		HSSFWorkbook book = Exported(Global.GetString(101531) + "-bob");
		// The raider's name is the sixth cell of the first data row on the raid sheet.
		Assert.Equal("carol", Row(book.GetSheet(Global.GetString(101611)), 1)[5]);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The export follows the chosen log type; sheets and file are named from the language rows.
	[Theory]
	[InlineData(0, 101531, new[] { 101601, 101602, 101603, 101604, 101605, 101606, 101607, 101608, 101609, 101610, 101611, 101612, 101613 })]
	[InlineData(1, 101532, new[] { 101532 })]
	[InlineData(3, 101534, new[] { 102301, 102302, 102303, 102304 })]
	[InlineData(4, 101535, new[] { 102401, 102402 })]
	public void StatsExportNamesSheetsAndFileAfterTheLogType(int logType, int fileId, int[] sheetIds)
	{
		// There is no login and no query, so the export runs on an empty result and only the
		// workbook layout is checked.
		GmStage.Press(gm, "ShowPlayerStats");
		GmStage.Press(gm, "OnChoosePSLogType", logType.ToString());
		GmStage.Press(gm, "OnExportPlayerStatsToExcel");

		// Log type 1 gives a single sheet named like its file; the others give several sheets.
		HSSFWorkbook book = Exported(Global.GetString(fileId));
		Assert.Equal(sheetIds.Select(Global.GetString), Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetName(i)));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ChargeExportWithAnUnpricedShopSavesNoFile()
	{
		List<GmDefine.HCChargeLog> charges = new List<GmDefine.HCChargeLog>
		{
			new GmDefine.HCChargeLog { nickName = "carol", storeName = "GooglePlay", shopId = 9, hcNum = 10, time = 1400000000 }
		};

		// Shop 9 has no price here, so the lookup throws KeyNotFoundException out of
		// ExportToExcel.
		Assert.Throws<KeyNotFoundException>(() => ExcelUtil.Instance.ExportToExcel(charges));
		// The failure must come before anything is written to the folder.
		Assert.Empty(NewFiles());
	}
}
