/*
 * Builds and runs the control panel for the simulated players. Reset looks up named widgets in the
 * WalnutUiStructure, fills the server, function and online-mode lists, and binds their callbacks.
 * Adding a player goes through GarsaTroManager.AddPlayer(true), which calls back into
 * PostAddPlayer to clone a row; these rows are kept in a second name-keyed dictionary used to
 * broadcast functions. Each frame, Update may auto-create a player when the manager has none and
 * refreshes the online/total count label. The chosen server is kept in PlayerPrefs between runs.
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
    public class GarsaTroManagerUI : SingletonMonoBehaviour<GarsaTroManagerUI>
    {
        public delegate void OnAddPlayer( IGarsaTroPlayer newPlayer);
        public OnAddPlayer onAddPlayer;
        
        // player item template
        WalnutUiStructure walnutUiStructurePlayerTemplate;
        UIGrid uIGridPlayerGrid;
        /// <summary>
        /// Rows keyed by player name, the same key GarsaTroManager uses; DoFunction sends
        /// per-player functions to every entry.
        /// </summary>
        Dictionary< string , GarsaTroManagerUIItem> playerDictionary;
        
        UIPopupList uIPopupListServerList;
        UIPopupList uIPopupListFunctionList;
        UICheckbox uICheckboxAutoCreate;
        UILabel uILabelDeltaTime;
        
        UISlider uISliderRandomMessageTick;
        UILabel uILabelRandomMessageTickLabel;        
        
        /// <summary>
        /// Filename of the checked online-mode option, null until one is chosen; it is copied into
        /// each auto-created player's logic.
        /// </summary>
        string onlineModeOption = null;
        
        void Awake()
        {
            base.Awake();
        }

        void AwakeSingleton()
        {            
            GarsaTroLog.Log( "GarsaTroManagerUI Awake");
            
            Reset();
        }
        
        WalnutUiStructure uiStructure;

        void Reset()
        {
            uiStructure = this.GetComponent< WalnutUiStructure>();            
            playerDictionary = new Dictionary<string, GarsaTroManagerUIItem>();
            
            // PostAddPlayer is bound here so GarsaTroManager.AddPlayer(true) can add a row through
            // onAddPlayer.
            onAddPlayer = new OnAddPlayer( PostAddPlayer);
            
            uIGridPlayerGrid = uiStructure.GetObj< UIGrid>( "playerGrid");
            uICheckboxAutoCreate = uiStructure.GetObj< UICheckbox>( "autoCreate");
            uILabelDeltaTime = uiStructure.GetObj< UILabel>( "deltaTime");
            uILabelRandomMessageTickLabel = uiStructure.GetObj< UILabel>( "randomMessageTickLabel");
            
            walnutUiStructurePlayerTemplate = uiStructure.GetObj< WalnutUiStructure>( "playerTemplate");
            // The template is only cloned, so it is hidden to keep it from showing as a row of its
            // own.
            NGUITools.SetActive( walnutUiStructurePlayerTemplate.gameObject, false);
            
            UIButtonMessage message = uiStructure.GetObj< UIButtonMessage>( "doFunction");
            // UIButtonMessage reaches DoFunction by its name string, so renaming that method
            // breaks the button.
            message.target = this.gameObject;
            message.functionName = "DoFunction";
            
            uISliderRandomMessageTick = uiStructure.GetObj< UISlider>( "randomMessageTick");
            uISliderRandomMessageTick.onValueChange += RandomMessageTickChange;
            // Copies the slider's starting value so the static factor matches it before the slider
            // is first moved.
            GarsaTroPlayerAutoLogic.RandomTickFactor = uISliderRandomMessageTick.sliderValue;
            
            // Makes this object receive NGUI's generic events, which is how messages such as
            // OnTooltip get here.
            UICamera.genericEventHandler = this.gameObject;
            
            MakeServerList();
            MakeFunctionList();
            MakeOnlineModeList();
        }
        
        void MakeServerList()
        {
            uIPopupListServerList = uiStructure.GetObj< UIPopupList>( "serverList");
            // Cleared first so that calling Reset again does not duplicate entries.
            uIPopupListServerList.items.Clear();
            
            foreach( KeyValuePair<string, string> pair in GarsaTroConst.ServerDictionary)
            {
                uIPopupListServerList.items.Add( pair.Key);
            }
            
            string serverName = PlayerPrefs.GetString( "GarsaTro_SelectServer", string.Empty);
            // The handler is set before the selection so that choosing the initial server also
            // pushes its IP into GarsaTroManager.ServerIP.
            uIPopupListServerList.onSelectionChange = OnSelectServer;
            // A saved name is used only if ServerDictionary still has it; otherwise the first
            // entry is taken. ServerDictionary needs at least one entry, or items[0] throws.
            uIPopupListServerList.selection = !string.IsNullOrEmpty( serverName) && GarsaTroConst.ServerDictionary.ContainsKey( serverName) ? serverName : uIPopupListServerList.items[ 0];
        }
        
        void MakeFunctionList()
        {
            uIPopupListFunctionList = uiStructure.GetObj< UIPopupList>( "functionList");
            
            uIPopupListFunctionList.items.Clear();
            
            // Global functions are listed before per-player ones. DoFunction checks the global
            // dictionary first, so a key found in both runs as global.
            foreach( KeyValuePair<string, string> pair in GarsaTroConst.UIGlobalFunctionDictionary)
            {
                uIPopupListFunctionList.items.Add( pair.Key);
            }
            
            foreach( KeyValuePair<string, string> pair in GarsaTroConst.UIFunctionDictionary)
            {
                uIPopupListFunctionList.items.Add( pair.Key);
            }
            
            uIPopupListFunctionList.onSelectionChange = OnSelectFunction;
            // Needs at least one entry across both dictionaries.
            uIPopupListFunctionList.selection = uIPopupListFunctionList.items[ 0];
        }
        
        void MakeOnlineModeList()
        {
            UITable onlineModeOptions = uiStructure.GetObj< UITable>( "onlineModeOptions");
            UICheckbox onlineModeOption = uiStructure.GetObj< UICheckbox>( "onlineModeOption");
  
            int index = 0;
            string[] fileList = GarsaTroPackagePlayer.GetPlayFiles();
            foreach( string filename in fileList)
            {
                // One checkbox is cloned per play file from the prototype, which is hidden
                // afterwards.
                GameObject o = NGUITools.AddChild( onlineModeOptions.gameObject, onlineModeOption.gameObject, false);
                
                NGUITools.SetActive( o, true);
                
                UICheckbox checkbox = o.GetComponent< UICheckbox>();
                checkbox.onStateChange = OnOnlineModeStateChange;
                // The two-digit index prefix keeps the names in file order, e.g. index 3 of file
                // "a" becomes "03_a".
                checkbox.name = string.Format( "{0:D2}_{1}", index, filename);
                // functionName carries the filename; OnOnlineModeStateChange reads it back through
                // UICheckbox.current.
                checkbox.functionName = filename;
                checkbox.isChecked = index == 0;
                
                UILabel label = o.GetComponentInChildren< UILabel>();
                label.text = filename;
                
                index++;
            }
            
            NGUITools.SetActive( onlineModeOption.gameObject, false);
            onlineModeOptions.Reposition();
        }
        
        void OnOnlineModeStateChange( bool state)
        {
            if (state == true) 
            {
                onlineModeOption = UICheckbox.current.functionName;
                // Switching mode clears every existing player, so players created from now on use
                // the new mode.
                SingletonMonoBehaviour<GarsaTroManager>.Instance.RemoveAllPlayer();
            }
        }
        
        void OnSelectServer( string serverName)
        {
            // Throws if serverName is not a key; the list items are built from this same
            // dictionary.
            string serverIp = GarsaTroConst.ServerDictionary[ serverName];
            SingletonMonoBehaviour<GarsaTroManager>.Instance.ServerIP = serverIp;
            
            PlayerPrefs.SetString( "GarsaTro_SelectServer", serverName);
        }
        
        void OnSelectFunction( string functionName)
        {
        }
        
        void PostAddPlayer( IGarsaTroPlayer newPlayer)
        {
            GameObject go = NGUITools.AddChild( uIGridPlayerGrid.gameObject, walnutUiStructurePlayerTemplate.gameObject, false);
            
            GarsaTroManagerUIItem ui = go.GetComponent< GarsaTroManagerUIItem>();
            ui.OnAdd( newPlayer);
            playerDictionary.Add( newPlayer.PlayerInfo().Name, ui);
            
            uIGridPlayerGrid.Reposition();
        }
        
        void DoFunction()
        {
            string globalFunction = string.Empty;
            if( GarsaTroConst.UIGlobalFunctionDictionary.TryGetValue( uIPopupListFunctionList.selection, out globalFunction) == true)
            {
                // Runs the mapped method name on this GameObject through Unity's SendMessage.
                SendMessage( globalFunction);
            }
            else if( GarsaTroConst.UIFunctionDictionary.ContainsKey( uIPopupListFunctionList.selection) == true)
            {
                foreach( KeyValuePair< string , GarsaTroManagerUIItem> pair in playerDictionary)
                {
                    // Passes the displayed key, not a mapped value, to each row.
                    pair.Value.DoFunction( uIPopupListFunctionList.selection);
                }
            }
        }
        
        void RandomMessageTickChange( float val)
        {
            uILabelRandomMessageTickLabel.text = val.ToString();
            GarsaTroPlayerAutoLogic.RandomTickFactor = val;
        }
        
        void AddPlayer()
        {
            UILabel txtAddPlayerCount = uiStructure.GetObj< UILabel>( "addPlayerCount");
            int count = 1;
            // When the text does not parse, TryParse sets count to 0, so nothing is added. With
            // "3", the loop runs for count 3, 2 and 1 and adds three players.
            int.TryParse( txtAddPlayerCount.text, out count);
            
            while ( count-- > 0) {
                SingletonMonoBehaviour<GarsaTroManager>.Instance.AddPlayer( true);                
            }    
        }
        
        void OnTooltip( bool show)
        {
            if (show) {
				UITooltip.ShowText( "adfasdfw");
			}
        }

        #region AutoCreatePlayer
        float deltaTime;
        bool isCreateFinished;
        
        void Update()
        {
            UpdateAutoCreatePlayer();
            UpdateOnlineUserCount();
        }

        void UpdateOnlineUserCount()
        {
            // Looked up again on every frame.
            UILabel onlineUserCount = uiStructure.GetObj< UILabel>( "onlineUserCount");            
            // Shows "UC:" followed by the online count, a slash and the total player count.
            onlineUserCount.text = string.Format( "UC:{0}/{1}", SingletonMonoBehaviour<GarsaTroManager>.Instance.OnlinePlayerCount, SingletonMonoBehaviour<GarsaTroManager>.Instance.PlayerCount());
        }
        
        void UpdateAutoCreatePlayer()
        {
            if( uICheckboxAutoCreate.isChecked == true)
            {
                deltaTime -= Time.deltaTime;
            
                // A player is created only when the manager has none. One player therefore stays
                // alive, and a new one appears whenever the count drops to zero.
                if( SingletonMonoBehaviour<GarsaTroManager>.Instance.PlayerCount() < 1)
                {
                    deltaTime = 5;
                    // A failed parse sets deltaTime to 0, replacing the default of 5.
                    float.TryParse( uILabelDeltaTime.text, out deltaTime);
                    
                    // Passing false skips the UI row and marks the player AutoCreate.
                    IGarsaTroPlayer player = SingletonMonoBehaviour<GarsaTroManager>.Instance.AddPlayer( false);
                    if( player == null)
                    {
                        return;
                    }
                    
                    // Requires the player to be a Component; the attached logic gets the selected
                    // online mode.
                    GarsaTroPlayerAutoLogic logic = ((Component)player).gameObject.AddComponent< GarsaTroPlayerAutoLogic>();
                    logic.onlineMode = onlineModeOption;
                    
                    ((Component)player).name = player.PlayerInfo().Name;
                    
                    if( SingletonMonoBehaviour<GarsaTroManager>.Instance.PlayerCount() >= 1)
                    {
                        isCreateFinished = true;
                    }
                }
            }
        }
        #endregion
    }
}
