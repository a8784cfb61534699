using UnityEngine;
using System.Collections;

// The main scene management singleton; responsible for all scene transitions.

public class SceneMgr : MonoBehaviour
{
    private AsyncOperation m_asop = null; // The async op holding the progress of the current scene load, if any.

    private bool m_quitAfterCurrentLoad = false; // Keep track of whether we put off a quit instruction due to a scene load.
    
    private bool m_isAlreadyLoaded = false;
    // Force isAlreadyLoaded to false before start loadLevel.

    public SceneMgr()
    {
        s_instance = this;
    }

    private static SceneMgr s_instance = null;

    public static SceneMgr Get()
    {
        return s_instance;
    }
    
    // Reloads the scene; you can assume that no new scene loads are in progress if you call this, because
    // this function will do nothing if any new scene loads are currently in progress.    
    public void RestartCurrentLevel()
    {
        // We know here that we don't have any scene loads in progress, because if we did,
        // this function would do nothing. Thus, it's the active scene that we wish to reload.
        LoadLevelImmediate(Application.loadedLevel);
    }

    // Asynchronously load the level at the given index in the Build Settings. If the level is specified by string,
    // it will need to exist in the Build Settings. The index starts from 0.

    // Accepted parameter types: int, string; all others will trigger a debug error,
    // but this condition will not crash the system.

    public void LoadLevel(object level, bool manualActivation = false)
    {
        // Cleared here so that GetLoadProcess does not report 100 left over from the previous
        // load.
        m_isAlreadyLoaded = false;
        if (Application.isLoadingLevel)
        {
            // We shouldn't be able to end up here from any flow of control sequence that is sane or reasonably
            // predictable. Thus something's really gone wrong if this error is thrown!
            Debug.LogError("Call attempted to LoadLevel while a level is already in the process of loading; ignoring the load request...");
        }
        else
        {
            m_asop = _LoadLevelAsyncProxy(level);

            // The manualActivation allows us to manually control the timings of when scenes activate their loaded
            // scenes by using ActivateLoadedLevel.
            if (m_asop != null)
            {
                // With manualActivation the load stalls at 0.9 progress until ActivateLoadedLevel
                // lets it activate.
                m_asop.allowSceneActivation = !manualActivation;
                Application.backgroundLoadingPriority = ThreadPriority.High;
            }
        }
    }

    public void LoadLevelImmediate(object level)
    {
        m_isAlreadyLoaded = false;
        if (Application.isLoadingLevel)
        {
            // Again, we shouldn't be able to end up here from any flow of control that is either sane or
            // reasonably predictable. Something's really gone wrong if this error is thrown!
            Debug.LogError("Call attempted to LoadLevel while a level is already in the process of loading; ignoring the load request...");
        }
        else
        {
            _LoadLevelImmediateProxy(level);
        }
    }

    public void ActivateLoadedLevel()
    {
        if (m_asop != null)
        {
            m_asop.allowSceneActivation = true;
        }
        else
        {
            Debug.LogWarning("SceneMgr::ActivateLoadedLevel was called, but there is no inactive scene to activate!");
        }
    }

    public int GetLoadProcess()
    {
        int loadProcess = 0;
        if (m_asop != null)
        {
            // Progress is scaled to 0-100. An async load held back from activation stops at 90
            // until OnLevelWasLoaded sets m_isAlreadyLoaded.
            loadProcess =  (int)(m_asop.progress * 100);
        }
        if (m_isAlreadyLoaded)
        {
            loadProcess = 100;
        }
        return loadProcess;
    }

    public bool IsLoadFinished()
    {
        // 0.9 is the point where a load waiting on allowSceneActivation stops, so this reports
        // true even before the scene has activated.
        if (m_isAlreadyLoaded || (m_asop != null && m_asop.progress >= 0.9f))
        {
            return true;
        }
        return false;
    }

    // Internal functions

    // Allows proxy functions to select the appropriate level loading method based on the type of the passed parameter.
    private static AsyncOperation _LoadLevelAsyncProxy(object level)
    {
        // Only an exact int or string is accepted. A null level throws on GetType before any error
        // is logged.
        if (level.GetType() == typeof(int)) // Load by level index in the Build Settings, starting from 0.
        {
            return Application.LoadLevelAsync((int)level);
        }
        else if (level.GetType() == typeof(string)) // Load by level name in the Build Settings.
        {
            return Application.LoadLevelAsync((string)level);
        }
        else
        {
            Debug.LogError("SceneMgr.LoadLevel was called with the wrong parameter type " + level.GetType() + "; must be int or string.");
            return null;
        }
    }

    // Allows proxy functions to select the appropriate non-async level loading method based on the
    // type of the passed parameter.
    private static void _LoadLevelImmediateProxy(object level)
    {
        if (level.GetType() == typeof(int)) // Load by level index in the Build Settings, starting from 0.
        {
            Application.LoadLevel((int)level);
        }
        else if (level.GetType() == typeof(string)) // Load by level name in the Build Settings.
        {
            Application.LoadLevel((string)level);
        }
        else
        {
            Debug.LogError("SceneMgr.LoadLevelImmediate was called with the wrong parameter type " + level.GetType() + "; must be int or string.");
        }
    }

    // Makes sure we don't get destroyed when scenes are changed.
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
    }
    
    // Waits until the loaded scene is allowed to activate, then releases the async op.
    IEnumerator OnLevelWasLoaded(int level)
    {
        m_isAlreadyLoaded = true;
        while (m_asop != null && !m_asop.allowSceneActivation)
        {
            yield return null;
        }
        if (m_asop != null)
        {
            m_asop = null;
        }
        if (m_quitAfterCurrentLoad)
        {
            m_quitAfterCurrentLoad = false;
            Application.Quit();
        }
    }

    void OnApplicationQuit()
    {
        // While an async load is pending, the quit is cancelled. m_quitAfterCurrentLoad is
        // recorded, and OnLevelWasLoaded quits once the async op is released.
        if (m_asop != null) // We might be trying to close the app when the level is unloaded!
        {
            // Schedule for later; allow the async op to complete before we properly quit.
            m_quitAfterCurrentLoad = true;
            Application.CancelQuit(); // This will still get called by other scripts if they still want to quit.            
            Debug.Log("OnApplicationQuit : CancelQuit! Attempting to quit while a scene is loading; quitting after scene load finishes. Called from: " + this.name);
        }
        else // Allow the quit.
        {
            Debug.Log("OnApplicationQuit : Shutting down. Called from: " + this.name);
            s_instance = null; // Release the singleton instance.
        }
    }
}
