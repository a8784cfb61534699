/*
 * Serializable record of one mission condition: its type, an editor flag, two tutorial steps that
 * default to None, and typed parameter arrays.
 */
using System;

[Serializable]
public class SlgMissionConditionData
{
    public SlgMission.ConditionType m_type;
    public bool m_EditorFlag = false;
    public Tutorial.TutorialStep m_tutorialStep = Tutorial.TutorialStep.None;
    public Tutorial.TutorialStep m_tutorialStepSecondary = Tutorial.TutorialStep.None;
    public bool[] m_boolParam = new bool[Global.SLG_Mission_Data_Param_Size];
    public float[] m_floatParam = new float[Global.SLG_Mission_Data_Param_Size];
    public int[] m_intParam = new int[Global.SLG_Mission_Data_Param_Size];
    /// <summary>
    /// All four arrays share one fixed length; string slots start null, bool slots false and
    /// numeric slots zero.
    /// </summary>
    public string[] m_stringParam = new string[Global.SLG_Mission_Data_Param_Size];
}
