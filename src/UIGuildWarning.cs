/*
 * Shows one of two confirmation dialogs and binds their buttons, through the UIButtonMessage
 * target and function name, to a method on the caller's object. ShowWarning binds the first dialog
 * and hides the second, while ShowWarning2 clears the first and binds the second. Hide and Hide2
 * each clear the bindings of their own dialog. Every static entry point does nothing while Active
 * is null.
 */
using UnityEngine;

public class UIGuildWarning : MonoBehaviour
{
public static UIGuildWarning Active;

public GameObject warning1;
public UIButtonMessage confirmGreenButton;
public UIButtonMessage confirmRedButton;
public UIButtonMessage cancelButton;
public UILabel descLabel;

public GameObject warning2;
public UIButtonMessage confirmRedButton2;
public UIButtonMessage cancelButton2;

void Awake()
{
Active = this;
}

/// <summary>
/// Both confirm buttons get the same binding, and isGreen only picks which one is visible. Cancel
/// is bound to Hide on this dialog.
/// </summary>
public static void ShowWarning(GameObject target, string function, string param, string desc, bool isGreen = false)
{
if (Active != null)
{
NGUITools.SetActiveSelf(Active.gameObject, true);
NGUITools.SetActiveSelf(Active.warning1, true);
Active.confirmGreenButton.target = target;
Active.confirmGreenButton.functionName = function;
Active.confirmGreenButton.strParam = param;
		
Active.confirmRedButton.target = target;
Active.confirmRedButton.functionName = function;
Active.confirmRedButton.strParam = param;

Active.descLabel.text = desc;
Active.cancelButton.target = Active.gameObject;
Active.cancelButton.functionName = "Hide";
NGUITools.SetActiveSelf(Active.confirmRedButton.gameObject, !isGreen);
NGUITools.SetActiveSelf(Active.confirmGreenButton.gameObject, isGreen);
NGUITools.SetActiveSelf(Active.warning2, false);
}
}

public static void ShowWarning2(GameObject target, string function, string param)
{
if (Active != null)
{
// The first dialog's bindings are cleared before the second opens, and its cancel button calls
// HideBoth, which closes both. Unlike ShowWarning, this does not activate the root object.
Active.Hide();
Active.confirmRedButton2.target = target;
Active.confirmRedButton2.functionName = function;
Active.confirmRedButton2.strParam = param;
Active.cancelButton2.target = Active.gameObject;
Active.cancelButton2.functionName = "HideBoth";
NGUITools.SetActiveSelf(Active.warning2, true);
}
}

public static void HideWarning()
{
if (Active != null)
Active.HideBoth();
}

public static void HideWarning1()
{
if (Active != null)
Active.Hide();
}

void HideBoth()
{
Active.Hide();
Active.Hide2();
}

void Hide2()
{
NGUITools.SetActiveSelf(warning2,false);
confirmRedButton2.target = null;
confirmRedButton2.functionName = string.Empty;
confirmRedButton2.strParam = string.Empty;
cancelButton2.target = null;
cancelButton2.functionName = string.Empty;
}

/// <summary>
/// Clearing the target and function name keeps a stale button from calling the previous caller's
/// method.
/// </summary>
void Hide()
{
NGUITools.SetActiveSelf(warning1,false);
confirmGreenButton.target = null;
confirmGreenButton.functionName = string.Empty;
confirmGreenButton.strParam = string.Empty;
		
confirmRedButton.target = null;
confirmRedButton.functionName = string.Empty;
confirmRedButton.strParam = string.Empty;

descLabel.text = string.Empty;
cancelButton.target = null;
cancelButton.functionName = string.Empty;
}
}
