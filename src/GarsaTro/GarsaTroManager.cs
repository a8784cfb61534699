/*
 * Creates, tracks and removes the simulated players, keyed by a generated numeric name. AddPlayer
 * builds a player, gives it an account, name and password from that name, and either hands it to
 * GarsaTroManagerUI.onAddPlayer for a UI row or marks it auto-created. Removal disposes the
 * player's network, destroys its GameObject and lowers OnlinePlayerCount, which
 * GarsaTroNetworkSFSHandler raises on each successful login.
 */
using System;
using System.Collections.Generic;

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
    public class GarsaTroManager : SingletonMonoBehaviour< GarsaTroManager>
    {
        string serverIP;
        public string ServerIP
        {
            get;
            set;
        }
        
        
        /// <summary>
        /// Keyed by PlayerInfo().Name. Each player method below reads it, so AwakeSingleton must
        /// have created it before any of them is called.
        /// </summary>
        Dictionary< string , IGarsaTroPlayer> playerDictionary;

        new void Awake ()
        {
 	        base.Awake();
        }

        void AwakeSingleton()
        {            
            GarsaTroLog.Log( "GarsaTroManager Awake");
            playerDictionary = new Dictionary<string, IGarsaTroPlayer>();
        }
        
        public int PlayerCount()
        {
            return playerDictionary.Count;
        }
        
        public int OnlinePlayerCount
        {
            get;
            set;
        }
        
        public IGarsaTroPlayer AddPlayer( bool updateUI)
        {
            IGarsaTroPlayer newPlayer = GarsaTroSFSPlayer.NewInstance();
            
            // int.MaxValue has 10 digits, so the format is "{0:D10}": values are zero-padded to at
            // least 10 digits.
            string formatString = "{0:D" + int.MaxValue.ToString().Length + "}";
            // Ticks are 100 ns units, so dividing by 100 gives 10 µs steps; an id whose name is
            // already taken is stepped forward until it is free.
            Int64 id = DateTime.Now.Ticks / 100;
            // The loop tests the trimmed name that will be stored, not the raw id.
            while( playerDictionary.ContainsKey( string.Format( formatString, id).Substring( 4)))
            {
                id++;
            }
            // Substring(4) drops the first four digits. For example, id 42 formats as "0000000042"
            // and gives the name "000042", while id 1234567890123 is longer than ten digits, so it
            // is not padded and gives "567890123".
            string baseName = string.Format( formatString, id);
            baseName = baseName.Substring( 4);
           
            newPlayer.PlayerInfo().Account = string.Format( "{0}@garsatro.example", baseName);
            newPlayer.PlayerInfo().Name = baseName;
            newPlayer.PlayerInfo().Password = "123456";
            
            // A null result means no player was registered.
            if( playerDictionary.ContainsKey( newPlayer.PlayerInfo().Name) == true)
            {
                return null;
            }
            playerDictionary.Add( newPlayer.PlayerInfo().Name, newPlayer);
            
            if( updateUI == true)
            {
                newPlayer.PlayerInfo().PlayerType = GarsaTroConst.PlayerType.UICreate;
                // Needs GarsaTroManagerUI to have bound onAddPlayer already, or the delegate call
                // fails.
                SingletonMonoBehaviour<GarsaTroManagerUI>.Instance.onAddPlayer( newPlayer);
            }
            else
            {
                newPlayer.PlayerInfo().PlayerType = GarsaTroConst.PlayerType.AutoCreate;
            }
            
            return newPlayer;
        }
        
        public void RemovePlayer( IGarsaTroPlayer player)
        {
            playerDictionary.Remove(player.PlayerInfo().Name);
            OnRemovePlayer( player);
        }
        
        /// <summary>
        /// The player must be a Component, since its GameObject is reached through a cast.
        /// </summary>
        void OnRemovePlayer( IGarsaTroPlayer player)
        {
                player.Network().Dispose();
                NGUITools.Destroy( ((Component)player).gameObject);
                OnlinePlayerCount--;
        }
        
        public void RemoveAllPlayer()
        {
            // The dictionary is not changed while it is enumerated, because that would make the
            // foreach throw, so it is cleared only after every player has been torn down.
            foreach( KeyValuePair< string , IGarsaTroPlayer> pair in playerDictionary)
            {
                OnRemovePlayer( pair.Value);
            }
            
            playerDictionary.Clear();
        }
        
        public IGarsaTroPlayer GetPlayer( string name)
        {
            IGarsaTroPlayer player = null;
            // TryGetValue leaves player null when the name is unknown, so callers get null rather
            // than an exception.
            playerDictionary.TryGetValue( name, out player);
            
            return player;
        }
    }
}
