/*
 * Sends GM commands to the lobby server as command, param and opt strings, and attaches a debug
 * callback that returns early unless GM command debugging is enabled.
 */
using UnityEngine;

using Sfs2X.Entities.Data;


public class NetworkGMCommandDebug
{

    #region Debugction
	public static void Init()
	{
		// With +=, each call to Init adds DebugProcess to the delegate once more.
		LobbyNetworkManager.debugDelegate += DebugProcess;
	}

	public static void DebugProcess()
	{
		if (!DebugController.Inst.gmCommandDebug)
		{
            return;
        }

    }
    #endregion
}

public class NetworkGMCommand
{
    #region 注册网络返回函数
    public static void Init()
    {
        
    }
    #endregion
    #region  网络发送函数
    public static void GMCommand(string _command,string _param,string _opt)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutUtfString("command", _command);
        dt.PutUtfString("param", _param);
        dt.PutUtfString("opt", _opt);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GM_Command, dt);
    }
    /// <summary>
    /// The shorter overloads pass empty strings, so the server always receives all three keys.
    /// </summary>
    public static void GMCommand(string _command, string _param)
    {
        GMCommand(_command, _param, string.Empty);
    }
    public static void GMCommand(string _command)
    {
        GMCommand(_command, string.Empty, string.Empty);
    }
    #endregion
}
