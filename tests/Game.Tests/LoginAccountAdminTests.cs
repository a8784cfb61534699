using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

// Account admin
public class LoginAccountAdminTests : LoginTest
{
	/// <summary>
	/// Payload of "Sc_Email_Bind_Result" with a fixed email and password, so tests can compare what
	/// gets saved; only the result code varies.
	/// </summary>
	static SFSObject EmailBindResult(Global.EmailBindReuslt result)
	{
		SFSObject dt = new SFSObject();
		dt.PutUtfString("email", "lord@example.com");
		dt.PutUtfString("password", "secret1");
		dt.PutInt("result", (int)result);
		return dt;
	}

	[Fact]
	public void ABoundEmailBecomesTheAccountOfTheNextLogin()
	{
		LoginDefault();

		Reply("Sc_Email_Bind_Result", EmailBindResult(Global.EmailBindReuslt.Success));

		Assert.Equal(new[] { Global.GetString(564) }, Alerts());
		Assert.Equal("lord@example.com", LobbyNetworkManager.ServerBindEmail);
		Assert.Equal("secret1", LobbyNetworkManager.ServerBindEmailPassword);
		Assert.Equal((int)Global.LoginPlatformType.Email, PlayerPrefs.GetInt("loginPlatform"));

		// After a successful bind, a fresh login from the logo screen must use the bound email and
		// password and send mode 2.
		BuildLogo();
		UiGameLogo.ProcessLogin();
		Assert.True(RunUntil(() => Connection.Login.UserName == "lord@example.com", 30));
		Assert.Equal("secret1", Connection.Login.Password);
		Assert.Equal((byte)2, Connection.Login.Parameters.GetByte("mode"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData(Global.EmailBindReuslt.BindByOther, 562)]
	[InlineData(Global.EmailBindReuslt.AlreadyBind, 563)]
	[InlineData(Global.EmailBindReuslt.None, 565)]
	public void ARefusedEmailBindChangesNoAccount(Global.EmailBindReuslt result, int languageId)
	{
		LoginDefault();

		Reply("Sc_Email_Bind_Result", EmailBindResult(result));

		// Each refusal code maps to its own language string, and the login platform and saved
		// email are left as they were, unlike the success path's Email platform.
		Assert.Equal(new[] { Global.GetString(languageId) }, Alerts());
		Assert.Equal(1, PlayerPrefs.GetInt("loginPlatform"));
		Assert.Equal("", PlayerPrefs.GetString("Login_Email_Id"));
	}

	[Theory]
	[InlineData(Global.FacebookBindResult.Success, "fb-1001", 3)]
	[InlineData(Global.FacebookBindResult.BindByOther, "", 1)]
	public void AFacebookBindSavesTheAccountOnlyOnSuccess(Global.FacebookBindResult result, string savedAccount, int platform)
	{
		LoginDefault();
		// The account name is saved before the reply so the test can see whether success keeps it
		// in Login_Facebook_Account_Name or a refusal clears it.
		PlayerSetting.SavePlayerFacebookAccountName("Aldric FB");
		SFSObject dt = new SFSObject();
		dt.PutUtfString("facebookAccount", "fb-1001");
		dt.PutInt("result", (int)result);

		Reply("Sc_Facebook_Bind_Result", dt);

		Assert.Equal(savedAccount, PlayerPrefs.GetString("Login_Facebook_Account"));
		Assert.Equal(platform, PlayerPrefs.GetInt("loginPlatform"));
		Assert.Equal(result == Global.FacebookBindResult.Success ? "Aldric FB" : "", PlayerPrefs.GetString("Login_Facebook_Account_Name"));
	}

	/// <summary>
	/// The account screens' actions each open the login channel with their own mode; the server's answer comes
	/// back on it as a login refusal carrying a code.
	/// </summary>
	[Theory]
	[InlineData("register", 7, "lord@example.com", "secret1")]
	[InlineData("check", 6, "lord@example.com", "secret1")]
	[InlineData("find-password", 3, "lord@example.com", "4821")]
	[InlineData("unbind-naver", 11, "naver-77", "")]
	[InlineData("unbind-facebook", 13, "fb-1001", "")]
	public void AccountActionsGoOverTheLoginChannelWithTheirMode(string action, int mode, string user, string password)
	{
		UiGameLogo logo = BuildLogo();
		// Each case drives the screen as a player would; for find-password the server's code and
		// the typed code are set alike, and the typed code is what is sent as the password.
		switch (action)
		{
			case "register":
				logo.PressLoginEmailRegist("lord@example.com", "secret1");
				break;
			case "check":
				logo.PressLoginEmailCheck("lord@example.com", "secret1");
				break;
			case "find-password":
				logo.ServerFindPasswordSecurityCode.text = "4821";
				logo.UserInputFindPasswordEmail.text = "lord@example.com";
				logo.UserInputFindPasswordSecurityCode.text = "4821";
				logo.SendMessage("FindPassword");
				break;
			case "unbind-naver":
				// The saved Naver account is what the unbind sends as the user name, with an empty
				// password; the Facebook case works the same way.
				PlayerSetting.SavePlayerNaverAccount("naver-77");
				logo.UnregistNaverAccount();
				break;
			case "unbind-facebook":
				PlayerSetting.SavePlayerFacebookAccount("fb-1001");
				logo.UnregisterFacebookAccount();
				break;
		}

		// Both checks are needed: the connection exists before its login request is made.
		Assert.True(RunUntil(() => Connection != null && Connection.Login != null, 30));
		LoginRequest login = Connection.Login;
		Assert.Equal(user, login.UserName);
		Assert.Equal(password, login.Password);
		Assert.Equal((byte)mode, login.Parameters.GetByte("mode"));
		Assert.Equal("CM20140120", login.Parameters.GetUtfString("cm"));
		// Only a registration repeats the password for the server to store.
		Assert.Equal(action == "register" ? password : null, login.Parameters.GetUtfString("ps"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AnEmailCheckTheServerPassesSavesTheEmailAccount()
	{
		UiGameLogo logo = BuildLogo();
		// The server answers the check with a refusal whose message is the code name, which the
		// screen treats as a pass and shows as alert 585.
		StandInServer.RefuseNextLogin(Global.LoginErrorCode.Email_Login_Check_OK.ToString());

		logo.PressLoginEmailCheck("lord@example.com", "secret1");

		Assert.True(RunUntil(() => Alerts().Count > 0, 30));
		Assert.Equal(new[] { Global.GetString(585) }, Alerts());
		Assert.Equal("lord@example.com", PlayerPrefs.GetString("Login_Email_Id"));
		Assert.Equal(LoginPlatformSelect.Email, PlayerPrefs.GetInt("loginPlatform"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ASecurityCodeAnswerFillsTheFindPasswordScreen()
	{
		UiGameLogo logo = BuildLogo();
		// The text after the bar is the code: "04821" shows as "4821", so the leading zero is lost
		// on the way to the label.
		StandInServer.RefuseNextLogin(Global.LoginErrorCode.SecurityCode.ToString() + "|04821");

		// What the find-password popup asks for when it opens.
		LobbyNetworkManager.ConnectToLobbyServer(string.Empty, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Offline_Avatar_FindPasswd_Req);

		Assert.True(RunUntil(() => logo.ServerFindPasswordSecurityCode.text != "", 30));
		Assert.Equal("4821", logo.ServerFindPasswordSecurityCode.text);
		Assert.Empty(Alerts());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ABannedAccountIsToldTheTimeLeftAndTheReason()
	{
		// Fields after the code are 7200, the reason and 3600; the alert shows "1:00:00", which is
		// the last field, 3600 seconds, not the 7200.
		StandInServer.RefuseNextLogin(Global.LoginErrorCode.LoginBanedByGm.ToString() + "|7200|cheating|3600");

		StartDefaultLogin();

		Assert.True(RunUntil(() => Alerts().Count > 0, 30));
		Assert.Equal(new[] { string.Format(Global.GetString(22120), "1:00:00", "cheating") }, Alerts());
		// A banned login leaves the connection with no user name.
		Assert.Null(Connection.UserName);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData(2, "new@example.com")]
	[InlineData(1, "old@example.com")]
	public void ARegistrationThatLogsInReplacesTheSavedEmailOnlyForAnEmailPlayer(int platform, string savedEmail)
	{
		UiGameLogo logo = BuildLogo();
		// Platform 2 counts as an email player and takes the new address; with platform 1 the old
		// one stays, and the platform itself never changes.
		PlayerSetting.SavePlayerSelectLoginPlatform(platform);
		PlayerSetting.SavePlayerEmailAndPassword("old@example.com", "oldpass1");

		logo.PressLoginEmailRegist("new@example.com", "newpass1");

		Assert.True(RunUntil(() => Connection != null && Connection.UserName == "new@example.com", 30));
		Assert.Equal(savedEmail, PlayerPrefs.GetString("Login_Email_Id"));
		Assert.Equal(platform, PlayerPrefs.GetInt("loginPlatform"));
	}

	/// <summary>
	/// The agreements screen: two check boxes that report to it, and the confirm button.
	/// </summary>
	static UiAgreements BuildAgreements()
	{
		// Kept inactive while fields are wired so the screen's startup code sees them set;
		// activation and a tick then run it.
		GameObject go = new GameObject("Agreements");
		go.SetActive(false);
		UiAgreements screen = go.AddComponent<UiAgreements>();
		screen.Agreements = Child(go, "Panel");
		screen.ButtonEnable = Child(go, "ButtonEnable");
		screen.ButtonDisable = Child(go, "ButtonDisable");
		screen.LeftCheckbox = Child(go, "Left").AddComponent<UICheckbox>();
		screen.RightCheckbox = Child(go, "Right").AddComponent<UICheckbox>();
		foreach (UICheckbox box in new[] { screen.LeftCheckbox, screen.RightCheckbox })
		{
			// Unticked at start, and each box reports its changes to the screen object.
			box.startsChecked = false;
			box.eventReceiver = go;
		}
		go.SetActive(true);
		EngineLoop.Tick();
		return screen;
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void AgreementsAreSavedOnlyWhenBothBoxesAreTicked(bool left, bool right)
	{
		UiAgreements screen = BuildAgreements();

		screen.LeftCheckbox.isChecked = left;
		screen.RightCheckbox.isChecked = right;
		// Confirming with both boxes ticked shows the enable button, saves the agreements and
		// hides the panel; with either box unticked each of these is reversed.
		screen.SendMessage("OnConfirm");

		bool both = left && right;
		Assert.Equal(both, screen.ButtonEnable.activeSelf);
		Assert.Equal(!both, screen.ButtonDisable.activeSelf);
		Assert.Equal(both, PlayerSetting.LoadAgreements());
		Assert.Equal(!both, screen.Agreements.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
