/*
 * Scores a punch against a falling object that enters this trigger while the character plays its
 * go animation. Two gauges, each kept within 0.4–1, rate the hit: timing from how far go has
 * played, and aim from how closely the object's angle matches this punch's angle, both measured
 * from the guide line. Their product scales the launch velocity. A sum of at least 1.8 is perfect
 * and puts the shared m_collisionState into eSlow, so Update runs a short slow motion and then
 * switches to eFly. Moon, Jupiter and Ray targets are passed to Moon.TriggerMoon.
 */
using UnityEngine;
using System.Collections;

public class PunchManager : MonoBehaviour {
	private static PunchManager _instance;
	
	/// <summary>
	/// Only eNone lets a Roket hit register; eSlow and eFly drive the dust effect in Update, and
	/// any other value resets it.
	/// </summary>
	public enum ECollisionState
	{
		eNone,
		eCollision,
		eSlow,
		eFly,
		eOprimize
	}
	
	public GameObject m_dustEffectPivot;
	public GameObject m_dustEffect;
	/// <summary>
	/// Delays dust growth by one frame after a hit: the first frame in eSlow or eFly only sets it,
	/// and growth starts on the next.
	/// </summary>
	public bool m_effectScaleSwitch;
	public ECollisionState m_collisionState;
	Vector3 m_reflectionDirect;
	float m_funchGage;
	float m_reflectionGage;
	float reflectionAngle;
	bool m_isSlowSwitch;

	BabaManager m_babaManager;
	GameManager m_gameManager;

	float m_torque;

	float deltaAngle;

	public  Transform m_gideLine;
	public GameObject m_bg1Plane;
	public GameObject m_bg1water;
	public GameObject m_bg2Smoke;
	public GameObject m_shadow;
	

	public static PunchManager Instance{
		get{
			if(null == _instance){
				_instance = GameObject.FindObjectOfType(typeof(PunchManager)) as PunchManager;
				
				if(_instance == null){
					_instance = new GameObject("Punch Manager").AddComponent<PunchManager>();
				}
			}	
			
			return _instance;
		}
	}

	void Start ()
	{
		m_dustEffectPivot = GameObject.Find("Dust Effect Scale Pivot");
		m_dustEffect = GameObject.Find("Dust Effect");

		m_dustEffectPivot.transform.localScale = Vector3.zero;

		m_collisionState = ECollisionState.eNone;

		m_babaManager = BabaManager.Instance;
		m_gameManager = GameManager.Instance;

		m_bg1Plane = GameObject.Find("BG1plane");
		m_bg1water = GameObject.Find("BG1water");
		m_bg2Smoke = GameObject.Find("BG2smoke");
		m_shadow = GameObject.Find("Shadow");
		m_gideLine = GameObject.Find("GideLine").transform;

		m_bg1Plane.renderer.enabled = false;
		m_bg1water.renderer.enabled = false;
		m_bg2Smoke.renderer.enabled = false;
		m_shadow.renderer.enabled = false;

		ResetDustEffect();
	}
	
	void Update ()
	{
		//이펙트 처리
		if(PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eSlow)
		{
			if(m_isSlowSwitch)
			{
				// Started by name once per perfect hit; clearing m_isSlowSwitch keeps later frames
				// in eSlow from restarting it.
				StartCoroutine("SlowStart");
				m_isSlowSwitch = false;
			}
			
			if(m_dustEffectPivot.transform.localScale.x < 2.7f)
			{
				if(m_effectScaleSwitch)
				{
					// Time.deltaTime is scaled, so under SlowStart's timeScale of 0.01 this 140/s
					// rate grows only about 1.4 per real second; past scale 2.0 the alpha fades.
					m_dustEffectPivot.transform.localScale += new Vector3(140*Time.deltaTime,140*Time.deltaTime,1);

					if(m_dustEffectPivot.transform.localScale.x > 2.0f)
					{
						m_dustEffect.renderer.material.color -= new Color(0, 0, 0, 200* Time.deltaTime);
					}
				}
				
				m_effectScaleSwitch = true;
			}
		}
		else if(PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eFly)
		{
			if(m_dustEffectPivot.transform.localScale.x < 2.7f)
			{
				if(m_effectScaleSwitch)
				{
					// At normal speed, growing from the scale 1 set by the hit to 2.7 at 7 per
					// second takes about 0.24 s.
					m_dustEffectPivot.transform.localScale += new Vector3(7*Time.deltaTime,7*Time.deltaTime,1);
					
					if(m_dustEffectPivot.transform.localScale.x > 2.0f)
					{
						m_dustEffect.renderer.material.color -= new Color(0, 0, 0, 10* Time.deltaTime);
					}
				}
				
				m_effectScaleSwitch = true;
			}
		}
		else
		{
			ResetDustEffect();
		}
	}

	/// <summary>
	/// Called every frame outside eSlow and eFly; it re-finds both objects, zeroes the scale and
	/// restores full alpha while keeping the color.
	/// </summary>
	public void ResetDustEffect()
	{
		m_dustEffectPivot = GameObject.Find("Dust Effect Scale Pivot");
		m_dustEffect = GameObject.Find("Dust Effect");

		m_dustEffectPivot.transform.localScale = Vector3.zero;
		m_dustEffect.renderer.material.color = new Color(m_dustEffect.renderer.material.color.r,
		                                                 m_dustEffect.renderer.material.color.g,
		                                                 m_dustEffect.renderer.material.color.b, 1); 
		m_effectScaleSwitch = false;
	}

	IEnumerator SlowStart()
	{
		// fixedDeltaTime is scaled with timeScale, 0.02 × 0.01 = 0.0002 s, so physics keeps
		// stepping smoothly in slow motion.
		Time.timeScale = 0.01f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		// WaitForSeconds counts scaled time, so 0.016 s at timeScale 0.01 lasts about 1.6 real
		// seconds.
		yield return new WaitForSeconds(0.016f);
		PunchManager.Instance.m_collisionState = ECollisionState.eFly;
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}
	
	void OnTriggerEnter(Collider collider)
	{ 
		// A hit registers only for a Roket-tagged object, with the character in Go and no
		// collision state set yet.
		if(collider.gameObject.tag == "Roket" && m_babaManager.m_aniState == BabaManager.AniState.Go && PunchManager.Instance.m_collisionState == ECollisionState.eNone)
		{
			SoundManager.Instance.PlayBGM(SoundManager.EBGM.Fly);

			m_bg1Plane.renderer.enabled = true;
			m_bg1water.renderer.enabled = true;
			m_bg2Smoke.renderer.enabled = true;
			m_shadow.renderer.enabled = true;

			// A particle object named Bat is activated as a whole; any other is expected to carry
			// a ParticleEmitter that is switched on.
			if(collider.gameObject.GetComponent<FallingObject>().m_particle.name == "Bat")
			{
				collider.gameObject.GetComponent<FallingObject>().m_particle.SetActive(true);
			}
			else
			{
				collider.gameObject.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().emit = true;
			}


			m_effectScaleSwitch = false;
			m_babaManager.m_isDonutEffectScale = true;

			collider.GetComponent<FallingObject>().m_isCollisionPunch = true;

			collider.animation.Stop();
			// Random.Range with ints excludes 600, so the torque is -400 to -599 on each axis.
			m_torque = - Random.Range(400,600);
			collider.rigidbody.AddTorque(m_torque,m_torque,m_torque);

			//타이밍 비율계산
			m_funchGage = (m_babaManager.m_baba.animation["go"].time) / m_babaManager.m_baba.animation["go"].length;
			if(m_funchGage == 0.0f)
			{
				m_funchGage = 1.0f;
			}

			// Maps progress 0–1 onto 0.4–1: time 0.3 of length 0.5 gives 0.6, then 0.4 + 0.36 =
			// 0.76. A progress of exactly 0 is scored as 1, and anything above 1 is clamped below.
			m_funchGage = 0.4f + m_funchGage*0.6f;

			if(m_funchGage > 1.0f)
			{
				m_funchGage = 1.0f; 
			}

			// Direction from the guide line to the object, used both for the aim angle and as the
			// launch direction.
			m_reflectionDirect.x = collider.transform.position.x - m_gideLine.position.x;
			m_reflectionDirect.y = collider.transform.position.y - m_gideLine.position.y;
			m_reflectionDirect.Normalize();
			
			reflectionAngle = Mathf.Atan2(m_reflectionDirect.y, m_reflectionDirect.x);
			reflectionAngle *= Mathf.Rad2Deg;


			float xDirec = transform.position.x - m_gideLine.position.x;
			float yDirec = transform.position.y - m_gideLine.position.y;
			
			float babaAngle = Mathf.Atan2(yDirec, xDirec);
			babaAngle *= Mathf.Rad2Deg;

			deltaAngle = Mathf.Abs(babaAngle - reflectionAngle);  
			
			// Aim falls off faster with each 2-degree band: 3° gives 0.955, 5° 0.85, 7° 0.685, 9°
			// 0.46, and 10° or more 0.4.
			if(deltaAngle <= 2)
			{
				m_reflectionGage = 1;
			}
			else if(deltaAngle < 4)
			{
				m_reflectionGage = (100-deltaAngle*1.5f)*0.01f;
			}
			else if(deltaAngle < 6)
			{
				m_reflectionGage = (100-deltaAngle*3.0f)*0.01f;
			}
			else if(deltaAngle < 8)
			{
				m_reflectionGage = (100-deltaAngle*4.5f)*0.01f;
			}
			else if(deltaAngle < 10)
			{
				m_reflectionGage = (100-deltaAngle*6.0f)*0.01f;
			}
			else
			{
				m_reflectionGage = 0.4f;
			}

			if(m_reflectionGage <0.4f)
			{
				m_reflectionGage = 0.4f;
			}

			//////////////////////////////////////
			//이팩트,사운드 처리
			int total = 100;
			// Anger raises the scale of the shown counts: 110 for most characters, and for
			// GOLEM_BABA or ROBOT_BABA 112 plus 2 × (GetSkinUnlock − 1), with that term kept
			// between 0 and 4; e.g. GetSkinUnlock 3 gives 112 + 4 = 116.
			if(GameManager.Instance.m_isAngryBABA == true)
			{
				int tempUpgradeAngryGageMax = DataManager.Instance.GetSkinUnlock(DataManager.Instance.curCharMode.Value)-1;
				if(tempUpgradeAngryGageMax <0)
				{
					tempUpgradeAngryGageMax = 0;

				}

				if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.GOLEM_BABA || DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.ROBOT_BABA)
				{
					total = 112+2*(tempUpgradeAngryGageMax>4?4:tempUpgradeAngryGageMax);//4단계까지만 강화
				}
				else
				{
					total = 110;
				}
			}

			// Counts are the gauges times total, truncated: timing 0.76 with total 100 gives 76.
			m_gameManager.timingCount = (int)(m_funchGage*total);
			m_gameManager.angleCount = (int)(m_reflectionGage*total);

			// A perfect hit needs both gauges high, e.g. 0.9 + 0.9, and goes to eSlow for slow
			// motion; any other hit goes straight to eFly.
			if(m_funchGage+m_reflectionGage >= 1.8f)
			{
				PunchManager.Instance.m_collisionState = ECollisionState.eSlow;
				m_isSlowSwitch = true;
				m_gameManager.m_isPerfectHit = true;
				SoundManager.Instance.PlayEffect(SoundManager.EEffect.PerfectPunch);

				if(SoundManager.Instance.bSoundOn)
				{
					StartCoroutine(ShowVibrate());
				}
			}
			else
			{
				PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eFly;
				m_gameManager.m_isPerfectHit = false;
				SoundManager.Instance.PlayEffect(SoundManager.EEffect.Punch);
			}
			//////////////////////////////////////
			
			//fly!
			if(m_gameManager.m_gameState == GameManager.EGameState.Tutorial)
			{			
				if(TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.NotTouch1)
				{
					TutorialManager.Instance.m_tutorialState = TutorialManager.ETutorialState.Fly1;
					TutorialManager.Instance.ChangeState();
				}
				// Tutorial launches use a fixed force of 120 × 0.8 = 96 instead of m_punchForce,
				// so a perfect 1 × 1 hit flies at 96 units/s.
				collider.rigidbody.velocity = m_reflectionDirect*m_funchGage*m_reflectionGage*120*0.8f;	
			}
			else
			{
				// The force multiplier is 0.77 normally; when angry it is 1.0 for GOLEM_BABA or
				// ROBOT_BABA and 0.92 for other characters, and an angry punch also starts
				// DisableAngry.
				float addForce = 0;
				if(GameManager.Instance.m_isAngryBABA == false)
				{
					addForce = 0.77f;
				}
				else if(GameManager.Instance.m_isAngryBABA == true)
				{
					if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.GOLEM_BABA || DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.ROBOT_BABA)
					{
						addForce = 1.0f;
					}
					else
					{
						addForce = 0.92f;
					}

					StartCoroutine(DisableAngry());
				}

				// Launch speed is the product of both gauges, so the weakest hit, 0.4 × 0.4, keeps
				// 16% of a perfect one.
				collider.rigidbody.velocity = m_reflectionDirect*m_funchGage*m_reflectionGage*m_gameManager.m_punchForce*addForce;	
				ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGFire);
				ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGSmoke);		
			}

			//꼬리표 풀어주기
			AngryPointBoxManager.Instance.ResetAngryPointBox(0,collider.rigidbody.velocity.x);

			m_dustEffectPivot.transform.localScale = new Vector3(1,1,0);

			// Increments a DataManager counter only when the hit object's exact name and the
			// current character match one of these pairs.
			if(collider.name == "Meteo Parent")
			{
				if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.GIANT_BABA)
				{
					DataManager.Instance._punchingMeteoGiantBABACount.Value ++;
				}
				else if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.ROBOT_BABA)
				{
					DataManager.Instance._punchingMetaoRobotBABACount.Value ++;
				}
			}
			else if(collider.name == "UFO Parent")
			{
				if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.ZOMBIE_BABA)
				{
					DataManager.Instance._punchingUFOZombieBABACount.Value ++;
				}
			}
			else if(collider.name == "Bug Parent")
			{
				if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.GOLEM_BABA)
				{
					DataManager.Instance._punchingBugGolemBABACount.Value ++;
				}
			
			}
			else if(collider.name == "Drum Parent")
			{
				if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.SANTA_BABA)
				{
					DataManager.Instance._punchingWasteSantaBABACount.Value ++;
				}
			}
			else if(collider.name == "Roket1 Parent" || collider.name == "Roket2 Parent")
			{
				if(DataManager.Instance.curCharMode.Value == (int)GameManager.ECharMode.GANG_BABA)
				{
					DataManager.Instance._punchingMissileGangBABACount.Value ++;
				}
			}
		}

		
		// Checked after the Roket block and without the eNone or timing checks, so any Moon,
		// Jupiter or Ray touched during Go is launched through Moon.TriggerMoon.
		if(collider.gameObject.tag == "Moon")
		{
			if(m_babaManager.m_aniState == BabaManager.AniState.Go)
			{
				DataManager.Instance._punchingMoonCount.Value ++;

				m_effectScaleSwitch = false;
				m_babaManager.m_isDonutEffectScale = true;
				PunchManager.Instance.m_collisionState = ECollisionState.eSlow;
				m_isSlowSwitch = true;

				m_funchGage = m_babaManager.m_baba.animation["go"].time / m_babaManager.m_baba.animation["go"].length;
				
				// The 15 passed here is replaced by Moon's own point count for each tag.
				collider.gameObject.GetComponent<Moon>().TriggerMoon(15);
				StartCoroutine(DisableAngry());

				// DisableAngry waits 0.5 s before clearing m_isAngryBABA, so the flag is still
				// true here; Moon reads m_isAngryItem one second later to drop an extra power-up.
				if(GameManager.Instance.m_isAngryBABA == true)
				{
					GameManager.Instance.m_isAngryItem = true;
				}
			}
		}
		else if(collider.gameObject.tag == "Jupiter")
		{
			if(m_babaManager.m_aniState == BabaManager.AniState.Go)
			{
				DataManager.Instance._punchingJupiterCount.Value ++;

				m_effectScaleSwitch = false;
				m_babaManager.m_isDonutEffectScale = true;
				PunchManager.Instance.m_collisionState = ECollisionState.eSlow;
				m_isSlowSwitch = true;

				m_funchGage = m_babaManager.m_baba.animation["go"].time / m_babaManager.m_baba.animation["go"].length;
				
				collider.gameObject.GetComponent<Moon>().TriggerMoon(15);
				StartCoroutine(DisableAngry());

				if(GameManager.Instance.m_isAngryBABA == true)
				{
					GameManager.Instance.m_isAngryItem = true;
				}
			}
		}
		else if(collider.gameObject.tag == "Ray")
		{
			if(m_babaManager.m_aniState == BabaManager.AniState.Go)
			{
				DataManager.Instance._punchingRayCount.Value ++;

				m_effectScaleSwitch = false;
				m_babaManager.m_isDonutEffectScale = true;
				PunchManager.Instance.m_collisionState = ECollisionState.eSlow;
				m_isSlowSwitch = true;

				m_funchGage = m_babaManager.m_baba.animation["go"].time / m_babaManager.m_baba.animation["go"].length;
				
				collider.gameObject.GetComponent<Moon>().TriggerMoon(15);
				StartCoroutine(DisableAngry());

				if(GameManager.Instance.m_isAngryBABA == true)
				{
					GameManager.Instance.m_isAngryItem = true;
				}
			}
		}
	}

	void OnTriggerStay(Collider collider)
	{
		// Keeps spinning a Roket object that stays inside the trigger, using the torque chosen on
		// its hit, while the same conditions as a new hit hold.
		if(collider.gameObject.tag == "Roket" && m_babaManager.m_aniState == BabaManager.AniState.Go && PunchManager.Instance.m_collisionState == ECollisionState.eNone)
		{
			collider.rigidbody.AddTorque(m_torque,m_torque,m_torque);
		}
	}

	IEnumerator DisableAngry()
	{
		// After half a second the anger ends: the flag clears, the angry background hides and the
		// gauge returns to 0.
		yield return new WaitForSeconds(0.5f);
		GameManager.Instance.m_isAngryBABA = false;
		ParticleManager.Instance.DisEmitBG(ParticleManager.EParticle.BGAngry);
		GameManager.Instance.m_curAngryGuage = 0;
	}

	IEnumerator ShowVibrate()
	{
		yield return new WaitForSeconds(0.005f);
		
		Handheld.Vibrate();
	}
}
