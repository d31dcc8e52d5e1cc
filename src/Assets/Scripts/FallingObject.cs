/*
 * Drives one launched projectile after a punch, while the game is in the Start or Tutorial state.
 * Each frame, Update makes the main, back and front cameras and the parallax background sprites
 * follow it, and tints it by height. Hits on objects tagged "Plane" bounce it with damping, shake
 * the cameras and can arm slow motion; sustained contact slows it until it stops. DieMeteo records
 * distance and starts CameraPosResetCoroutine, which after half a second parks the object at (-40,
 * 50, 0) and asks FallingObjectManager by SendMessage for the next object, a bonus object or the
 * end of the game. State is shared through singleton managers, mainly FallingObjectManager's
 * camera points and PunchManager's collision state.
 */
using UnityEngine;
using System.Collections;

public class FallingObject : MonoBehaviour {
	/// <summary>
	/// Set true by Init; every call to DieMeteo in this class checks it first, so a launch is ended
	/// only once even though several paths can end it.
	/// </summary>
	public bool m_isLive;
	/// <summary>
	/// Only ever cleared here; the camera-follow block in Update runs only while it is true.
	/// </summary>
	public bool m_isCollisionPunch;
	Vector3 m_meteoPos;
	Vector3 m_meteoMovePos;
	/// <summary>
	/// Restitution applied to the reflected vertical speed on each ground bounce; it shrinks by 10%
	/// after every bounce.
	/// </summary>
	float m_bouncyValue;
	/// <summary>
	/// Working copy of the child material colour, nudged a little every frame and written back to
	/// the material.
	/// </summary>
	Color m_meteoColor;

	public GameObject m_particle;
	public GameObject m_childObject;
	public string m_meteoAnimationName;

	FallingObjectManager m_fallingObjectManager;

	GameManager gameManager;

	/// <summary>
	/// Armed by a high rebound in OnTriggerEnter and consumed once in Update to start SlowStart.
	/// </summary>
	bool m_isSlowSwitch;

	/// <summary>
	/// Caches the singletons and the child's starting colour; Init and Update rely on these
	/// references.
	/// </summary>
	void Start () {
		m_fallingObjectManager = FallingObjectManager.Instance;
		gameManager = GameManager.Instance;
		m_meteoColor = m_childObject.renderer.material.color;
	}

	public void Init() {
		m_isLive = true;
		rigidbody.isKinematic = false;
		collider.isTrigger = false;
		m_isCollisionPunch = false;
		// A particle object named "Bat" is switched as a whole GameObject; every other one is a
		// legacy ParticleEmitter. The same split appears in each place the effect is stopped.
		if(m_particle.name=="Bat") {
			m_particle.SetActive(true);
		}
		else {
			m_particle.GetComponent<ParticleEmitter>().emit = true;
		}

		animation.Play(m_meteoAnimationName);
		// Restitution restarts from the game value on each launch, so decay from earlier bounces
		// does not carry over.
		m_bouncyValue = gameManager.m_bouncyVal;
		rigidbody.angularDrag = 0.0f;
	}

	void Update () {
		m_meteoPos = transform.position;

		// In the tutorial, once the live object moves left of x 8 while the first move touch is
		// awaited, the tutorial moves to NotTouch1.
		if(TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.MoveTouch1 &&
		   m_isLive && gameManager.m_gameState == GameManager.EGameState.Tutorial && m_meteoPos.x < 8.0f) {
			TutorialManager.Instance.m_tutorialState = TutorialManager.ETutorialState.NotTouch1;
			TutorialManager.Instance.ChangeState();
		}
		
		if(gameManager.m_gameState == GameManager.EGameState.Start ||
		   gameManager.m_gameState == GameManager.EGameState.Tutorial) {

			// The camera follows only after a punch collision (PunchManager not in eNone) that
			// involved this object.
			if(PunchManager.Instance.m_collisionState != PunchManager.ECollisionState.eNone && m_isCollisionPunch) {
				// The flag is cleared in the same frame, so SlowStart is started once per armed
				// rebound.
				if(m_isSlowSwitch) {
					StartCoroutine("SlowStart");
					m_isSlowSwitch = false;
				}
				
				// Offset from the fixing point drives the parallax. Example: object x 30, fixing x
				// 10 gives tempX 20, so camera x = source x + 20, plane offset 360, heaven2 offset
				// 20. Layers with larger factors scroll faster.
				m_meteoMovePos = m_meteoPos - m_fallingObjectManager.m_fixingPos;
				if(m_meteoPos.x > m_fallingObjectManager.m_fixingPos.x) {
					m_fallingObjectManager.m_cameraMovePoint.x = m_fallingObjectManager.m_sorceCameraPoint.x + (m_meteoMovePos.x);
				
					
					float tempX = m_meteoMovePos.x;
					m_fallingObjectManager.m_BG1planeSprite.m_offset = tempX * 18.0f;
					m_fallingObjectManager.m_BG1waterSprite.m_offset = tempX * 10.0f;
					
					m_fallingObjectManager.m_BG2smokeSprite.m_offset = tempX * 20.0f;
					m_fallingObjectManager.m_BG2mountainSprite.m_offset = tempX * 8.0f;
					m_fallingObjectManager.m_BG2skySprite.m_offset = tempX * 7.0f;
					
					m_fallingObjectManager.m_BG3space1Sprite.m_offset = tempX * 5.0f;
					m_fallingObjectManager.m_BG3space2Sprite.m_offset = tempX * 4.0f;
					
					m_fallingObjectManager.m_BG4heaven1Sprite.m_offset = tempX * 2.0f;
					m_fallingObjectManager.m_BG4heaven2Sprite.m_offset = tempX * 1.0f;
					
					m_fallingObjectManager.m_BGcloude1Sprite.m_offset = tempX * 18.0f;
					m_fallingObjectManager.m_BGcloude2Sprite.m_offset = tempX * 18.0f;
					m_fallingObjectManager.m_BGcloude3Sprite.m_offset = tempX * 18.0f;
					
					
					m_fallingObjectManager.m_BGaurora1Sprite.m_offset = tempX * 18.0f;
					m_fallingObjectManager.m_BGaurora2Sprite.m_offset = tempX * 18.0f;
					m_fallingObjectManager.m_BGaurora3Sprite.m_offset = tempX * 18.0f;

				}
				// camera y pos control
				if(m_meteoPos.y >= m_fallingObjectManager.m_fixingPos.y
				   && m_meteoPos.y < 262.0f) {
					// Vertical follow happens only while moving right and between the fixing
					// height and 262. Otherwise the cameras keep their last height, unless one of
					// the branches below applies.
					if(rigidbody.velocity.x > 0.0f) {
						m_fallingObjectManager.m_cameraMovePoint.y = m_fallingObjectManager.m_sorceCameraPoint.y + m_meteoMovePos.y;
						m_fallingObjectManager.m_backCameraMovePoint.y = m_fallingObjectManager.m_sorceCameraPoint.y + m_meteoMovePos.y;
						m_fallingObjectManager.m_frontCameraMovePoint.y = m_fallingObjectManager.m_sorceCameraPoint.y + m_meteoMovePos.y;

						// Above height 10 the main camera also pulls back in z by 0.12 per unit.
						// For example, y 60 gives z = source z - 6. The back and front cameras do
						// not pull back.
						if(m_meteoPos.y > 10.0f) {
							m_fallingObjectManager.m_cameraMovePoint.z = m_fallingObjectManager.m_sorceCameraPoint.z +
								-((m_meteoPos.y - 10.0f) * 0.12f);
						}
					}
				}
				// Below the fixing height all three cameras snap back to the source height. At 262
				// or above they are clamped to 262.
				if(m_meteoPos.y < m_fallingObjectManager.m_fixingPos.y) {
					m_fallingObjectManager.m_cameraMovePoint.y = m_fallingObjectManager.m_sorceCameraPoint.y;
					m_fallingObjectManager.m_backCameraMovePoint.y = m_fallingObjectManager.m_sorceCameraPoint.y;
					m_fallingObjectManager.m_frontCameraMovePoint.y = m_fallingObjectManager.m_sorceCameraPoint.y;
				}
				else if(m_meteoPos.y >= 262.0f) {
					m_fallingObjectManager.m_cameraMovePoint.y = 262.0f;
					m_fallingObjectManager.m_backCameraMovePoint.y = 262.0f;
					m_fallingObjectManager.m_frontCameraMovePoint.y = 262.0f;
				}

				// planet move
				if(!gameManager.m_isReachedMars) {
					// The reach flags latch on the first pass above each planet centre and are
					// cleared again in DieMeteo.
					if(m_meteoPos.y > m_fallingObjectManager.m_marsCenter.position.y) {
						gameManager.m_isReachedMars = true;
					}
				}
				if(!gameManager.m_isReachedJupiter) {
					if(m_meteoPos.y > m_fallingObjectManager.m_jupiterCenter.position.y) {
						gameManager.m_isReachedJupiter = true;
					}
				}
				
				Camera.main.transform.position = m_fallingObjectManager.m_cameraMovePoint;
				m_fallingObjectManager.m_backCamera.transform.position = m_fallingObjectManager.m_backCameraMovePoint;
				m_fallingObjectManager.m_frontCamera.transform.position = m_fallingObjectManager.m_frontCameraMovePoint;
			}

			// Above y 90 the colour moves 0.003 per channel each frame toward (1, 0.231, 0.231);
			// at or below, it moves toward grey 0.819. For example, red rises from 0.819 to 1 in
			// about 61 frames. Blue follows green, and the snap happens only once both red and
			// green have passed their targets.
			float meteoColorVariation = 0.003f;
			if(m_meteoPos.y > 90f) {
				if(m_meteoColor.r < 1.0f) {
					m_meteoColor.r += meteoColorVariation;
				}
				if(m_meteoColor.g > 0.231f) {
					m_meteoColor.g -= meteoColorVariation;
					m_meteoColor.b -= meteoColorVariation;
				}
				if(m_meteoColor.r > 1.0f && m_meteoColor.g < 0.231f) {
					m_meteoColor.r = 1.0f;
					m_meteoColor.g = 0.231f;
					m_meteoColor.b = 0.231f;
				}
			}
			else if(m_meteoPos.y <= 90f) {
				if(m_meteoColor.r > 0.819f) {
					m_meteoColor.r -= meteoColorVariation;
				}
				if(m_meteoColor.g < 0.819f) {
					m_meteoColor.g += meteoColorVariation;
					m_meteoColor.b += meteoColorVariation;
				}
				if(m_meteoColor.r <= 0.819f && m_meteoColor.g >= 0.819f) {
					m_meteoColor.r = 0.819f;
					m_meteoColor.g = 0.819f;
					m_meteoColor.b = 0.819f;
				}
			}
			m_childObject.renderer.material.color = m_meteoColor;
			
			// Drifting left past x -1.5 while live counts as a crash: the launch ends, shake
			// animations and the damage animation play once, and background fire and smoke are
			// emitted.
			if(m_meteoPos.x <= -1.5f && m_isLive) {
				DieMeteo();
				Camera.main.animation.Play("CameraAni");
				Camera.main.animation.wrapMode = WrapMode.Once;
				m_fallingObjectManager.m_backCamera.camera.animation.Play("BackCameraAni");
				m_fallingObjectManager.m_backCamera.camera.animation.wrapMode = WrapMode.Once;
				BabaManager.Instance.DamageAni();

				ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGFire);
				ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGSmoke);
			}
			
			// Rockets end themselves once their animation passes 90% of its length. They are
			// parked and made inert without DieMeteo, so this path does not reset the camera or
			// request a new object.
			if(m_meteoAnimationName=="Roket1Ani1") {
				if((animation["Roket1Ani1"].time)/(animation["Roket1Ani1"].length) > 0.9f) {
					animation.Stop();
					rigidbody.isKinematic = true;
					transform.position = new Vector3(-40.0f, 50.0f, 0.0f);
					m_particle.GetComponent<ParticleEmitter>().emit = false;
					m_isLive = false;
					m_isCollisionPunch = false;
				}
			}
			else if(m_meteoAnimationName=="Roket2Ani2") {
				if((animation["Roket2Ani2"].time)/(animation["Roket2Ani2"].length) > 0.9f) {
					animation.Stop();
					rigidbody.isKinematic = true;
					transform.position = new Vector3(-40.0f, 50.0f, 0.0f);
					m_particle.GetComponent<ParticleEmitter>().emit = false;
					m_isLive = false;
					m_isCollisionPunch = false;
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		// 로켓 폭팔
		if(collider.gameObject.tag=="Plane") {
			// A rocket touching the ground is parked at once, and the return skips all bounce
			// handling.
			if(m_meteoAnimationName=="Roket1Ani1" || m_meteoAnimationName=="Roket2Ani2") {
				animation.Stop();
				rigidbody.isKinematic = true;
				transform.position = new Vector3(-40.0f, 50.0f, 0.0f);
				m_particle.GetComponent<ParticleEmitter>().emit = false;
				m_isLive = false;
				m_isCollisionPunch = false;
				return;
			}
		}


		// Ground hits are ignored while MammothTrigger holds m_isMommothTrigger open.
		if(collider.gameObject.tag=="Plane" && !m_fallingObjectManager.m_isMommothTrigger) {
			// Touching the ground during these tutorial steps fails the first tutorial attempt.
			if(TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.NotTouch1 ||
			   TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.ApTouch1 ||
			   TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.Fly1) {
				TutorialManager.Instance.m_tutorialState = TutorialManager.ETutorialState.Fail1;
				TutorialManager.Instance.ChangeState();
			}
			
			
			// Landing with x under 25 while live is a crash. Outside the tutorial it adds
			// 3*level+6 to both anger gauges; level 2 adds 12.
			if(transform.position.x<25.0f && m_isLive) {
				DieMeteo();
				Camera.main.animation.Play("CameraAni");
				Camera.main.animation.wrapMode = WrapMode.Once;
				m_fallingObjectManager.m_backCamera.camera.animation.Play("BackCameraAni");
				m_fallingObjectManager.m_backCamera.camera.animation.wrapMode = WrapMode.Once;
				BabaManager.Instance.DamageAni();

				if(gameManager.m_gameState != GameManager.EGameState.Tutorial) {
					gameManager.m_prevAngryGuage += (DataManager.Instance.powerSkillLevel.Value*3+6);
					gameManager.m_curAngryGuage += (DataManager.Instance.powerSkillLevel.Value*3+6);
				}
			}
			
			// Bounce: spin, keep 85% of x speed, and reflect y scaled by restitution. With
			// restitution 0.8 and y -50, the new y is 40 and the next bounce uses 0.72. Zeroing z
			// keeps motion in the play plane.
			rigidbody.AddTorque(0.0f, 0.0f, -500.0f);
			rigidbody.velocity = new Vector3(rigidbody.velocity.x * 0.85f, -rigidbody.velocity.y * m_bouncyValue, 0.0f);
			m_bouncyValue *= 0.9f;
			
			
			// Checked after reflection, so a strong upward rebound also shakes the cameras and
			// resets the angry point box.
			if(rigidbody.velocity.x > 20.0f || rigidbody.velocity.y > 10.0f) {
				Camera.main.animation.Play("CameraAni");
				Camera.main.animation.wrapMode = WrapMode.Once;
				
				m_fallingObjectManager.m_backCamera.animation.Play("BackCameraAni");
				m_fallingObjectManager.m_backCamera.animation.wrapMode = WrapMode.Once;
				
				AngryPointBoxManager.Instance.ResetAngryPointBox(transform.position.x, rigidbody.velocity.x);
			}
			// Only arms the slow motion; Update starts it while the camera-follow condition holds.
			if(rigidbody.velocity.y > 35.0f) {
				m_isSlowSwitch = true;
			}
			
			// The threshold scales with punch force; force 100 gives 90.
			if(rigidbody.velocity.x > (gameManager.m_punchForce*0.4f + 50.0f)) {
				MammothManager.Instance.PosResetMommoth(transform.position.x);
			}
			
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.BoundEffect);
			// DisableParticle hides the bounce effect again after the emitter's maxEnergy seconds.
			m_fallingObjectManager.m_boundParticle.transform.position = new Vector3(transform.position.x + (rigidbody.velocity.x) * 0.0f, 1.5f, -2.0f);
			m_fallingObjectManager.m_boundParticle.GetComponent<ParticleEmitter>().emit = true;
			m_fallingObjectManager.m_boundParticle.renderer.enabled = true;
			StartCoroutine("DisableParticle");

		}
		
		// Per-creature clash counters. These are checked separately from the ground branch, so a
		// creature hit counts even while a bounce is being ignored.
		if(collider.tag=="Mammoth") {
			AngryPointBoxManager.Instance.ResetAngryPointBox(transform.position.x, rigidbody.velocity.x);
			DataManager.Instance._clashMammothCount.Value++;
			StartCoroutine(MammothTrigger());
		}
		else if(collider.tag=="Pelican") {
			DataManager.Instance._clashPelicanCount.Value++;
		}
		else if(collider.tag=="Turtle") {
			DataManager.Instance._clashTurtleCount.Value++;
		}
		else if(collider.tag=="Ray") {
			DataManager.Instance._clashRayCount.Value++;
		}
	}
	/// <summary>
	/// WaitForSeconds uses scaled time, so multiplying by timeScale keeps the wait near half a real
	/// second. At timeScale 0.1 it waits 0.05 game seconds, which is 0.5 s of real time. After the
	/// wait the mammoth is repositioned and ground hits count again.
	/// </summary>
	IEnumerator MammothTrigger() {
		m_fallingObjectManager.m_isMommothTrigger = true;
		yield return new WaitForSeconds(0.5f*Time.timeScale);
		MammothManager.Instance.PosResetMommoth(transform.position.x);
		m_fallingObjectManager.m_isMommothTrigger = false;
	}
	/// <summary>
	/// Waiting maxEnergy lets already emitted particles live out their lifetime before the renderer
	/// is hidden.
	/// </summary>
	IEnumerator DisableParticle() {
		yield return new WaitForSeconds(m_fallingObjectManager.m_boundParticle.GetComponent<ParticleEmitter>().maxEnergy);
		m_fallingObjectManager.m_boundParticle.GetComponent<ParticleEmitter>().emit = false;
		m_fallingObjectManager.m_boundParticle.renderer.enabled = false;
	}
	
	
	/// <summary>
	/// Contact with the ground keeps 96% of x speed per call. Below 10 angular drag stops the spin,
	/// below 2 the trail and the Fly BGM stop, and below 0.05 a live object dies and counts a hit,
	/// perfect or plain.
	/// </summary>
	void OnTriggerStay(Collider collider) {
		if(collider.gameObject.tag=="Plane") {
			rigidbody.velocity = new Vector3(rigidbody.velocity.x * 0.96f, rigidbody.velocity.y, 0.0f);
			if(rigidbody.velocity.x < 10.0f) {
				rigidbody.angularDrag = 1.0f;
			}
			else {
				rigidbody.angularDrag = 0.0f;
			}
			if(rigidbody.velocity.x < 2.0f) {
				if(m_particle.name=="Bat") {
					m_particle.SetActive(false);
				}
				else {
					m_particle.GetComponent<ParticleEmitter>().emit = false;
				}
				SoundManager.Instance.StopBGM(SoundManager.EBGM.Fly);
			}
			
			if(rigidbody.velocity.x < 0.05f && m_isLive) {
				rigidbody.angularDrag = 0.0f;
				DieMeteo();
				
				if(gameManager.m_isPerfectHit) {
					gameManager.m_perfectHitCount++;
					gameManager.m_hitCount+=1;
				}
				else {
					gameManager.m_hitCount+=1;
				}
			}

			// Clamps the object to height 1.99 so it cannot sink into the ground while in contact.
			if(transform.position.y < 1.99f) {
				transform.position = new Vector3(transform.position.x, 1.99f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Ends a launch. Outside the tutorial a new best distance is stored, and copied as an int to
	/// DataManager if that is larger. The reach flags are reset so the next launch tracks them
	/// afresh.
	/// </summary>
	public void DieMeteo() {
		gameManager.m_prevAngryGuage = gameManager.m_curAngryGuage;
		if(gameManager.highDistance.Value < gameManager.distance.Value && gameManager.m_gameState != GameManager.EGameState.Tutorial) {

			gameManager.highDistance.Value = gameManager.distance.Value;
			if(DataManager.Instance.highDistance.Value < gameManager.highDistance.Value) {
				DataManager.Instance.highDistance.Value = (int)gameManager.highDistance.Value;
			}
		}
		m_isLive = false;
		animation.Stop(m_meteoAnimationName);
		
		gameManager.m_isReachedMars = false;
		gameManager.m_isReachedJupiter = false;
		gameManager.m_isReachedPigmentLogo = false;
		AngryPointBoxManager.Instance.StopVelocityAnimation();

		// Started by name so Restart can cancel it with StopCoroutine.
		StartCoroutine("CameraPosResetCoroutine");
	}
	
	/// <summary>
	/// After half a scaled second it restores normal time and the cameras, parks the object and
	/// chooses what comes next. With lives left in Start, a new meteor is created. With no lives
	/// and at least 3 hits, the number of perfect hits picks a bonus object: 3 or more gives Ray, 2
	/// gives Jupiter, 1 gives Moon, and 0 ends the game. The life check comes before the tutorial
	/// check.
	/// </summary>
	IEnumerator CameraPosResetCoroutine () {
		yield return new WaitForSeconds(0.5f);
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eNone;

		gameManager.PrevTotalScoreSet();


		m_isCollisionPunch = false;
		Time.timeScale = 1.0f;
		// Keeping fixedDeltaTime at 0.02*timeScale holds physics at 50 steps per real second.
		Time.fixedDeltaTime = 0.02f * 	Time.timeScale;
		
		m_fallingObjectManager.CameraPosReset();
		rigidbody.isKinematic = true;
		transform.position = new Vector3(-40.0f, 50.0f, 0.0f);

		if(m_particle.name=="Bat") {
			m_particle.SetActive(false);
		}
		else {
			m_particle.GetComponent<ParticleEmitter>().emit = false;
		}
		if(gameManager.m_gameState == GameManager.EGameState.Start && GameManager.Instance.lifeCount.Value > 0) {
			FallingObjectManager.Instance.SendMessage("CreateMeteo");
		}
		else if(GameManager.Instance.lifeCount.Value <= 0) {
			ParticleManager.Instance.DisEmitBGAll();

			if(gameManager.m_hitCount >= 3) {
				if(gameManager.m_perfectHitCount >= 3) {
					FallingObjectManager.Instance.SendMessage("CreateRay");
				}
				else if(gameManager.m_perfectHitCount >= 2) {
					FallingObjectManager.Instance.SendMessage("CreateJupiter");
				}
				else if(gameManager.m_perfectHitCount >= 1) {
					FallingObjectManager.Instance.SendMessage("CreateMoon");
				}
				else {
					gameManager.EndGame();
				}
			}
			else {
				gameManager.EndGame();
			}
		}
		else if(gameManager.m_gameState == GameManager.EGameState.Tutorial) {
			if(TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.Success1) {
				// Moves to the next enum value, so this relies on the declared order of the
				// tutorial states.
				TutorialManager.Instance.m_tutorialState++;
				TutorialManager.Instance.ChangeState();
			}
			else if(TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.Fail1 ||
				    TutorialManager.Instance.m_tutorialState == TutorialManager.ETutorialState.NotTouch1 ) {
				// A failed or missed tutorial attempt goes back to the TouchStay1 step.
				TutorialManager.Instance.m_tutorialState = TutorialManager.ETutorialState.TouchStay1;
				TutorialManager.Instance.ChangeState();
			}
			
		}
		else {
			FallingObjectManager.Instance.SendMessage("CreateMeteo");
		}
	}

	/// <summary>
	/// Cancels any pending reset or slow motion, so neither fires after the restart. It then parks
	/// the object as the reset does, without scoring, spawning or tutorial changes.
	/// </summary>
	public void Restart () {
		StopCoroutine("CameraPosResetCoroutine");
		StopCoroutine("SlowStart");
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eNone;
		Time.timeScale = 1.0f;
		Time.fixedDeltaTime = 0.02f * 	Time.timeScale;
		
		m_isLive = false;
		animation.Stop(m_meteoAnimationName);
		
		m_isCollisionPunch = false;
		m_fallingObjectManager.CameraPosReset();
		rigidbody.isKinematic = true;
		transform.position = new Vector3(-40.0f, 50.0f, 0.0f);
		if(m_particle.name=="Bat") {
			m_particle.SetActive(false);
		}
		else {
			m_particle.GetComponent<ParticleEmitter>().emit = false;
		}
	}

	/// <summary>
	/// Runs at 0.1 time scale for 0.05 scaled seconds, about half a real second. It then restores
	/// 2x if fast-forward is on, otherwise 1x, moves the collision state from eSlow to eFly and
	/// repositions the mammoth.
	/// </summary>
	IEnumerator SlowStart() {
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eSlow;
		Time.timeScale = 0.1f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		yield return new WaitForSeconds(0.05f);
		if(gameManager.m_isFastForward) {
			Time.timeScale = 2.0f;
		}
		else {
			Time.timeScale = 1.0f;
		}
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eFly;
		MammothManager.Instance.PosResetMommoth(transform.position.x);
	}
}
