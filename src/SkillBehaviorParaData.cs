/*
 * Holds one skill behaviour row as an id, a function id and twelve string parameters read by
 * index.
 */
using System;
using UnityEngine;

public class SkillBehaviorParaData
{
    public int m_ID = 0;
    public int m_FunctionId = 0;
    public String[] m_Param = new String[12];

    /// <summary>
    /// Returns null both for an index outside 0..11 and for a slot that was never filled.
    /// </summary>
    public string GetParam(int id)
    {
        if (id >= 0 && id < m_Param.Length)
        {
            return m_Param[id];
        }
        return null;
    }
}
