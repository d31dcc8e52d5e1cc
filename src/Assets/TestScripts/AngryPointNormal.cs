/*
 * A caught pickup plays a sound, flies toward the screen's top-left corner over 0.3 seconds and
 * spawns a star effect. After that delay it adds rubies to both the game and saved totals, then
 * destroys itself. Catch uses the main camera and a reward that a random roll can triple.
 * BackCameraCatch uses the back camera and a fixed reward, and also raises the angry gauge and
 * bonus count. In SANTA_BABA mode both add an extra third of the base reward.
 */
using UnityEngine;
using System.Collections;

public class AngryPointNormal : MonoBehaviour
{
	/// <summary>
	/// Set true in Start and cleared by both catch methods as they begin.
	/// </summary>
	public bool m_isLive;
	
	void Start ()
	{
		m_isLive = true;
	}
	
	void Update ()
	{
	}
	
	public void Catch()
	{
		m_isLive = false;
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.AngryPointCatch);
		// The screen point is 10% across, 90% up and 25 units in front of the camera, which is the
		// top-left target of the flight.
		Vector3 gettingRubyPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.1f, Screen.height * 0.9f, 25f));
		iTween.MoveTo(gameObject, iTween.Hash("position", gettingRubyPos, "easeType", "linear", "time", 0.3));
		
		GameObject starEffect = (GameObject)Instantiate(ParticleManager.Instance.m_starEffectPrefeb, this.transform.position, Quaternion.Euler(0, 0, Random.Range(0, 360)));
		starEffect.GetComponent<StarEffect>().NormalEffect();
		
		StartCoroutine(Distroy());
	}
	
	public void BackCameraCatch()
	{
		m_isLive = false;
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.AngryPointCatch);
		Vector3 gettingRubyPos = FallingObjectManager.Instance.m_backCamera.camera.ScreenToWorldPoint(new Vector3(Screen.width * 0.1f, Screen.height * 0.9f, 25f));
		iTween.MoveTo(gameObject, iTween.Hash("position", gettingRubyPos, "easeType", "linear", "time", 0.3));
		
		GameObject starEffect = (GameObject)Instantiate(ParticleManager.Instance.m_starEffectPrefeb, this.transform.position, Quaternion.Euler(0, 0, Random.Range(0, 360)));
		starEffect.GetComponent<StarEffect>().NormalEffect();
		
		StartCoroutine(BackDistroy());
	}
	
	IEnumerator Distroy()
	{
		// This wait matches the 0.3 second tween, so rewards arrive when the flight ends.
		yield return new WaitForSeconds(0.3f);
		
		// The integer Random.Range excludes 11, so the roll is 1 to 10. At skill level 3 there is
		// a 30% chance of 9 rubies instead of 3, and level 10 always wins.
		if(Random.Range(1, 11) <= DataManager.Instance.moreRubySkillLevel.Value) {
			GameManager.Instance.getRuby.Value += 3 * 3;
			DataManager.Instance.haveRuby.Value += 3 * 3;
			
			// 여캐 스킬 4번. 분노 지점 획득 시 추가 획득
			if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.SANTA_BABA) {
				GameManager.Instance.getRuby.Value += 1 * 3;
				DataManager.Instance.haveRuby.Value += 1 * 3;
			}
		}
		else {
			GameManager.Instance.getRuby.Value += 3;
			DataManager.Instance.haveRuby.Value += 3;
			
			// 여캐 스킬 4번. 분노 지점 획득 시 추가 획득
			if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.SANTA_BABA) {
				GameManager.Instance.getRuby.Value += 1;
				DataManager.Instance.haveRuby.Value += 1;
			}
		}
		
		GameObject angryPointEffect = (GameObject)Instantiate(ParticleManager.Instance.m_angryPointEffectPrefeb);
		angryPointEffect.GetComponent<AngryPointEffect>().NormalEffect();
		
		Destroy(this.gameObject);
	}
	
	// 후방 카메라 분노 지점 획득
	IEnumerator BackDistroy()
	{
		yield return new WaitForSeconds(0.3f);
		
		// 분노 획득 확정
		GameManager.Instance.getRuby.Value += 3;
		DataManager.Instance.haveRuby.Value += 3;
		
		// 여캐 스킬 4번. 분노 지점 획득 시 추가 획득
		if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.SANTA_BABA) {
			GameManager.Instance.getRuby.Value += 1;
			DataManager.Instance.haveRuby.Value += 1;
		}
		
		// 분노 게이지 증가
		GameManager.Instance.m_curAngryGuage++;			// 게이지 증가
		AngryPointBoxManager.Instance.m_bonusRubyGetCount++;	// 보너스 획득 갯수 증가

		UIGame.Instance.ShowAngryPointEffect();
		
		Destroy(this.gameObject);
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Plane")  {
			// This bounce flips vertical velocity and keeps 60% of it, so a downward speed of 10
			// becomes 6 upward.
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, -rigidbody.velocity.y * 0.6f, rigidbody.velocity.z);
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(collider.tag == "Plane") {
			// Clamps the height to 1.29 so the pickup never sinks below the plane while touching
			// it.
			if(transform.position.y < 1.29f) {
				transform.position = new Vector3(transform.position.x, 1.29f, transform.position.z);
			}
		}
	}
}
