/*
 * Tracks the falling objects that get punched, turns how far the punched one has flown into the
 * score distance, and spawns the next object. CreateMeteo picks an object from the power skill
 * level and a random roll, then calls ObjectAnimationChoice, which arms that object and resets the
 * mammoth and camera targets. ReCreateMeteo repeats the last pick, while the moon, Jupiter and ray
 * coroutines play a warning before their own object. Update reads each object's punch flag every
 * frame and writes GameManager's distance. ResetRoket and CameraPosReset put the objects, cameras
 * and scrolling backgrounds back to their start state between rounds.
 */
using UnityEngine;
using System.Collections;

public class FallingObjectManager : MonoBehaviour 
{
    private static	FallingObjectManager 	_instance;
	
	/// <summary>
	/// Lazy singleton: the first access uses a FallingObjectManager already in the scene. If there
	/// is none, it builds a new GameObject to hold one, so callers never get null.
	/// </summary>
	public	static	FallingObjectManager Instance
	{
		get
		{
		    if(_instance == null) 
		    { 
		        _instance = FindObjectOfType(typeof(FallingObjectManager)) as FallingObjectManager; 
		        if (_instance == null) 
		        {
		            _instance = new GameObject("Falling Object Manager").AddComponent<FallingObjectManager>();
		        }
		    }
		    
		    return _instance; 	
		}
	}
	
	/// <summary>
	/// Unity calls this as the app quits. Clearing the static field keeps a later Instance access
	/// from returning the destroyed component.
	/// </summary>
	public	void	OnApplicationQuit()
	{
		// release reference on exit
		_instance = null;
	}
	
	// Meteo Object
	public GameObject	m_meteoParent;	
	/// <summary>
	/// Each of these parents must carry a FallingObject component: Update, ObjectAnimationChoice
	/// and ResetRoket call GetComponent&lt;FallingObject&gt;() on all of them without a null check.
	/// </summary>
	public GameObject	m_ufoParent;
    public GameObject	m_bugParent;
	public GameObject	m_drumParent;
	public GameObject	m_roket1Parent;
    public GameObject	m_roket2Parent;
    public GameObject m_pumpkinParent;
	
	// Moon Object
	public GameObject	m_moon;
    public GameObject	m_jupiter;
    public GameObject	m_ray;
	// GameManager
	private GameManager	gameManager;
	
	// Mammoth Object
    public	GameObject	m_mammothPrefeb;
	public	GameObject	m_mammothManager;
	public	GameObject	m_mammoth;
	private	bool		m_isMammoth;
    /// <summary>
    /// Scales world units past the launch line into meters. For example, an x of 3.5 plus 2.0 units
    /// gives 20 before the bonus.
    /// </summary>
    const   int         m_meterMultiple = 10;
	/// <summary>
	/// Index of the object to spawn: 0 meteor, 1 drum, 2 bug, 3 UFO, 4 both rockets, 5 pumpkin.
	/// ReCreateMeteo reuses it as it stands.
	/// </summary>
	private	int			m_objectChoice;
	/// <summary>
	/// Suffix of the animation clip name, always 1 or 2, appended to names such as "MeteoAni".
	/// </summary>
	private	int			m_animationChoice;
	/// <summary>
	/// A multiplier, not a percentage: 1 plus 0.01 per achievement, set in CreateMeteo. It stays 0
	/// until CreateMeteo first runs, so distances computed before then come out 0.
	/// </summary>
	private	float		_scoreBonusePercent;	// 업적에 따른 점수보너스
	
	// BG Object
	public GameObject	m_BG1plane;
	public GameObject	m_BG1water;
	public GameObject	m_BG2mountain;
	public GameObject	m_BG2sky;
	public GameObject	m_BG2smoke;
	public GameObject	m_BG3space1;
	public GameObject	m_BG3space2;
	public GameObject	m_BG4heaven1;
	public GameObject	m_BG4heaven2;
	public GameObject	m_BGaurora1;
	public GameObject	m_BGaurora2;
	public GameObject	m_BGaurora3;
	public GameObject	m_BGcloude1;
	public GameObject	m_BGcloude2;
	public GameObject	m_BGcloude3;
	public GameObject	m_Shadow;
	
	/// <summary>
	/// These sprite fields show in the Inspector, but Start overwrites each one with the component
	/// found on the matching background object.
	/// </summary>
	public Sprite		m_BG1planeSprite;
	public Sprite		m_BG1waterSprite;
	public Sprite		m_BG2mountainSprite;
	public Sprite		m_BG2skySprite;
	public Sprite		m_BG2smokeSprite;
	public Sprite		m_BG3space1Sprite;
	public Sprite		m_BG3space2Sprite;
	public Sprite		m_BG4heaven1Sprite;
	public Sprite		m_BG4heaven2Sprite;
	public Sprite		m_BGaurora1Sprite;
	public Sprite		m_BGaurora2Sprite;
	public Sprite		m_BGaurora3Sprite;
	public Sprite		m_BGcloude1Sprite;
	public Sprite		m_BGcloude2Sprite;
	public Sprite		m_BGcloude3Sprite;
	
	// Camera Setting
	public GameObject	m_fixingPoint;
	public GameObject	m_backCamera;
	public GameObject	m_frontCamera;
	public GameObject	m_boundParticle;
	public Transform	m_marsCenter;
	public Transform	m_jupiterCenter;
	
	/// <summary>
	/// Positions captured in Start. CameraPosReset moves the cameras back to them, and
	/// ObjectAnimationChoice copies them into the move points below.
	/// </summary>
	public Vector3		m_sorceCameraPoint;
	public Vector3		m_sorceBackCameraPoint;
	public Vector3		m_sorceFrontCameraPoint;
	public Vector3		m_cameraMovePoint;
	public Vector3		m_backCameraMovePoint;
	public Vector3		m_frontCameraMovePoint;
	public Vector3		m_fixingPos;
	
	// Stage Event
	public	bool		m_isMommothTrigger;	// 매머드 불러 줄 것인지 체크
	public	GameObject	m_warningEffectPrefeb;
	
	// Use this for initialization
	void Start () 
	{
		// Caches GameManager so Update and ObjectAnimationChoice need not look it up each frame.
		gameManager = GameManager.Instance;
		
		m_BG1planeSprite		= m_BG1plane.GetComponent<Sprite>();
		m_BG1waterSprite		= m_BG1water.GetComponent<Sprite>();
		m_BG2mountainSprite		= m_BG2mountain.GetComponent<Sprite>();
		m_BG2skySprite			= m_BG2sky.GetComponent<Sprite>();
		m_BG2smokeSprite		= m_BG2smoke.GetComponent<Sprite>();
		m_BG3space1Sprite		= m_BG3space1.GetComponent<Sprite>();
		m_BG3space2Sprite		= m_BG3space2.GetComponent<Sprite>();
		m_BG4heaven1Sprite		= m_BG4heaven1.GetComponent<Sprite>();
		m_BG4heaven2Sprite		= m_BG4heaven2.GetComponent<Sprite>();
		m_BGaurora1Sprite		= m_BGaurora1.GetComponent<Sprite>();
		m_BGaurora2Sprite		= m_BGaurora2.GetComponent<Sprite>();
		m_BGaurora3Sprite		= m_BGaurora3.GetComponent<Sprite>();
		m_BGcloude1Sprite		= m_BGcloude1.GetComponent<Sprite>();
		m_BGcloude2Sprite		= m_BGcloude2.GetComponent<Sprite>();
		m_BGcloude3Sprite		= m_BGcloude3.GetComponent<Sprite>();
		
		// Camera.main must exist when Start runs, or this line throws.
		m_sorceCameraPoint 		= Camera.main.transform.position;
		m_sorceBackCameraPoint 	= m_backCamera.transform.position;
		m_sorceFrontCameraPoint	= m_frontCamera.transform.position;
		// Move targets begin at the start positions. ObjectAnimationChoice and TutorilaCreateMeteo
		// set them back here before each launch.
		m_cameraMovePoint		= m_sorceCameraPoint;
		m_backCameraMovePoint	= m_sorceBackCameraPoint;
		m_frontCameraMovePoint	= m_sorceFrontCameraPoint;
		
		m_fixingPos = m_fixingPoint.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only the first punched object in this order counts: meteor, UFO, bug, drum, rocket 1,
		// rocket 2, pumpkin. This order is not the one used by m_objectChoice.
		if(m_meteoParent.GetComponent<FallingObject>().m_isCollisionPunch == true)
		{
			// Distance counts only past x = 3.5. At or before that line, the value set on an
			// earlier frame stays as it is.
			if(m_meteoParent.transform.position.x > 3.5f)
            {
                // Truncating cast. For example, x = 8.5 with a bonus of 1.05 gives (5 × 10) × 1.05
                // = 52.5, stored as 52.
                gameManager.distance.Value = (int)(((m_meteoParent.transform.position.x-3.5f)*m_meterMultiple)*_scoreBonusePercent);
            }
				
		}
		else if(m_ufoParent.GetComponent<FallingObject>().m_isCollisionPunch == true)
		{
			if(m_ufoParent.transform.position.x > 3.5f)
            {
                gameManager.distance.Value = (int)(((m_ufoParent.transform.position.x-3.5f)*m_meterMultiple)*_scoreBonusePercent);
            }
		}
		else if(m_bugParent.GetComponent<FallingObject>().m_isCollisionPunch == true)
		{
			if(m_bugParent.transform.position.x > 3.5f)
            {
                gameManager.distance.Value = (int)(((m_bugParent.transform.position.x-3.5f)*m_meterMultiple)*_scoreBonusePercent);
            }
		}
		else if(m_drumParent.GetComponent<FallingObject>().m_isCollisionPunch == true)
		{
			if(m_drumParent.transform.position.x > 3.5f)
            {
                gameManager.distance.Value = (int)(((m_drumParent.transform.position.x-3.5f)*m_meterMultiple)*_scoreBonusePercent);
            }
		}
		else if(m_roket1Parent.GetComponent<FallingObject>().m_isCollisionPunch == true)
		{
			if(m_roket1Parent.transform.position.x > 3.5f)
            {
			    gameManager.distance.Value = (int)(((m_roket1Parent.transform.position.x-3.5f)*m_meterMultiple)*_scoreBonusePercent);
            }
            // Once the punched rocket reaches the fly state, its particle rate goes from the 10
            // set at launch up to 30.
            if(PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eFly)
            {
				m_roket1Parent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().minEmission = 30;
				m_roket1Parent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().maxEmission = 30;
			}
		}
        else if(m_roket2Parent.GetComponent<FallingObject>().m_isCollisionPunch == true)
		{
			if(m_roket2Parent.transform.position.x > 3.5f)
            {
			    gameManager.distance.Value = (int)(((m_roket2Parent.transform.position.x-3.5f)*m_meterMultiple)*_scoreBonusePercent);
            }
				
			if(PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eFly)
            {
				m_roket2Parent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().minEmission = 30;
				m_roket2Parent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().maxEmission = 30;
			}
		}
        else if(m_pumpkinParent.GetComponent<FallingObject>().m_isCollisionPunch == true)
		{
			if(m_pumpkinParent.transform.position.x > 3.5f)
            {
                gameManager.distance.Value = (int)(((m_pumpkinParent.transform.position.x-3.5f)*m_meterMultiple)*_scoreBonusePercent);
            }
		}
		else
		{
			// Reached only when no object's punch flag is set, so the distance drops to 0 between
			// punches.
			gameManager.distance.Value = 0;
		}
	}
	
	void CreateMeteoReset()
	{
		StartCoroutine("CameraPosResetCoroutine");
	}
	
	// 메테오 파괴 오브제 만들기
	public IEnumerator CreateMeteo()
	{
		// 스코어 보너스
		_scoreBonusePercent = 1+DataManager.Instance._achevieCount.Value*0.01f;
		// 충돌 체크를 초기화 시켜 준다;
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eNone;
		
		// The 2-second pause runs before the life is spent, so ReStartRoket can stop this
		// coroutine in that window without using up a life.
		yield return new WaitForSeconds(2.0f);
		GameManager.Instance.lifeCount.Value--;
		
		// Random.Range with ints excludes its maximum. Level 2 or lower always gives the meteor,
		// level 3 gives 0–1, level 4 gives 0–2, level 5 gives 0–3 and higher levels give 0–4.
		if(DataManager.Instance.powerSkillLevel.Value <= 2)
		{
			m_objectChoice = 0;	
		}
		else if(DataManager.Instance.powerSkillLevel.Value <= 3)
		{
			m_objectChoice = Random.Range(0, 2);	
		}
		else if(DataManager.Instance.powerSkillLevel.Value <= 4)
		{
			m_objectChoice = Random.Range(0, 3);	
		}
		else if(DataManager.Instance.powerSkillLevel.Value <= 5)
		{
			m_objectChoice = Random.Range(0, 4);	
		}
		else
		{
			m_objectChoice = Random.Range(0, 5);	
		}
		
		// Pmpkin
		if(DataManager.Instance.powerSkillLevel.Value >= 3)
		{
			// From level 3 up, a further 1-in-5 roll replaces whatever was picked with the
			// pumpkin.
			if(Random.Range(0, 5) == 0)
				m_objectChoice = 5;
		}
		
		// Gives 1 or 2. At level 1 or below it is forced to 1, so the first clip variant is the
		// only one.
		m_animationChoice = Random.Range(1, 3);
		
		if(DataManager.Instance.powerSkillLevel.Value <= 1)
		{
			m_animationChoice = 1;	
		}
		
		ObjectAnimationChoice();
	}
	
	// 달 파괴 오브제 만들기
	public IEnumerator CreateMoon()
	{
		// The moon, Jupiter and ray coroutines share one timeline: a warning effect and sound, 1.5
		// s, the create sound, 1.0 s, then the object goes live.
		Instantiate(m_warningEffectPrefeb);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.Warning);
		
		// 달 떨어트리는 효과
		yield return new WaitForSeconds(1.5f);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.MoonCreate);
		
		yield return new WaitForSeconds(1.0f);
		// Clears any leftover collision state just before the object appears, so the previous hit
		// cannot count against it.
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eNone;
		
		m_moon.GetComponent<Moon>().m_isLive = true;
		
		m_moon.animation.Play();
		
		Camera.main.animation.Play("CameraMoonAni");
		// ClampForever holds the camera on the last frame of CameraMoonAni after it ends, instead
		// of snapping back to the first.
		Camera.main.animation.wrapMode = WrapMode.ClampForever;
		
	}
	
	// 목성 운석
	public IEnumerator CreateJupiter()
	{
		Instantiate(m_warningEffectPrefeb);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.Warning);
		
		// 달 떨어트리는 효과
		yield return new WaitForSeconds(1.5f);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.MoonCreate);
		
		yield return new WaitForSeconds(1.0f);
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eNone;
		
		m_jupiter.GetComponent<Moon>().m_isLive = true;
		
		m_jupiter.animation.Play();
		
		Camera.main.animation.Play("CameraMoonAni");
		Camera.main.animation.wrapMode = WrapMode.ClampForever;
	}
    // 광선
    public IEnumerator CreateRay()
    {
        Instantiate(m_warningEffectPrefeb);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.Warning);
		
		// 달 떨어트리는 효과
		yield return new WaitForSeconds(1.5f);
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.MoonCreate);
		
		yield return new WaitForSeconds(1.0f);
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eNone;
		
		m_ray.GetComponent<Moon>().m_isLive = true;
		
		m_ray.animation.Play();
        // The child named "ray" plays its own idle clip, clamped on its last frame like the
        // camera.
        m_ray.transform.FindChild("ray").animation.Play("idle");
        m_ray.transform.FindChild("ray").animation.wrapMode = WrapMode.ClampForever;
		
		Camera.main.animation.Play("CameraMoonAni");
		Camera.main.animation.wrapMode = WrapMode.ClampForever;
    }
	
	// 메테오 파괴 오브제 만들기
	private IEnumerator ReCreateMeteo()
	{
		// Spawns the same object and clip as the last CreateMeteo, without new rolls or a new
		// bonus. It waits 2.5 s here, against 2 s in CreateMeteo.
		yield return new WaitForSeconds(2.5f);
		GameManager.Instance.lifeCount.Value--;
		
		ObjectAnimationChoice();
	}
	
	private void ObjectAnimationChoice()
	{
		// Shared launch step for CreateMeteo and ReCreateMeteo: it resets collision, mammoth and
		// camera targets, then arms the object chosen by m_objectChoice.
		PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eNone;
		
		gameManager.m_canUsingMammothPowerUpItem = true;
		
		// With mammoth skill level 0 the mammoth is disabled; at any other level it is reset with
		// a 0 argument.
		if(DataManager.Instance.mammothSkillLevel.Value != 0)
		{
			MammothManager.Instance.ResetMommoth(0.0f);
		}
		else
		{
			MammothManager.Instance.DisableMomoth();
		}
		
		m_cameraMovePoint		= m_sorceCameraPoint;
		m_backCameraMovePoint	= m_sorceBackCameraPoint;
		m_frontCameraMovePoint	= m_sorceFrontCameraPoint;
		
		switch(m_objectChoice)
		{
		case 0:
			// The clip name is the object prefix plus the variant, for example "MeteoAni2".
			// SendMessage("Init") reaches every component on the object that has an Init method.
			m_meteoParent.GetComponent<FallingObject>().m_meteoAnimationName = "MeteoAni" + m_animationChoice.ToString();
			m_meteoParent.SendMessage("Init");
			// Negative torque on each axis, each a whole number from 300 to 499, sets the object
			// spinning as it falls.
			m_meteoParent.rigidbody.AddTorque(-Random.Range(300, 500), -Random.Range(300, 500), -Random.Range(300, 500));
			m_meteoParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().minEmission = 30;
			m_meteoParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().maxEmission = 30;
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.MeteoCreate);
			break;
		case 1:
			m_drumParent.GetComponent<FallingObject>().m_meteoAnimationName = "DrumAni" + m_animationChoice.ToString();
			m_drumParent.SendMessage("Init");
			m_drumParent.rigidbody.AddTorque(-Random.Range(300, 500), -Random.Range(300, 500), -Random.Range(300, 500));
			m_drumParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().minEmission = 30;
			m_drumParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().maxEmission = 30;
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.DrumCreate);
			break;
		case 2:
			m_bugParent.GetComponent<FallingObject>().m_meteoAnimationName = "BugAni" + m_animationChoice.ToString();
			m_bugParent.SendMessage("Init");
			// The bug gets a fixed orientation instead of random spin.
			m_bugParent.transform.rotation = Quaternion.Euler(new Vector3(20.0f, 270.0f, 0.0f));
			m_bugParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().minEmission = 30;
			m_bugParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().maxEmission = 30;
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.BugCreate);
			break;
		case 3:
			m_ufoParent.GetComponent<FallingObject>().m_meteoAnimationName = "UfoAni" + m_animationChoice.ToString();
			m_ufoParent.SendMessage("Init");
			m_ufoParent.rigidbody.AddTorque(-Random.Range(300, 500), -Random.Range(300, 500), -Random.Range(300, 500));
			m_ufoParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().minEmission = 30;
			m_ufoParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().maxEmission = 30;	

			SoundManager.Instance.PlayEffect(SoundManager.EEffect.UFOCreate);
			break;
		case 4:
			// Both rockets launch together. With variant 1, rocket 1's collider becomes a trigger;
			// with variant 2, rocket 2's does.
			if(m_animationChoice == 1)
			{
				m_roket1Parent.GetComponent<FallingObject>().m_meteoAnimationName = "Roket1Ani" + m_animationChoice.ToString();
				m_roket1Parent.SendMessage("Init");
				m_roket1Parent.collider.isTrigger = true;
				
				m_roket2Parent.GetComponent<FallingObject>().m_meteoAnimationName = "Roket2Ani" + m_animationChoice.ToString();
				m_roket2Parent.SendMessage("Init");
			}
			else if(m_animationChoice == 2)
			{
				m_roket1Parent.GetComponent<FallingObject>().m_meteoAnimationName = "Roket1Ani" + m_animationChoice.ToString();
				m_roket1Parent.SendMessage("Init");
				
				m_roket2Parent.GetComponent<FallingObject>().m_meteoAnimationName = "Roket2Ani" + m_animationChoice.ToString();
				m_roket2Parent.SendMessage("Init");
				m_roket2Parent.collider.isTrigger = true;
			}
			
			// Rocket particles start at 10 and are raised to 30 by Update once a punched rocket is
			// flying.
			m_roket1Parent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().minEmission = 10;
			m_roket1Parent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().maxEmission = 10;
			
			m_roket2Parent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().minEmission = 10;
			m_roket2Parent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().maxEmission = 10;
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.RocketCreate);
			break;
		case 5:
			// The pumpkin plays the meteor clip names and gets no particle rate change.
			m_pumpkinParent.GetComponent<FallingObject>().m_meteoAnimationName = "MeteoAni" + m_animationChoice.ToString();
			m_pumpkinParent.SendMessage("Init");
			m_pumpkinParent.rigidbody.AddTorque(-Random.Range(300, 500), -Random.Range(300, 500), -Random.Range(300, 500));
			SoundManager.Instance.PlayEffect(SoundManager.EEffect.PumpkinCreate);
			break;
		}
	}
	
	/// <summary>
	/// Launches the meteor with clip variant 1 by calling Init directly. It skips the life cost,
	/// the launch sound and the mammoth reset.
	/// </summary>
	public	void	TutorilaCreateMeteo()
	{
		m_cameraMovePoint		= m_sorceCameraPoint;
		m_backCameraMovePoint	= m_sorceBackCameraPoint;
		m_frontCameraMovePoint	= m_sorceFrontCameraPoint;
		m_meteoParent.GetComponent<FallingObject>().m_meteoAnimationName = "MeteoAni" + 1.ToString();
		m_meteoParent.GetComponent<FallingObject>().Init();
		m_meteoParent.rigidbody.AddTorque(-Random.Range(300, 500), -Random.Range(300, 500), -Random.Range(300, 500));
		m_meteoParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().minEmission = 30;
		m_meteoParent.GetComponent<FallingObject>().m_particle.GetComponent<ParticleEmitter>().maxEmission = 30;
	}
	
	// 메테오 재시작
	public	void	ReStartRoket()
	{
		// StopCoroutine with a string stops only coroutines started with the same string, as this
		// method does when it restarts it.
		StopCoroutine("CreateMeteo");
		
		ResetRoket();
		
		StartCoroutine("CreateMeteo");
	}
	
	// 메테오 재시작
	public	void	PastCreateRoket()
	{
		// Restarts the repeat spawn, so the previous object and clip come back after the 2.5 s
		// delay.
		StopCoroutine("ReCreateMeteo");
		
		ResetRoket();
		
		StartCoroutine("ReCreateMeteo");
	}
	
	/// <summary>
	/// Stops any pending CreateMeteo, then calls Restart on all seven falling objects, whichever
	/// one was launched.
	/// </summary>
	public void ResetRoket()
	{
		StopCoroutine("CreateMeteo");
		
		m_meteoParent.GetComponent<FallingObject>().Restart();
		m_ufoParent.GetComponent<FallingObject>().Restart();
		m_bugParent.GetComponent<FallingObject>().Restart();
		m_drumParent.GetComponent<FallingObject>().Restart();
		m_roket1Parent.GetComponent<FallingObject>().Restart();
		m_roket2Parent.GetComponent<FallingObject>().Restart();
        m_pumpkinParent.GetComponent<FallingObject>().Restart();
	}
	
	/// <summary>
	/// Hides the plane, water, smoke and shadow layers, moves all three cameras back to where they
	/// were in Start, and zeroes every background sprite offset. The move points in the fields are
	/// left as they are.
	/// </summary>
	public void	CameraPosReset()
	{
		m_BG1plane.renderer.enabled = false;
		m_BG1water.renderer.enabled = false;
		m_BG2smoke.renderer.enabled = false;
		m_Shadow.renderer.enabled = false;
		
		Camera.main.transform.position = m_sorceCameraPoint;
		m_backCamera.transform.position = m_sorceBackCameraPoint;
		m_frontCamera.transform.position = m_sorceFrontCameraPoint;
		m_BG1planeSprite.m_offset = 0.0f;
		m_BG1waterSprite.m_offset = 0.0f;
		m_BG2smokeSprite.m_offset = 0.0f;
		
		m_BG2mountainSprite.m_offset = 0.0f;
		m_BG2skySprite.m_offset = 0.0f;
		m_BG3space1Sprite.m_offset = 0.0f;
		m_BG3space2Sprite.m_offset = 0.0f;
		m_BG4heaven1Sprite.m_offset = 0.0f;
		m_BG4heaven2Sprite.m_offset = 0.0f;
		
		m_BGcloude1Sprite.m_offset = 0.0f;
		m_BGcloude2Sprite.m_offset = 0.0f;
		m_BGcloude3Sprite.m_offset = 0.0f;
		m_BGaurora1Sprite.m_offset = 0.0f;
		m_BGaurora2Sprite.m_offset = 0.0f;
		m_BGaurora3Sprite.m_offset = 0.0f;
	}
}
