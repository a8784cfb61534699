/*
 * Holds the player's gift list as loaded from the server, then adds or updates two extra entries
 * keyed by CodeId and SlogenId each time the list is reloaded. An extra entry is shown only while
 * its activity is running and PlayerGameRecode's index check passes, with record type 1 for the
 * code entry and 2 for the slogan entry. Otherwise an existing entry is marked invalid. The Find
 * methods then filter on expiry and on the valid flag.
 */
using UnityEngine;
using VelbeRio.Table;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

public class PlayerGiftPackage 
{
    public List<GiftPackage> giftList = new List<GiftPackage>();

    public static string CodeId = "CodeExChange";
    public static string SlogenId = "SlogenExChange"; 
	public PlayerGiftPackage() 
    {	
	}

    public void FromSFSArray(ISFSArray data)
    {
        giftList.Clear();
        // A null array leaves the list empty, but the extra entries are still processed.
        if (data != null)
        {
            for (int i = 0; i < data.Count; ++i)
            {
                GiftPackage gift = new GiftPackage();
                gift.FromSFSObject(data.GetSFSObject(i));
                giftList.Add(gift);
            }
        }
        ProcessExtraGift();
    }

    public void ProcessExtraGift()
    {
        // The outcome depends on the activity and record data held by LobbyNetworkManager at the
        // time of the call.
        ServerActivity serveActivity = LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.CodeExchange);
        if (serveActivity != null)
        {
            bool isValid = LobbyNetworkManager.playerGameRecode.CheckActivityIndexIsValid(1,serveActivity.index);
            if (isValid)
            {
                bool isNewGift = false;
                // An existing entry is updated in place rather than added again, so repeated calls
                // add at most one entry per id.
                GiftPackage tempGift = FindGiftWithId(CodeId);
                
                if (tempGift == null)
                {
                    tempGift = new GiftPackage();
                    isNewGift = true;
                }
                tempGift.title = Global.GetString(4819);
                tempGift.desc = string.Empty;
                tempGift.valid = 1;
                // The entry expires when the activity ends.
                tempGift.effectTime = serveActivity.endTime;
                tempGift.id = CodeId;
                if (isNewGift)
                {
                    giftList.Add(tempGift);
                }
            }
            else
            {
                // When the index check fails, the entry is hidden by setting valid to 0 rather
                // than being removed.
                GiftPackage tempGift = FindGiftWithId(CodeId);
                if (tempGift != null)
                {
                    tempGift.valid = 0;
                }
            }
        }
        else
        {
            GiftPackage tempGift = FindGiftWithId(CodeId);
            if (tempGift != null)
            {
                tempGift.valid = 0;
            }
        }

        ServerActivity serveActivity2 = LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.SlogenExchange);
        if (serveActivity2 != null)
        {
            bool isValid = LobbyNetworkManager.playerGameRecode.CheckActivityIndexIsValid(2, serveActivity2.index);
            if (isValid)
            {
                bool isNewGift = false;
                GiftPackage tempGift = FindGiftWithId(SlogenId);

                if (tempGift == null)
                {
                    tempGift = new GiftPackage();
                    isNewGift = true;
                }
                tempGift.title = Global.GetString(4820);
                tempGift.desc = string.Empty;
                tempGift.valid = 1;
                tempGift.effectTime = serveActivity2.endTime;
                tempGift.id = SlogenId;
                if (isNewGift)
                {
                    giftList.Add(tempGift);
                }
            }
            else
            {
                GiftPackage tempGift = FindGiftWithId(SlogenId);
                if (tempGift != null)
                {
                    tempGift.valid = 0;
                }
            }
        }
        else
        {
            GiftPackage tempGift = FindGiftWithId(SlogenId);
            if (tempGift != null)
            {
                tempGift.valid = 0;
            }
        }
    }

    public List<GiftPackage> FindValidGiftList()
    {
        List<GiftPackage> retValue = new List<GiftPackage>();
        for (int i = 0; i < giftList.Count; ++i)
        {
            // An effectTime of 0 means no expiry; otherwise a gift is listed only while its end
            // time is still ahead of the server time and its valid flag is positive.
            int lastTime = (int)(giftList[i].effectTime - Global.GetCurServerTime());
            if ((lastTime > 0) || giftList[i].effectTime == 0)
            {
                if (giftList[i].valid > 0)
                {
                    retValue.Add(giftList[i]);
                }
            }
        }
        return retValue;
    }

    public int FindReminderGiftCount()
    {
        int reminderCount = 0;
        for (int i = 0; i < giftList.Count; ++i)
        {
            int lastTime = (int)(giftList[i].effectTime - Global.GetCurServerTime());
            if ((lastTime > 0) || giftList[i].effectTime == 0)
            {
                // Uses the same filter as FindValidGiftList, except that the code-exchange entry
                // is not counted.
                if (giftList[i].valid > 0
                    && giftList[i].id != CodeId)
                {
                    reminderCount++;
                }
            }
        }
        return reminderCount;
    }

    public GiftPackage FindGiftWithId(string id)
    {
        for (int i = 0; i < giftList.Count; ++i)
        {
            // A linear search that returns the first match, or null when no gift has the id.
            if (giftList[i].id == id)
            {
                return giftList[i];
            }
        }
        return null;
    }

    public bool CheckIsNaverGift(string id)
    {
        GiftPackage tempGift = FindGiftWithId(id);
        if (tempGift != null)
        {
            for (int i = 0; i < tempGift.giftList.Count; ++i)
            {
                // True when any gift id in the package maps to a table row with GiftType 4;
                // missing rows are skipped.
                Tab_Gift giftData = TableManager.GetGiftByID(tempGift.giftList[i]);
                if (giftData != null && giftData.GiftType == 4)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
