/*
 * Handles catching an angry point: it is marked not live, may advance the tutorial, flies to the
 * top-left of the screen with a star effect, then hides its visual and, during play, awards rubies
 * and fills the angry gauge. Each ruby award goes to both the per-game count and the stored total.
 */
using UnityEngine;
using System.Collections;

public class AngryPoint : MonoBehaviour {
	
	public bool m_isLive;
	
	public void Catch() {
		m_isLive = false;
		
		if(TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.ApTouch1) {
			TutorialManager.Instance.m_tutorialState = TutorialManager.ETutorialState.Success1;
			TutorialManager.Instance.ChangeState();
		}
		
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.AngryPointCatch);
		
		rigidbody.velocity = Vector3.zero;	
		// Target is 10% from the left, 95% up the screen, 25 units in front of the main camera.
		Vector3 resetPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.1f, Screen.height * 0.95f,25f));
		iTween.MoveTo(gameObject, iTween.Hash("position" , resetPosition, "easeType", "linear", "time", 0.025f) );
	
		GameObject effect = Instantiate(ParticleManager.Instance.m_starEffectPrefeb, transform.position, Quaternion.Euler(0, 0, Random.Range(0,360))) as GameObject;
		effect.GetComponent<StarEffect>().FastEffect();
		StartCoroutine(DisableRenderer());
	}
	
	private IEnumerator DisableRenderer() {
		yield return new WaitForSeconds(0.02f);
 		// Only the first child's renderer is hidden; the object itself stays active.
 		transform.GetChild(0).renderer.enabled = false;
		
		if(GameManager.Instance.m_gameState == GameManager.EGameState.Start) {
			// Range(1,11) yields 1 to 10, so skill level 3 gives a 30% chance of the doubled
			// reward.
			if(Random.Range(1,11) <= DataManager.Instance.moreRubySkillLevel.Value) {
				GameManager.Instance.getRuby.Value += 6;
				DataManager.Instance.haveRuby.Value += 6;
				// A Candy caught in Santa mode gets 6 + 2 + 6 = 14 rubies here, or 3 + 1 + 3 = 7
				// in the other branch.
				if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.SANTA_BABA) {
					GameManager.Instance.getRuby.Value += 2;
					DataManager.Instance.haveRuby.Value += 2;
				}
				if(gameObject.name == "Candy") {
					GameManager.Instance.getRuby.Value += 6;
					DataManager.Instance.haveRuby.Value += 6;
				}
				GameManager.Instance.m_curAngryGuage += 1f;
			} else {
				GameManager.Instance.getRuby.Value += 3;
				DataManager.Instance.haveRuby.Value += 3;
				if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.SANTA_BABA) {
					GameManager.Instance.getRuby.Value += 1;
					DataManager.Instance.haveRuby.Value += 1;
				}
				if(gameObject.name == "Candy") {
					GameManager.Instance.getRuby.Value += 3;
					DataManager.Instance.haveRuby.Value += 3;
				}
				GameManager.Instance.m_curAngryGuage += 1f;
			}
			UIGame.Instance.ShowAngryPointEffect();
		}
 	}
}
