/*
 * Tests loading of the game's tab-separated tables and the localised text lookup, all of which run
 * against shared static state. The fields capture the current language, player and data folder
 * when the test is constructed, and Dispose puts them back so one test cannot leak into the next.
 * Tests that need a crafted table write a single PointToLevel file into a fresh temporary folder,
 * point the data folder at it and reload just that table. Dispose then reloads the table from the
 * shipped folder and deletes the temporary one.
 */
using System;
using System.Globalization;
using System.IO;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// Load and query tables, localisation
public class StartupTableTests : GameTest
{
	/// <summary>
	/// Three header lines of three tab-separated cells each, giving the column names, then the
	/// column types, then the names again; rows appended after it use the same tab and CRLF layout.
	/// </summary>
	const string Header = "ID\tCol1\tHEROLEVEL\r\nint\tstring\tint\r\nID\tCol1\tHEROLEVEL\r\n";

	readonly Global.Language language = Global.CurrLanguage;
	readonly StartupFreshPlayer player = new StartupFreshPlayer();
	readonly string shippedData = EngineLoop.DataFolder;
	string tempData;

	public override void Dispose()
	{
		Global.CurrLanguage = language;
		player.Restore();
		// Only tests that called PointToLevelFile set tempData. The data folder is reset before
		// the reload so PointToLevel comes back from shipped data, and the temporary folder is
		// deleted last.
		if (tempData != null)
		{
			EngineLoop.DataFolder = shippedData;
			TableManager.InitTable_PointToLevel();
			Directory.Delete(tempData, true);
		}
		base.Dispose();
	}

	// A data folder holding only Table/public/equipment/PointToLevel.txt with this text.
	void PointToLevelFile(string text)
	{
		// The GUID in the folder name keeps separate runs from sharing a folder.
		tempData = Path.Combine(Path.GetTempPath(), "startup-tables-" + Guid.NewGuid());
		string file = Path.Combine(tempData, "Resources", "Table", "public", "equipment", "PointToLevel.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
		EngineLoop.DataFolder = tempData;
	}

	[Fact]
	public void EveryShippedTableLoadsAndRowsReadByTheirColumns()
	{
		Assert.True(TableManager.InitTable());

		Tab_LordLvAttribute lord = DataTables.GetLordAttribute(37);
		Assert.Equal(new[] { 20, 300, 5 }, new[] { lord.Command, lord.CommandRestore, lord.CraftsmanPower });
		Assert.Equal(9302, TableManager.GetShopByID(9301).GetItembyIndex(2));
		Assert.Null(TableManager.GetLordLvAttributeByID(-37));
	}

	// A device whose locale writes decimals with a comma reads the tables' decimal points as points.
	[Fact]
	public void DecimalCellsReadTheSameUnderACommaCulture()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The tables are loaded while de-DE, whose decimal separator is a comma, is current. The
		// old culture is restored in finally, and the asserts afterwards check the values that
		// were parsed under de-DE.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.True(TableManager.InitTable());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}

		Assert.Equal(1.5f, TableManager.GetSkillShapeByID(8102).GetParabyIndex(0));
		Assert.Equal(1.1f, TableManager.GetEquipmentProvideExpByID(1).GetRatiobyIndex(0));
	}

	[Fact]
	public void EmptyIntCellsReadAsZero()
	{
		// Row 5 has empty Col1 and HEROLEVEL cells, so its HeroLevel reads 0, while row 6 reads
		// 12.
		PointToLevelFile(Header + "5\t\t\r\n6\tsix\t12\r\n");

		TableManager.InitTable_PointToLevel();

		Assert.Equal(2, TableManager.GetPointToLevelCount());
		Assert.Equal(0, TableManager.GetPointToLevelByID(5).HeroLevel);
		Assert.Equal(12, TableManager.GetPointToLevelByID(6).HeroLevel);
	}

	/// <summary>
	/// Two rows with ID 7 give ArgumentException. A row with two cells, where the header names
	/// three, gives IndexOutOfRangeException. The ID x7 fails int parsing with FormatException.
	/// </summary>
	[Theory]
	[InlineData("7\t\t3\r\n7\t\t4\r\n", typeof(ArgumentException))]
	[InlineData("7\t\r\n", typeof(IndexOutOfRangeException))]
	[InlineData("x7\t\t3\r\n", typeof(FormatException))]
	public void BadRowsStopTheLoad(string rows, Type error)
	{
		PointToLevelFile(Header + rows);

		Assert.Throws(error, () => TableManager.InitTable_PointToLevel());
	}

	[Fact]
	public void TypeLineNarrowerThanTheTableThrowsTableException()
	{
		// This file declares two columns, ID and HEROLEVEL, where Header has three.
		PointToLevelFile("ID\tHEROLEVEL\r\nint\tint\r\nID\tHEROLEVEL\r\n7\t3\r\n");

		Assert.Throws<TableException>(() => TableManager.InitTable_PointToLevel());
	}

	[Theory]
	[InlineData(Global.Language.English, "Hello")]
	[InlineData(Global.Language.SimplifiedChinese, "Ni hao (hans)")]
	[InlineData(Global.Language.ChineseTraditional, "Ni hao (hant)")]
	[InlineData(Global.Language.Japanese, "Konnichiwa")]
	[InlineData(Global.Language.Korean, "Annyeong")]
	[InlineData(Global.Language.French, "Bonjour")]
	[InlineData(Global.Language.German, "Hallo")]
	[InlineData(Global.Language.Portugal, "Ola")]
	public void TextComesFromTheCurrentLanguagesColumn(Global.Language chosen, string text)
	{
		Global.CurrLanguage = chosen;

		Assert.Equal(text, Global.GetString(9301));
	}

	[Fact]
	public void MissingTextReadsAsErrorLanguageId()
	{
		Assert.Equal("Error Language Id", Global.GetString(-9301));
	}

	[Fact]
	public void ChangingTheLanguageSavesTheChoiceAndSwitchesTheTexts()
	{
		Global.CurrLanguage = Global.Language.English;

		Assert.True(Global.ChangeLanguage((int)Global.Language.French));

		Assert.Equal(Global.Language.French, PlayerSetting.LoadLanguage());
		Assert.Equal("Bonjour", Global.GetString(9301));
		// Choosing the language that is already current returns false.
		Assert.False(Global.ChangeLanguage((int)Global.Language.French));
	}

	[Fact]
	public void TextLosesTheTablesQuotesAndNamesThePlayer()
	{
		// playerInfo is filled from an SFSObject carrying nickName and lordLv, and text 9302 is
		// expected to show both values.
		SFSObject info = new SFSObject();
		info.PutUtfString("nickName", "Aldo");
		info.PutInt("lordLv", 7);
		LobbyNetworkManager.playerInfo.FromSFSObject(info);

		Assert.Equal("Welcome \"Aldo\", lord level 7", Global.GetString(9302));
	}
}
