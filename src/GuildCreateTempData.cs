/*
 * Holds the name, declaration, flag and rank privileges chosen for a new guild, and packs them
 * into one SFSObject with the privileges nested under "priviledge".
 */
using Sfs2X.Entities.Data;

public class GuildCreateTempData
{
	public string name;

	public string declaration;

	public string flag;

	public ServerGuildPriviledgeData priviledge = new ServerGuildPriviledgeData();

	public ISFSObject ToSFSObject()
	{
		ISFSObject iSFSObject = SFSObject.NewInstance();
		iSFSObject.PutUtfString("name", name);
		iSFSObject.PutUtfString("declaration", declaration);
		iSFSObject.PutUtfString("flag", flag);
		iSFSObject.PutSFSObject("priviledge", priviledge.ToSFSObject());
		return iSFSObject;
	}
}
