/// <summary>
/// Login request modes, sent as the byte "mode" of the login parameters. The numbers are those
/// LobbyNetworkManager.DoLoginOperator dispatches on, the same as Global.LoginType.
/// </summary>
public enum LoginMode
{
	LoginMode_Default = -1,			// no mode chosen yet; DoLoginOperator sends nothing for it
	LoginMode_Registe_Default = (int)Global.LoginType.DefaultRegister,			// 0
	LoginMode_Login_Default = (int)Global.LoginType.DefaultLogin,				// 1
	LoginMode_Login_Email = (int)Global.LoginType.EmailLogin,					// 2
	LoginMode_FindPassword = (int)Global.LoginType.EmailFindPassword,			// 3
	LoginMode_GetSecurityCode = (int)Global.LoginType.GetSecurityCode,			// 5
	LoginMode_Login_Email_Check = (int)Global.LoginType.EmailLoginCheck,		// 6
	LoginMode_Registe_Email = (int)Global.LoginType.EmailRegister,				// 7
	LoginMode_NaverLogin = (int)Global.LoginType.NaverLogin,					// 8
	LoginMode_KakaoLogin = (int)Global.LoginType.KakaoLogin,					// 9
	LoginMode_UnRegistrationNaver = (int)Global.LoginType.NaverUnRegister,		// 11
	LoginMode_FacebookLogin = (int)Global.LoginType.FacebookLogin,				// 12
	LoginMode_UnRegistrationFacebook = (int)Global.LoginType.FacebookUnRegister,	// 13
}
