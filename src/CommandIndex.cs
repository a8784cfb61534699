/// <summary>
/// Item effect kinds (Tab_Item.EquipEffectType) used by name.
/// </summary>
public enum CommandIndex
{
	MilitaryTechnology = 2,     // a troop's command skill
}
