/// <summary>
/// Skill cursor held by each TeamAi (TeamAi.m_skillPointer). Nothing reads or moves it yet, so it
/// holds no state.
/// </summary>
public class SkillPointer
{
}
