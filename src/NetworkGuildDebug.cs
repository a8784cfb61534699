/*
 * Adds a keyboard hook to LobbyNetworkManager.debugDelegate that, when
 * DebugController.Inst.guildDebug is on, sends a guild request for a released key 1 to 4.
 */
using UnityEngine;

public class NetworkGuildDebug  {

	public static void Init()
    {
        LobbyNetworkManager.debugDelegate += DebugProcess;
    }

    public static void DebugProcess()
    {
        if (!DebugController.Inst.guildDebug) return;

        if (GameInput.OnKeyReleased(KeyCode.Alpha1))
        {
            GuildCreateTempData temp = new GuildCreateTempData();
            temp.name = "test1";
            temp.declaration = "walnut niubility2";
            temp.flag = "xxxx";

            NetworkGuild.SendCreateTemp(temp);
        }
        else if (GameInput.OnKeyReleased(KeyCode.Alpha2))
        {
            NetworkGuild.SendSearch(string.Empty, -1, 1);
        }
        else if (GameInput.OnKeyReleased(KeyCode.Alpha3))
        {
            NetworkGuild.SendCreateReal();
        }
        else if (GameInput.OnKeyReleased(KeyCode.Alpha4))
        {
            // Builds a flag string of three random numbers joined by |, for example 7|2|4; the
            // else-if chain sends at most one request per call.
            int a = NGUITools.RandomRange(1, 30);
            int b = NGUITools.RandomRange(1, 5);
            int c = NGUITools.RandomRange(1, 5);
            NetworkGuild.SendChangeFlag(string.Format("{0}|{1}|{2}",a,b,c));
        }
    }
}
