using System.Collections;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace GarsaTro
{
	/// <summary>
	/// A bot's own SmartFox client. Its events go to a GarsaTroNetworkSFSHandler, which moves the bot
	/// through its states; each request sent here sets the state the bot waits in until the reply.
	/// Tick must run every frame, since events are raised only inside ProcessEvents.
	/// </summary>
	public class GarsaTroNetworkSFS : IGarsaTroNetwork
	{
		IGarsaTroPlayer player;
		SmartFox smartFox;
		GarsaTroNetworkSFSHandler handler;

		bool connectCalled = false;
		string currentIP = string.Empty;
		int currentPort = 0;

		public override bool Init(IGarsaTroPlayer player, bool debug)
		{
			this.player = player;
			handler = new GarsaTroNetworkSFSHandler(player);

			smartFox = new SmartFox(debug);
			smartFox.UseBlueBox = false;

			smartFox.AddEventListener(SFSEvent.CONNECTION, handler.OnConnection);
			smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, handler.OnConnectionLost);
			smartFox.AddEventListener(SFSEvent.LOGIN, handler.OnLogin);
			smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, handler.OnLoginError);
			smartFox.AddEventListener(SFSEvent.LOGOUT, handler.OnLogout);
			smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, handler.OnExtensionResponse);
			return true;
		}

		/// <summary>
		/// The listeners go first, so closing the connection does not move the bot to ConnectError.
		/// </summary>
		public override bool Dispose()
		{
			smartFox.RemoveAllEventListeners();
			smartFox.Disconnect();
			return true;
		}

		public override bool CanSend()
		{
			return smartFox.IsConnected;
		}

		public override bool Connect(string ip, int port)
		{
			connectCalled = true;
			currentIP = ip;
			currentPort = port;
			player.PlayerInfo().PlayerState = GarsaTroConst.PlayerState.Connecting;
			smartFox.Connect(ip, port);
			return true;
		}

		/// <summary>
		/// Register and Login both send a LoginRequest to SERVER_ZONE; the "mode" in data tells the
		/// server which one it is.
		/// </summary>
		public override bool Login(string name, string password, object data)
		{
			if (CanSend() == false)
			{
				return false;
			}
			player.PlayerInfo().PlayerState = GarsaTroConst.PlayerState.Logining;
			smartFox.Send(new LoginRequest(name, password, GarsaTroConst.SERVER_ZONE, (ISFSObject)data));
			return true;
		}

		public override bool Register(string name, string password, object data)
		{
			if (CanSend() == false)
			{
				return false;
			}
			player.PlayerInfo().PlayerState = GarsaTroConst.PlayerState.Registering;
			smartFox.Send(new LoginRequest(name, password, GarsaTroConst.SERVER_ZONE, (ISFSObject)data));
			return true;
		}

		public override bool Tick()
		{
			smartFox.ProcessEvents();
			return true;
		}

		public override bool SendMessage(string messageId, object data)
		{
			if (CanSend() == false)
			{
				return false;
			}
			smartFox.Send(new ExtensionRequest(messageId, (ISFSObject)data));
			return true;
		}

		/// <summary>
		/// Hands a message to the bot as if the server had sent it.
		/// </summary>
		public override bool ReceiveMessage(string messageId, object data)
		{
			Hashtable parameters = new Hashtable();
			parameters["cmd"] = messageId;
			parameters["params"] = data;
			handler.OnExtensionResponse(new SFSEvent(SFSEvent.EXTENSION_RESPONSE, parameters));
			return true;
		}

		public override GarsaTroConst.NetworkState GetState()
		{
			if (smartFox.IsConnected)
			{
				return GarsaTroConst.NetworkState.Connected;
			}
			if (smartFox.IsConnecting)
			{
				return GarsaTroConst.NetworkState.Connecting;
			}
			return connectCalled ? GarsaTroConst.NetworkState.Disconnect : GarsaTroConst.NetworkState.Default;
		}

		public override string CurrentIP()
		{
			return currentIP;
		}

		public override int CurrentPort()
		{
			return currentPort;
		}
	}
}
