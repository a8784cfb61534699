/*
 * Stores an int per GameValideKey; reading a key that was never set returns 0, and setting a key
 * adds it or overwrites it.
 */
using System.Collections.Generic;

public class GameValidate
{
	public enum GameValideKey
	{
		Entry_Pve_Map,
		Entry_Nvn_Map,
		Begin_Attack
	}
	
	private Dictionary<GameValideKey, int> m_KeyMap = new Dictionary<GameValideKey, int>();
	
	public int GetKeyValue(GameValideKey key)
	{
		if (m_KeyMap.ContainsKey(key))
		{
			return m_KeyMap[key];
		}
		return 0;
	}
	
	public void SetKeyValue(GameValideKey key, int value)
	{
		if (m_KeyMap.ContainsKey(key))
		{
			m_KeyMap[key] = value;
		}
		else
		{
			m_KeyMap.Add(key, value);
		}
	}
}
