/// <summary>
/// Login operations UiGameLogo passes to LobbyNetworkManager.ConnectToLobbyServer as the mode.
/// Each number is the DoLoginOperator case that does what the caller asks (Global.LoginType).
/// </summary>
public enum SDOAuthProtocol_MsgOpCode_Tag
{
	SDOAuthProtocol_Default_Register_Req = (int)Global.LoginType.DefaultRegister,				// 0
	SDOAuthProtocol_Default_Login_Req = (int)Global.LoginType.DefaultLogin,						// 1
	SDOAuthProtocol_Offline_Login_Req = (int)Global.LoginType.EmailLogin,						// 2, email login
	SDOAuthProtocol_Offline_SessionPasswd_Req = (int)Global.LoginType.EmailFindPassword,		// 3, email + security code
	SDOAuthProtocol_Offline_Avatar_FindPasswd_Req = (int)Global.LoginType.GetSecurityCode,		// 5, sent without account
	SDOAuthProtocol_Offline_Email_Check_Req = (int)Global.LoginType.EmailLoginCheck,			// 6
	SDOAuthProtocol_Offline_Register_Req = (int)Global.LoginType.EmailRegister,					// 7, email register
	SDOAuthProtocol_Login_Req = (int)Global.LoginType.NaverLogin,								// 8, Naver
	SDOAuthProtocol_Kakao_Login_Req = (int)Global.LoginType.KakaoLogin,							// 9
	SDOAuthProtocol_Logout_Req = (int)Global.LoginType.NaverUnRegister,							// 11, unregister Naver
	SDOAuthProtocol_Facebook_Login_Req = (int)Global.LoginType.FacebookLogin,					// 12
	SDOAuthProtocol_DeleteAccount_Req = (int)Global.LoginType.FacebookUnRegister,				// 13, unregister Facebook
	Lj_Login_Req = (int)Global.LoginType.ChinaLj_Login,											// 14
	ITOP_Login_Req = (int)Global.LoginType.China360_Login,										// 15, 360
	Baidu_Login_Req = (int)Global.LoginType.ChinaBaidu_Login,									// 16
	XiaoMi_Login_Req = (int)Global.LoginType.ChinaXiaoMi_Login,									// 18
	Wdj_Login_Req = (int)Global.LoginType.ChinaWdj_Login,										// 19
	Uc_Login_Req = (int)Global.LoginType.ChinaUc_Login,											// 20
	Tencent_Login_Req = (int)Global.LoginType.ChinaTencent_Login,								// 21
	Lenovo_Login_Req = (int)Global.LoginType.ChinaLenovo_Login,									// 22
}
