// Part of the replacement of the SmartFox 2X client API: the plain in-process stand-in of the game server.
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
	/// <summary>
	/// What the clients talk to instead of a socket. It accepts connections to 127.0.0.1 and localhost only,
	/// answers every login with LOGIN (the user name as sent) unless a run asked it to refuse the next one, and
	/// records every extension request. It computes no game replies: a run or a test queues them with
	/// QueueExtensionResponse, and the client raises them as EXTENSION_RESPONSE at its next
	/// ProcessEvents. State is process-wide; Reset empties it.
	/// </summary>
	public static class StandInServer
	{
		private static readonly object sync = new object();
		private static readonly List<StandInConnection> connections = new List<StandInConnection>();
		private static readonly List<ExtensionCall> extensionRequests = new List<ExtensionCall>();
		private static StandInConnection lastConnection;
		private static string nextLoginError;

		/// <summary>
		/// Every connection accepted since the last Reset, open or closed, oldest first.
		/// </summary>
		public static List<StandInConnection> Connections
		{
			get { lock (sync) { return new List<StandInConnection>(connections); } }
		}

		/// <summary>
		/// Every extension request received since the last Reset, from all clients, in arrival order.
		/// </summary>
		public static List<ExtensionCall> ExtensionRequests
		{
			get { lock (sync) { return new List<ExtensionCall>(extensionRequests); } }
		}

		/// <summary>
		/// The connection accepted last, or null.
		/// </summary>
		public static StandInConnection LastConnection
		{
			get { lock (sync) { return lastConnection; } }
		}

		/// <summary>
		/// Queues a reply to the connection accepted last; throws InvalidOperationException if it is
		/// not open.
		/// </summary>
		public static void QueueExtensionResponse(string cmd, ISFSObject parameters)
		{
			StandInConnection c = LastConnection;
			if (c == null)
			{
				throw new InvalidOperationException("No client has connected to the stand-in server");
			}
			c.QueueExtensionResponse(cmd, parameters);
		}

		/// <summary>
		/// Makes the next login received anywhere answer LOGIN_ERROR with this message, as the game server
		/// answers the login channel's non-login requests (an email check, a security code, an unbind) and
		/// its refusals.
		/// </summary>
		public static void RefuseNextLogin(string errorMessage)
		{
			lock (sync)
			{
				nextLoginError = errorMessage;
			}
		}

		/// <summary>
		/// Forgets the recorded extension requests and the closed connections; open connections stay,
		/// and LastConnection becomes the last of them that was accepted (or null).
		/// </summary>
		public static void Reset()
		{
			lock (sync)
			{
				extensionRequests.Clear();
				nextLoginError = null;
				connections.RemoveAll(c => !c.IsOpen);
				foreach (StandInConnection c in connections)
				{
					c.Received.Clear();
				}
				lastConnection = connections.Count > 0 ? connections[connections.Count - 1] : null;
			}
		}

		private static bool IsLoopback(string host)
		{
			return host == "127.0.0.1" || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase);
		}

		internal static StandInConnection Open(SmartFox client, string host, int port, out string error)
		{
			if (!IsLoopback(host))
			{
				error = "Connection refused: " + host + ":" + port + " is not a loopback address (the stand-in server takes 127.0.0.1 and localhost only)";
				return null;
			}
			error = null;
			StandInConnection c = new StandInConnection(client, host, port);
			lock (sync)
			{
				connections.Add(c);
				lastConnection = c;
			}
			return c;
		}

		internal static void Receive(StandInConnection c, IRequest request)
		{
			LoginRequest login = request as LoginRequest;
			if (login != null)
			{
				c.Login = login;
				Hashtable p = new Hashtable();
				string refusal;
				lock (sync)
				{
					refusal = nextLoginError;
					nextLoginError = null;
				}
				if (refusal != null)
				{
					p["errorMessage"] = refusal;
					c.Client.Raise(Sfs2X.Core.SFSEvent.LOGIN_ERROR, p);
				}
				else
				{
					c.UserName = login.UserName;
					p["user"] = login.UserName;
					p["data"] = new SFSObject();
					c.Client.Raise(Sfs2X.Core.SFSEvent.LOGIN, p);
				}
				return;
			}

			ExtensionRequest ext = request as ExtensionRequest;
			if (ext != null)
			{
				ExtensionCall call = new ExtensionCall(ext.Command, ext.Parameters);
				lock (sync)
				{
					extensionRequests.Add(call);
					c.Received.Add(call);
				}
			}
		}

		internal static void Close(StandInConnection c)
		{
			c.IsOpen = false;
		}

		internal static object Sync
		{
			get { return sync; }
		}
	}

	/// <summary>
	/// The server's side of one client's connection.
	/// </summary>
	public class StandInConnection
	{
		internal readonly List<ExtensionCall> Received = new List<ExtensionCall>();

		public SmartFox Client { get; private set; }
		public string Host { get; private set; }
		public int Port { get; private set; }
		public bool IsOpen { get; internal set; }

		/// <summary>
		/// The last login request received (its Parameters hold the game's "mode" and the rest), or null.
		/// </summary>
		public LoginRequest Login { get; internal set; }

		/// <summary>
		/// The name of the user logged in on this connection, null until a login succeeds.
		/// </summary>
		public string UserName { get; internal set; }

		internal StandInConnection(SmartFox client, string host, int port)
		{
			Client = client;
			Host = host;
			Port = port;
			IsOpen = true;
		}

		/// <summary>
		/// This connection's extension requests, in arrival order.
		/// </summary>
		public List<ExtensionCall> ExtensionRequests
		{
			get { lock (StandInServer.Sync) { return new List<ExtensionCall>(Received); } }
		}

		/// <summary>
		/// Queues a reply that the client raises as EXTENSION_RESPONSE ("cmd", "params") at its next
		/// ProcessEvents; throws InvalidOperationException once the connection is closed.
		/// </summary>
		public void QueueExtensionResponse(string cmd, ISFSObject parameters)
		{
			if (!IsOpen)
			{
				throw new InvalidOperationException("The connection to " + Host + ":" + Port + " is closed");
			}
			Hashtable p = new Hashtable();
			p["cmd"] = cmd;
			p["params"] = parameters;
			Client.Raise(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, p);
		}
	}

	/// <summary>
	/// One extension request as the server received it.
	/// </summary>
	public class ExtensionCall
	{
		public string Command { get; private set; }
		public ISFSObject Parameters { get; private set; }

		internal ExtensionCall(string command, ISFSObject parameters)
		{
			Command = command;
			Parameters = parameters;
		}
	}
}
