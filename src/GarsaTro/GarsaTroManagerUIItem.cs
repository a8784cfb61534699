/*
 * A grid row that shows one bot's account, name, password, live state, IP and port, and sends a
 * chosen function to that bot's logic. OnAdd binds the bot and fills the fixed labels. Update then
 * refreshes state, IP and port every frame. The popup lists the keys of
 * GarsaTroConst.UIFunctionDictionary, and the button routes through _DoFunction to DoFunction.
 * DoFunction maps the key to a method name and calls it with SendMessage on the bot's logic
 * component.
 */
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
    /// <summary>
    /// One grid row showing a single bot's details, state and address, with a per-bot function
    /// picker.
    /// </summary>
    public class GarsaTroManagerUIItem : MonoBehaviour
    {
        /// <summary>
        /// Init checks this flag before looking up widgets.
        /// </summary>
        bool bInited = false;
        
        WalnutUiStructure uiStructure;
        WalnutUiStructure UiStructure
        {
            // Reading the property runs Init first.
            get{ Init(); return uiStructure;}
        }
        
        /// <summary>
        /// This is set by OnAdd and read by Update and DoFunction, so both fail until a bot is
        /// bound.
        /// </summary>
        public IGarsaTroPlayer smithPlayer;
        
        WalnutUiStructure playerInfo;
        WalnutUiStructure playerFunction;
        
        UIPopupList uIPopupListFunctionList;
        
        UILabel uILabelState;
        UILabel uILabelIp;
        UILabel uILabelPort;
        
        /// <summary>
        /// Finds the row's child widgets and builds the function list.
        /// </summary>
        void Init()
        {
            if( bInited == false)
            {
                // The row's prefab must contain children named "info" and "function", with the
                // named labels under "info".
                uiStructure = this.GetComponent< WalnutUiStructure>();
                playerInfo = uiStructure.GetObj< WalnutUiStructure>( "info");
                playerFunction = uiStructure.GetObj< WalnutUiStructure>( "function");
                
                uILabelState = playerInfo.GetObj< UILabel>( "state");
                uILabelIp = playerInfo.GetObj< UILabel>( "ip");
                uILabelPort = playerInfo.GetObj< UILabel>( "port");
                
                MakeFunctionList();
            }
        }
        
        void MakeFunctionList()
        {
            UIButtonMessage message = playerFunction.GetObj< UIButtonMessage>( "doFunction");
            message.target = gameObject;
            // The button calls _DoFunction, which forwards the popup's current selection.
            message.functionName = "_DoFunction";
            
            uIPopupListFunctionList = playerFunction.GetObj< UIPopupList>( "functionList");            
            // The list is cleared first so that it holds only the dictionary's keys.
            uIPopupListFunctionList.items.Clear();
            
            foreach( KeyValuePair<string, string> pair in GarsaTroConst.UIFunctionDictionary)
            {
                // The popup shows the dictionary keys, and the values are the method names
                // DoFunction sends.
                uIPopupListFunctionList.items.Add( pair.Key);
            }
            
            // The first key becomes the default selection; an empty dictionary makes items[0]
            // throw.
            uIPopupListFunctionList.selection = uIPopupListFunctionList.items[ 0];
        }
        
        void _DoFunction()
        {
            DoFunction( uIPopupListFunctionList.selection);
        }
        
        public void DoFunction( string selection)
        {
            string funcionName = string.Empty;
            // A selection missing from the dictionary does nothing; a found key's value is the
            // method name sent to the logic component.
            if( GarsaTroConst.UIFunctionDictionary.TryGetValue( selection, out funcionName) == true)
            {                
                ((Component)smithPlayer.PlayerLogic()).SendMessage( funcionName);
            }
        }
        
        public void OnAdd( IGarsaTroPlayer newPlayer)
        {
            // Init must run first, since playerInfo is null until then.
            Init();
            
            smithPlayer = newPlayer;
            UILabel uILabelAccount = playerInfo.GetObj< UILabel>( "account");
            UILabel uILabelUserName = playerInfo.GetObj< UILabel>( "userName");
            UILabel uILabelPassword = playerInfo.GetObj< UILabel>( "password");
            UILabel uILabelLevel = playerInfo.GetObj< UILabel>( "level");

            // The row and the bot's own GameObject are both renamed to the bot's name.
            this.gameObject.name = smithPlayer.PlayerInfo().Name;
            ((Component)smithPlayer).gameObject.name = smithPlayer.PlayerInfo().Name;
            uILabelAccount.text = smithPlayer.PlayerInfo().Account;
            uILabelPassword.text = smithPlayer.PlayerInfo().Password;
            uILabelUserName.text = smithPlayer.PlayerInfo().Name;
            // The level starts blank; nothing in this class fills it later.
            uILabelLevel.text = string.Empty;

            // The row is activated only after its labels are filled.
            NGUITools.SetActive( this.gameObject, true);
        }
        
        void Update()
        {
            // Refreshed each frame; smithPlayer must already be set by OnAdd.
            uILabelState.text = smithPlayer.PlayerInfo().PlayerState.ToString();
            uILabelIp.text = smithPlayer.Network().CurrentIP();
            uILabelPort.text = smithPlayer.Network().CurrentPort().ToString();
        }

    }
}
