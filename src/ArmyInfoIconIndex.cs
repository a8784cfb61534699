/// <summary>
/// Which unit of an army the army info panel shows (0: none).
/// </summary>
public enum ArmyInfoIconIndex
{
	Unit1 = 1,
	Unit2 = 2,
}
