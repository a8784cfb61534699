/*
 * Serializable record of one mission handle, laid out like the event record but typed by
 * SlgMission.HandleType instead.
 */
using System;

[Serializable]
public class SlgMissionHandleData
{
    public SlgMission.HandleType m_type;
    public bool m_EditorFlag = false;
    public Tutorial.TutorialStep m_tutorialStep = Tutorial.TutorialStep.None;
    /// <summary>
    /// Each parameter array has Global.SLG_Mission_Data_Param_Size slots.
    /// </summary>
    public bool[] m_boolParam = new bool[Global.SLG_Mission_Data_Param_Size];
    public float[] m_floatParam = new float[Global.SLG_Mission_Data_Param_Size];
    public int[] m_intParam = new int[Global.SLG_Mission_Data_Param_Size];
    public string[] m_stringParam = new string[Global.SLG_Mission_Data_Param_Size];
}
