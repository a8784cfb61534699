/// <summary>
/// Result of Sc_Army_Troop_EquipItem. Both Ok and Item carry the updated troop.
/// </summary>
public enum ArmyTroopEquipResult
{
	Ok = 1,
	Item,
}
