/// <summary>
/// The game's debug settings, one switch per area. Everything is off by default; a developer
/// turns a switch on through Inst before the part it affects runs.
/// </summary>
public class DebugController
{
	private static DebugController _inst = null;
	public static DebugController Inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new DebugController();
			}
			return _inst;
		}
	}

	// server and resources
	public bool IsLocalServer = false;          // lobby (and GM push server) at 127.0.0.1
	public bool IgnoreAssetBundle = false;      // skip the resource update check at login

	// tutorials
	public bool ignoreTutorial = false;         // treat the main tutorial as finished
	public bool tutorialTest = false;           // start the main tutorial at tutorialStep
	public int tutorialStep = 0;
	public bool ignoreNVNTutorial = false;
	public bool nvnTutorialTest = false;        // start the NVN tutorial at nvnTutorialStep
	public int nvnTutorialStep = 0;
	public bool featureTutorialTest = false;    // replay the feature tutorial featureTutorial once
	public int featureTutorial = 0;

	// logs and shortcuts
	public bool garsatroDebug = false;          // bot tool log
	public bool combatDebug = false;            // battle hotkeys
	public bool skillDebug = false;
	public bool skillNotCostSpDebug = false;    // command skills cost no sp
	public bool weatherDebug = false;
	public bool friendDebug = false;
	public bool itemDebug = false;
	public bool achievementDebug = false;
	public bool analyticsDebug = false;
	public bool billboardDebug = false;
	public bool guildDebug = false;
	public bool gmCommandDebug = false;
	public bool hardCurrencyDebug = false;
	public bool raidBossDebug = false;
	public bool extraEnemyHistoryTest = false;
	public bool ignoreMsgBtnDelay = false;
	public bool ExploreSkip = false;            // editor: finish a PvE explore without the server
}
