/// <summary>
/// Language string ids (Tab_Languages) used by name; their values are chosen apart from the literal ids the code passes.
/// </summary>
public enum GlobalTextIndex
{
	Time_MinBefore = 20990,             // "{0} minutes ago"
	Time_HourBefore = 20991,            // "{0} hours ago"
	Time_DayBefore = 20992,             // "{0} days ago"
	Time_WeekBefore = 20993,            // "a week ago"
	TS_LadderHeroTeamNumNoFit = 20994,  // ladder team has the wrong number of heroes
	Lv = 20947,                         // "Lv.{0}"
}
