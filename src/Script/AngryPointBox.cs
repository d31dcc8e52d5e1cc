/*
 * A pooled obstacle that reacts once to a hit from an object tagged Roket. On that hit it bursts
 * pooled points from AngryPointBoxManager, flings itself away spinning, and hides its mesh a
 * second later. The trigger only sets m_isSlowSwitch; Update then starts SlowStart, which briefly
 * slows global time and advances PunchManager's collision state. Reset must run before reuse so
 * the box can be hit again.
 */
using UnityEngine;
using System.Collections;

public class AngryPointBox : MonoBehaviour {
	
	public GameObject m_childObject;
	
	private Vector3 m_torque = new Vector3(10000, 10000, 10000);
	
	private AngryPointBoxManager m_angryPointBoxManager;
	
	private bool m_isSlowSwitch;
	private bool m_isCollision;
	
	private int m_angryPointSize;
	
	private float velocityX;
	private float velocityY;
	
	private Vector3 m_apCreatePos;
	private float m_apAngle;
	
 	private float m_rndVelocity;
	
	void Start() {
		m_angryPointBoxManager = AngryPointBoxManager.Instance;
	}
	
	void Update() {
		if(m_isSlowSwitch) {
			m_isSlowSwitch = false;
			StartCoroutine(SlowStart());
		}
	}
	
	public void Reset() {
 		m_childObject.transform.FindChild("Box001").renderer.enabled = true;
  		transform.rotation = Quaternion.identity; 
		m_childObject.animation.Play("idle");
		m_childObject.animation.wrapMode = WrapMode.Loop;
		m_isCollision = false;
	}
	
	
	void OnTriggerEnter(Collider collider) {
		// m_isCollision blocks repeat hits until Reset. m_isSlowSwitch blocks a second hit before
		// Update consumes it.
		if(collider.gameObject.tag == "Roket" && !m_isSlowSwitch && !m_isCollision && GameManager.Instance.m_gameState != GameManager.EGameState.Paues ) {
			m_isCollision = true;
			m_isSlowSwitch = true;
 			
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.AngryPointBox);
		  	  
			velocityX = collider.rigidbody.velocity.x;
			velocityY = collider.rigidbody.velocity.y;
			
			m_apCreatePos = new Vector3(transform.position.x, transform.position.y, -30f);
			// The tag picks how many points spawn and how far forward they sit: Pelican 5, Turtle
			// 8, Ray 10.
			if(gameObject.tag == "Pelican") {
				m_apCreatePos.z = -3f;
				m_angryPointSize = 5;
			} else if (gameObject.tag == "Turtle") {
				m_apCreatePos.z = -10f;
				m_angryPointSize = 8;
			} else if (gameObject.tag == "Ray") {
				m_apCreatePos.z = -20f;
				m_angryPointSize = 10;
			}
			
			float velocity = velocityY;    
			// Vertical speed is pushed out of the range −25 to 25. For example, 10 becomes 25,
			// while 0 and −10 become −25.
			if(velocity < 25f && velocity > 0f) {
				velocity = 25f;	
			} else if(velocity > -25f && velocity <= 0f) {
				velocity = -25f;
			}
			
			// A pumpkin hit swaps three points for three candies, so a Turtle spawns 5 points plus
			// 3 candies. Both loops index the shared pools from 0, so every hit reuses the same
			// first objects.
			if(collider.gameObject.name == "Pumpkin Parent") {
				m_angryPointSize-=3;
				for(int i = 0 ; i < 3 ; i++) {
					m_apAngle = Random.Range(0, 360);
					m_angryPointBoxManager.m_candys[i].transform.position = m_apCreatePos;
					m_angryPointBoxManager.m_candys[i].transform.rotation = Quaternion.Euler(m_apAngle , m_apAngle , m_apAngle);
					m_angryPointBoxManager.m_candys[i].rigidbody.velocity = new Vector3( (velocityX * Random.Range(0.6f, 1.4f)), (velocity * Random.Range(0.6f, 1.4f)), 0f);
					m_angryPointBoxManager.m_candys[i].rigidbody.AddTorque(m_torque);		
					m_angryPointBoxManager.m_candys[i].transform.FindChild("Candy").renderer.enabled = true;
					m_angryPointBoxManager.m_candys[i].GetComponent<AngryPoint>().m_isLive = true;
				}
			}
			
			for(int i = 0  ; i < m_angryPointSize ; i++) {
				m_apAngle = Random.Range(0, 360);
				m_angryPointBoxManager.m_angryPoints[i].transform.position = m_apCreatePos;
				m_angryPointBoxManager.m_angryPoints[i].transform.rotation = Quaternion.Euler(m_apAngle , m_apAngle , m_apAngle);
				m_angryPointBoxManager.m_angryPoints[i].rigidbody.velocity = new Vector3( (velocityX * Random.Range(0.6f, 1.4f)), (velocity * Random.Range(0.6f, 1.4f)), 0f);
				m_angryPointBoxManager.m_angryPoints[i].rigidbody.AddTorque(m_torque);		
				m_angryPointBoxManager.m_angryPoints[i].transform.FindChild("ap").renderer.enabled = true;
				m_angryPointBoxManager.m_angryPoints[i].GetComponent<AngryPoint>().m_isLive = true;
			}
			
 			m_rndVelocity = Random.Range(1.2f, 1.7f);
			// A random r between 1.2 and 1.7 scales X by r and Y by 2.9 − r, so one axis grows as
			// the other shrinks. Random.Range(0, 3) yields 0, 1 or 2, so Z is +(vx+vy) one time in
			// three and negated otherwise.
			rigidbody.velocity = new Vector3( (velocityX * m_rndVelocity), ((velocityY) * (2.9f - m_rndVelocity)), ((Random.Range(0, 3)==0)? velocityX + velocityY : (velocityX + velocityY) * -1f) );
  			
			m_childObject.animation.Play("attack");
			m_childObject.animation.wrapMode = WrapMode.Once;
			 
			// Values above 550000 are negated, so the box spins either way with about equal odds.
			float rndValue = Random.Range(500000, 600000);
			if(rndValue > 550000f) {
				rndValue *= -1f;	
			}
   			rigidbody.AddTorque(rndValue , rndValue , rndValue);
			
 			StartCoroutine(Disable());
 		}
	}
	
	private IEnumerator SlowStart() {
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eSlow;
		// fixedDeltaTime is scaled along with timeScale. WaitForSeconds counts scaled time, so the
		// waits below last about 1.2, 1.5 and 1.8 real seconds.
		Time.timeScale = 0.05f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		AngryPointBoxManager.Instance._clashParticle.SetActive(true);
		
		if(gameObject.tag == "Pelican") {
 			yield return new WaitForSeconds(0.06f);	
		} else if(gameObject.tag == "Turtle") {
			yield return new WaitForSeconds(0.075f);
		} else if(gameObject.tag == "Ray") {
			yield return new WaitForSeconds(0.09f);
		}
		AngryPointBoxManager.Instance._clashParticle.SetActive(false);

		// In the first tutorial flight, time freezes at 0 while the tutorial moves on. Otherwise
		// the state returns to eFly only if nothing changed it during the slowdown.
		if(TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.Fly1) {
			TutorialManager.Instance.m_tutorialState = TutorialManager.ETutorialState.ApTouch1;
			TutorialManager.Instance.ChangeState();
			Time.timeScale = 0f;
		} else {
			if(PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eSlow) {
				PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eFly;
			}
			
			if(GameManager.Instance.m_isFastForward) {
				Time.timeScale = 2f;
			} else {
				Time.timeScale = 1f;
			}
			
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
	}
	
	private IEnumerator Disable() {
		yield return new WaitForSeconds(1f);
		m_childObject.transform.FindChild("Box001").renderer.enabled = false;
	}
}
