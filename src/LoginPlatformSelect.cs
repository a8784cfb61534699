/// <summary>
/// Values of the saved "loginPlatform" choice (PlayerSetting.SavePlayerSelectLoginPlatform);
/// UiGameLogo.PressLogin reads 2 as the email login.
/// </summary>
public static class LoginPlatformSelect
{
	public const int Email = (int)Global.LoginPlatformType.Email;		// 2
}
