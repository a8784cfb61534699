/*
 * Runs scene weather and fog from table data through a single instance that persists across scene
 * loads. A caller first gets the scene name from GetSlgSceneNameBeforeLoadScene or
 * GetBattleSceneNameBeforeLoadScene, which also records sceneEffectGroup. When that scene loads,
 * OnLevelWasLoaded resets and calls Init, which picks a random weather sequence and sets
 * RenderSettings fog. Update then plays the sequence's effects one by one, each with a
 * LoopParticleControl whose finish callback lets the next one start. When the sequence runs out, a
 * new random sequence is chosen.
 */
using UnityEngine;
using VelbeRio.Table;

public class WeatherManager : MonoBehaviour
{
    public string currentSceneName = string.Empty;
    public WeatherUtil.DayOrNight currentDayOrNight = WeatherUtil.DayOrNight.UnDefine;
    public int currentTerrid = 0;

    private bool bCanLogic = false;
    private int sceneEffectGroup = 0;
    private int weatherGroupId = 0;
    private int weatherSequenceId = 0;
    private int weatherDefineIndex = 0;
    private int weatherDefineId = 0;
    /// <summary>
    /// True from the moment an effect is spawned until its LoopParticleControl reports that it
    /// finished.
    /// </summary>
    private bool weatherRunning = false;

    private int fogGroupId = 0;
    private int fogId = 0;

    private LoopParticleControl particleControl;

    private static WeatherManager _inst = null;

    public static WeatherManager Inst
    {
        get
        {
            // AddComponent runs Awake straight away, which registers the new instance and keeps it
            // across scene loads.
            if (_inst == null)
            {
                GameObject obj = new GameObject("WeatherManager");
                _inst = obj.AddComponent<WeatherManager>();
            }

            return _inst;
        }
    }

    private void Awake()
    {
        if (_inst == this || _inst == null)
        {
            _inst = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Reset runs first and does not clear sceneEffectGroup, so Init can still use the group chosen
    /// before the load. Scenes other than currentSceneName leave the weather off.
    /// </summary>
    void OnLevelWasLoaded(int _level)
    {
        Reset();

        if (currentSceneName.Equals(Application.loadedLevelName))
        {
            Init();
        }
    }

    private void Update()
    {
        if (Valid())
        {
            UpdateWeather();
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, hence the +1: a min of 30 and a max of 60
    /// give 30 to 60 seconds. The fade time is the particle start lifetime, so particles still in
    /// flight can die out before the object is destroyed. If the effect is not found, the index
    /// does not advance and the same entry is tried next frame.
    /// </summary>
    void UpdateWeather()
    {
        if (!weatherRunning)
        {
            Tab_WeatherSequence wDefineSequence = TableManager.GetWeatherSequenceByID(weatherSequenceId);
            if (wDefineSequence != null)
            {
                weatherDefineId = wDefineSequence.GetControlbyIndex(weatherDefineIndex);
                Tab_WeatherDefine wDefine = TableManager.GetWeatherDefineByID(weatherDefineId);
                if (wDefine != null)
                {
                    GameObject wEffect = WeatherUtil.GetEffectByName(wDefine.EffectPath);
                    if (wEffect != null)
                    {
                        weatherRunning = true;
                        Vector3 wPos = new Vector3(wDefine.Px, wDefine.Py, wDefine.Pz);
                        Vector3 wAngle = new Vector3(wDefine.Rx, wDefine.Ry, wDefine.Rz);
                        Quaternion wRotation = Quaternion.Euler(wAngle);
                        wEffect.transform.position = wPos;
                        wEffect.transform.rotation = wRotation;
                        particleControl = wEffect.AddComponent<LoopParticleControl>();

                        int wCloseTimeMin = wDefineSequence.GetCloseTimeMinbyIndex(weatherDefineIndex);
                        int wCloseTimeMax = wDefineSequence.GetCloseTimeMaxbyIndex(weatherDefineIndex);
                        int wRandomCloseTime = Random.Range(wCloseTimeMin, wCloseTimeMax + 1);

                        particleControl.Init(wRandomCloseTime, wEffect.particleSystem != null ? wEffect.particleSystem.startLifetime : 0);
                        particleControl.onparticleFinished = EffectFinished;

                        // Parenting to this manager lets Reset find the effect on the next load,
                        // which destroys it explicitly.
                        wEffect.transform.parent = this.transform;

                        weatherDefineIndex++;
                    }
                }
                else
                {
                    // A missing define marks the end of the sequence, so a new random sequence
                    // starts from its first entry.
                    CalculateWeatherSequence();
                    weatherDefineIndex = 0;
                }
            }
        }
    }

    void EffectFinished()
    {
        weatherRunning = false;
        particleControl = null;
    }

    /// <summary>
    /// disable update
    /// </summary>
    /// <returns></returns>
    bool Valid()
    {
        bool wValid = bCanLogic && (sceneEffectGroup != 0);

        return wValid;
    }

    /// <summary>
    /// Fog settings and sceneEffectGroup are left as they are; only the weather state and the
    /// running effect are cleared.
    /// </summary>
    void Reset()
    {
        if (particleControl != null)
        {
            Destroy(particleControl.gameObject);
            particleControl = null;
        }

        bCanLogic = false;
        weatherGroupId = 0;
        weatherSequenceId = 0;
        weatherDefineIndex = 0;
        weatherDefineId = 0;
        weatherRunning = false;
    }

    void Init()
    {
        Tab_SceneEffect wTabSceneEffect = TableManager.GetSceneEffectByID(sceneEffectGroup);
        if (wTabSceneEffect != null)
        {
            bCanLogic = true;
            this.InitWeather(wTabSceneEffect);
            this.InitFog(wTabSceneEffect);
        }
    }

    void InitWeather(Tab_SceneEffect _tabSceneEffect)
    {
        weatherGroupId = _tabSceneEffect.WeatherGroupID;
        this.CalculateWeatherSequence();
    }

    /// <summary>
    /// Only the leading run of positive ids counts. For ids 3, 7, 0, 9 the count is 2, so 3 or 7 is
    /// picked. With a count of 0, Random.Range(0, 0) returns 0 and index 0 is read.
    /// </summary>
    void CalculateWeatherSequence()
    {
        Tab_WeatherGroup wWeatherGroup = TableManager.GetWeatherGroupByID(weatherGroupId);
        if (wWeatherGroup != null)
        {
            int wCount = 0;
            for (int wIndex = 0; wIndex < wWeatherGroup.GetSeqIDCount(); wIndex++)
            {
                if (wWeatherGroup.GetSeqIDbyIndex(wIndex) > 0)
                {
                    wCount++;
                }
                else
                {
                    break;
                }
            }

            int wRandom = Random.Range(0, wCount);
            weatherSequenceId = wWeatherGroup.GetSeqIDbyIndex(wRandom);

            if (DebugController.Inst.weatherDebug)
            {
                Debug.Log(string.Format("weatherSequenceId " + weatherSequenceId));
            }
        }
    }

    /// <summary>
    /// The fog id is chosen the same way as the weather sequence. Mode 0 is Linear, mode 1 is
    /// Exponential, and any other value is ExponentialSquared.
    /// </summary>
    void InitFog(Tab_SceneEffect _tabSceneEffect)
    {
        fogGroupId = _tabSceneEffect.FogGroupID;
        Tab_FogGroup wFogGroup = TableManager.GetFogGroupByID(fogGroupId);
        if (wFogGroup != null)
        {
            int wCount = 0;
            for (int wIndex = 0; wIndex < wFogGroup.GetFogCount(); wIndex++)
            {
                if (wFogGroup.GetFogbyIndex(wIndex) > 0)
                {
                    wCount++;
                }
                else
                {
                    break;
                }
            }

            int wRandom = Random.Range(0, wCount);
            fogId = wFogGroup.GetFogbyIndex(wRandom);
            Tab_Fog wFog = TableManager.GetFogByID(fogId);
            if (wFog != null)
            {
                RenderSettings.fogColor = ConvertColor(wFog.FogColorR, wFog.FogColorG, wFog.FogColorB);
                if (wFog.FogMode == 0)
                {
                    RenderSettings.fogMode = FogMode.Linear;

                }
                else if (wFog.FogMode == 1)
                {
                    RenderSettings.fogMode = FogMode.Exponential;
                }
                else 
                {
                    RenderSettings.fogMode = FogMode.ExponentialSquared;
                }

                RenderSettings.fogDensity = wFog.FogDensity;
                RenderSettings.fogStartDistance = (float)wFog.LinearFogStart;
                RenderSettings.fogEndDistance = (float)wFog.LinearFogEnd;
            }
        }
    }

    /// <summary>
    /// Maps 0–255 channels to Unity's 0–1 range; for example, 128 becomes about 0.502.
    /// </summary>
    Color ConvertColor(int _r, int _g, int _b)
    {
        Color wColor = new Color((float)_r/(float)255, (float)_g/(float)255, (float)_b/(float)255);
        return wColor;
    }

    public string GetSlgSceneNameBeforeLoadScene(int _terrid, WeatherUtil.DayOrNight _dayOrNight)
    {
        // Cleared first so that the out parameter alone decides the group for the next load.
        sceneEffectGroup = 0;
        // UnDefine means "use the current day or night".
        currentDayOrNight = _dayOrNight == WeatherUtil.DayOrNight.UnDefine ? WeatherUtil.GetDayOrNight() : _dayOrNight;
        currentTerrid = _terrid;

        currentSceneName = WeatherUtil.GetSlgSceneName(_terrid, currentDayOrNight, out sceneEffectGroup);

        return currentSceneName;
    }

    /// <summary>
    /// Works like the SLG version, but gets the scene name and effect group from the battle lookup.
    /// </summary>
    public string GetBattleSceneNameBeforeLoadScene(int _terrid, WeatherUtil.DayOrNight _dayOrNight)
    {
        sceneEffectGroup = 0;
        currentDayOrNight = _dayOrNight == WeatherUtil.DayOrNight.UnDefine ? WeatherUtil.GetDayOrNight() : _dayOrNight;
        currentTerrid = _terrid;

        currentSceneName = WeatherUtil.GetBattleSceneName(_terrid, currentDayOrNight, out sceneEffectGroup);

        return currentSceneName;
    }
}
