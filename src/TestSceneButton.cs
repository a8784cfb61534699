/*
 * Dispatches a click by m_buttonType; only TestSceneResult acts, asking the active Spawner to end
 * the scene, while every other type does nothing.
 */
using UnityEngine;

public class TestSceneButton : MonoBehaviour {
	public enum ButtonType{
		None,
		TestSceneBegin,
		TestSceneResult,
		TestSceneLevelup0,
		TestSceneLevelup1,
		TestSceneTransfer0,
		TestSceneTransfer1,
	}
	public ButtonType m_buttonType;

	void OnClick()
	{
		switch( m_buttonType )
		{
		case ButtonType.TestSceneBegin:
			break;
		case ButtonType.TestSceneResult:
			Spawner.Active.EndScene();
			break;
		case ButtonType.TestSceneLevelup0:
			break;
		case ButtonType.TestSceneLevelup1:
			break;
		case ButtonType.TestSceneTransfer0:
			break;
		case ButtonType.TestSceneTransfer1:
			break;
		default:
			break;
		}

	}
}
