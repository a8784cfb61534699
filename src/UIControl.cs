/*
 * Base class for screen components: subclasses override the init and release hooks, and the
 * default init switches the UI manager's operation ignoring off.
 */
using UnityEngine;
public class UIControl : MonoBehaviour
{
	public UIControl(){

	}
	public void RefreshOperationIgnore(bool b)
	{
		GlobalFunction.GetUIManager().IgnoreOperation = b;
	}
	public virtual void InitUIData(int fhId,int dbIndex)
	{
		RefreshOperationIgnore(false);
	}
	public virtual void ReleaseUIData()
	{

	}
	public virtual void ReleaseMemory()
	{

	}
}
