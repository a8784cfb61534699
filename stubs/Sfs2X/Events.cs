// Part of the replacement of the SmartFox 2X client API: the events the client raises and their listeners.
using System.Collections;
using System.Text;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	/// <summary>
	/// An event of a given type with its named parameters, e.g. "success" and "errorMessage" for a
	/// connection, "cmd" and "params" for an extension response. A parameter the event does not carry
	/// reads as null.
	/// </summary>
	public class BaseEvent
	{
		public string Type { get; private set; }
		public Hashtable Params { get; private set; }

		public BaseEvent(string type, Hashtable parameters)
		{
			Type = type;
			Params = parameters ?? new Hashtable();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(Type).Append(" {");
			bool first = true;
			foreach (DictionaryEntry p in Params)
			{
				sb.Append(first ? "" : ", ").Append(p.Key).Append('=').Append(p.Value);
				first = false;
			}
			return sb.Append('}').ToString();
		}
	}

	public class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string LOGOUT = "logout";
		public const string EXTENSION_RESPONSE = "extensionResponse";

		public SFSEvent(string type, Hashtable parameters) : base(type, parameters)
		{
		}
	}
}
