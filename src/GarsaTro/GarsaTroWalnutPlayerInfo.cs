/*
 * Holds one player's client-side state: account credentials and connection state, server data
 * blocks filled from network messages, extra enemies keyed by id, and NvN and raid battle
 * selections. Message handlers write into these public fields, while SetNvnFhId and
 * GetEnableExtraEnemyList derive values from them.
 */
using System;
using System.Collections.Generic;
using VelbeRio;

namespace GarsaTro {
	public class GarsaTroWalnutPlayerInfo : IGarsaTroPlayerInfo {

        public PlayerInfo playerInfo;
        public PlayerRes playerRes;
        public PlayerCity playerCity;
        public PlayerArmy playerArmy;
        public PlayerArmyTroop playerArmyTroop;
        public PlayerPvEInfo playerPveInfo;
        public PlayerNvnInfo playerNvnInfo;
		public PlayerEquip playerEquip;
		public PlayerHero playerHero;
		public Dictionary<int, ServerExtraEnemy> extraEnemyDic = new Dictionary<int, ServerExtraEnemy>();

		public int nvnAtlasId;
		public int nvnWarIndex;
		public int nvnForceId;
		public int nvnFhId;
		public List<int> nvnFightNodeList = new List<int>();
		public NwSlgArmy raidMyselfArmy;
		public NwSlgArmy raidEnemyArmy;

		public GarsaTroWalnutPlayerInfo() {
			playerInfo = new PlayerInfo();
			playerEquip = new PlayerEquip();
			playerHero = new PlayerHero();
			extraEnemyDic = new Dictionary<int, ServerExtraEnemy>();
            // Starts as a random value in 1..79, since integer Random.Range excludes the maximum;
            // SetNvnFhId replaces it once fight nodes are known.
            nvnFhId = UnityEngine.Random.Range(1, 80);
		}

        public string Account {
	        set;
	        get;
        }

		public string Password {
	        set;
	        get;
		}

        public string Name {
            set;
            get;
		}

        public GarsaTroConst.PlayerState PlayerState {
            set;
            get;
		}

		public GarsaTroConst.PlayerType PlayerType {
			set;
			get;
		}

		public void SetNvnFhId() {
			if (nvnFightNodeList.Count > 0) {
				UnityEngine.Debug.Log("SetNvnFhId");
				int index = UnityEngine.Random.Range(0, nvnFightNodeList.Count);
				nvnFhId = nvnFightNodeList[index];
			}
		}

		/// <summary>
		/// Returns only entries whose valid is positive, ordered by ascending createTime; for
		/// example, times 30 and 10 come back as 10, 30.
		/// </summary>
		public List<ServerExtraEnemy> GetEnableExtraEnemyList() {
			List<ServerExtraEnemy> list = new List<ServerExtraEnemy>();
			foreach (var info in extraEnemyDic.Values) {
				if (info.valid > 0) {
					list.Add(info);
				}
			}
			list.Sort(delegate(ServerExtraEnemy s1, ServerExtraEnemy s2) { 
			    return s1.createTime.CompareTo(s2.createTime);
			});
			return list;
		}
	}
}
