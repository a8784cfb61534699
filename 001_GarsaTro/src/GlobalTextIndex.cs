/// <summary>
/// Language string ids (Tab_Languages) used by name.
/// </summary>
public enum GlobalTextIndex
{
	Time_MinBefore = 1,                 // "{0} minutes ago"
	Time_HourBefore = 2,                // "{0} hours ago"
	Time_DayBefore = 3,                 // "{0} days ago"
	Time_WeekBefore = 4,                // "a week ago"
	TS_LadderHeroTeamNumNoFit = 5,      // ladder team has the wrong number of heroes
	Lv = 20947,                         // "Lv.{0}"
}
