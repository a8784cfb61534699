/*
 * Checks the game's pure calculators and validators against table rows set up for these cases.
 * Each validator reports a rejection as a red alert on the global UI, which the constructor
 * builds. AssertAlert reads those alerts back, so each case checks both the returned bool and the
 * text shown.
 */
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// Pure calculators and validators
public class StartupLogicTests : GameTest
{
	readonly StartupFreshPlayer player = new StartupFreshPlayer();

	public StartupLogicTests()
	{
		// Rejections are told through the global alerts, in red.
		new GameObject("DataTables").AddComponent<DataTables>();
		StartupStage.GlobalUi();
	}

	public override void Dispose()
	{
		base.Dispose();
		StartupStage.Forget();
		player.Restore();
	}

	// The alert a rejected text shows: the language text of the id, or nothing.
	static void AssertAlert(int textId)
	{
		// Zero means accepted, so no alert may be showing.
		if (textId == 0)
		{
			Assert.Empty(StartupStage.Alerts());
		}
		else
		{
			// Exactly one alert, holding the text of that id.
			Assert.Equal(new[] { Global.GetString(textId) }, StartupStage.Alerts());
		}
	}

	// ResourcesRevise row 7 (added for this): level n gives (n - 1) * 10 percent.
	[Theory]
	[InlineData(PlayerRes.RES_TYPE.GOLD, 3, 0.2f)]
	[InlineData(PlayerRes.RES_TYPE.STONE, 0, 0f)]
	[InlineData(PlayerRes.RES_TYPE.METAL, 3, 0f)]
	public void ExtraProductionComesFromTheMainBuildingsLevel(PlayerRes.RES_TYPE type, int mainBuildLevel, float bonus)
	{
		// Gold at level 3 gives (3 - 1) * 10 % = 0.2; level 0 and metal give 0; compared to four
		// decimals.
		Assert.Equal(bonus, GlobalFunction.CountExProductResForResType(type, mainBuildLevel), 4);
	}

	[Fact]
	public void GeneralPowerCountsTheExpectedCritDamage()
	{
		// 130 = 100 * (1 + 0.2 * 1.5), compared to three decimals.
		Assert.Equal(130f, GlobalFunction.CountGeneralPower(100f, 0.2f, 1.5f), 3);
	}

	// Shop 9301 lists no item, then ShopItem 9301 (500 + 50), then 9302; shop 9302 lists none.
	[Theory]
	[InlineData(9301, 550)]
	[InlineData(9302, 0)]
	public void PackageSizeIsTheFirstListedItemsAmountWithItsBonus(int shopId, int amount)
	{
		Assert.Equal(amount, GlobalFunction.GetShopPackageNum(TableManager.GetShopByID(shopId)));
	}

	// SensitiveWord row 9301 (added for this): "GrUmBlE".
	[Theory]
	[InlineData("TheGRUMBLEr", true)]
	[InlineData("grumpy", false)]
	public void SensitiveWordsMatchAnywhereIgnoringCase(string text, bool found)
	{
		Assert.Equal(found, GlobalFunction.CheckHaveSensitiveWord(text));
	}

	// NameList row 9301 (added for this) reserves "Sentinel" and its other language forms.
	[Theory]
	[InlineData("Aldo", 0)]
	[InlineData("六个汉字名字", 0)]
	[InlineData("Al", 578)]
	[InlineData("七个汉字的名字", 579)]
	[InlineData("Al do", 577)]
	[InlineData("MrGrumble", 613)]
	[InlineData("sentinel", 382)]
	public void NickNameRules(string name, int rejection)
	{
		// Six CJK characters pass and seven fail, and two Latin letters fail; a space, a sensitive
		// word, or a reserved name in a different case is rejected.
		Assert.Equal(rejection == 0, LobbyNetworkManager.CheckNickName(name));
		AssertAlert(rejection);
	}

	[Theory]
	[InlineData("  Iron Wolves  ", true, 0)]
	[InlineData("12345", true, 19316)]
	[InlineData("12345", false, 0)]
	[InlineData("Iron*Wolves", true, 19313)]
	[InlineData(" ab ", true, 19303)]
	[InlineData("A guild name of thirty five letterz", true, 19304)]
	[InlineData("Grumble Guild", false, 19309)]
	public void GuildNameRules(string name, bool isCreate, int rejection)
	{
		// Surrounding spaces do not count, but " ab " is still too short. An all-digit name is
		// rejected only when creating; a sensitive word is rejected even when not creating.
		Assert.Equal(rejection == 0, LobbyNetworkManager.CheckGuildName(name, isCreate));
		AssertAlert(rejection);
	}

	[Theory]
	[InlineData("aldo.b@example.com", 0)]
	[InlineData("aldo.example.com", 557)]
	[InlineData("a.very.long.name.indeed@example.com", 558)]
	public void EmailRules(string email, int rejection)
	{
		Assert.Equal(rejection == 0, LobbyNetworkManager.CheckEmailFormat(email));
		AssertAlert(rejection);
	}

	[Theory]
	[InlineData("secret", 0)]
	[InlineData("seventeen_chars_x", 560)]
	[InlineData("short", 561)]
	public void PasswordRules(string password, int rejection)
	{
		// Six characters pass; five and seventeen fail.
		Assert.Equal(rejection == 0, LobbyNetworkManager.CheckPasswordFormat(password));
		AssertAlert(rejection);
	}

	[Theory]
	[InlineData("guest#00000000000000000000000001", false)]
	[InlineData("guest#000000000000000000000000001", true)]
	[InlineData("guest_000000000000000000000000001", false)]
	public void DefaultAccountIdIsThirtyThreeCharactersWithAHash(string id, bool valid)
	{
		// Both the length and the hash matter: 32 characters fail, and so does an underscore in
		// place of the hash.
		Assert.Equal(valid, LobbyNetworkManager.DoDefalutLoginCheck(id, "any"));
	}

	[Fact]
	public void EncodedIntsDecodeWhicheverSideTheyWereShiftedTo()
	{
		HashSet<int> codes = new HashSet<int>();
		for (int i = 0; i < 200; i++)
		{
			int code = Global.CHEAT_CODE_NONE;
			int stored = GlobalFunction.EncodeInt(i - 100, ref code);
			codes.Add(code);
			// The stored value is shifted by 8888888, up for the left code and down for the right;
			// the 200 values must produce both codes.
			Assert.Equal(code == Global.CHEAT_CODE_LEFT ? i - 100 + 8888888 : i - 100 - 8888888, stored);
			Assert.Equal(i - 100, GlobalFunction.DecodeInt(stored, code));
		}
		Assert.Equal(new HashSet<int> { Global.CHEAT_CODE_LEFT, Global.CHEAT_CODE_RIGHT }, codes);
		// With no code, the value comes back unchanged.
		Assert.Equal(1234, GlobalFunction.DecodeInt(1234, Global.CHEAT_CODE_NONE));
	}

	// An NPC hero of unit 9301 (IsNpc 1, point 10; NpcUnitSetting 1: +2 power and +5 hp levels, both
	// capped at 100) with GameConfig 65 BattlePointWeight (2, 0, 0, 1, 4, 3, 0.5, 2, 100, 0, 0, 0): point
	// level p = (2 * pow + hp) / 3, power = (p + 4 + p) * 2 + (3 + p / 2) * 2.
	static NwHero NpcHero(int npcPowLv)
	{
		return new NwHero { UnitId = 9301, HeroNpcPowLv = npcPowLv };
	}

	[Theory]
	[InlineData(20, 129)]
	[InlineData(0, 79)]
	[InlineData(200, 514)]
	public void NpcHeroPowerComesFromItsCappedPointLevel(int npcPowLv, int power)
	{
		// The formula reduces to 5p + 14, so 129, 79 and 514 mean p = 23, 13 and 100, the last at
		// the cap.
		Assert.Equal(power, GlobalFunction.GetHeroPower(NpcHero(npcPowLv)));
	}

	[Fact]
	public void LadderTeamPowerIsTheSumOfItsHeroes()
	{
		ServerLadderData team = new ServerLadderData();
		team.heroList.Add(NpcHero(20));
		team.heroList.Add(NpcHero(0));
		team.heroList.Add(NpcHero(200));

		// 129 + 79 + 514 = 722.
		Assert.Equal(129 + 79 + 514, GlobalFunction.GetLadderTeamPower(team));
	}
}
