// Part of the replacement of the SmartFox 2X client API: a room, which an extension request may name.
namespace Sfs2X.Entities
{
	/// <summary>
	/// The game names no room (it passes null, for the zone-level extension), and the stand-in server
	/// has none, so a room carries nothing here.
	/// </summary>
	public class Room
	{
	}
}
