/*
 * Fills the result screen's three labels from the GameManager's display values when the screen is
 * activated. The first time after gameManager._isRegister is set, it also passes the weekly bests
 * stored in DataManager, with the saved "id", to WWWRankManager.RegisterRecordWrap. Escape plays a
 * click and switches to the Rank scene.
 */
using UnityEngine;

//게임 결과 화면
public class UIGameOver : MonoBehaviour {
	public UILabel m_totalScore;
	public UILabel m_bestDistance;
	public UILabel m_angryPoint;

	public void SceneLoad()
	{
		UIController.Instance.SetLoadingProgress(1.0f);
	}

	public void SetActivity(bool _state)
	{
		if(_state)
		{
			GameManager gameManager = GameManager.Instance;
			// "{0:#,0}" adds group separators: in an English or invariant culture, 12345 prints as
			// "12,345" and 0 as "0".
			m_totalScore.text = string.Format("{0:#,0}", gameManager.sumDistance.GetDisplayValue) + "m";
			m_bestDistance.text = string.Format("{0:#,0}", gameManager.highDistance.GetDisplayValue) + "m";
			m_angryPoint.text = string.Format("{0:#,0}", gameManager.getRuby.GetDisplayValue);

			//이번 주 최고 기록 등록
			if(gameManager._isRegister)
			{
				// Cleared before the call, so reopening the screen cannot register the same record
				// twice.
				gameManager._isRegister = false;
				WWWRankManager.Instance.RegisterRecordWrap(PlayerPrefs.GetString("id"),
					DataManager.Instance._weeklyHighSumDistance.Value,
					DataManager.Instance._weeklyHighDistance.Value, null);
			}
		}
	}

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OkButtonClick();
		}
	}

	void OkButtonClick()
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		UIController.Instance.SwitchScene(UIController.EUIScene.Rank);
	}
}
