/*
 * Keeps the list of friend messages and saves it as one '|'-joined string, each message's fields
 * following the previous ones directly.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FriendMessages
{
    public List<FriendMessage> m_messageList = new List<FriendMessage>();

    public static int MAX_MESSAGE_NUM = 20;

    public string SaveAsString()
    {
        string saveStr = string.Empty;
        for (int i = 0; i < m_messageList.Count; i++)
        {
            if (i > 0)
            {
                saveStr = saveStr + "|";
            }
            saveStr = saveStr + m_messageList[i].SaveAsString();
        }
        return saveStr;
    }
    /// <summary>
    /// Clears the list, then loads only when the piece count is a positive multiple of 19. Two
    /// messages give 38 pieces. An empty string splits into one piece and leaves the list empty.
    /// </summary>
    public void ReadFromString(string str)
    {
        m_messageList.Clear();
        string[] strs = str.Split('|');
        if (strs.Length % FriendMessage.GetParamsCount() == 0 && strs.Length > 0)
        {
            for (int i = 0; i < (strs.Length / FriendMessage.GetParamsCount()); ++i)
            {
                FriendMessage temp = new FriendMessage();
                temp.ReadFromString(strs, i * FriendMessage.GetParamsCount());
                m_messageList.Add(temp);
            }
        }
    }
    

       
}
