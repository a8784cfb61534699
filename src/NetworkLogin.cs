/*
 * Handles lobby login and account-binding messages. Init registers four handlers. The send methods
 * push the device model, an email and password bind, or an external account bind. The handlers
 * store credentials and the chosen login platform through PlayerSetting when the server reports
 * success. They show alerts through UIGlobalManager for each listed bind result.
 */
using Sfs2X.Entities.Data;

public class NetworkLogin
{
	public static void Init()
	{
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Default_Login_Id_And_Password, HandleDefaultLoginIdAndPw );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Email_Bind_Result, HandleEmailBind );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Facebook_Bind_Result, HandleFacebookBind );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Login_Elsewhere, HandleLoginElsewhere );
	}

	public static void SendLoginInfo()
	{
		SFSObject dt = new SFSObject();
		// The key is deviceMode, and its value is SystemInfo.deviceModel.
		dt.PutUtfString( "deviceMode", UnityEngine.SystemInfo.deviceModel );

		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Update_Login_Info, dt, null );
	}

	static void HandleLoginElsewhere( ISFSObject dt )
	{
		// The message content is ignored. Only its arrival triggers the login-elsewhere check.
		UIGlobalManager.Active.CheckShowLoginElsewhere();
	}

	static void HandleDefaultLoginIdAndPw( ISFSObject dt )
	{
		string id = dt.GetUtfString( "id" );
		string pw = dt.GetUtfString( "pw" );

		// Nothing is stored unless both id and password are non-empty. In that case the platform
		// is saved as Visitor along with the credentials.
		if ( !string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(pw) )
		{
			PlayerSetting.SavePlayerSelectLoginPlatform( (int)Global.LoginPlatformType.Visitor );
			PlayerSetting.SavePlayerDefaultAndPassword( id, pw );
		}
	}

	static void HandleEmailBind( ISFSObject dt )
	{
		string email = dt.GetUtfString( "email" );
		string pw = dt.GetUtfString( "password" );
		int result = dt.GetInt( "result" );

		// The int is cast to EmailBindReuslt. A value not listed in the cases shows no alert.
		switch ((Global.EmailBindReuslt)result) {
		case Global.EmailBindReuslt.Success:

			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(564), DataTables.GameConst.Color_Green_Positive );

			// The success alert shows even when email or password is empty. They are stored only
			// when both are present.
			if ( !string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(pw) )
			{
				PlayerSetting.SavePlayerEmailAndPassword( email, pw );
				PlayerSetting.SavePlayerSelectLoginPlatform( (int)Global.LoginPlatformType.Email );
				// The email and password are also kept in LobbyNetworkManager's static fields for
				// the current session.
				LobbyNetworkManager.ServerBindEmail = email;
				LobbyNetworkManager.ServerBindEmailPassword = pw;

				if (UIEmailBind.Active)
				{
					// The bind panel is updated only if it exists.
					UIEmailBind.Active.UpdateUi();
				}
			}

			break;

		case Global.EmailBindReuslt.BindByOther:
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(562), DataTables.GameConst.Color_Red_Negative );
			break;

		case Global.EmailBindReuslt.AlreadyBind:
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(563), DataTables.GameConst.Color_Red_Negative );
			break;

		case Global.EmailBindReuslt.None:
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(565), DataTables.GameConst.Color_Red_Negative );
			break;
		}
	}

	public static void SendBindEmail( string email, string password )
	{
		SFSObject dt = new SFSObject();
		dt.PutUtfString( "email", email );
		dt.PutUtfString( "password", password );

		// The outcome arrives through HandleEmailBind.
		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Login_Bind_Email, dt, null );
	}

	public static void SendBindFacebook( string facebookAccount )
	{
		SFSObject dt = new SFSObject();

		dt.PutUtfString( "facebookAccount", facebookAccount );

		// The outcome arrives through HandleFacebookBind.
		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Login_Bind_Facebook, dt, null );
	}

	static void HandleFacebookBind( ISFSObject dt )
	{
		string account = dt.GetUtfString( "facebookAccount" );
		int result = dt.GetInt( "result" );

		// The int is cast to FacebookBindResult. A value not listed in the cases does nothing.
		switch ((Global.FacebookBindResult)result) {
		case Global.FacebookBindResult.Success:
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(564), DataTables.GameConst.Color_Green_Positive );

			// The account and the login platform are saved only when a non-empty account came
			// back.
			if (!string.IsNullOrEmpty(account))
			{
				PlayerSetting.SavePlayerFacebookAccount( account );
				PlayerSetting.SavePlayerSelectLoginPlatform( (int)Global.LoginPlatformType.Facebook );
			}

			break;

		case Global.FacebookBindResult.BindByOther:
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(562), DataTables.GameConst.Color_Red_Negative );
			// Each failure result clears the stored account name. The success path saves the
			// account but leaves the name alone.
			PlayerSetting.SavePlayerFacebookAccountName( string.Empty );
			break;

		case Global.FacebookBindResult.AlreadyBind:
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(563), DataTables.GameConst.Color_Red_Negative );
			PlayerSetting.SavePlayerFacebookAccountName( string.Empty );
			break;

		case Global.FacebookBindResult.None:
			UIGlobalManager.Active.AddAndShowAlertMessage( Global.GetString(565), DataTables.GameConst.Color_Red_Negative );
			PlayerSetting.SavePlayerFacebookAccountName( string.Empty );
			break;
		}
	}
}
