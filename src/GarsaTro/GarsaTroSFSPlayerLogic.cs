/*
 * Client-side player logic over a SmartFoxServer connection. It builds login, registration,
 * connection and terrain-selection requests for the wrapped player, and routes extension responses
 * to handlers by command name. Init must run first, because it stores the player and creates and
 * fills the command-to-handler table; calling it again rebuilds the table. HandleExtensionResponse
 * looks up the command and invokes the matching handler with the response payload, or logs a
 * warning if the command is unknown. Handlers copy payload data into the player's info object:
 * profile, equipment, heroes, extra enemies, NvN battle identifiers and raid army pairings.
 */
using System.Collections.Generic;

using Sfs2X.Core;
using Sfs2X.Entities.Data;

using VelbeRio;
using static DataTables;

namespace GarsaTro {
	public class GarsaTroSFSPlayerLogic : IGarsaTroPlayerLogic {

		private IGarsaTroPlayer smithPlayer;
		/// <summary>
		/// Maps a server command name to its handler; stays null until Init runs.
		/// </summary>
		private Dictionary<string, HandleResponseDelegate> handlerResponse;

		public delegate void HandleResponseDelegate(ISFSObject dt);

		public GarsaTroSFSPlayerLogic ()
		{}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each command name can have only one
		/// handler.
		/// </summary>
		private void RegisterResponseHandler(string _event, HandleResponseDelegate _handler) {
			handlerResponse.Add(_event, _handler);
		}

		public override void Init (IGarsaTroPlayer player)
		{
			this.smithPlayer = player;

			handlerResponse = new Dictionary<string, HandleResponseDelegate>();



			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Goto_Terr, HandleGoToTerrain);
			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Default_Login_Id_And_Password, HandleDefaultLoginIdAndPw);
			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GOTO_BATTALE_OK, HandlerNvnGoToBattleOK);
			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GAIN_WORLD_INFO, HandleNvnGainInfo);
			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_NVN_GetFightInfoOk, HandleNvnGetFightInfoOK);
			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Raid_Check_BattlePress_OK, HandleRaidCheckBattlePressOK);


			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_ExtraEnemy_Update, HandleExtraEnemyUpdate);
			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_PlayerEquip_Update, HandleEquipUpdate);
			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_EquipWear, HandleEquipWear);
			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_EquipUnWear, HandleEquipUnWear);
			RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_EquipDecompose, HandleEquipDecompose);
		}

		/**
		 *	ID/PW 로그인 
		 */
		public void Login() {
			GarsaTroLog.Log("Login " + smithPlayer.PlayerInfo().Account);
			ISFSObject dt = SFSObject.NewInstance();
			dt.PutByte("mode", 1); 		//ID/PW 로그인
			dt.PutUtfString("cm", "CM20140120");		//클라이언트버젼

			smithPlayer.Network().Login(
									smithPlayer.PlayerInfo().Account, 
									smithPlayer.PlayerInfo().Password, 
									dt);

		}

		/**
		 *	ID/PW 회원가입
		 */
		public void Register() {
			// Sends only when the player state is Connected; otherwise the call does nothing. The
			// password travels inside the parameter object, and the account and password arguments
			// are passed as empty strings.
			if (smithPlayer.PlayerInfo().PlayerState == GarsaTroConst.PlayerState.Connected)
			{
				GarsaTroLog.Log("Register " + smithPlayer.PlayerInfo().Account);
				ISFSObject dt = new SFSObject();
				dt.PutByte("mode", 0); 		//ID/PW 회원가입
				dt.PutUtfString("ps", smithPlayer.PlayerInfo().Password);		//비밀번호
				dt.PutUtfString("cm", "CM20140120");		//클라이언트버젼
				smithPlayer.Network().Register(string.Empty, string.Empty, dt);
			}
		}

		/**
		 *	서버 접속
		 */
		public void Connect() {
			// The server address comes from the GarsaTroManager singleton; the port is fixed.
			smithPlayer.Network().Connect(SingletonMonoBehaviour<GarsaTroManager>.Instance.ServerIP, 9933);
		}

		public void SelectTerrain() {
			ISFSObject Info = new SFSObject();
			Info.PutUtfString("nick", smithPlayer.PlayerInfo().Name);
			Info.PutByte("id", 2);
			// The hero id comes from NGUITools.RandomRange, starting at 1 and bounded by the hero
			// attribute count, then narrowed to a byte.
			Info.PutByte("heroid", (byte)NGUITools.RandomRange(1, VelbeRio.Table.TableManager.GetHeroAttributeCount()));
			smithPlayer.Network().SendMessage(GameMessageDefine.CMD_Client_C_S_Select_Terr, Info);
		}

		public void HandleExtensionResponse (BaseEvent evt)
		{
			// The event parameters must hold the command name under cmd and the payload under
			// params; the payload is cast to SFSObject.
			string cmd = (string)evt.Params["cmd"];
			ISFSObject dt = (SFSObject)evt.Params["params"];


			HandleResponseDelegate handler;
			if (handlerResponse.TryGetValue(cmd, out handler))
			{
				GarsaTroLog.Log("OnExtensionResponse " + cmd);
				handler.Invoke(dt);
			} else
			{
				GarsaTroLog.LogWarning(string.Format("{0} command not register", cmd));	
			}
		}

		private void HandleGoToTerrain(ISFSObject dt) {
			// Replaces the player's profile, equipment and hero list from the matching sub-objects
			// of the payload.
			smithPlayer.PlayerInfo().playerInfo.FromSFSObject(dt.GetSFSObject("playerInfo"));
			smithPlayer.PlayerInfo().playerEquip.FromSFSObject(dt.GetSFSObject("playerEquip"));
			smithPlayer.PlayerInfo().playerHero.FromSFSArray(dt.GetSFSArray("playerHero"));
		}

		private void HandleDefaultLoginIdAndPw(ISFSObject dt) {
			string id = dt.GetUtfString("id");
			string pw = dt.GetUtfString("pw");
			// Server-supplied default credentials overwrite the stored ones, so a later Login
			// sends them.
			smithPlayer.PlayerInfo().Account = id;
			smithPlayer.PlayerInfo().Password = pw;
			GarsaTroLog.Log("defaultId : " + id);
		}

		private void HandlerNvnGoToBattleOK(ISFSObject dt) {
			bool isOk = dt.GetBool("IsOK");
			// On success, stores the atlas id, war index and force id; a false IsOK leaves the
			// previous values in place.
			if (isOk) {
				int atlasId = dt.GetInt("atlarsId");
				int forceId = dt.GetInt("froceId");
				int warIndex = dt.GetInt("warIndex");
				int state = dt.GetInt("state");
				int mapId = dt.GetInt("mapId");
				smithPlayer.PlayerInfo().nvnAtlasId = atlasId;
				smithPlayer.PlayerInfo().nvnWarIndex = warIndex;
				smithPlayer.PlayerInfo().nvnForceId = forceId;
			}
        }

		private void HandleNvnGainInfo(ISFSObject dt) {
			ISFSArray array = dt.GetSFSArray("worldInfo");
			for (int i = 0; i < array.Size(); i++) {
				ISFSObject obj = array.GetSFSObject(i);
				NwServerNvnInfo info = new NwServerNvnInfo();
				info.FormSfsObject(obj);
				// Each world entry with status 1 overwrites the atlas id and war index, so when
				// there are several such entries, the last one wins.
				if (info.m_status == 1) {
					smithPlayer.PlayerInfo().nvnAtlasId = info.m_mapatlas;
					smithPlayer.PlayerInfo().nvnWarIndex = info.m_warindex;
				}
			}
		}

		private void HandleNvnGetFightInfoOK(ISFSObject dt) {
			bool isOk = dt.GetBool("IsOk");
			if (isOk) {
				ISFSArray allData = dt.GetSFSArray("allData");
				for (int i = 0; i < allData.Size(); i++) {
					ISFSObject obj = allData.GetSFSObject(i);
					int nodeId = obj.GetInt("nodeId");
					// Node ids are appended to the existing list without clearing it; SetNvnFhId
					// then picks a random node from the whole list.
					smithPlayer.PlayerInfo().nvnFightNodeList.Add(nodeId);
				}
				smithPlayer.PlayerInfo().SetNvnFhId();
			}
		}

		private void HandleRaidCheckBattlePressOK(ISFSObject dt) {
            bool isOk = dt.GetBool("IsOk");
            // The pending-check flag is cleared first, so it resets even when the response is not
            // OK or raid mode is no longer active.
            SlgManager.isCheckRaidPress = false;
            if (isOk == true) {
                if (SlgManager.IsInRaidMode()) {
					bool battlePress = dt.GetBool("battlePress");
                    bool isSkip = dt.GetBool("skip");
                    int playerArmyId = dt.GetInt("MySelfArmyID");           /** 突襲人army id */
                    int attackedArmyId = dt.GetInt("EnemyArmyID");          /** 被突襲人army id */

                    // The attacker is searched among the own forces' armies and the target among
                    // enemy armies, both using the own forces id. If the attacker is not found,
                    // the method returns without changes.
                    NwSlgArmy playerArmy = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), playerArmyId);
                    NwSlgArmy attackedArmy = SlgManager.FindEnemyArmyDataById(SlgManager.GetMyForcesId(), attackedArmyId);
                    if (playerArmy == null) {
                        return;
                    }
                    playerArmy.m_isMyself = true;

                    if (attackedArmy != null) {
                        attackedArmy.m_isMyself = false;
                    }

                    // When both armies exist, each becomes the other's enemy, and both enter the
                    // ATTACK state with the same logic time. The target is marked as not
                    // attacking.
                    if (attackedArmy != null) {
                        playerArmy.m_Enemy = attackedArmy;
						attackedArmy.m_Enemy = playerArmy;

                        playerArmy.logicTime = GameConst.SLG_AttackTime;
                        playerArmy.ArmyState = NwSlgArmy.State.ATTACK;

						playerArmy.m_beAttackPlayerData = attackedArmy;

                        attackedArmy.logicTime = GameConst.SLG_AttackTime;
                        attackedArmy.ArmyState = NwSlgArmy.State.ATTACK;
                        attackedArmy.m_isAttack = false;

						string playerName = smithPlayer.PlayerInfo().playerInfo.GetNickName();
						// If either army belongs to the local player by nick name, that army is
						// marked as the player's own and stored as raidMyselfArmy, with the other
						// stored as raidEnemyArmy. The attacker is checked first.
						if (playerArmy.PlayerName == playerName  || attackedArmy.PlayerName == playerName) {
							UnityEngine.Debug.Log("player.PlayerName == mySelfName || enemyPlayer.PlayerName == mySelfName");
							if (playerArmy.PlayerName == playerName) {
								playerArmy.m_isMyself = true;
								if (SlgManager.IsInRaidMode()) {
	                                smithPlayer.PlayerInfo().raidMyselfArmy = playerArmy;
	                                smithPlayer.PlayerInfo().raidEnemyArmy = attackedArmy;
	                            }
							} else if (attackedArmy.PlayerName == playerName) {
								attackedArmy.m_isMyself = true;
								if (SlgManager.IsInRaidMode()) {
	                                smithPlayer.PlayerInfo().raidMyselfArmy = attackedArmy;
	                                smithPlayer.PlayerInfo().raidEnemyArmy = playerArmy;
	                            }
							}
						}
                    }
                }
            }
		}
		private void HandleExtraEnemyUpdate(ISFSObject dt) {
			ISFSArray arr = dt.GetSFSArray("array");
			// Entries are keyed by id, so an update replaces any existing extra enemy with the
			// same id and leaves the others untouched.
			foreach (ISFSObject obj in arr) {
				ServerExtraEnemy serverExtraEnemy = new ServerExtraEnemy();
				serverExtraEnemy.FromSFSObject(obj);
				smithPlayer.PlayerInfo().extraEnemyDic[serverExtraEnemy.id] = serverExtraEnemy;
			}
		}
		private void HandleEquipWear(ISFSObject dt) {
			ISFSArray hero = dt.GetSFSArray("playerHero");
			// A missing or empty hero array leaves the hero data unchanged and only logs a
			// message.
			if (hero != null && hero.Size() > 0) {
				smithPlayer.PlayerInfo().playerHero.FromSFSArray(hero);
			} else {
				UnityEngine.Debug.Log("Wear equipment false");
			}
		}

		private void HandleEquipUnWear(ISFSObject dt) {
			ISFSArray hero = dt.GetSFSArray("playerHero");
			if (hero != null && hero.Size() > 0) {
				smithPlayer.PlayerInfo().playerHero.FromSFSArray(hero);
			} else {
				UnityEngine.Debug.Log("UnWear equipment false");
			}
		}

		private void HandleEquipDecompose(ISFSObject dt) {
			ISFSObject equip = dt.GetSFSObject("playerEquip");
			if (equip != null) {
				smithPlayer.PlayerInfo().playerEquip.FromSFSObject(equip);
			} else {
				UnityEngine.Debug.Log("HandleEquipDecompose false");
			}
		}
		/// <summary>
		/// Unlike the decompose handler, this one silently ignores a missing playerEquip.
		/// </summary>
		private void HandleEquipUpdate(ISFSObject dt) {
            ISFSObject equip = dt.GetSFSObject("playerEquip");
			if (equip != null) {
				smithPlayer.PlayerInfo().playerEquip.FromSFSObject(equip);
			}
		}
	}
}
