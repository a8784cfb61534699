// Part of the replacement of the SmartFox 2X client API: the levels of the client's log messages.
namespace Sfs2X.Logging
{
	/// <summary>
	/// A log listener added at a level hears the messages of that level and above.
	/// </summary>
	public enum LogLevel
	{
		DEBUG = 100,
		WARN = 300
	}
}
