/*
 * Init must supply the camera, texture, delay and optional ActionManager before the countdown
 * means anything; the animation is stopped before rendering so the snapshot shows a still pose.
 */
using UnityEngine;

/// <summary>
/// 倒计时结束后把摄像机画面渲染成快照贴图，然后销毁自身
/// </summary>
public class DynamicRenderTexture : MonoBehaviour 
{
	private Camera m_camera;
	private RenderTexture m_renderTexture;
	private float m_time = 0f;
	private ActionManager m_actionManager;


	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		m_time -= Time.deltaTime;

		// Strictly below zero: a 0.5 second delay with 0.2 second frames fires on the third frame.
		if (m_time < 0)
		{
			DoEffect();
		}
	}

	private void DoEffect()
	{
		if (m_actionManager != null)
		{
			m_actionManager.StopUIActorAnimation();
		}
		GlobalFunction.CameraToRenderTexture(m_camera, m_renderTexture);
		Destroy(gameObject);
	}

	public void Init(Camera camera, RenderTexture renderTexture, float time, ActionManager actionManager)
	{
		m_camera = camera;
		m_renderTexture = renderTexture;
		m_time = time;
		m_actionManager = actionManager;
	}
}
