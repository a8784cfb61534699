/*
 * Thin wrapper that gets and sets the player's GameValidate values by key.
 */
using Sfs2X.Entities.Data;

using VelbeRio.Table;

// 玩家运行时用的数据
public class PlayerRuntimeData
{
    private GameValidate m_gameValidate = new GameValidate();

    public int GetValidateByKey(GameValidate.GameValideKey key)
    {
        return m_gameValidate.GetKeyValue(key);
    }

    public void SetValidate(GameValidate.GameValideKey key, int value)
    {
        m_gameValidate.SetKeyValue(key, value);
    }
}
