/*
 * Shows the account binding screen and picks a panel from the login platform saved in player
 * settings. Email and visitor players get the email entry form, Naver, Facebook and GameCenter
 * players get a read-only account panel, and Kakao leaves the panels as they are. Each panel
 * method sets the same five objects (platform chooser, entry form, bound panel, bind button and
 * exit button), then asks the button grid to reposition. A bind request is sent to the server only
 * after a waiting overlay is shown, and that overlay is registered with the matching bind-result
 * message.
 */
using UnityEngine;
using VelbeRio.Table;
public class UIEmailBind : UIControl {					// Inherit from UIControl.
	#region Public variable.
	/// <summary>
	/// Set in Awake and cleared in ReleaseMemory, so other code can reach the live screen; it is
	/// null after release.
	/// </summary>
	public static UIEmailBind Active;
	public GameObject Bind;
	//--------输入布局---------
	public UILabel UserInputEmail;	//邮箱输入
	public UILabel UserInputEmailPasswordInput;	//密码输入
	public UILabel UserInputConfirmEmailPasswordInput;	//确认密码输入
	public GameObject BindButton;		//绑定按钮

	//--------展示布局---------
	public GameObject Binded;		//已绑定界面
	public UILabel plateformTitle;	//平台类型
	public UILabel plateformAccount;//平台账号
	public UISprite plateformIcon;	//平台图标
	/// <summary>
	/// When true, PressBindEmail shows an alert and sends nothing.
	/// </summary>
	bool IsBinded = false;
	//--------选择绑定界面----------
	public GameObject Status_Platform;
	//--------退出按钮----------
	public GameObject ExitButton;
	
	public UIGrid buttonGrid;
	#endregion
	#region Private variable.
	/// <summary>
	/// Filled by ShowEmailInfo from the lobby network manager; SaveEmail also becomes the shown
	/// account text.
	/// </summary>
	private string SaveEmail = string.Empty;
	private string SavePassword = string.Empty;
	#endregion

	// Inherit from UIControl.
	#region Function defintion.
	/// <summary>
	/// Awakes this instance.
	/// </summary>
	private void Awake()
	{
		Active = this;
	}
	#region Inherit from UIControl.
	/// <summary>
	/// Releases the memory.
	/// </summary>
	public override void ReleaseMemory()
	{
		Active = null;
	}
	#endregion

	/// <summary>
	/// Inits the user interface data.
	/// </summary>
	/// <param name="fhId">Fh identifier.</param>
	/// <param name="dbIndex">Db index.</param>
	public override void InitUIData(int fhId, int dbIndex)
	{

		UpdateUi();
	}

	public void UpdateUi()
	{
		// This local, not the static instance field, receives the saved platform id that is
		// compared against the enum values below.
		int Active = 0;
		PlayerSetting.LoadPlayerSelectLoginPlatform (ref Active);
		// A saved value that matches none of these branches also leaves the panels untouched.
		if(Active == (int)Global.LoginPlatformType.Email)
		{
			SelectBindEmail();
		}
		else if(Active == (int)Global.LoginPlatformType.Naver)
		{
			ShowNaverInfo();
		}
		else if(Active == (int)Global.LoginPlatformType.Facebook)
		{
			// A saved Facebook platform shows the Facebook account panel, and a saved
			// GameCenter platform shows the Facebook panel.
			ShowFacebookInfo();
		}
		else if(Active == (int)Global.LoginPlatformType.Visitor)
		{
			SelectBindEmail();
		}
		else if(Active == (int)Global.LoginPlatformType.Kakao)
		{
			// Kakao gets no panel change, so whichever panels were already active stay active.
			return;
		}
		else if(Active == (int)Global.LoginPlatformType.GameCenter)
		{
			ShowFacebookInfo();
		}
	}

	public void OnQuit()
	{
		GlobalFunction.GetUIManager().CloseUI((int)UIInfo.Email_Bind, true);
	}

	public void OnReturnToLogin()
	{
		LobbyNetworkManager.Instance.ReturnToLoginSceneManual();
	}

	void OnBack()
	{
		this.OnQuit ();
	}

	/// <summary>
	/// Shows the platform chooser. The email and Facebook entries are turned on and the GameCenter
	/// and Kakao entries off, then both the chooser's inner grid and the button grid reposition so
	/// that hidden entries leave no gap.
	/// </summary>
	void ShowPlatform()
	{
		Status_Platform.SetActive (true);
		Bind.SetActive (false);
		Binded.SetActive(false);
		BindButton.SetActive(false);
		ExitButton.SetActive(true);
		// Entries are looked up by name from the structure component; a missing component or a
		// missing entry is skipped instead of being used.
		WalnutUiStructure statusEquip = Status_Platform.GetComponent<WalnutUiStructure> ();
		if (statusEquip != null) {
			GameObject email 		= statusEquip.GetObj<GameObject> ("email");
			GameObject facebook 	= statusEquip.GetObj<GameObject> ("facebook");
			GameObject gamecenter 	= statusEquip.GetObj<GameObject> ("gamecenter");
			GameObject kakao 		= statusEquip.GetObj<GameObject> ("kakao");
			UIGrid platform = statusEquip.GetObj<UIGrid> ("grid");
			if (email != null) {
				email.SetActive(true);
			}
			if (facebook != null) {
				facebook.SetActive(true);
			}
			if (gamecenter != null) {
				gamecenter.SetActive(false);
			}
			if (kakao != null) {
				kakao.SetActive(false);
			}
			if(platform!=null)
			{
				platform.repositionNow = true;
			}
		}
		// Runs even when the structure component is missing, so the bottom buttons still lay out
		// again.
		buttonGrid.repositionNow = true;
	}

	/// <summary>
	/// Reads the Naver account saved in player settings and formats it into a localized template;
	/// the title, icon and template come from fixed string and sprite ids.
	/// </summary>
	void ShowNaverInfo()
	{
		string naverAccount = string.Empty;
		PlayerSetting.LoadPlayerNaverAccount (ref naverAccount);
		plateformTitle.text = Global.GetString (22004);
		GlobalFunction.ChangeSpriteAtlas (plateformIcon, 154);
		plateformAccount.text = string.Format (Global.GetString (22103), naverAccount);
		Status_Platform.SetActive (false);
		Bind.SetActive(false);
		Binded.SetActive(true);
		BindButton.SetActive(false);
		ExitButton.SetActive(true);
		buttonGrid.repositionNow = true;
	}

	void ShowEmailInfo()
	{
		// Unlike the other account panels, the account text here comes from values held by the
		// lobby network manager, not from player settings.
		SaveEmail = LobbyNetworkManager.ServerBindEmail;
		SavePassword = LobbyNetworkManager.ServerBindEmailPassword;
		plateformTitle.text = Global.GetString (22000);
		GlobalFunction.ChangeSpriteAtlas (plateformIcon, 150);
		plateformAccount.text = SaveEmail;
		Status_Platform.SetActive (false);
		Bind.SetActive(false);
		Binded.SetActive(true);
		BindButton.SetActive(false);
		ExitButton.SetActive(true);
		buttonGrid.repositionNow = true;
	}

	/// <summary>
	/// Checks the email form and sends a bind request. The checks run in this order: the
	/// already-bound flag, then password confirmation, then LobbyNetworkManager.DoEmailLoginCheck;
	/// the first one that fails ends the method.
	/// </summary>
	public void PressBindEmail()
	{
		if(IsBinded == true)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(556),DataTables.GameConst.Color_Red_Negative);
			return;
		}
		string email = UserInputEmail.text;
		string password = UserInputEmailPasswordInput.text;
		string passwordConfirm = UserInputConfirmEmailPasswordInput.text;
		// Exact string comparison, e.g. "abc" and "abc " differ and raise the mismatch alert
		// before the email check ever runs.
		if(password!=passwordConfirm)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(584),DataTables.GameConst.Color_Red_Negative);
			return;
		}
		// When the check returns false, no request is sent and this method shows nothing itself.
		if (LobbyNetworkManager.DoEmailLoginCheck (email, password)) 
		{
			UIGlobalManager.Active.ShowReconnectWaiting(1);
			// Registers the bind-result message with the waiting overlay before the request goes
			// out, which pairs the overlay with the server's reply.
			UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Email_Bind_Result);
			NetworkLogin.SendBindEmail(email,password);
		}
	}

	/// <summary>
	/// Shows the email form and clears all three input labels each time, so text from an earlier
	/// visit does not stay.
	/// </summary>
	void SelectBindEmail()
	{
		Status_Platform.SetActive (false);
		BindButton.SetActive(true);
		ExitButton.SetActive(true);
		Bind.SetActive (true);
		Binded.SetActive(false);
		UserInputEmail.text = string.Empty;
		UserInputEmailPasswordInput.text = string.Empty;
		UserInputConfirmEmailPasswordInput.text = string.Empty;
	    buttonGrid.repositionNow = true;
	}

	void SelectBindFacebook()
	{
	}

	void ShowFacebookInfo()
	{
		string FacebookAccountName = string.Empty;
		
		// Prefers the saved Facebook display name and falls back to the saved Facebook account
		// when the name is null or empty.
		PlayerSetting.LoadPlayerFacebookAccountName (ref FacebookAccountName);
		if (string.IsNullOrEmpty (FacebookAccountName)) {
			PlayerSetting.LoadPlayerFacebookAccount(ref FacebookAccountName);
		}
		plateformTitle.text = Global.GetString (22002);
		GlobalFunction.ChangeSpriteAtlas (plateformIcon, 155);
		plateformAccount.text = FacebookAccountName;
		Status_Platform.SetActive (false);
		Bind.SetActive(false);
		Binded.SetActive(true);
		BindButton.SetActive(false);
		ExitButton.SetActive(true);
		buttonGrid.repositionNow = true;
	}

	/// <summary>
	/// Receives the outcome of a Facebook login. Only Success sends a bind request, Failure and
	/// Cancel show an alert, and any other status does nothing.
	/// </summary>
	public void HandleFacebookLoginResult(string accountName, Global.LoginStatus result,string failureInfo = "")
	{
		if (result == Global.LoginStatus.Success) {
			UIGlobalManager.Active.ShowReconnectWaiting(1);
			UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Facebook_Bind_Result);
			NetworkLogin.SendBindFacebook (accountName);
		} else if (result == Global.LoginStatus.Failure) {
			// A null or empty failureInfo falls back to a localized default message.
			if(string.IsNullOrEmpty(failureInfo) ){
				UIGlobalManager.Active.AddAndShowAlertMessage (Global.GetString (22065), DataTables.GameConst.Color_Red_Negative);
			}else{
				UIGlobalManager.Active.AddAndShowAlertMessage (failureInfo, DataTables.GameConst.Color_Red_Negative);
			}
		} else if (result == Global.LoginStatus.Cancel) {
			// Cancel is shown in the positive green color, not in the red used for failures.
			UIGlobalManager.Active.AddAndShowAlertMessage (Global.GetString (22066), DataTables.GameConst.Color_Green_Positive);
		}
	}
	#endregion
}
