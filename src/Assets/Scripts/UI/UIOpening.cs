/*
 * After activation, shows the opening screen for m_duration seconds (2 by default) and then
 * switches to the main menu. SceneLoad reports loading as finished.
 */
using UnityEngine;
using System.Collections;

//첫 화면: 잠시 보여준 뒤 메인 메뉴로
public class UIOpening : MonoBehaviour {
	public float m_duration = 2.0f;

	public void SceneLoad()
	{
		UIController.Instance.SetLoadingProgress(1.0f);
	}

	public void SetActivity(bool _state)
	{
		if(_state)
		{
			StartCoroutine(SwitchMainMenu());
		}
	}

	IEnumerator SwitchMainMenu()
	{
		yield return new WaitForSeconds(m_duration);
		UIController.Instance.SwitchScene(UIController.EUIScene.MainMenu);
	}
}
