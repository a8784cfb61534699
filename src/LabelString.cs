/*
 * Keeps a UILabel's text equal to Global's string for m_languageId, remembering the language it
 * last applied so the text is reloaded only when Global.CurrLanguage changes. The static helpers
 * return a label's text, preferring the localized string when a LabelString is present.
 */
using UnityEngine;

public class LabelString : MonoBehaviour {
	public int m_languageId;

	private Global.Language lastLanguage;

	private void Awake()
	{
		UpdateText();
	}

	private void OnEnable()
	{
		// While UiGameLogo.Active is set, enabling always reloads the text; otherwise it reloads
		// only after a language change.
		if(UiGameLogo.Active)
		{
			UpdateText();
		}
		else
		{
			CheckLanguage();
		}
	}

	private void UpdateText()
	{
		lastLanguage = Global.CurrLanguage;
		
		RefreshText();
	}
	
	public void CheckLanguage()
	{
		if (lastLanguage != Global.CurrLanguage)
		{
			UpdateText();
		}
	}
	
	public string GetString()
	{
		CheckLanguage();
		
		return Global.GetString(m_languageId);
	}
	
	public static string GetString(GameObject go)
	{
		if(null == go)
		{
			return string.Empty;
		}
		
		if(null != go.GetComponent<LabelString>())
		{
			return go.GetComponent<LabelString>().GetString();
		}
		else if(null != go.GetComponent<UILabel>())
		{
			return go.GetComponent<UILabel>().text;
		}
		return string.Empty;
	}
	
	public static string GetString(UILabel label)
	{
		if(null == label)
		{
			return string.Empty;
		}
		
		if(null != label.GetComponent<LabelString>())
		{
			return label.GetComponent<LabelString>().GetString();
		}
		
		return label.text;
	}
	
	private void RefreshText()
	{
		UILabel label = GetComponent<UILabel>();
		
		// An id of zero or less leaves the label's text untouched.
		if((null != label) && (m_languageId > 0))
		{
			label.text = Global.GetString(m_languageId);
		}
	}
}
