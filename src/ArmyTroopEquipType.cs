/// <summary>
/// Kind of skill an item gives a troop: the value of Tab_Item.EquipEffectType, also sent as
/// "type" by NetworkItem.ArmyTroopEquipItem. Same order as the skill type texts 362 (auto),
/// 363 (command) and 364 (passive).
/// </summary>
public enum ArmyTroopEquipType
{
	AutoSkill = 1,
	ConmondSkill = 2,
	PassiveSkill = 3,
}
