/*
 * Shows one waiting panel that persists across scenes, driven by static calls that go through the
 * surviving instance Inst. ShowWaiting displays the tip, blocks input with a background collider
 * and schedules TimeListener for after the timeout. If that time passes while still showing, the
 * timeout tip appears and the callback runs once; DefaultTimeoutTipTime seconds later the panel
 * hides. HideWaiting, or OnMessage receiving a message registered through AddHideMessage, hides
 * the panel early and cancels the pending invokes. The class also rescales an orthographic UI
 * camera whenever the screen size changes.
 */
using UnityEngine;

public class UIWaiting : MonoBehaviour
{
    public delegate void OnTimeout();

    private const int DefaultTimeoutTipTime = 2;

    private static OnTimeout _onTimeout;
    private static float _timeout;
    private static string _timeoutTip;
    /// <summary>
    /// This flag and _isShowTimeout together form the state: showing the tip, showing the timeout
    /// tip, or hidden. ShowWaiting is ignored unless both are false.
    /// </summary>
    private static bool _isShowing;
    private static bool _isShowTimeout;
    private static System.Collections.Generic.Dictionary<string, bool> _hideMessageDictionary;

    public UILabel uilTip;
    public UILabel uilTimeoutTip;
    public GameObject tipAnimationGo;
    public GameObject tipPanelGo;

    /// <summary>
    /// This holds the ratio last applied to the camera, so each resize scales by the change rather
    /// than the absolute value.
    /// </summary>
    private float lastRatio = 1;
    public Camera UiCamera;

    public static int m_width;
    public static int m_height;

    public GameObject BackgroundCollider;

	public static UIWaiting Inst = null;

	void Awake()
	{
		// Only the first instance sets up the shared dictionary and keeps itself across loads; any
		// later copy destroys its own GameObject.
		if (Inst == null)
		{
			Inst = this;

            _hideMessageDictionary = new System.Collections.Generic.Dictionary<string, bool>();
            NGUITools.SetActive(tipPanelGo, false);
            NGUITools.SetActive(Inst.BackgroundCollider, false);
            DontDestroyOnLoad(gameObject);
		}

		if (Inst != this)
		{
			Destroy(gameObject);
		}
	}

    void Start()
    {
        CheckResolution();
    }

    void Update()
    {
        UpdateOrientation();
    }

    void UpdateOrientation()
    {
        if (Screen.width != m_width || Screen.height != m_height)
        {
            CheckResolution();
        }
    }

    /// <summary>
    /// The camera scale is multiplied by ratio / lastRatio. For example, going from 1 to 1.25
    /// scales it by 1.25, and going back to 1 scales it by 0.8. Width and height are recorded only
    /// when this branch runs, so until then UpdateOrientation calls this again every frame.
    /// </summary>
    void CheckResolution()
    {
        if (Global.UiNeedScale && UiCamera != null && UiCamera.isOrthoGraphic)
        {
            float ratio = GlobalFunction.GetResolutionRatio();
            float scaleRatio = ratio / lastRatio;
            Vector3 v = UiCamera.transform.localScale;
            UiCamera.transform.localScale = new Vector3(v.x * scaleRatio, v.y * scaleRatio, v.z);
            lastRatio = ratio;

            m_width = Screen.width;
            m_height = Screen.height;
        }
    }

	/// <summary>
	/// Adds the hide message.
	/// </summary>
	/// <param name="message">message.</param>
    public static void AddHideMessage(string message)
    {
		// The dictionary is created in the first Awake, so calling this before then throws a
		// NullReferenceException. Duplicate messages are ignored.
		if (!_hideMessageDictionary.ContainsKey(message))
		{
			_hideMessageDictionary.Add(message, true);
		}
    }

	/// <summary>
	/// Raises the message event.
	/// </summary>
	/// <param name="message">message.</param>
    public static void OnMessage(string message)
    {
		if (_hideMessageDictionary != null && _hideMessageDictionary.ContainsKey(message))
		{
			// Hide when a registered hide message arrives.
			HideWaiting(true);
            _hideMessageDictionary.Clear();
		}
    }

    /// <summary>
    /// In the editor both times are multiplied by Time.timeScale. With a positive delayTime the
    /// collider blocks input at once, but the panel appears only when DelayShowPanel runs.
    /// </summary>
    public static void ShowWaiting(string tip, string timeoutTip, float timeout, OnTimeout onTimeout, float delayTime = 0)
    {
        if (_isShowing || _isShowTimeout)
        {
            return;
        }
        else
        {
            if (Application.isEditor)
            {
                timeout *= Time.timeScale;
                delayTime *= Time.timeScale;
            }

            _isShowing = true;
			_timeoutTip = timeoutTip;
			_timeout = timeout;
            Inst.uilTip.text = tip;
            _onTimeout = onTimeout;
            if (delayTime > 0)
            {
                NGUITools.SetActive(Inst.BackgroundCollider, true);
                Inst.Invoke("DelayShowPanel", delayTime);
            }
            else
            {
                NGUITools.SetActive(Inst.tipPanelGo, true);
                NGUITools.SetActive(Inst.BackgroundCollider, true);
            }
			
			NGUITools.SetActive(Inst.tipAnimationGo, true);
            NGUITools.SetActive(Inst.uilTip.gameObject, true);
            NGUITools.SetActive(Inst.uilTimeoutTip.gameObject, false);
			// The timeout countdown starts now, even if the panel itself is still waiting on its
			// delay.
			Inst.Invoke("TimeListener", _timeout);
        }
    }

    void DelayShowPanel()
    {
        NGUITools.SetActive(Inst.tipPanelGo, true);
    }

	/// <summary>
	/// Hide the specified disableTimeout.
	/// </summary>
	/// <param name="disableTimeout">If set to <c>true</c> disable timeout.</param>
    public static void HideWaiting(bool disableTimeout = true)
    {
        _isShowing = false;
        _isShowTimeout = false;
        if (disableTimeout)
        {
            Inst.CancelInvoke("TimeListener");
        }

        Inst.CancelInvoke("DelayShowPanel");

        _hideMessageDictionary.Clear();
        NGUITools.SetActive(Inst.tipPanelGo, false);
        NGUITools.SetActive(Inst.BackgroundCollider, false);
    }

    /// <summary>
    /// On the first call it swaps the tip for the timeout tip, runs the callback once and clears
    /// it. It then hides after DefaultTimeoutTipTime seconds, or at once through the recursive call
    /// when there is no timeout tip. On that second pass only _isShowTimeout is true, so it calls
    /// HideWaiting(false).
    /// </summary>
    void TimeListener()
    {
        if (_isShowing)
        {
            Inst.uilTimeoutTip.text = _timeoutTip;
            _isShowTimeout = true;
            _isShowing = false;
            NGUITools.SetActive(tipAnimationGo, false);
            NGUITools.SetActive(uilTip.gameObject, false);
            NGUITools.SetActive(uilTimeoutTip.gameObject, true);
            if (_onTimeout != null)
            {
                _onTimeout();
                _onTimeout = null;
            }

			if (string.IsNullOrEmpty(_timeoutTip))
			{
				TimeListener();
			}
			else
			{
	            Invoke("TimeListener", DefaultTimeoutTipTime);
			}
        }
        else if (_isShowTimeout)
        {
            HideWaiting(false);
        }
    }
}
