using UnityEngine;

namespace GarsaTro
{
	/// <summary>
	/// A bot on its own GameObject: its info, its GarsaTroSFSPlayerLogic component and its SmartFox
	/// network, which it ticks at the fixed-update rate like the game's own client.
	/// </summary>
	public class GarsaTroSFSPlayer : IGarsaTroPlayer
	{
		GarsaTroWalnutPlayerInfo playerInfo;
		GarsaTroSFSPlayerLogic playerLogic;
		IGarsaTroNetwork network;

		public static IGarsaTroPlayer NewInstance()
		{
			GarsaTroSFSPlayer player = new GameObject("GarsaTroSFSPlayer").AddComponent<GarsaTroSFSPlayer>();
			player.Init();
			return player;
		}

		/// <summary>
		/// The network is made before the logic, since the logic's operations go through it.
		/// </summary>
		public override void Init()
		{
			playerInfo = new GarsaTroWalnutPlayerInfo();

			network = new GarsaTroNetworkSFS();
			network.Init(this, DebugController.Inst.garsatroDebug);

			playerLogic = gameObject.AddComponent<GarsaTroSFSPlayerLogic>();
			playerLogic.Init(this);
		}

		public override GarsaTroWalnutPlayerInfo PlayerInfo()
		{
			return playerInfo;
		}

		public override IGarsaTroPlayerLogic PlayerLogic()
		{
			return playerLogic;
		}

		public override IGarsaTroNetwork Network()
		{
			return network;
		}

		void FixedUpdate()
		{
			network.Tick();
		}
	}
}
