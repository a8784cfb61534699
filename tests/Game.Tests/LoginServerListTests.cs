/*
 * Checks how the login screen finds its servers. A temporary folder laid out like the resource
 * host holds a server list and one area's announcements, and StartLogo writes an entry config
 * pointing NormalUrl at that folder and aims Global.WWWEntryAdress at it. UiGameLogo then fetches
 * the entry, list and announcements itself until Play appears, while other tests call
 * Global.ProcessEntryText or UIGlobalManager.WWWGetAnnouncement directly. Dispose puts the three
 * static addresses back and deletes the folder before the base clean-up.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Entry config, server list, announcements
public class LoginServerListTests : LoginTest
{
	/// <summary>
	/// The two servers share one zone: the first is in area north, which has no announcement file,
	/// and the second is in area east, which has one.
	/// </summary>
	const string ServerList = "{\"list\":["
		+ "{\"ZoneName\":\"Asia\",\"ServerId\":\"1\",\"ServerName\":\"Dawn\",\"ServerIp\":\"127.0.0.2\",\"ServerPort\":\"9933\",\"AnnouncementArea\":\"north\",\"ServerState\":\"0\"},"
		+ "{\"ZoneName\":\"Asia\",\"ServerId\":\"2\",\"ServerName\":\"Dusk\",\"ServerIp\":\"127.0.0.3\",\"ServerPort\":\"9934\",\"AnnouncementArea\":\"east\",\"ServerState\":\"1\"}]}";
	/// <summary>
	/// One entry has an empty link and the other a filled one, so both cases reach
	/// AnnouncementLink.
	/// </summary>
	const string EastAnnouncement = "{\"list\":[{\"Id\":\"1\",\"Text\":\"Welcome to Dusk\",\"Link\":\"\"},{\"Id\":\"2\",\"Text\":\"Double drops tonight\",\"Link\":\"http://127.0.0.1/drops\"}]}";

	// The resource folder the entry config names: server-list/ and announcement/<area>/; the entry folder
	// (Global.WWWEntryAdress) is its Entry/.
	readonly string folder = Path.Combine(Path.GetTempPath(), "login-res-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Global's addresses are static, so each test instance captures them and Dispose restores
	/// them; otherwise a later test would read this test's deleted folder.
	/// </summary>
	readonly string wasEntryAddress = Global.WWWEntryAdress;
	readonly string wasResAddress = Global.WWWResAdress;
	readonly string wasUpdateAddress = Global.WWWUpdateAdress;

	public LoginServerListTests()
	{
		Directory.CreateDirectory(Path.Combine(folder, "server-list"));
		File.WriteAllText(Path.Combine(folder, "server-list", "serverlist.txt"), ServerList);
		Directory.CreateDirectory(Path.Combine(folder, "announcement", "east"));
		File.WriteAllText(Path.Combine(folder, "announcement", "east", "announcement.txt"), EastAnnouncement);
		// The announcement lists are static, so they are emptied to hold only what this test
		// fetches.
		UIGlobalManager.AnnouncementText.Clear();
		UIGlobalManager.AnnouncementLink.Clear();
	}

	public override void Dispose()
	{
		Global.WWWEntryAdress = wasEntryAddress;
		Global.WWWResAdress = wasResAddress;
		Global.WWWUpdateAdress = wasUpdateAddress;
		Directory.Delete(folder, true);
		base.Dispose();
	}

	string FolderUrl
	{
		// The trailing separator makes the URI end in '/', so paths such as
		// server-list/serverlist.txt can be appended directly.
		get { return new Uri(folder + Path.DirectorySeparatorChar).AbsoluteUri; }
	}

	/// <summary>
	/// The entry config, as AreaConfig.txt holds it; this platform's version number is "".
	/// </summary>
	string Entry(string testVersion)
	{
		// A testVersion equal to the platform's empty version makes the client use TestUrl; any
		// other value, such as "9.9.9", makes it use NormalUrl, the temporary folder.
		return "{\"TestVersion\":\"" + testVersion + "\",\"TestUrl\":\"file:///nowhere/test/\",\"NormalUrl\":\"" + FolderUrl
			+ "\",\"UpdateUrl\":\"http://127.0.0.1/update\"}";
	}

	/// <summary>
	/// The login screen started with the entry address on this machine, run until it offers the Play button.
	/// Off the device the SDK's channel label is empty, so the entry config is read from Area_lj_test/; the
	/// resource update check is skipped through the game's own setting.
	/// </summary>
	UiGameLogo StartLogo()
	{
		string entryFolder = Path.Combine(folder, "Entry", "Area_lj_test");
		Directory.CreateDirectory(entryFolder);
		File.WriteAllText(Path.Combine(entryFolder, "AreaConfig.txt"), Entry("9.9.9"));
		Global.WWWEntryAdress = new Uri(Path.Combine(folder, "Entry") + Path.DirectorySeparatorChar).AbsoluteUri;
		DebugController.Inst.IgnoreAssetBundle = true;
		UiGameLogo logo = BuildLogo(true);

		// The screen hides the Play button while it waits on the fetch, then offers it.
		Assert.True(RunUntil(() => !logo.MainPlayButton.activeSelf, 60));
		Assert.True(logo.Waiting.activeSelf);
		Assert.Equal(Global.GetString(960), logo.WaitingTip.text);
		Assert.True(RunUntil(() => logo.MainPlayButton.activeSelf, 120));
		return logo;
	}

	void FetchAnnouncement()
	{
		// RunUntil waits for this flag to turn true, so it is cleared first; left true by an
		// earlier fetch, the wait would end at once.
		UIGlobalManager.isWWWAnnoucementFinished = false;
		UIGlobalManager.Active.WWWGetAnnouncement();
		Assert.True(RunUntil(() => UIGlobalManager.isWWWAnnoucementFinished, 10));
	}

	[Fact]
	public void TheLoginScreenReadsTheEntryTheServerListAndTheSavedServersAnnouncementsThenOffersPlay()
	{
		PlayerSetting.SavePlayerSelectServerId("Asia", "2");

		UiGameLogo logo = StartLogo();

		Assert.Equal(FolderUrl, Global.WWWResAdress);
		Assert.True(logo.Main.activeSelf);
		Assert.False(logo.Waiting.activeSelf);
		Assert.False(logo.Prompt.activeSelf);
		Assert.Equal("Dusk", logo.ServerNameLabel.text);
		Assert.Equal("Dusk", LobbyNetworkManager.zoneName);
		Assert.Equal("Asia", LobbyNetworkManager.zoneDesc);
		Assert.Equal("2", LobbyNetworkManager.serverId);
		Assert.Equal(9934, LobbyNetworkManager.serverPort);
		// The local-server setting connects to 127.0.0.1 but saves the listed address.
		Assert.Equal("127.0.0.1", LobbyNetworkManager.serverName);
		Assert.Equal("127.0.0.3", PlayerPrefs.GetString("SelectServerIp"));
		Assert.Equal("9934", PlayerPrefs.GetString("SelectServerPort"));
		// Choosing Dusk sets area east, so the fetched file is the east one, and its raw text is
		// also saved through PlayerSetting.
		Assert.Equal("east", UIGlobalManager.AnnouncementArea);
		Assert.True(UIGlobalManager.isWWWAnnoucementOk);
		Assert.Equal(new[] { "Welcome to Dusk", "Double drops tonight" }, UIGlobalManager.AnnouncementText);
		Assert.Equal(new[] { "", "http://127.0.0.1/drops" }, UIGlobalManager.AnnouncementLink);
		Assert.Equal(EastAnnouncement, PlayerSetting.LoadAnnouncement());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData("", "file:///nowhere/test/")]
	[InlineData("1.0.3", null)]
	public void EntryConfigUsesTheTestUrlOnlyForTheTestVersion(string testVersion, string expectedResUrl)
	{
		Assert.True(Global.ProcessEntryText(Entry(testVersion)));

		// Null stands for the folder URL, which InlineData cannot hold because it is computed at
		// run time.
		Assert.Equal(expectedResUrl ?? FolderUrl, Global.WWWResAdress);
		Assert.Equal("http://127.0.0.1/update", Global.WWWUpdateAdress);
		// The list and announcement URLs end in a "?t=" query, so only the part before its value
		// is compared.
		Assert.StartsWith(Global.WWWResAdress + "server-list/serverlist.txt?t=", Global.GetServerListUrl());
		Assert.StartsWith(Global.WWWResAdress + "announcement/east/announcement.txt?t=", Global.GetAnnouncementTextUrl("east"));
		Assert.Equal(Global.WWWResAdress + "server-data/ANDROID/", Global.GetServerDataUrl());
	}

	// The saved zone is not listed, though its server id is: both must match.
	[Fact]
	public void WithoutAListedSavedServerTheFirstIsChosen()
	{
		PlayerSetting.SavePlayerSelectServerId("Europe", "2");

		UiGameLogo logo = StartLogo();

		Assert.Equal("Dawn", logo.ServerNameLabel.text);
		Assert.Equal("1", LobbyNetworkManager.serverId);
		Assert.Equal(9933, LobbyNetworkManager.serverPort);
		Assert.Equal("north", UIGlobalManager.AnnouncementArea);
		Assert.Equal("1", PlayerPrefs.GetString("SelectServerId"));
	}

	[Fact]
	public void PickingAServerInThePopupSwitchesToIt()
	{
		UiGameLogo logo = StartLogo();

		logo.ShowServerList();
		// Passing false skips inactive objects, so BuildLogo's hidden template item is left out
		// and only the two list entries are counted.
		UIButtonMessage[] items = logo.PopupServerListGrid.GetComponentsInChildren<UIButtonMessage>(false);
		Assert.Equal(2, items.Length);
		Assert.Equal("Dusk", items[1].transform.FindChild("Label").GetComponent<UILabel>().text);
		items[1].OnClick();

		Assert.Equal("Dusk", logo.ServerNameLabel.text);
		Assert.Equal("2", LobbyNetworkManager.serverId);
		Assert.Equal(9934, LobbyNetworkManager.serverPort);
		Assert.Equal("2", PlayerPrefs.GetString("SelectServerId"));
		// The chosen entry is checked and its collider disabled, which stops it from being picked
		// again, while the other stays clickable.
		Assert.True(items[1].GetComponent<UICheckbox>().isChecked);
		Assert.False(items[1].collider.enabled);
		Assert.True(items[0].collider.enabled);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AFailedAnnouncementFetchKeepsTheLastAnnouncements()
	{
		Global.ProcessEntryText(Entry("9.9.9"));
		UIGlobalManager.AnnouncementArea = "east";
		FetchAnnouncement();

		// No west folder exists, so this fetch fails, and the lists and saved text must still hold
		// the east announcements from the first fetch.
		UIGlobalManager.AnnouncementArea = "west";
		FetchAnnouncement();

		Assert.False(UIGlobalManager.isWWWAnnoucementOk);
		Assert.Equal(new[] { "Welcome to Dusk", "Double drops tonight" }, UIGlobalManager.AnnouncementText);
		Assert.Equal(EastAnnouncement, PlayerSetting.LoadAnnouncement());
	}
}
