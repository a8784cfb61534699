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

// J50 GM logs: the resource and item log names each resource after its ResourcesSetting row and each item
// after its Item row, on screen and in the export.
public class GmResourceLogTests : GmScreenTest
{
	private readonly string folder = Path.Combine(Path.GetDirectoryName(Application.dataPath), "Excels");
	private readonly HashSet<string> before;

	public GmResourceLogTests()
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

	private static string[] Row(ISheet sheet, int index)
	{
		return sheet.GetRow(index).Cells.Select(c => c.CellType == CellType.Numeric ? c.NumericCellValue.ToString() : c.StringCellValue).ToArray();
	}

	// A reinforcement of troop 2810's skill (Item 3131, "Volley", level 1 to 3132, level 2) that cost gold,
	// stone, wood and soul gems; stone (resource 2) is left out of the lists, as the log always does.
	[Fact]
	public void AReinforcementIsLoggedWithItsResourcesAndSkillByName()
	{
		StandInConnection c = LogIn();
		GmStage.Press(gm, "ShowPlayerStats");
		gm.PlayerStatsName.text = "dora";
		GmStage.Press(gm, "OnChoosePSLogType", ((int)GmDefine.GameLogType.RES_ITEM_CONSUME).ToString());
		GmStage.Press(gm, "OnGetPlayerStats");
		Assert.True(RunUntil(() => GmStage.Last(c, "Cs_GM_Player_Stats") != null));

		SFSArray rows = new SFSArray();
		rows.AddSFSObject(Reply("uuid", "u1", "nickName", "dora", "opType", (int)GmDefine.GameLogResItemOpType.Skill_Reinforced,
			"resList", "1,500,2,30,3,200,10,5", "itemList", "3131,1",
			"detailInfo", "{\"reuslt\":1,\"curItemId\":3131,\"targetItemId\":3132}", "time", 1400000000000L));
		c.QueueExtensionResponse("Sc_GM_Player_Stats_Response",
			Reply("logType", (int)GmDefine.GameLogType.RES_ITEM_CONSUME, "curPageNum", 1, "rowNum", 1L, "result", rows));
		Assert.True(RunUntil(() => gm.PlayerStatsResult.activeSelf));

		string shown = gm.resultLabel.text;
		Assert.Contains(Global.GetString(102106) + ":(Gold:500,Wood:200,Soul gems:5)\n", shown);
		Assert.Contains(Global.GetString(102110) + ":(Volley:1)\n", shown);
		Assert.Contains(Global.GetString(102108) + ":Volley," + Global.GetString(102113) + ":1->2", shown);

		GmStage.Press(gm, "OnExportPlayerStatsToExcel");

		string file = Assert.Single(NewFiles());
		Assert.StartsWith(Global.GetString(101531) + "-dora-", Path.GetFileName(file));
		ISheet sheet;
		using (FileStream stream = File.OpenRead(file))
		{
			sheet = new HSSFWorkbook(stream).GetSheet(Global.GetString(101603));
		}
		Assert.Equal(new[] { "Time", "Nickname", "Type", "Resource List", "Item List", "Skill Name", "Result", "Old Level", "New Level" }, Row(sheet, 0));
		string time = new DateTime(1970, 1, 1).AddSeconds(1400000000).ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
		Assert.Equal(new[] { time, "dora", Global.GetString(101603), "Gold:500, Wood:200, Soul gems:5", "Volley:1", "Volley", Global.GetString(102114), "1", "2" },
			Row(sheet, 1));
		Assert.Empty(EngineLoop.Exceptions);
	}
}
