/*
 * Turns SmartFox connection, login and extension events for one player into changes to that
 * player's PlayerState and to the manager's OnlinePlayerCount. Extension responses go on to the
 * player's GarsaTroSFSPlayerLogic.
 */
using GarsaTro;
using Sfs2X.Util;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Core;
using Sfs2X.Exceptions;
using Sfs2X.Logging;
using Sfs2X.Requests;
using UnityEngine;

namespace GarsaTro
{
    public class GarsaTroNetworkSFSHandler : IGarsaTroNetworkHandler
    {
        IGarsaTroPlayer player;
        
        public GarsaTroNetworkSFSHandler( IGarsaTroPlayer smithPlayer)
        {
            player = smithPlayer;
        }
        
        public void OnConnection( Sfs2X.Core.BaseEvent evt)
        {
            bool success = (bool)evt.Params[ "success"];
            string error = (string)evt.Params["errorMessage"];
            
            GarsaTroLog.Log( "OnConnection " + success);
            
            // A failed connection and a lost connection both end in ConnectError.
            player.PlayerInfo().PlayerState = ( success == true) ? GarsaTroConst.PlayerState.Connected : GarsaTroConst.PlayerState.ConnectError;
        }
        
        public void OnConnectionLost( Sfs2X.Core.BaseEvent evt)
        {
            GarsaTroLog.Log( "OnConnectionLost");
            
            player.PlayerInfo().PlayerState = GarsaTroConst.PlayerState.ConnectError;
        }
        
        public void OnLogin( Sfs2X.Core.BaseEvent evt)
        {
            // A login event without a "success" key is treated as a success.
            bool success = evt.Params.ContainsKey( "success") ? ( bool)evt.Params[ "success" ] : true;
            GarsaTroLog.Log( "OnLogin " + success);
            
            if (success == true)
                GarsaTroLog.Log( "Login success!");
            else
                GarsaTroLog.Log( "Login error: " + (string)evt.Params[ "errorMessage" ]);

            if( success == true)
            {
                // Only Registering and Logining move to a new state. Any other state stays as it
                // is, but the login still counts as online.
                if( player.PlayerInfo().PlayerState == GarsaTroConst.PlayerState.Registering)
                {
                    player.PlayerInfo().PlayerState = GarsaTroConst.PlayerState.Registered;
                }
                else if( player.PlayerInfo().PlayerState == GarsaTroConst.PlayerState.Logining)
                {
                    player.PlayerInfo().PlayerState = GarsaTroConst.PlayerState.MySelf;
                }
                
                // Each successful login adds one here; GarsaTroManager.OnRemovePlayer subtracts
                // one when the player is removed.
                SingletonMonoBehaviour<GarsaTroManager>.Instance.OnlinePlayerCount++;
            }
            else
            {
                player.PlayerInfo().PlayerState = GarsaTroConst.PlayerState.LoginError;
            }
        }
        
        public void OnLoginError( Sfs2X.Core.BaseEvent evt)
        {
            string error = evt.Params[ "errorMessage" ].ToString();
            GarsaTroLog.LogWarning( "Login Error " + error);
            player.PlayerInfo().PlayerState = GarsaTroConst.PlayerState.LoginError;
            SingletonMonoBehaviour<GarsaTroManager>.Instance.OnlinePlayerCount++;
        }
        
        public void OnLogout( Sfs2X.Core.BaseEvent evt)
        {
            GarsaTroLog.Log( "OnLogout");
        }
        
        /// <summary>
        /// The player's logic must be a GarsaTroSFSPlayerLogic, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public void OnExtensionResponse( Sfs2X.Core.BaseEvent evt)
        {
            ((GarsaTroSFSPlayerLogic)player.PlayerLogic()).HandleExtensionResponse( evt);
        }
    }
}
