/*
 * Steps through a linear tutorial whose step is held in m_tutorialState. Each step change must be
 * followed by ChangeState, which first shows the step's UI through UIGame and then runs that
 * step's side effect. Update advances only TouchStay1, moving to MoveTouch1 while the mouse button
 * or touch is held, and only while the game state is Tutorial.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	private static TutorialManager _instance;

	public static TutorialManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
				if (_instance == null) {
					_instance = new GameObject("Tutorial Manager").AddComponent<TutorialManager>();
				}
			}
			return _instance;
		}
	}

	//Success1 다음이 Complete (m_tutorialState++)
	public enum ETutorialState {
		GameStart,
		TouchStay1,
		MoveTouch1,
		NotTouch1,
		Fly1,
		ApTouch1,
		Fail1,
		Success1,
		Complete
	}

	public ETutorialState m_tutorialState;

	//튜토리얼 동작 오브젝트
	public GameObject m_curMotion;

	public void OnApplicationQuit() {
		_instance = null;
	}

	void Update() {
		//누르고 있으면 다음 단계
		if (GameManager.Instance.m_gameState == GameManager.EGameState.Tutorial
		    && m_tutorialState == ETutorialState.TouchStay1 && Input.GetMouseButton(0)) {
			m_tutorialState = ETutorialState.MoveTouch1;
			ChangeState();
		}
	}

	public void ChangeState() {
		UIGame.Instance.TutorialUI(m_tutorialState);

		switch (m_tutorialState) {
			case ETutorialState.MoveTouch1:
				FallingObjectManager.Instance.TutorilaCreateMeteo();
				break;
			case ETutorialState.Success1:
				//ApTouch1 에서 멈춘 시간을 다시 흐르게
				PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eFly;
				Time.timeScale = 1.0f;
				// Ties the physics step to timeScale (0.02 × 1.0 = 0.02 s here), which keeps the
				// number of physics steps per second of game time constant when time is slowed.
				Time.fixedDeltaTime = 0.02f * Time.timeScale;
				break;
		}
	}
}
