using Sfs2X.Entities.Data;

/// <summary>
/// A stack of one material item in the player's bag (PlayerItem.GetItemMaterial).
/// </summary>
public class ItemMaterial
{
	public int itemId;

	public int itemCount;

	public void FromSFSObject(ISFSObject data)
	{
		itemId = data.GetInt("itemId");
		itemCount = data.GetInt("itemCount");
	}
}
