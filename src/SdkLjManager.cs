using UnityEngine;
using System;
using System.Collections;

using LitJson;

public class SdkLjManager : MonoBehaviour {

	public static SdkLjManager Active;

	private static bool isLogin = false;
	private static bool isExit = false;

	private string mProductCode = string.Empty;
	private string mChannelId = string.Empty;
	private string mChannelLabel = string.Empty;
	private string mChannelUid = string.Empty;
	private string mChannelUsername = string.Empty;
	private string mUid = string.Empty;
	private string mToken = string.Empty;

    public static string ExtData_IdCreateRole = "createRole";
    public static string ExtData_IdEnterServer = "enterServer";
    public static string ExtData_IdLevelUp = "levelUp";

    public static string ExtData_PartyName = "无帮派";

	public string Uid { get { return mUid; } }

	void Start () {
		DontDestroyOnLoad(gameObject);
		Active = this;
		gameObject.name = "SdkLjManager";
	}
	

	public void Login (string customparams) {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				currentActivity.Call ("Login", customparams);
			}
		}
	}

    // itemName < 15 char, unitPrice > 0.02 dollor
	public void Charge (string itemName, int unitPrice, int defaultCount, string callBackInfo, string callBackUrl) {
		if (isLogin) {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					currentActivity.Call ("charge", itemName, unitPrice, defaultCount, callBackInfo, callBackUrl);
				}
			}
		} else {
			this.ShowAndroidToast ("please login first");
		}
	}

    // unitName, 15 char, num unitPrice, >0.02 dollor, count>0
    public void Pay(int total, string unitName, int count, string callBackInfo, string callBackUrl) {
        if (isLogin) {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
                    currentActivity.Call ("pay", total, unitName, count, callBackInfo, callBackUrl);
                }
            }
        } else {
            this.ShowAndroidToast ("please login first");
        }
    }

	public void Logout (string customparms) {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				currentActivity.Call ("Logout", customparms);
			}
		}
	}

	public void Exit () {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				currentActivity.Call ("exit");
			}
		}
	}

    public void SetExtData(string id, string roleId, string roleName, int roleLevel, int zoneId, string zoneName, int balance, int vip, string partyName) {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				currentActivity.Call ("setExtData", id, roleId, roleName, roleLevel, zoneId, zoneName, balance, vip, partyName);
			}
		}
    }

	public void ReleaseResource () {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				currentActivity.Call ("releaseResource");
			}
		}
	}

	public void ShowAndroidToast (string info) {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				currentActivity.Call ("showToast", info);
			}
		}
	}

	public static string GetManifestData(string name) {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				string apiKey = currentActivity.Call<string>("getMainifestMetaData", name);
				return apiKey;
			}
		}
	}

	public static string GetChannelLabel() {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				string channelLabel = currentActivity.Call<string>("getChannelLabel");
				return channelLabel;
			}
		}
	}

	#region logic

	private void StartCheckLogin() {
		StartCoroutine(CheckLogin());
	}

	IEnumerator CheckLogin()
	{
		string param = "productCode=" + mProductCode + "&token=" + mToken + "&channel=" + mChannelId + "&userId=" + mUid + "&t=" + UnityEngine.Random.Range(0, 1234567890);
		WWW www = new WWW(Global.SdkLjCheckLoginUrl + "?" + param);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error))
		{
            if (www.text.Equals("true")) {
                HandleLoginSuccess();
            } else {
                HandleLoginFailure();
            }
		}
		else
		{
			HandleLoginFailure();
		}
	}

	private void HandleLoginSuccess() {
		if (UiGameLogo.Active) {
			string loginToken = mUid + '|' + mChannelUid + '|' + mChannelLabel;
			UiGameLogo.Active.HandleLjLoginResult(loginToken, Global.LoginStatus.Success);
		}
	}

	private void HandleLoginFailure() {
		if (UiGameLogo.Active) {
			UiGameLogo.Active.HandleLjLoginResult(string.Empty, Global.LoginStatus.Failure);
		}
	}

	#endregion logic

	#region callback

	private void onLoginSuccess(string msg) {
		Log("onLoginSuccess");
		isLogin = true;

		JsonData data = JsonMapper.ToObject(msg);

		mProductCode = (string)data["productcode"];
		mChannelId = (string)data["channelid"];
		mChannelLabel = (string)data["channellabel"];
		mChannelUid = (string)data["channeluid"];
		mChannelUsername = (string)data["username"];
		mUid = (string)data["uid"];
		mToken = (string)data["token"];

		StartCheckLogin();
	}

	private void onLoginFailed(string msg) {
		Log("onLoginFailed: " + msg);

		JsonData data = JsonMapper.ToObject(msg);
		string failtips = (string)data["failtips"];              //失败的提示
		string customparams = (string)data["customparams"];      //透传参数

		HandleLoginFailure();
	}

	private void onLogout(string msg) {
		Log("onLogout: " + msg);

		isLogin = false;
        if (!UiLoading.isLoadingUI) {
            PlayerPrefs.DeleteAll();
		    if (UiGameLogo.Active == null) {
		    	LobbyNetworkManager.Instance.ReturnToLoginSceneManual();
		    } else {
				Login(string.Empty);
		    }
        }
	}
	
	private void onNo3rdExiterProvide(string msg) {
		Log("onNo3rdExiterProvide: " + msg);
		
		UIGlobalManager.Active.ShowQuitWarning();
	}

	private void onExit(string msg) {
		Log("onExit: " + msg);

		ReleaseResource();
		Application.Quit();
	}

	private void chargeonSuccess(string msg) {
		Log("chargeonSuccess: " + msg);
	}

	private void chargeonFail(string msg) {
		Log("chargeonFail: " + msg);
	}

	private void payonSuccess(string msg) {
		Log("payonSuccess: " + msg);
	}

	private void payonFail(string msg) {
		Log("payonFail: " + msg);
	}

	private void afterSuccess(string msg) {
		Log("afterSuccess: " + msg);
	}

	private void afterFailed(string msg) {
		Log("afterFailed: " + msg);
	}

    private void Log(string msg) {
        Debug.Log(msg);
    }
    #endregion callback
}
