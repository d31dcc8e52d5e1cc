/*
 * Keeps the player's character on screen and drives its animations from input. Update makes the
 * character from the prefab chosen by the current character mode whenever none exists. While the
 * game is in Start or Tutorial and no punch collision is under way, it turns a press into ready
 * and the following release into go. A punch or damage animation falls back to idle once it stops
 * playing, and DamageAni starts the damage one.
 */
using UnityEngine;

public class BabaManager : MonoBehaviour {
	private static BabaManager _instance;

	public static BabaManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(BabaManager)) as BabaManager;
				if (_instance == null) {
					_instance = new GameObject("Baba Manager").AddComponent<BabaManager>();
				}
			}
			return _instance;
		}
	}

	public enum AniState {
		Idle,
		Ready,
		Go,
		Damage
	}

	//캐릭터 프리펩 (ECharMode 순서)
	public GameObject[] m_babaPrefebs;

	//현재 캐릭터
	public GameObject m_baba;
	public AniState m_aniState;

	//펀치 이펙트 크기 변화
	public bool m_isDonutEffectScale;

	void Awake () {
		_instance = this;
	}

	public void OnApplicationQuit() {
		_instance = null;
	}

	void Update () {
		//캐릭터를 바꾸면 m_baba 가 지워진다
		if (m_baba == null) {
			// curCharMode.Value indexes m_babaPrefebs directly, so every mode needs a prefab at
			// its position.
			GameObject prefeb = m_babaPrefebs[DataManager.Instance.curCharMode.Value];
			m_baba = (GameObject)Instantiate(prefeb, prefeb.transform.position, prefeb.transform.rotation);
			m_aniState = AniState.Idle;
			m_baba.animation.Play("idle");
		}

		GameManager.EGameState gameState = GameManager.Instance.m_gameState;
		if ((gameState == GameManager.EGameState.Start || gameState == GameManager.EGameState.Tutorial)
		    && PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eNone) {
			if (Input.GetMouseButtonDown(0)) {
				m_aniState = AniState.Ready;
				m_baba.animation.Play("ready");
			}
			if (Input.GetMouseButtonUp(0) && m_aniState == AniState.Ready) {
				m_aniState = AniState.Go;
				m_baba.animation.Play("go");
			}
		}

		//펀치, 피격 동작이 끝나면 대기
		if ((m_aniState == AniState.Go || m_aniState == AniState.Damage) && !m_baba.animation.isPlaying) {
			m_aniState = AniState.Idle;
			m_baba.animation.Play("idle");
		}
	}

	public void DamageAni() {
		m_aniState = AniState.Damage;
		m_baba.animation.Play("damage");
	}
}
