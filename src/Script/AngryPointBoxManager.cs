/*
 * Owns the objects used during a flight: fifteen boxes of each of three kinds, plus the point and
 * candy pools that AngryPointBox fills on a hit. LateStart must run before ResetAngryPointBox or
 * StopVelocityAnimation, because it creates the box arrays. While PunchManager is past eNone,
 * Update raycasts held pointer input to catch points and items, and it replaces the bonus ruby set
 * once all its children are collected.
 */
using UnityEngine;
using System.Collections;

public class AngryPointBoxManager : MonoBehaviour {
	
	private static AngryPointBoxManager _instance;
	
	public GameObject m_angryPointBoxPrefeb;
	public GameObject m_angryPointBoxTurtlePrefeb;
	
	public GameObject m_backCamera;
	
	public GameObject m_angryPointBoxRayPrefeb;
	
	public GameObject[] m_angryPoints;
	public GameObject[] m_candys;
	
	public GameObject[] m_bonusRubyPrefebs;
	public GameObject m_bonusRuby;
	public int m_bonusRubyGetCount;
	private int m_bonusRubyChildCount;
	
	public bool m_isCatch;
 	
	public GameObject _clashParticle;

    private GameObject[] m_angryPointBoxs;
	private GameObject[] m_angryPointBoxTurtles;
	private GameObject[] m_angryPointBoxRays;
	
	private RaycastHit m_hit;
	private Ray m_ray;
	private Vector3 m_mousePos;
	
	/// <summary>
	/// Finds the scene's instance or creates one on a new GameObject, caching it.
	/// </summary>
	static public AngryPointBoxManager Instance {
		get { 
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(AngryPointBoxManager)) as AngryPointBoxManager;
 				if (_instance == null) {
					_instance = new GameObject("AngryPointBox Manager").AddComponent<AngryPointBoxManager>();
				}
			}
			return _instance;
		}
	}


	void Start() {
 	}
	
	public void LateStart() {
		m_angryPointBoxs = new GameObject[15];
		m_angryPointBoxTurtles = new GameObject[15];
		m_angryPointBoxRays = new GameObject[15];
		
		// Boxes wait at (100, 100, 0) until ResetAngryPointBox places them.
		Vector3 initPos = new Vector3(100f, 100f, 0f);
		for(int i = 0 ; i < 15 ; i++) {
			m_angryPointBoxs[i] = (GameObject)Instantiate(m_angryPointBoxPrefeb, initPos, Quaternion.identity);
			m_angryPointBoxTurtles[i] = (GameObject)Instantiate(m_angryPointBoxTurtlePrefeb, initPos, Quaternion.identity);
			m_angryPointBoxRays[i] = (GameObject)Instantiate(m_angryPointBoxRayPrefeb, initPos, Quaternion.identity);
		}
 	}
	
	void Update() {
		// m_isCatch is a short cooldown set by the coroutines below, so a held press does not
		// catch on every frame. It lasts 0.005 scaled seconds after a release point and 0.1 after
		// a normal one.
		if(PunchManager.Instance.m_collisionState != PunchManager.ECollisionState.eNone && !m_isCatch) {				
			if(Input.GetMouseButton(0)) {
				m_mousePos = Input.mousePosition;
				// Below a back-camera height of 245, the main camera catches release points,
				// normal points and the two item tags. Above it, only normal points are caught,
				// through the back camera.
				if(m_backCamera.transform.position.y < 245f) {
					m_ray = Camera.main.ScreenPointToRay(m_mousePos);	
					Physics.Raycast (m_ray, out m_hit);
					if(m_hit.collider != null) {
						if(m_hit.collider.gameObject.tag == "AngryPointRelese") {
							if(m_hit.collider.GetComponent<AngryPoint>().m_isLive) {
								m_hit.collider.gameObject.GetComponent<AngryPoint>().Catch();
 								StartCoroutine (SlowWaitCatch());
							}
						} else if(m_hit.collider.gameObject.tag == "AngryPointNormal") {
							if(m_hit.collider.GetComponent<AngryPointNormal>().m_isLive) {
								m_hit.collider.gameObject.GetComponent<AngryPointNormal>().Catch();
								StartCoroutine (WaitCatch());
							}
						} else if(m_hit.collider.tag == "ItemTimeMachine" || m_hit.collider.tag == "ItemMammothPowerUp") {
                            if (m_hit.collider.GetComponent<Item>().m_isLive) {
                                m_hit.collider.gameObject.GetComponent<Item>().Catch();
                            }
                        }
					}
				} else {
					m_ray = m_backCamera.camera.ScreenPointToRay(m_mousePos); 
					Physics.Raycast (m_ray, out m_hit);
					if(m_hit.collider != null && m_hit.collider.gameObject.tag == "AngryPointNormal") {
						if(m_hit.collider.GetComponent<AngryPointNormal>().m_isLive) {
 							m_hit.collider.gameObject.GetComponent<AngryPointNormal>().BackCameraCatch();
							StartCoroutine (WaitCatch());
						}
					}
				}
			}
			
			// On the first pass both counts are zero, so a bonus set spawns at once. After that, a
			// new random set replaces the current one when the collected count reaches its child
			// count.
			if(m_bonusRubyGetCount >= m_bonusRubyChildCount) {
				ResetPigmentAP();
			}
 		}
	}
	
	private IEnumerator SlowWaitCatch() {
		m_isCatch = true;
		yield return new WaitForSeconds(0.005f);
  		m_isCatch = false;
	}
	
	private IEnumerator WaitCatch() {
		m_isCatch = true;
 		yield return new WaitForSeconds(0.1f);
		m_isCatch = false;
	}
	
	public void ResetPigmentAP() {
		m_bonusRubyGetCount = 0;
		Destroy(m_bonusRuby);
		// The integer Random.Range excludes its upper bound, so any index from 0 to Length − 1 can
		// be picked.
		m_bonusRuby = (GameObject)Instantiate(m_bonusRubyPrefebs[Random.Range(0, m_bonusRubyPrefebs.Length)]);
		m_bonusRubyChildCount = m_bonusRuby.transform.childCount;
		
 	}
	
	public void ResetAngryPointBox(float a_posX, float a_velocityX) {
		float punchForce = GameManager.Instance.m_punchForce;
		// The tutorial uses a fixed force of 100, so its layout does not depend on the player's
		// punch.
		if(GameManager.Instance.m_gameState == GameManager.EGameState.Tutorial) {
			punchForce = 100f;
		}
		
		// At force 100 and a_posX 0, the Pelican row starts at −10 and steps 9, so its first box
		// sits at −1. The Turtle row starts at 10 and steps 10, and the Ray row starts at 20 and
		// steps 16.
		float px = a_posX - (punchForce * 0.1f);
		float px2 = a_posX + (punchForce * 0.1f);
		float px3 = a_posX + (punchForce * 0.2f);
		
		// These integer ranges start the rows at heights 15–19, 70–79 and 150–159.
		float py = Random.Range(15, 20);
		float py2 = Random.Range(70, 80);
		float py3 = Random.Range(150, 160);
		
		// At force 100, rnd gives a Y step of 1.7–2.2 for the first two rows and 3.9–4.4 for rays.
		float rnd = Random.Range(0.017f, 0.022f);
		float incrementXValue = punchForce * 0.09f;
		float incrementYValue = punchForce * rnd;
		float incrementXValue2 = punchForce * 0.1f;
		float incrementYValue2 = punchForce * rnd;
		float incrementXValue3 = punchForce * 0.16f;
		float incrementYValue3 = punchForce * (rnd + 0.022f);
		
		Vector3 resetPosition = Vector3.zero;
		Vector3 velocity = Vector3.zero;
 		// Only X velocity is set, at 0.6 of a_velocityX; turtles move 1.1 times that and rays 1.2
 		// times.
 		velocity.x = a_velocityX * 0.6f;
  		for(int i = 0 ; i < 15 ; i++) {
			// Boxes 0–7 climb and boxes 8–14 descend, so each row peaks at index 7. Reset runs
			// first, so each box is visible and hittable again.
			if(i < 8) {
				px += incrementXValue;
				py += incrementYValue;
				resetPosition.x = px;
				resetPosition.y = py;
				m_angryPointBoxs[i].GetComponent<AngryPointBox>().Reset();
				m_angryPointBoxs[i].transform.position = resetPosition;
				m_angryPointBoxs[i].rigidbody.velocity = velocity;
				
				px2 += incrementXValue2;
				py2 += incrementYValue2;
				resetPosition.x = px2;
				resetPosition.y = py2;
				m_angryPointBoxTurtles[i].GetComponent<AngryPointBox>().Reset();
				m_angryPointBoxTurtles[i].transform.position = resetPosition;
				m_angryPointBoxTurtles[i].rigidbody.velocity = velocity * 1.1f;
				
				px3 += incrementXValue3;
				py3 += incrementYValue3;
				resetPosition.x = px3;
				resetPosition.y = py3;
				m_angryPointBoxRays[i].GetComponent<AngryPointBox>().Reset();
				m_angryPointBoxRays[i].transform.position = resetPosition;
				m_angryPointBoxRays[i].rigidbody.velocity = velocity * 1.2f;
			} else {
				px += incrementXValue;
				py -= incrementYValue;
				resetPosition.x = px;
				resetPosition.y = py;
				m_angryPointBoxs[i].GetComponent<AngryPointBox>().Reset();
				m_angryPointBoxs[i].transform.position = resetPosition;
				m_angryPointBoxs[i].rigidbody.velocity = velocity; 	
				
				px2 += incrementXValue2;
				py2 -= incrementYValue2;
				resetPosition.x = px2;
				resetPosition.y = py2;
				m_angryPointBoxTurtles[i].GetComponent<AngryPointBox>().Reset();
				m_angryPointBoxTurtles[i].transform.position = resetPosition;
				m_angryPointBoxTurtles[i].rigidbody.velocity = velocity* 1.1f;
				
				px3 += incrementXValue3;
				py3 -= incrementYValue3;
				resetPosition.x = px3;
				resetPosition.y = py3;
				m_angryPointBoxRays[i].GetComponent<AngryPointBox>().Reset();
				m_angryPointBoxRays[i].transform.position = resetPosition;
				m_angryPointBoxRays[i].rigidbody.velocity = velocity* 1.2f;
			}
		}
	}
	
	/// <summary>
	/// Stops all 45 boxes in place and halts their animations.
	/// </summary>
	public void StopVelocityAnimation() {
		for(int i = 0 ; i < 15 ; i++) {
 			m_angryPointBoxs[i].rigidbody.velocity = Vector3.zero;
  			m_angryPointBoxs[i].GetComponent<AngryPointBox>().m_childObject.animation.Stop();
 			
 			m_angryPointBoxTurtles[i].rigidbody.velocity = Vector3.zero;
   			m_angryPointBoxTurtles[i].GetComponent<AngryPointBox>().m_childObject.animation.Stop();

  			m_angryPointBoxRays[i].rigidbody.velocity = Vector3.zero;
   			m_angryPointBoxRays[i].GetComponent<AngryPointBox>().m_childObject.animation.Stop();
		}
	}
}
