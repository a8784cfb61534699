using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using UnityEngine;
using VelbeRio.Updater;

public class ConnectCheckLogic : MonoBehaviour
{
	private static ConnectCheckLogic _inst = null;
	public static ConnectCheckLogic Inst 
	{
		get
		{
			if (_inst == null)
			{
				GameObject go = new GameObject("ConnectCheckLogic");
				_inst = go.AddComponent<ConnectCheckLogic>();
			}
			return _inst;
		}
	}

	public void ReConnect()
	{
		Invoke("ReturnToLoginSceneOverTime", 3.0f);
		
        if (DebugController.Inst.IgnoreAssetBundle)
        {
            UiGameLogo.ProcessLogin();
        }
        else
        {
			StartCheck();
        }
	}

    private void Login()
    {
        Debug.Log("OK LOGIN~");
        string email = string.Empty;
        string password = string.Empty;
        
        PlayerSetting.LoadPlayerEmailAndPassword(ref email, ref password);
        if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
        {
            PressLoginEmail(email, password);
        }
        else
        {
            PressLoginDefault();
        }
    }

    private void PressLoginEmail(string email, string password)
    {
		if (LobbyNetworkManager.DoEmailLoginCheck(email, password))
            LobbyNetworkManager.ConnectToLobbyServer(email, password, 2);
    }

    private void PressLoginDefault()
    {
        string uid = string.Empty;
        string password = string.Empty;
        PlayerSetting.LoadPlayerDefaultAndPassword(ref uid, ref password);
        if (LobbyNetworkManager.DoDefalutLoginCheck(uid, password))
        {
            LobbyNetworkManager.ConnectToLobbyServer(uid, password, 1);
        }
        else
        {
            LobbyNetworkManager.ConnectToLobbyServer(uid, password, 0);
        }
    }
    
    public void StartCheck()
    {
		isOverTime = false;
		AssetBundleManager.SetUrlRoot(Global.GetServerDataUrl());
		StartCoroutine(FileManager.Inst.NeedUpdate(CheckHandler));
    }

	private bool isOverTime = false;
	private void CheckHandler(CheckResult _checkResult)
	{
		if (isOverTime)
		{
			return;
		}
		
		Debug.Log(_checkResult);
		switch (_checkResult)
		{
		case CheckResult.VersionOK:
			UiGameLogo.ProcessLogin();
			break;
		default:
			LobbyNetworkManager.Instance.ReturnToLoginScene();
			break;
		}
	}

    private void ReturnToLoginSceneOverTime()
    {
		Debug.Log("ReturnToLoginSceneOverTime~~");
		isOverTime = true;
        LobbyNetworkManager.Instance.ReturnToLoginScene();
    }
}
