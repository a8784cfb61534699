namespace VelbeRio.Updater
{
	/// <summary>
	/// Holds the address of the resource server, e.g. Global.GetServerDataUrl(). FileManager reads
	/// its file list and the files themselves below this root.
	/// </summary>
	public class AssetBundleManager
	{
		public static string urlRoot = string.Empty;

		public static void SetUrlRoot(string url)
		{
			urlRoot = url;
		}
	}
}
