// Part of the replacement of the SmartFox 2X client API: the MMO request namespace, named by a using in SlgManager.4.cs.
namespace Sfs2X.Requests.MMO
{
	/// <summary>
	/// Nothing of the MMO requests is called; this internal type only makes the namespace exist, so
	/// the using compiles.
	/// </summary>
	internal static class MMONamespace
	{
	}
}
