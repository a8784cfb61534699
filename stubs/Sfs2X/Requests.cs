// Part of the replacement of the SmartFox 2X client API: the requests the client sends.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Exceptions;

namespace Sfs2X.Requests
{
	public interface IRequest
	{
		/// <summary>
		/// Throws SFSValidationError when the request is incomplete; SmartFox.Send calls it.
		/// </summary>
		void Validate();
	}

	/// <summary>
	/// Logs into a zone; Parameters are the custom login data the server extension reads (the game
	/// sends "mode", "ps", "cm"...).
	/// </summary>
	public class LoginRequest : IRequest
	{
		public string UserName { get; private set; }
		public string Password { get; private set; }
		public string ZoneName { get; private set; }
		public ISFSObject Parameters { get; private set; }

		public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
		{
			UserName = userName;
			Password = password;
			ZoneName = zoneName;
			Parameters = parameters;
		}

		public void Validate()
		{
			if (string.IsNullOrEmpty(ZoneName))
			{
				throw new SFSValidationError("LoginRequest: missing zone name");
			}
		}
	}

	/// <summary>
	/// Sends a command with its parameters to the server-side extension, of the zone when Room is null.
	/// </summary>
	public class ExtensionRequest : IRequest
	{
		public string Command { get; private set; }
		public ISFSObject Parameters { get; private set; }
		public Room Room { get; private set; }

		public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null)
		{
			Command = extCmd;
			Parameters = parameters;
			Room = room;
		}

		public void Validate()
		{
			if (string.IsNullOrEmpty(Command))
			{
				throw new SFSValidationError("ExtensionRequest: missing command name");
			}
			if (Parameters == null)
			{
				throw new SFSValidationError("ExtensionRequest: missing parameters");
			}
		}
	}
}
