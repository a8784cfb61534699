// Part of the replacement of the SmartFox 2X client API: the client, connected in-process to the stand-in server.
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Requests;

namespace Sfs2X
{
	/// <summary>
	/// One client with its own connection. Connect and Send only queue; ProcessEvents (the game calls
	/// it from FixedUpdate) first hands the queued connect and requests to StandInServer, then raises
	/// the events that arrived, each to the listeners of its type. Listeners run on the thread that
	/// calls ProcessEvents; a request sent from a listener goes out at the next ProcessEvents.
	/// </summary>
	public class SmartFox
	{
		private class PendingConnect
		{
			public string Host;
			public int Port;
		}

		private readonly bool debug;
		private readonly object sync = new object();
		private readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
		private readonly List<KeyValuePair<LogLevel, EventListenerDelegate>> logListeners = new List<KeyValuePair<LogLevel, EventListenerDelegate>>();
		private readonly List<object> outgoing = new List<object>();
		private readonly List<BaseEvent> incoming = new List<BaseEvent>();
		private StandInConnection connection;
		private bool connecting;

		/// <summary>
		/// With debug on, the client's DEBUG messages go to the log listeners as well.
		/// </summary>
		public SmartFox(bool debug)
		{
			this.debug = debug;
		}

		/// <summary>
		/// The HTTP tunnel setting; the in-process connection is the same either way.
		/// </summary>
		public bool UseBlueBox { get; set; }

		public bool IsConnected
		{
			get
			{
				StandInConnection c = connection;
				return c != null && c.IsOpen;
			}
		}

		/// <summary>
		/// True from Connect until ProcessEvents hands the attempt to the server.
		/// </summary>
		public bool IsConnecting
		{
			get { lock (sync) { return connecting; } }
		}

		/// <summary>
		/// Room joins are never requested through this replacement, so no join is under way.
		/// </summary>
		public bool IsJoining
		{
			get { return false; }
		}

		/// <summary>
		/// The host of the open connection, null when not connected.
		/// </summary>
		public string CurrentIp
		{
			get { return IsConnected ? connection.Host : null; }
		}

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			lock (sync)
			{
				List<EventListenerDelegate> list;
				if (!listeners.TryGetValue(eventType, out list))
				{
					list = new List<EventListenerDelegate>();
					listeners[eventType] = list;
				}
				list.Add(listener);
			}
		}

		public void RemoveAllEventListeners()
		{
			lock (sync)
			{
				listeners.Clear();
			}
		}

		public void AddLogListener(LogLevel level, EventListenerDelegate listener)
		{
			lock (sync)
			{
				logListeners.Add(new KeyValuePair<LogLevel, EventListenerDelegate>(level, listener));
			}
		}

		public void Connect(string host, int port)
		{
			bool busy;
			lock (sync)
			{
				busy = connecting || IsConnected;
				if (!busy)
				{
					connecting = true;
					outgoing.Add(new PendingConnect { Host = host, Port = port });
				}
			}
			if (busy)
			{
				Log(LogLevel.WARN, "Connect ignored: already connected or connecting");
				return;
			}
			Log(LogLevel.DEBUG, "Connecting to " + host + ":" + port);
		}

		public void Send(IRequest request)
		{
			request.Validate();
			lock (sync)
			{
				outgoing.Add(request);
			}
			Log(LogLevel.DEBUG, "Queued " + request.GetType().Name);
		}

		/// <summary>
		/// The requests sent so far reach the server first; then the connection closes and
		/// CONNECTION_LOST (reason "manual") is queued.
		/// </summary>
		public void Disconnect()
		{
			Flush();
			Close("manual");
		}

		/// <summary>
		/// Drops what is still queued for the server and breaks the connection at once;
		/// CONNECTION_LOST (reason "unknown") is queued if it was open.
		/// </summary>
		public void KillConnection()
		{
			lock (sync)
			{
				outgoing.Clear();
				connecting = false;
			}
			Close("unknown");
		}

		public void ProcessEvents()
		{
			Flush();
			List<BaseEvent> batch;
			lock (sync)
			{
				batch = new List<BaseEvent>(incoming);
				incoming.Clear();
			}
			foreach (BaseEvent evt in batch)
			{
				List<EventListenerDelegate> targets = null;
				lock (sync)
				{
					List<EventListenerDelegate> list;
					if (listeners.TryGetValue(evt.Type, out list))
					{
						targets = new List<EventListenerDelegate>(list);
					}
				}
				if (targets == null)
				{
					continue;
				}
				foreach (EventListenerDelegate listener in targets)
				{
					listener(evt);
				}
			}
		}

		/// <summary>
		/// Queues an event for the next ProcessEvents; the stand-in server calls it for its replies.
		/// </summary>
		internal void Raise(string type, Hashtable parameters)
		{
			lock (sync)
			{
				incoming.Add(new SFSEvent(type, parameters));
			}
		}

		private void Flush()
		{
			while (true)
			{
				object item;
				lock (sync)
				{
					if (outgoing.Count == 0)
					{
						return;
					}
					item = outgoing[0];
					outgoing.RemoveAt(0);
				}

				PendingConnect pending = item as PendingConnect;
				if (pending != null)
				{
					string error;
					StandInConnection opened = StandInServer.Open(this, pending.Host, pending.Port, out error);
					lock (sync)
					{
						connecting = false;
						if (opened != null)
						{
							connection = opened;
						}
					}
					Hashtable p = new Hashtable();
					p["success"] = opened != null;
					if (opened == null)
					{
						p["errorMessage"] = error;
						Log(LogLevel.WARN, error);
					}
					Raise(SFSEvent.CONNECTION, p);
				}
				else if (IsConnected)
				{
					StandInServer.Receive(connection, (IRequest)item);
				}
				else
				{
					Log(LogLevel.WARN, item.GetType().Name + " dropped: not connected");
				}
			}
		}

		private void Close(string reason)
		{
			StandInConnection c;
			lock (sync)
			{
				c = connection;
				connection = null;
			}
			if (c != null && c.IsOpen)
			{
				StandInServer.Close(c);
				Hashtable p = new Hashtable();
				p["reason"] = reason;
				Raise(SFSEvent.CONNECTION_LOST, p);
				Log(LogLevel.DEBUG, "Connection closed: " + reason);
			}
		}

		private void Log(LogLevel level, string message)
		{
			if (level == LogLevel.DEBUG && !debug)
			{
				return;
			}
			List<EventListenerDelegate> targets = new List<EventListenerDelegate>();
			lock (sync)
			{
				foreach (KeyValuePair<LogLevel, EventListenerDelegate> l in logListeners)
				{
					if (level >= l.Key)
					{
						targets.Add(l.Value);
					}
				}
			}
			Hashtable p = new Hashtable();
			p["message"] = message;
			BaseEvent evt = new BaseEvent(level.ToString(), p);
			foreach (EventListenerDelegate listener in targets)
			{
				listener(evt);
			}
		}
	}
}
