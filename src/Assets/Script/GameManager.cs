/*
 * Holds the game's single shared state object: prices for skills, characters and items, the
 * current run's distance, life and ruby values, item and goal flags, and the angry gauge.
 * StartGame, Tutorial, Pause, Resume, EndGame and MainMenu move m_gameState between values and set
 * Time.timeScale together with Time.fixedDeltaTime. Update adds the current distance to the
 * carried-over sum each frame and switches the angry background and sound when the gauge reaches
 * or drops below its maximum. The skill methods trade rubies held by DataManager for levels, and
 * StartGame turns those levels into m_punchForce and m_bouncyVal. Start must run before the other
 * methods, because it fills the price arrays, the ProtectType fields and the manager references
 * they use.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

  #region 인스턴스화 & 초기화

  /// <summary>
  /// Cached instance returned by Instance; OnApplicationQuit sets it back to null.
  /// </summary>
  private static GameManager _instance;

  /// <summary>
  /// Lazy lookup: uses the cached value, otherwise the first GameManager found in the scene,
  /// otherwise a new GameObject named "Game Manager" with the component added.
  /// </summary>
  public static GameManager Instance
  {
    get
    {
      //처음 호출될시 instance는 null이다
      if (_instance == null)
      {
        _instance = FindObjectOfType(typeof(GameManager)) as GameManager;

        //Scene에 찾는 Type 게임 매니저가 없다면 
        if (_instance == null)
        {
          _instance = new GameObject("Game Manager").AddComponent<GameManager>();
        }
      }
      return _instance;
    }
  }

  #endregion

  /// <summary>
  /// Set to true by EndGame when either weekly record is beaten, and set back to false by
  /// StartGame.
  /// </summary>
  public bool _isRegister;

  public void OnApplicationQuit()
  {
    _instance = null;
  }

  #region 인스펙터

  //가격정보 모음

  [HideInInspector]
  //힘 스킬 가격
  public int[] aForcePrices;
  /// <summary>
  /// Punch force gained per power skill level; StartGame multiplies it by powerSkillLevel, so level
  /// 3 gives 18 before the character bonus.
  /// </summary>
  public const int IncreseForce = 6;

  //탄성 스킬 가격
  [HideInInspector]
  public int[] aBouncyPrices;
  /// <summary>
  /// Base bounce value at skill level 0.
  /// </summary>
  public const float InitBouncy = 0.2f;
  /// <summary>
  /// Bounce gained per bounce skill level: m_bouncyVal = 0.2 + level * 0.05, so level 4 gives 0.4
  /// and level 10 gives 0.7.
  /// </summary>
  public const float IncreseBouncy = 0.05f;

  /// <summary>
  /// The AP-get prices are the ones charged for moreRubySkillLevel in APGetLevelUp.
  /// </summary>
  [HideInInspector]
  //AP 획득량 가격
  public int[] aAPGetPrices;

  //매머드 스킬 
  public int[] aMammothPrices;

  //캐릭터 언락 가격
  public int[,] aCharUnLockPrices;

  //아이템 가격
  int[] aItemPrices = { 1000, 700, 2000 };

  


  #endregion


  #region 게임 정보    

  //현제 게임 State
  public EGameState m_gameState;
  //게임 모드 state
  public ETrainingModeChoice m_trainingModeChoice;

  //생명력
  public ProtectType lifeCount;

  //현제 발사 거리
  public ProtectType distance;

  //최고 기록
  public ProtectType highDistance;

  //저번 누적 기록
  public ProtectType prevSumDistance;

  //누적 기록
  public ProtectType sumDistance;

  //획득한 루비
  public ProtectType getRuby;

  //최대 생명력
  public readonly int gameLife = 3;

  //고속 모드 배율
  public readonly float fastForward = 2.4f;

  //매머드 최대 레벨
  public readonly int mammothMaxLevel = 5;

  //펀치 받을때 변하는 값
  public int m_punchForce;

  //탄성 변하는 값
  public float m_bouncyVal;
  #endregion

  #region 아이템 정보
  /// <summary>
  /// Run and item flags below are reset in StartGame or set by the item methods;
  /// TimeMachineItemUsing and MammothPowerUpItemUsing only act while PunchManager reports eFly.
  /// </summary>
  public bool m_isStartGame;

  //일시 정지 변수
  public bool m_isPause;

  //타임머신 아이템을 사용해도 되는지 검사하는 변수
  public bool m_canUsingTimeMachineItem;

  //아이템으로 인한 추가 타임 머신 카운트 변수
  public int m_timeMachineItemCount;

  //타임머신 아이템을 사용했는지 검사하는 변수
  public bool m_isUsingTimeMachineItem;

  //매머드 파워업 아이템을 사용해도 되는지 검사하는 변수
  public bool m_canUsingMammothPowerUpItem;

  //매머드 파워업 아이템을 사용했는지 검사하는 변수
  public bool m_isUsingMammothPowerUpItem;

  //분노의 바바 아이템을 사용했는지 검사하는 변수
  public bool _isUsingAngryModeItem;
  #endregion

  #region 목표 관련

  //화성 도달했는지 검사하는 변수
  public bool m_isReachedMars;

  //목성 도달했는지 검사하는 변수
  public bool m_isReachedJupiter;

  //로고 도달했는지 검사하는 변수
  public bool m_isReachedPigmentLogo;

  //퀘스트 완료했는지 검사하는 변수
  public bool m_isQuestComplete;
  #endregion

  //Perfect Hit를 검출하기 위한 변수
  public bool m_isPerfectHit;

  //Perfect Hit 카운트
  public int m_perfectHitCount;

  #region 연전 카운트 정보 
  //한 판에 펀치(주먹질)한 카운트를 증가시키는 변수
  //PunchClass 에서 펀치 카운트를 1 증가시키는 함수를 호출
  //PunchClass 에서 펀치 카운트를 리셋하는 함수를 호출
  //Gamemanager, UIGame, UIGameOver, AngryPointManger에서 펀치 카운트가 확인된다.
  public int m_hitCount;
  #endregion

  #region 오브젝트 연결
  //데이터 매니저
  private DataManager m_dataManager;

  //떨어지는 오브젝트 매니저
  private FallingObjectManager m_fallingObjectManager;

  //화성, 목성, 로고 오브젝트 연결
  public GameObject m_moon;
  public GameObject m_jupiter;
  public GameObject m_ray;
  #endregion

  /// <summary>
  /// Makes sure AngryPointBoxManager and MammothManager get LateStart only once, whether MainMenu
  /// or Tutorial comes first.
  /// </summary>
  public bool m_isLateStart = false;

  //고속 모드
  public bool m_isFastForward;

  //분노의 바바 게이지
  public float m_maxAngryGuage;
  /// <summary>
  /// Current gauge; once it reaches m_maxAngryGuage, Update turns the angry state on.
  /// </summary>
  public float m_curAngryGuage;
  /// <summary>
  /// Gauge snapshot that TimeMachineItemUsing copies back into m_curAngryGuage.
  /// </summary>
  public float m_prevAngryGuage;

  //분노의 바바 상태 검출을 위한 연결
  public bool m_isAngryBABA;
  public bool m_isAngryItem;

  //분노의 바바로 올리는 정보 검출을 위한 변수
  public int timingCount;
  public int angleCount;

  //튜토리얼 모드
  public bool isTutorialState;
  #region unity game
  // Use this for initialization
  void Start() {
    // Each array's length is the maximum level of its skill, and the index is the current level:
    // force has 12 steps, bouncy and AP-get have 10, and mammoth has 5.
    aForcePrices = new int[] { 1000, 2000, 4000, 7000, 10000, 15000, 20000, 25000, 30000, 35000, 36000, 37000 };
    aBouncyPrices = new int[] { 1000, 2000, 4000, 7000, 10000, 15000, 20000, 25000, 30000, 35000 };
    aAPGetPrices = new int[] { 1000, 2000, 4000, 7000, 10000, 15000, 20000, 25000, 30000, 35000 };
    aMammothPrices = new int[] { 1000, 4000, 10000, 20000, 30000 };
    // Six rows by seven columns, read through CharUnLockPrices(charMode, level).
    aCharUnLockPrices = new int[,] {
      //0은 임시로 넣어놨음, 사우론은 특정 상황에서만 얻을 수 있기 때문에
      {0, 1000, 1250, 1500, 1750, 2000, 2250 },
      {5000, 1750, 2000, 2250, 2500, 2750, 3000 },
      {15000, 5250, 6000, 6750, 7500, 8250, 9000},
      {25000, 8750, 10000, 11250, 12500, 13750, 15000 },
      {40000 ,14000, 16000, 18000, 20000, 22000, 24000 },
      { 50000, 17500, 20000, 22500, 25000, 27500, 30000 },
    };

    #region ProtectType 선언
    // These must exist before Update runs, because Update reads and writes distance and sum values
    // on every frame.
    lifeCount = new ProtectType();
    distance = new ProtectType();
    highDistance = new ProtectType();
    prevSumDistance = new ProtectType();
    sumDistance = new ProtectType();
    getRuby = new ProtectType();
    #endregion
    // Later methods reach both managers through these cached references, so they rely on Start
    // having run.
    m_dataManager = DataManager.Instance;
    m_fallingObjectManager = FallingObjectManager.Instance;
    m_gameState = EGameState.MainMenu;

    #region 해상도 조절
    // A 16:9 aspect ratio is forced on every named camera, whatever the device screen is.
    float fixedScale = 1.7777778f;
    Camera.mainCamera.aspect = fixedScale;
    GameObject.Find("Front Camera").camera.aspect = fixedScale;
    GameObject.Find("Back Camera").camera.aspect = fixedScale;
    GameObject.Find("UI Camera").camera.aspect = fixedScale;
    GameObject.Find("Popup Camera").camera.aspect = fixedScale;

    // Scales the viewport to the real screen shape; for example, a 1920x1080 screen gives
    // 1.7777778 * (1080 / 1920) = 1.0.
    _acheieveCamera.GetComponent<UIViewport>().fullSize = fixedScale * ((float)Screen.height / (float)Screen.width);
    #endregion

    // Gauge maximum used before the first run; StartGame replaces it with a different formula.
    m_maxAngryGuage = m_dataManager.powerSkillLevel.Value * 5 + 50;
  }

  // Update is called once per frame
  void Update() {
    // The total is rebuilt each frame from the carried-over base, so writing sumDistance elsewhere
    // is overwritten on the next frame.
    sumDistance.Value = prevSumDistance.Value + distance.Value;

    //분노의 바바 범위를 벗어났을 경우 예외처리
    if (m_curAngryGuage >= m_maxAngryGuage && !m_isAngryBABA) {
      // Clamps the gauge and enters the angry state only on the frame it changes, so the effects
      // and sound fire once.
      m_curAngryGuage = m_maxAngryGuage;
      m_isAngryBABA = true;

      ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGAngry); //분노의 배경 스프라이트 사용
      ParticleManager.Instance.DisEmitBGAll(); //일반적인 배경 스프라이트 미사용
      SoundManager.Instance.PlayEffect(SoundManager.EEffect.AngryBABA);
    }
    else if (m_curAngryGuage < m_maxAngryGuage && m_isAngryBABA) {
      // Leaves the angry state as soon as the gauge drops below maximum and restores the normal
      // fire and smoke background.
      m_isAngryBABA = false;

      ParticleManager.Instance.DisEmitBG(ParticleManager.EParticle.BGAngry); //분노의 배경 스프라이트 미사용

      ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGFire); //일반적인 배경 스프라이트 사용
      ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGSmoke);
    }
  }
  #endregion

  #region 게임 상태 함수
  //게임 시작 했을 때
  public void StartGame() {
    //게임 플레이 회수가 0 또는 튜토리얼 모드이면
    if (DataManager.Instance.gamePlayCount.Value == 0 || isTutorialState) {
      // Goes to the tutorial on the first play (gamePlayCount is raised only in EndGame) or when
      // tutorial mode is set, and skips all run resets below.
      Tutorial();
      return;
    }
    SoundManager.Instance.BGMVolume(SoundManager.EBGM.Opening, 0.4f, 1f, 1f);

    m_gameState = GameManager.EGameState.Start;
    isTutorialState = false;
    Time.timeScale = 1.0f;
    // Physics step is kept in proportion to time scale; here it gives 0.02 seconds.
    Time.fixedDeltaTime = 0.02f * Time.timeScale;

    // Starts each run with the full 3 lives and clears distances, the record and rubies gained in
    // the run.
    lifeCount.Value = gameLife;
    prevSumDistance.Value = 0;
    sumDistance.Value = 0;
    highDistance.Value = 0;
    distance.Value = 0;
    getRuby.Value = 0;

    m_isUsingMammothPowerUpItem = false;
    m_isUsingTimeMachineItem = false;
    _isUsingAngryModeItem = false;

    // Rocket, goal objects and hit counters are reset so nothing from the previous run carries
    // over.
    m_fallingObjectManager.ReStartRoket();
    m_isQuestComplete = false;
    m_canUsingTimeMachineItem = true;
    m_isUsingTimeMachineItem = false;
    m_isReachedMars = false;
    m_moon.GetComponent<Moon>().ResetPosition();
    m_jupiter.GetComponent<Moon>().ResetPosition();
    m_ray.GetComponent<Moon>().ResetPosition();

    m_isPerfectHit = false;
    m_perfectHitCount = 0;
    m_hitCount = 0;

    // Gauge maximum grows 9 per power skill level from 20; level 3 gives 47.
    m_maxAngryGuage = m_dataManager.powerSkillLevel.Value * 9 + 20;
    m_curAngryGuage = 0f;
    m_prevAngryGuage = 0f;
    timingCount = 0;
    angleCount = 0;
    _isRegister = false;
    // Stops coroutines left over from a previous run before the angry-point boxes and collision
    // state are reset.
    StopAllCoroutines();
    AngryPointBoxManager.Instance.StopVelocityAnimation();
    AngryPointBoxManager.Instance.ResetPigmentAP();

    PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eNone;
    DataManager.Instance.LoadSkinUnlockState();
    // Example: power level 3 gives 18, and a GANG_BABA with skin unlock 3 (unlockLevel 2) then
    // adds 120 + 2 * 6, for 150.
    m_punchForce = m_dataManager.powerSkillLevel.Value * IncreseForce;
    m_bouncyVal = InitBouncy + m_dataManager.bounceSkillLevel.Value * IncreseBouncy;
    int charMode = DataManager.Instance.curCharMode.Value;
    // Unlock level counts from 0 for the first unlock step, and a skin unlock of 0 is clamped to 0
    // rather than -1.
    int unlockLevel = m_dataManager.GetSkinUnlock(charMode) - 1;
    if (m_dataManager.GetSkinUnlock(charMode) == 0) {
      unlockLevel = 0;
    }

    #region 캐릭터 별 추가 힘
    int nowLevelAdditionalForceVal = 6;
    // Each character adds its own base force plus 6 per unlock level; a charMode outside these six
    // cases adds nothing.
    switch(charMode) {
      case (int)ECharMode.GIANT_BABA:
        //기본
        m_punchForce += 90 + unlockLevel * nowLevelAdditionalForceVal;
        break;
      case (int)ECharMode.ZOMBIE_BABA:
        //토르의 망치
        m_punchForce += 105 + unlockLevel * nowLevelAdditionalForceVal;
        break;
      case (int)ECharMode.GOLEM_BABA:
        //톨비의 부메랑
        m_punchForce += 105 + unlockLevel * nowLevelAdditionalForceVal;
        break;
      case (int)ECharMode.SANTA_BABA:
        //도넛
        m_punchForce += 105 + unlockLevel * nowLevelAdditionalForceVal;
        break;
      case (int)ECharMode.GANG_BABA:
        //비비디
        m_punchForce += 120 + unlockLevel * nowLevelAdditionalForceVal;
        break;
      case (int)ECharMode.ROBOT_BABA:
        //라푼젤의 단죄
        m_punchForce += 120 + unlockLevel * nowLevelAdditionalForceVal;
        break;
    }
    #endregion

    ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGFire); //일반적인 배경 스프라이트 사용
    ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGSmoke);
  }

  /// <summary>
  /// Ends a run: clears the angry state, restores the normal background, shows the game-over screen
  /// and saves any new records into DataManager.
  /// </summary>
  public void EndGame()
  {

    m_curAngryGuage = 0f;
    m_prevAngryGuage = 0f;
    m_isAngryBABA = false;


    ParticleManager.Instance.DisEmitBG(ParticleManager.EParticle.BGAngry); //분노의 배경 스프라이트 미사용

    ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGFire); //일반적인 배경 스프라이트 사용
    ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGSmoke);

    // Coroutines are stopped before the state changes to End, so none keeps running into the
    // game-over screen.
    StopAllCoroutines();
    m_gameState = GameManager.EGameState.End;
    UIGame.Instance.SwitchGameOverScene();

    // Each saved best is replaced only when this run beat it; values are cast to int when stored.
    if (m_dataManager.highSumDistance.Value < sumDistance.Value)
      m_dataManager.highSumDistance.Value = (int)sumDistance.Value;

    if (m_dataManager.highDistance.Value < highDistance.Value)
      m_dataManager.highDistance.Value = (int)highDistance.Value;

    if (m_dataManager.highGetRuby.Value < getRuby.Value)
      m_dataManager.highGetRuby.Value = (int)getRuby.Value;

    // Beating a weekly best sets _isRegister, which StartGame resets to false.
    if (m_dataManager._weeklyHighSumDistance.Value < sumDistance.Value) {
      m_dataManager._weeklyHighSumDistance.Value = (int)sumDistance.Value;
      _isRegister = true;
    }

    if (m_dataManager._weeklyHighDistance.Value < highDistance.Value) {
      m_dataManager._weeklyHighDistance.Value = (int)highDistance.Value;
      _isRegister = true;
    }

    // Raising the play count after the first game means later StartGame calls skip the tutorial
    // unless isTutorialState is set.
    m_dataManager.gamePlayCount.Value++;
  }

  public void Pause() {
    m_gameState = GameManager.EGameState.Paues;
    // Time scale 0 freezes gameplay, and the fixed step is scaled along with it.
    Time.timeScale = 0f;
    Time.fixedDeltaTime = 0.02f * Time.timeScale;
  }

  /// <summary>
  /// Goes back to Tutorial or Start depending on isTutorialState, and sets the speed to 2 when
  /// fast-forward is on or 1 otherwise.
  /// </summary>
  public void Resume() {
    if (!isTutorialState) {
      m_gameState = EGameState.Start;
    }
    else {
      m_gameState = EGameState.Tutorial;
    }

    if (m_isFastForward)
      Time.timeScale = 2.0f;
    else
      Time.timeScale = 1.0f;
    Time.fixedDeltaTime = 0.02f * Time.timeScale;
  }

  /// <summary>
  /// Returns to the menu, running the managers' one-time LateStart on the first visit before
  /// Initalize resets the scene state.
  /// </summary>
  public void MainMenu() {
    if (!m_isLateStart) {
      m_isLateStart = true;
      AngryPointBoxManager.Instance.LateStart();
      MammothManager.Instance.LateStart();
    }
    Initalize();
    m_gameState = GameManager.EGameState.MainMenu;
    // Asks the falling-object manager, by message name, to run its CreateMeteo method for the
    // menu.
    m_fallingObjectManager.SendMessage("CreateMeteo");
  }

  /// <summary>
  /// Shared reset for the menu: clears the angry gauge, restores the normal background, sets the
  /// music and normal speed, sets lives to 0, resets the rocket and removes the current tutorial
  /// motion.
  /// </summary>
  public void Initalize() {
    m_curAngryGuage = 0f;
    m_prevAngryGuage = 0f;
    m_isAngryBABA = false;


    ParticleManager.Instance.DisEmitBG(ParticleManager.EParticle.BGAngry); //분노의 배경 스프라이트 미사용

    ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGFire); //일반적인 배경 스프라이트 사용
    ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGSmoke);


    SoundManager.Instance.BGMVolume(SoundManager.EBGM.Opening, 1f, 1f, 1f);
    Time.timeScale = 1.0f;
    Time.fixedDeltaTime = 0.02f * Time.timeScale;
    lifeCount.Value = 0;
    m_fallingObjectManager.ResetRoket();
    StopAllCoroutines();

    Destroy(TutorialManager.Instance.m_curMotion);
  }

  /// <summary>
  /// Starts the tutorial with full lives and normal speed, then puts TutorialManager into its first
  /// state.
  /// </summary>
  public void Tutorial() {
    lifeCount.Value = gameLife;
    SoundManager.Instance.BGMVolume(SoundManager.EBGM.Opening, 0.4f, 1f, 1f);
    FallingObjectManager.Instance.ResetRoket();
    isTutorialState = true;
    m_gameState = EGameState.Tutorial;
    Time.timeScale = 1.0f;
    Time.fixedDeltaTime = 0.02f * Time.timeScale;
    // The state is set before ChangeState, so the tutorial starts from TouchStay1.
    TutorialManager.Instance.m_tutorialState = TutorialManager.ETutorialState.TouchStay1;
    TutorialManager.Instance.ChangeState();

    // Same one-time LateStart guard as MainMenu, so the mammoths exist when the tutorial begins.
    if (!GameManager.Instance.m_isLateStart) {
      GameManager.Instance.m_isLateStart = true;
      AngryPointBoxManager.Instance.LateStart();
      MammothManager.Instance.LateStart();
    }
  }
  #endregion

  #region 아이템 사용 
  /// <summary>
  /// Rewinds a punch in flight: spends one time machine item, brings the rocket back, restores the
  /// saved angry gauge and resets the collision state so the player can punch again.
  /// </summary>
  public void TimeMachineItemUsing() {
    if (PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eFly && DataManager.Instance.timeMachineItemCount.Value > 0) {
      m_fallingObjectManager.PastCreateRoket();
      m_timeMachineItemCount = 0;
      m_isUsingTimeMachineItem = true;
      // Normal speed is forced here, which also ends fast-forward speed.
      Time.timeScale = 1.0f;

      Time.fixedDeltaTime = 0.02f * Time.timeScale;

      //게임내 획득한 타임머신 아이템 감소
      DataManager.Instance.timeMachineItemCount.Value--;
      DataManager.Instance._usingTimeMachineCount.Value++;

      //타임머신 사용할 때 생명이 추가로 늘어남
      if (GameManager.Instance.lifeCount.Value < gameLife)
        GameManager.Instance.lifeCount.Value++;

      // Brings the gauge back to the value saved in m_prevAngryGuage.
      m_curAngryGuage = m_prevAngryGuage;

      SoundManager.Instance.PlayEffect(SoundManager.EEffect.TimeMachine);

      PunchManager.Instance.m_collisionState = PunchManager.ECollisionState.eNone;

      FiveRocksUnity.FiveRocks.TrackEvent("Play", "UsingItem", "TimeMachine");
    }
  }

  /// <summary>
  /// Works once per run while a punch is in flight: m_canUsingMammothPowerUpItem is set to false
  /// here, and MammothManager switches to the stronger power and red colour.
  /// </summary>
  public void MammothPowerUpItemUsing() {
    if (m_canUsingMammothPowerUpItem && PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eFly && DataManager.Instance.mammothPowerUpItemCount.Value > 0) {
      MammothManager.Instance.MommothPowerUp();
      m_canUsingMammothPowerUpItem = false;
      m_isUsingMammothPowerUpItem = true;

      //게임 내 획득한 매머드 파워업 아이템 감소
      DataManager.Instance.mammothPowerUpItemCount.Value--;
      DataManager.Instance._usingStrongMammothCount.Value++;

      SoundManager.Instance.PlayEffect(SoundManager.EEffect.MammothPowerUp);

      FiveRocksUnity.FiveRocks.TrackEvent("Play", "UsingItem", "Mammoth");
    }
  }

  /// <summary>
  /// Fills the gauge at any time while an item is left; Update then sees the gauge at maximum and
  /// turns the angry state on during the next frame.
  /// </summary>
  public void AnagryStateItemUsing()
  {
    //게임 내 획득한 분노의 바바 상태 아이템 사용
    if (DataManager.Instance.angryModeItemCount.Value > 0)
    {
      // The snapshot is also set to maximum, so a later time machine use restores a full gauge.
      m_prevAngryGuage = m_maxAngryGuage;
      m_curAngryGuage = m_maxAngryGuage;
      _isUsingAngryModeItem = true;

      //게임 내 획득한 분노의 바바 아이템 감소
      DataManager.Instance.angryModeItemCount.Value--;
      DataManager.Instance._usingAngryStateCount.Value++;
        
      SoundManager.Instance.PlayEffect(SoundManager.EEffect.AngryBABA);

      FiveRocksUnity.FiveRocks.TrackEvent("Play", "UsingItem", "AngryState");
    }
  }
  #endregion

  #region 스킬 가격 
  /// <summary>
  /// Buys the next force level when enough rubies are held; the price is the entry at the current
  /// level, so going from level 0 to 1 costs 1000.
  /// </summary>
  public void ForceLevelUp() {
    int level = m_dataManager.powerSkillLevel.Value;

    //만레벨이면 그만
    if (level >= aForcePrices.Length)
      return;

    if (m_dataManager.haveRuby.Value >= aForcePrices[level]) {
      m_dataManager.haveRuby.Value -= aForcePrices[level];
      m_dataManager.powerSkillLevel.Value++;

      // The analytics event records the level as it was before the purchase.
      FiveRocksUnity.FiveRocks.TrackEvent("Economy", "UseRuby", "Skill", "Force", "ruby", -aForcePrices[level]);            
      FiveRocksUnity.FiveRocks.TrackEvent("Upgrade", "Skill", "Force", "Level" + level);
    }
  }
  /// <summary>
  /// Refunds the price of the level being removed, which is the entry before the current level;
  /// level 3 refunds 4000 and drops to 2.
  /// </summary>
  public void ForceLevelDown() {
    int level = m_dataManager.powerSkillLevel.Value;

    //최소 이하 이면 그만
    if (level <= 0)
      return;

    m_dataManager.haveRuby.Value += aForcePrices[level - 1];
    m_dataManager.powerSkillLevel.Value--;
  }
  /// <summary>
  /// Works like ForceLevelUp, and also recomputes m_bouncyVal at once so the new level applies
  /// without a new StartGame.
  /// </summary>
  public void BouncyLevelUp() {
    int level = m_dataManager.bounceSkillLevel.Value;

    //만레벨이면 그만
    if (level >= aBouncyPrices.Length)
      return;

    if (m_dataManager.haveRuby.Value >= aBouncyPrices[level]) {
      m_dataManager.haveRuby.Value -= aBouncyPrices[level];
      m_dataManager.bounceSkillLevel.Value++;
      m_bouncyVal = InitBouncy + m_dataManager.bounceSkillLevel.Value * IncreseBouncy;

      FiveRocksUnity.FiveRocks.TrackEvent("Economy", "UseRuby", "Skill", "Bouncy", "ruby", -aBouncyPrices[level]);
      FiveRocksUnity.FiveRocks.TrackEvent("Upgrade", "Skill", "Bouncy", "Level" + level);
    }
  }
  /// <summary>
  /// Refunds aBouncyPrices[level - 1] and recomputes m_bouncyVal from the lower level.
  /// </summary>
  public void BouncyLevelDown() {
    int level = m_dataManager.bounceSkillLevel.Value;

    //최소 이하 이면 그만
    if (level <= 0)
      return;

    m_dataManager.haveRuby.Value += aBouncyPrices[level - 1];
    m_dataManager.bounceSkillLevel.Value--;
    m_bouncyVal = InitBouncy + m_dataManager.bounceSkillLevel.Value * IncreseBouncy;
  }

  /// <summary>
  /// Same buy rule for moreRubySkillLevel using aAPGetPrices, with 10 levels at most.
  /// </summary>
  public void APGetLevelUp() {
    int level = m_dataManager.moreRubySkillLevel.Value;

    //만레벨이면 그만
    if (level >= aAPGetPrices.Length)
      return;

    if (m_dataManager.haveRuby.Value >= aAPGetPrices[level]) {
      m_dataManager.haveRuby.Value -= aAPGetPrices[level];
      m_dataManager.moreRubySkillLevel.Value++;

      FiveRocksUnity.FiveRocks.TrackEvent("Economy", "UseRuby", "Skill", "APGet", "ruby", -aAPGetPrices[level]);
      FiveRocksUnity.FiveRocks.TrackEvent("Upgrade", "Skill", "APGet", "Level" + level);
    }
  }
  /// <summary>
  /// Refunds the price of the last AP-get level bought.
  /// </summary>
  public void APGetLevelDown() {
    int level = m_dataManager.moreRubySkillLevel.Value;

    //최소 이하 이면 그만
    if (level <= 0)
      return;

    m_dataManager.haveRuby.Value += aAPGetPrices[level - 1];
    m_dataManager.moreRubySkillLevel.Value--;
  }

  /// <summary>
  /// Same buy rule for mammothSkillLevel, which has 5 levels at most.
  /// </summary>
  public void MammothLevelUp() {
    int level = m_dataManager.mammothSkillLevel.Value;

    //만레벨이면 그만
    if (level >= aMammothPrices.Length)
      return;

    if (m_dataManager.haveRuby.Value >= aMammothPrices[level]) {
      m_dataManager.haveRuby.Value -= aMammothPrices[level];
      m_dataManager.mammothSkillLevel.Value++;

      FiveRocksUnity.FiveRocks.TrackEvent("Economy", "UseRuby", "Skill", "Mammoth", "ruby", -aMammothPrices[level]);
      FiveRocksUnity.FiveRocks.TrackEvent("Upgrade", "Skill", "Mammoth", "Level" + level);
    }
  }
  /// <summary>
  /// Refunds the price of the last mammoth level bought.
  /// </summary>
  public void MammothLevelDown() {
    int level = m_dataManager.mammothSkillLevel.Value;

    //최소 이하 이면 그만
    if (level <= 0)
      return;

    m_dataManager.haveRuby.Value += aMammothPrices[level - 1];
    m_dataManager.mammothSkillLevel.Value--;
  }
  #endregion

  #region 스킨 선택

  //미리 생성되어 있던 파바 제거
  public void ChoiceCharactor(int a_choice) {
    // Stores the chosen character and destroys the character model that already exists.
    m_dataManager.curCharMode.Value = a_choice;
    Destroy(BabaManager.Instance.m_baba);
  }

  #endregion

  #region 누적 정보
  //스코어 계산된거 넘어온후 StartGame전에 이전 SumDistance에 넣어준다.
  //위치를 바꾸면 안됨!!
  public void PrevTotalScoreSet() {
    // Moves the current total into the base that Update adds distance onto.
    prevSumDistance.Value = sumDistance.Value;
  }
  #endregion //누적 정보

  #region 버튼 콜백 함수
  private void GameCenterClick() {
    SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
  }

  #endregion

  #region 함수
  /// <summary>
  /// The price getters do no range check; an index outside the array throws
  /// IndexOutOfRangeException.
  /// </summary>
  public int ForcePrices(int i) {
    return aForcePrices[i];
  }

  public int BouncyPrices(int i) {
    return aBouncyPrices[i];
  }

  public int APGetPrices(int i) {
    return aAPGetPrices[i];
  }

  public int MammothPrices(int i) {
    return aMammothPrices[i];
  }

  public int CharUnLockPrices(int charMode, int level) {
    return aCharUnLockPrices[charMode, level];
  }

  public int ItemPrices(int i) {
    return aItemPrices[i];
  }
  #endregion

  #region 열거형
  //게임의 상태를 나타내는 열거형
  public enum EGameState : int {
    /// <summary>
    /// Pause sets Paues, and Resume goes back to Start or Tutorial.
    /// </summary>
    MainMenu,
    Store,
    Start,
    Tutorial,
    Paues,
    End,
    Rank
  };

  //게임 모드 정보
  public enum ETrainingModeChoice : int {
    Meteo,
    UFO,
    Bug,
    Drum,
    Rocket
  };

  //캐릭터 (UISkin 순서)
  public enum ECharMode : int {
    /// <summary>
    /// Values are the ints held in curCharMode and checked in StartGame's force switch.
    /// </summary>
    GIANT_BABA,
    ZOMBIE_BABA,
    GOLEM_BABA,
    SANTA_BABA,
    GANG_BABA,
    ROBOT_BABA
  };
  #endregion

  //카메라 fullsize 조절을 위한 변수들
  [SerializeField]
  private Camera _skinCamera;

  /// <summary>
  /// Assigned in the inspector; Start reads its UIViewport to set fullSize.
  /// </summary>
  [SerializeField]
  private Camera _acheieveCamera;

  [SerializeField]
  private Camera _rubyCamera;

}
