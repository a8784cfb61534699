/*
 * Shows the agreements panel at startup and keeps the confirm button enabled only while both
 * checkboxes are ticked. Confirming saves the agreement, hides the panel and initialises the
 * active loading screen if there is one. Each frame it also rescales an orthographic UI camera
 * when the screen size changes, and quits on Escape.
 */
using UnityEngine;

public class UiAgreements : MonoBehaviour
{
	public GameObject Agreements;
	public GameObject ButtonDisable;
	public GameObject ButtonEnable;
	public UICheckbox LeftCheckbox;
	public UICheckbox RightCheckbox;
	public Camera UiCamera;

	private	int			        m_width;
	private	int			        m_height;
	/// <summary>
	/// Zero means not yet captured; the first rescale caches the camera's base scale, so each later
	/// ratio multiplies that base instead of compounding.
	/// </summary>
	private Vector3		        m_scale = Vector3.zero;

	void UpdateOrientation()
	{
		if( Screen.width != m_width || Screen.height != m_height )
		{
			CheckResolution();
		}
	}	

	void CheckResolution()
	{
		if (false == Global.UiNeedScale || null == UiCamera || false == UiCamera.isOrthoGraphic)		
			return;

		if( Vector3.zero == m_scale )
		{
			m_scale = UiCamera.transform.localScale;
		}

		float ratio = GlobalFunction.GetResolutionRatio();
		UiCamera.transform.localScale = new Vector3( m_scale.x * ratio, m_scale.y * ratio, m_scale.z * ratio );

		m_width = Screen.width;
		m_height = Screen.height;
	}

	void Start()
	{
		Agreements.SetActive(true);
		CheckResolution();
	}

	void Update()
	{
		UpdateOrientation();

		if( Input.GetKey( KeyCode.Escape ) )
		{
			Application.Quit();
		}
	}

	void ShowButton(GameObject button)
	{
		// Exactly one of the two buttons stays visible, whichever was passed.
		ButtonEnable.SetActive(button == ButtonEnable);
		ButtonDisable.SetActive(button == ButtonDisable);
	}

	void OnConfirm()
	{
		// If either box is unchecked, confirming does nothing.
		if (LeftCheckbox.isChecked && RightCheckbox.isChecked)
		{
			PlayerSetting.SaveAgreements(true);
			Agreements.SetActive(false);

			if (UiLoading.Active)
				UiLoading.Active.Init();
		}
	}

	void OnActivate()
	{
		if (LeftCheckbox.isChecked && RightCheckbox.isChecked)
			ShowButton(ButtonEnable);
		else
			ShowButton(ButtonDisable);
	}
}
