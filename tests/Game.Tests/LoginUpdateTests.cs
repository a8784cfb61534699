/*
 * Checks the resource update that runs before the auto-login. Each test writes a server folder
 * holding filelist.txt and the listed files. Each list line is a relative path, a tab, then the
 * lowercase MD5 hex of the file's UTF-8 text, and lines are joined by CRLF. The constructor points
 * the resource address and the persistent folder at a fresh temp folder, and Dispose restores both
 * and deletes that folder. The check is started from the login screen or from a reconnect, and
 * frames are run until login or for a fixed count, so the outcome can be checked.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using VelbeRio.Updater;
using Xunit;

// Resource update check
public class LoginUpdateTests : LoginTest
{
	// The resource folder (WWWResAdress): its server-data/ANDROID/ holds filelist.txt and the files.
	readonly string folder = Path.Combine(Path.GetTempPath(), "login-update-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Set in the constructor rather than here, because it is built from the folder field.
	/// </summary>
	readonly string dataRoot;
	// Updated copies go to this test's own folder, and the shipped data is read again afterwards.
	readonly string wasPersistent = EngineLoop.PersistentFolder;
	readonly string wasResAddress = Global.WWWResAdress;

	public LoginUpdateTests()
	{
		dataRoot = Path.Combine(folder, "server-data", "ANDROID");
		Directory.CreateDirectory(dataRoot);
		EngineLoop.PersistentFolder = Path.Combine(folder, "persistent");
		// AbsoluteUri turns the local temp path into a file URI, and the appended separator makes
		// that URI end with a slash.
		Global.WWWResAdress = new Uri(folder + Path.DirectorySeparatorChar).AbsoluteUri;
		// A saved login platform and default account let the auto-login that follows a passed
		// check reach a connection whose UserName is DefaultId.
		PlayerSetting.SavePlayerSelectLoginPlatform(1);
		PlayerSetting.SavePlayerDefaultAndPassword(DefaultId, DefaultPassword);
	}

	public override void Dispose()
	{
		EngineLoop.PersistentFolder = wasPersistent;
		Global.WWWResAdress = wasResAddress;
		// The globals are restored first, then the recursive delete removes both the server data
		// and any downloaded copies.
		Directory.Delete(folder, true);
		base.Dispose();
	}

	/// <summary>
	/// Lowercase hex of the UTF-8 bytes, 32 characters long, in the same form the list lines carry.
	/// </summary>
	static string Md5(string text)
	{
		using (MD5 md5 = MD5.Create())
		{
			return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}
	}

	void ServerFile(string path, string text)
	{
		string target = Path.Combine(dataRoot, path);
		// Makes nested folders such as Table/client/UI exist before writing.
		Directory.CreateDirectory(Path.GetDirectoryName(target));
		File.WriteAllText(target, text);
	}

	void FileList(params string[] lines)
	{
		// No trailing line break is written, and calling this with no lines leaves an empty
		// filelist.txt.
		File.WriteAllText(Path.Combine(dataRoot, "filelist.txt"), string.Join("\r\n", lines));
	}

	/// <summary>
	/// The login screen with its updater (progress bar, file count and percent labels).
	/// </summary>
	static UiGameLogo BuildLogoWithUpdater()
	{
		UiGameLogo logo = BuildLogo();
		GameObject updater = Child(logo.UpdateProgress, "Updater");
		logo.UpdaterLogicScript = updater.AddComponent<UpdaterLogic>();
		logo.UpdaterLogicScript.progressBar = Child(updater, "Bar").AddComponent<UISlider>();
		logo.UpdaterLogicScript.fileCountLabel = Child(updater, "Count").AddComponent<UILabel>();
		logo.UpdaterLogicScript.progressLabel = Child(updater, "Percent").AddComponent<UILabel>();
		return logo;
	}

	bool LoggedIn()
	{
		// Becomes true only once a connection exists and it is logged in as the default account.
		return Connection != null && Connection.UserName == DefaultId;
	}

	[Fact]
	public void ChangedFilesAreDownloadedThenTheLoginGoesOn()
	{
		// The second argument true reads the shipped text, so its hash makes this list entry match
		// and the file needs no download.
		string shipped = FileManager.GetFileString("Table/client/RandomName.txt", true);
		ServerFile("Table/client/UI/ClassTips.txt", "alpha");
		ServerFile("Table/client/UI/Remind.txt", "beta");
		FileList("Table/client/UI/ClassTips.txt\t" + Md5("alpha"),
			"Table/client/UI/Remind.txt\t" + Md5("beta"),
			"Table/client/RandomName.txt\t" + Md5(shipped));
		UiGameLogo logo = BuildLogoWithUpdater();

		logo.StartCheckUpdateAutoLogin();

		// Frames are run until the login succeeds, with 60 as the limit passed to RunUntil.
		Assert.True(RunUntil(LoggedIn, 60));
		Assert.Equal("alpha", FileManager.GetFileString("Table/client/UI/ClassTips.txt", false));
		Assert.Equal("beta", FileManager.GetFileString("Table/client/UI/Remind.txt", false));
		// A file that matches its shipped copy is not fetched (the server folder does not even hold it).
		Assert.False(File.Exists(Path.Combine(EngineLoop.PersistentFolder, "Table/client/RandomName.txt")));
		Assert.Empty(FileManager.Inst.invalidFiles);
		// Two of the three listed entries differ from the shipped data, so the count reads 2/2
		// once both are fetched.
		Assert.Equal("2/2", logo.UpdaterLogicScript.fileCountLabel.text);
		Assert.Equal("100%", logo.UpdaterLogicScript.progressLabel.text);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WithNothingToDownloadTheLoginGoesOn(bool emptyList)
	{
		string shipped = FileManager.GetFileString("Table/client/RandomName.txt", true);
		if (emptyList)
		{
			// An empty list file, as opposed to a list whose only entry matches.
			FileList();
		}
		else
		{
			FileList("Table/client/RandomName.txt\t" + Md5(shipped));
		}
		UiGameLogo logo = BuildLogoWithUpdater();

		logo.StartCheckUpdateAutoLogin();

		Assert.True(RunUntil(LoggedIn, 60));
		// The file count label stays empty when nothing is fetched.
		Assert.Equal("", logo.UpdaterLogicScript.fileCountLabel.text);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AMissingListOrFileShowsTheUpdateFailure(bool listed)
	{
		// Without the list no filelist.txt exists, and with it the one entry has no server file
		// behind it; both cases must end in the same failure prompt.
		if (listed)
		{
			FileList("Table/client/UI/Icon.txt\t" + Md5("gone"));
		}
		UiGameLogo logo = BuildLogoWithUpdater();

		logo.StartCheckUpdateAutoLogin();
		// A fixed count of frames is run here, since no login is expected to wait for.
		EngineLoop.RunFrames(10);

		Assert.Null(Connection);
		Assert.True(logo.Prompt.activeSelf);
		Assert.Equal(Global.GetString(686), logo.PromptTitle.text);
		Assert.Equal("RetryUpdate", logo.PromptButtonMessage.functionName);
		Assert.False(logo.UpdateProgress.activeSelf);
		Assert.False(File.Exists(Path.Combine(EngineLoop.PersistentFolder, "Table/client/UI/Icon.txt")));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AChangedFileTheBuildMayNotReplaceAsksForANewBuild()
	{
		ServerFile("Table/client/LoginUpdateNew.txt", "new");
		FileList("Table/client/LoginUpdateNew.txt\t" + Md5("new"));
		UiGameLogo logo = BuildLogoWithUpdater();

		logo.StartCheckUpdateAutoLogin();
		EngineLoop.RunFrames(10);

		Assert.Null(Connection);
		Assert.True(logo.Prompt.activeSelf);
		Assert.Equal(Global.GetString(688), logo.PromptTitle.text);
		Assert.Equal("UpdateBinary", logo.PromptButtonMessage.functionName);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void IgnoringAssetBundlesLogsInWithoutAnyCheck()
	{
		// This flag skips the update check entirely, so no filelist.txt is written.
		DebugController.Inst.IgnoreAssetBundle = true;
		UiGameLogo logo = BuildLogoWithUpdater();

		logo.StartCheckUpdateAutoLogin();

		Assert.True(RunUntil(LoggedIn, 30));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ReconnectWithCurrentFilesLogsInAgain()
	{
		string shipped = FileManager.GetFileString("Table/client/RandomName.txt", true);
		FileList("Table/client/RandomName.txt\t" + Md5(shipped));

		// The reconnect path runs the same check without a login screen being built.
		ConnectCheckLogic.Inst.ReConnect();

		Assert.True(RunUntil(LoggedIn, 60));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ReconnectWithChangedFilesReturnsToTheLoginScene()
	{
		ServerFile("Table/client/UI/ClassTips.txt", "alpha");
		FileList("Table/client/UI/ClassTips.txt\t" + Md5("alpha"));

		ConnectCheckLogic.Inst.ReConnect();
		EngineLoop.RunFrames(10);

		Assert.Null(Connection);
		Assert.Equal(Global.LoginScene, UiLoading.LOAD_SCENE_NAME);
		// The switch needs the loading screen (UiLoading, with the chat UI) that only a scene supplies.
		Assert.Contains("GlobalFunction.LoadScene", Assert.Single(EngineLoop.Exceptions).StackTrace);
	}
}
