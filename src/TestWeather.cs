/*
 * On start, gets a PvE battle scene name with undefined day-or-night from WeatherManager and loads
 * it.
 */
using UnityEngine;

public class TestWeather : MonoBehaviour {

	void Start () {
        string sceneName = WeatherManager.Inst.GetBattleSceneNameBeforeLoadScene((int)(DataTables.BattleMapData.EType.PvE), WeatherUtil.DayOrNight.UnDefine);
        GlobalFunction.LoadScene(sceneName, LoadingBGType.Normal);
	}
}
