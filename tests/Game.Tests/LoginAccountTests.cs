using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

// Account login
public class LoginAccountTests : LoginTest
{
	/// <summary>
	/// LoginDefault saves platform 1 with DefaultId and DefaultPassword, so mode 1 is what a saved
	/// default account sends; the host and port come from the local-server setting the base
	/// constructor turns on.
	/// </summary>
	[Fact]
	public void SavedDefaultAccountLogsInWithItsModeAndClientMark()
	{
		LoginDefault();

		LoginRequest login = Connection.Login;
		Assert.Equal("127.0.0.1", Connection.Host);
		Assert.Equal(9933, Connection.Port);
		Assert.Equal(DefaultId, login.UserName);
		Assert.Equal(DefaultPassword, login.Password);
		Assert.Equal("BasicExamples", login.ZoneName);
		Assert.Equal((byte)1, login.Parameters.GetByte("mode"));
		Assert.Equal("CM20140120", login.Parameters.GetUtfString("cm"));
		Assert.Empty(Alerts());
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// A new visitor (login platform 1, as the visitor choice saves it, and no saved account; with no choice Play
	/// goes to the SDK's sign-in, which never completes here) presses Play: the game registers (mode 0, an empty
	/// name), the server's LOGIN logs it in, and the account the server then gives is saved and used by the next
	/// Play.
	/// </summary>
	[Fact]
	public void ANewVisitorPressingPlayRegistersAndTheAccountTheServerGivesIsUsedNext()
	{
		UiGameLogo logo = BuildLogo();
		DebugController.Inst.IgnoreAssetBundle = true;
		PlayerSetting.SavePlayerSelectLoginPlatform(1);
		UIButtonMessage play = logo.MainPlayButton.GetComponent<UIButtonMessage>();

		play.OnClick();

		// Connection is null until this test's client opens one, and UserName is set only once
		// LOGIN arrives, so both must be checked.
		Assert.True(RunUntil(() => Connection != null && Connection.UserName != null, 30));
		LoginRequest login = Connection.Login;
		Assert.Equal("", login.UserName);
		Assert.Equal((byte)0, login.Parameters.GetByte("mode"));
		Assert.Equal("", login.Parameters.GetUtfString("ps"));
		Assert.Equal("CM20140120", login.Parameters.GetUtfString("cm"));
		SFSObject account = new SFSObject();
		account.PutUtfString("id", DefaultId);
		account.PutUtfString("pw", "given");

		Reply("Sc_Default_Login_Id_Password", account);
		play.OnClick();

		Assert.True(RunUntil(() => Connection.UserName == DefaultId, 30));
		Assert.Equal("given", Connection.Login.Password);
		Assert.Equal((byte)1, Connection.Login.Parameters.GetByte("mode"));
		Assert.Equal((int)Global.LoginPlatformType.Visitor, PlayerPrefs.GetInt("loginPlatform"));
		Assert.Empty(Alerts());
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// Each row blanks one of the two fields, and the reply must leave the saved platform 2 and the
	/// Temp_Password that LoginDefault stored unchanged.
	/// </summary>
	[Theory]
	[InlineData("", "given")]
	[InlineData(DefaultId, "")]
	public void AnIncompleteAccountFromTheServerIsNotSaved(string id, string pw)
	{
		LoginDefault();
		// The visitor test shows a saved account leaving the platform at the visitor value, so a
		// save here would show as a change from 2.
		PlayerSetting.SavePlayerSelectLoginPlatform(2);
		SFSObject account = new SFSObject();
		account.PutUtfString("id", id);
		account.PutUtfString("pw", pw);

		Reply("Sc_Default_Login_Id_Password", account);

		Assert.Equal(2, PlayerPrefs.GetInt("loginPlatform"));
		Assert.Equal(DefaultPassword, PlayerPrefs.GetString("Temp_Password"));
	}

	[Fact]
	public void SavedEmailAccountLogsInWithItsAddress()
	{
		BuildLogo();
		PlayerSetting.SavePlayerSelectLoginPlatform(2);
		PlayerSetting.SavePlayerEmailAndPassword("lord@example.com", "secret1");

		UiGameLogo.ProcessLogin();

		Assert.True(RunUntil(() => Connection != null && Connection.UserName == "lord@example.com", 30));
		Assert.Equal("secret1", Connection.Login.Password);
		Assert.Equal((byte)2, Connection.Login.Parameters.GetByte("mode"));
		Assert.Equal("CM20140120", Connection.Login.Parameters.GetUtfString("cm"));
		Assert.Equal("lord@example.com", PlayerPrefs.GetString("Login_Email_Id"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// Each row breaks one rule: the first address has no '@', and the second password is shorter
	/// than the first row's. The client must refuse before connecting, show that case's language
	/// string and hide the waiting overlay.
	/// </summary>
	[Theory]
	[InlineData("lord.example.com", "secret1", 557)]
	[InlineData("lord@example.com", "short", 561)]
	public void AMalformedEmailAccountIsRefusedBeforeConnecting(string email, string password, int languageId)
	{
		UiGameLogo logo = BuildLogo();
		PlayerSetting.SavePlayerSelectLoginPlatform(2);
		PlayerSetting.SavePlayerEmailAndPassword(email, password);

		UiGameLogo.ProcessLogin();
		// Five frames give any connection attempt time to show up, so a null Connection means none
		// was opened.
		EngineLoop.RunFrames(5);

		Assert.Null(Connection);
		Assert.Equal(new[] { Global.GetString(languageId) }, Alerts());
		Assert.False(logo.Waiting.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// With IsLocalServer off, the client uses the listed address set by ChangeServerIndex instead
	/// of the local one, so the attempt fails with string 1101 and no connection is recorded.
	/// </summary>
	[Fact]
	public void AnUnreachableServerIsReportedAndTheNextTryStartsFresh()
	{
		DebugController.Inst.IsLocalServer = false;
		LobbyNetworkManager.ChangeServerIndex("Asia", "2", "127.0.0.2", "9933");

		StartDefaultLogin();
		EngineLoop.RunFrames(5);

		Assert.Null(Connection);
		Assert.Equal(new[] { Global.GetString(1101) }, Alerts());

		// ChangeServerIndex is called again after IsLocalServer is restored because the address it
		// sets depends on that setting; the LoginDefault that follows shows the failed attempt
		// does not block a new login.
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Asia", "2", "127.0.0.2", "9933");
		LoginDefault();
		Assert.Empty(EngineLoop.Exceptions);
	}
}
