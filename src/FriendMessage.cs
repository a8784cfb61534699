/*
 * A friend-list notification, such as an invite, confirmation or deletion, with the friend's
 * profile attached. It is filled from a FriendInfo, a server SFSObject or a delete event. It is
 * saved as a '|'-separated string with the FriendInfo fields between the message type and the read
 * flag. IsValidMessage and IsValidRequest separate notices from pending invites.
 */
using UnityEngine;

[System.Serializable]
public class FriendMessage
{
    public enum FriendMessageType
    {
        Confirm=0,
        Cancel,
        Deleted,
        Invite,
		ConfirmFailure,
        Delete
    }

    

    public string uuid;
    public string nickname;

    public FriendMessageType messagetype;
    
    public FriendInfo friendInfo;

    public bool isRead;

    /// <summary>
    /// 19 fields: uuid, nickname, type and read flag, plus the 15 embedded FriendInfo fields.
    /// </summary>
    public static int GetParamsCount()
    {
        return 4 + FriendInfo.GetParamsCount();
    }

    public string SaveAsString()
    {
        // Field order must match ReadFromString. A '|' inside a nickname is saved as '_' so it
        // cannot shift the following fields.
        return uuid + "|" + (nickname == null ? null : nickname.Replace('|', '_')) + "|" + ((int)messagetype) + "|" + friendInfo.SaveAsString() + "|" + (isRead ? "1" : "0");
    }
    /// <summary>
    /// friendInfo reads its own fields from the same array, then the index skips the fixed
    /// FriendInfo count to reach the read flag. For a record starting at 0, the flag is strs[18].
    /// </summary>
    public void ReadFromString(string[] strs, int startIdx)
    {
        uuid = strs[startIdx++];
        nickname = strs[startIdx++];
        messagetype = (FriendMessageType)(int.Parse(strs[startIdx++]));
        friendInfo = new FriendInfo();
        friendInfo.ReadFromString(strs, startIdx);
        startIdx += FriendInfo.GetParamsCount();
        isRead = (int.Parse(strs[startIdx++])) == 1 ? true : false;
    }

    /// <summary>
    /// Only uuid, nickname and type come from the server object; friendInfo stays an empty
    /// FriendInfo and the message starts unread.
    /// </summary>
    public void FromSFSObject( Sfs2X.Entities.Data.ISFSObject _isfsobject )
    {
        this.uuid = _isfsobject.GetUtfString("uuid");
        this.nickname = _isfsobject.GetUtfString("nickname");
        this.messagetype = (FriendMessageType)_isfsobject.GetInt("messagetype");
        friendInfo = new FriendInfo();
        isRead = false;
    }

    public void FromFriendInfo( FriendInfo info,FriendMessageType type )
    {
        uuid = info.uuid;
        nickname = info.nickname;
        friendInfo = info;
        messagetype = type;
        isRead = false;
            
    }
    
    /// <summary>
    /// An active delete gives Delete, which IsValidMessage does not accept; only Deleted counts as
    /// a valid notice.
    /// </summary>
    public void FromFriendDelete(string u,string n,bool active){
        uuid = u;
        nickname = n;

		if(active)
		{
			messagetype = FriendMessageType.Delete;
		}
		else
		{
        	messagetype = FriendMessageType.Deleted;
		}
        friendInfo = new FriendInfo();
        isRead = false;
    }

    public bool IsValidMessage()
    {
        return (messagetype == FriendMessageType.Confirm || messagetype == FriendMessageType.Cancel 
            || messagetype == FriendMessageType.Deleted);
    }

    public bool IsValidRequest()
    {
        return (messagetype == FriendMessageType.Invite);
    }
}
