/*
 * Keeps the game's saved counters in one scene-wide DataManager. Awake creates a ProtectTypeSave
 * for each stored value, passing a string equal to the field's own name, and then reads the
 * per-character contract levels from the comma-separated "SkinUnlock" PlayerPrefs string into an
 * in-memory array. Other scripts reach it through Instance and read or write a field's Value, as
 * QuestManager does with haveRuby. The ad-free flag is not cached and goes to PlayerPrefs on every
 * access. SetSkinUnlock changes only the array; this class never writes "SkinUnlock" back.
 */
using UnityEngine;

//저장되는 게임 정보 (PlayerPrefs 에 암호화해서 저장)
public class DataManager : MonoBehaviour {
	private static DataManager _instance;

	/// <summary>
	/// Resolves the singleton lazily: first the cached field, then any DataManager already in the
	/// scene, and only if there is none a new GameObject named "Data Manager" with the component
	/// added. AddComponent on that new active object runs Awake at once, so its fields exist before
	/// the getter returns.
	/// </summary>
	public static DataManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(DataManager)) as DataManager;
				if (_instance == null) {
					_instance = new GameObject("Data Manager").AddComponent<DataManager>();
				}
			}
			return _instance;
		}
	}

	//ProtectTypeSave 암호 키 (16 글자)
	public readonly string ProtectTypeSaveKey = "AngryBABAsave16k";

	#region 저장 정보
	/// <summary>
	/// Each of these is null until Awake constructs it, so code that runs before this component's
	/// Awake must not touch them.
	/// </summary>
	public ProtectTypeSave haveRuby;
	public ProtectTypeSave powerSkillLevel;
	public ProtectTypeSave bounceSkillLevel;
	public ProtectTypeSave moreRubySkillLevel;
	public ProtectTypeSave mammothSkillLevel;
	public ProtectTypeSave curCharMode;
	public ProtectTypeSave gamePlayCount;
	public ProtectTypeSave highDistance;
	public ProtectTypeSave highSumDistance;
	public ProtectTypeSave highGetRuby;
	public ProtectTypeSave _weeklyHighDistance;
	public ProtectTypeSave _weeklyHighSumDistance;
	public ProtectTypeSave timeMachineItemCount;
	public ProtectTypeSave mammothPowerUpItemCount;
	public ProtectTypeSave angryModeItemCount;
	public ProtectTypeSave isKakoInvite;
	public ProtectTypeSave _achevieCount;
	public ProtectTypeSave _punchingMoonCount;
	public ProtectTypeSave _punchingJupiterCount;
	public ProtectTypeSave _punchingRayCount;
	public ProtectTypeSave _usingStrongMammothCount;
	public ProtectTypeSave _usingTimeMachineCount;
	public ProtectTypeSave _usingAngryStateCount;
	public ProtectTypeSave _clashMammothCount;
	public ProtectTypeSave _clashPelicanCount;
	public ProtectTypeSave _clashTurtleCount;
	public ProtectTypeSave _clashRayCount;
	public ProtectTypeSave _punchingMeteoGiantBABACount;
	public ProtectTypeSave _punchingUFOZombieBABACount;
	public ProtectTypeSave _punchingBugGolemBABACount;
	public ProtectTypeSave _punchingWasteSantaBABACount;
	public ProtectTypeSave _punchingMissileGangBABACount;
	public ProtectTypeSave _punchingMetaoRobotBABACount;
	#endregion

	//캐릭터 별 계약 레벨 (0: 계약 전)
	private int[] m_skinUnlock = new int[6];

	//광고 제거 (인앱 구매시 1)
	public int InAppADFree {
		// PlayerPrefs.GetInt gives 0 for a key that was never set, so a new install reads as not
		// ad-free.
		get { return PlayerPrefs.GetInt("InAppADFree"); }
		set { PlayerPrefs.SetInt("InAppADFree", value); }
	}

	/// <summary>
	/// Sets _instance first, so a DataManager placed in the scene becomes the singleton even if
	/// Instance was never called.
	/// </summary>
	void Awake () {
		_instance = this;

		haveRuby = new ProtectTypeSave("haveRuby");
		powerSkillLevel = new ProtectTypeSave("powerSkillLevel");
		bounceSkillLevel = new ProtectTypeSave("bounceSkillLevel");
		moreRubySkillLevel = new ProtectTypeSave("moreRubySkillLevel");
		mammothSkillLevel = new ProtectTypeSave("mammothSkillLevel");
		curCharMode = new ProtectTypeSave("curCharMode");
		gamePlayCount = new ProtectTypeSave("gamePlayCount");
		highDistance = new ProtectTypeSave("highDistance");
		highSumDistance = new ProtectTypeSave("highSumDistance");
		highGetRuby = new ProtectTypeSave("highGetRuby");
		_weeklyHighDistance = new ProtectTypeSave("_weeklyHighDistance");
		_weeklyHighSumDistance = new ProtectTypeSave("_weeklyHighSumDistance");
		timeMachineItemCount = new ProtectTypeSave("timeMachineItemCount");
		mammothPowerUpItemCount = new ProtectTypeSave("mammothPowerUpItemCount");
		angryModeItemCount = new ProtectTypeSave("angryModeItemCount");
		isKakoInvite = new ProtectTypeSave("isKakoInvite");
		_achevieCount = new ProtectTypeSave("_achevieCount");
		_punchingMoonCount = new ProtectTypeSave("_punchingMoonCount");
		_punchingJupiterCount = new ProtectTypeSave("_punchingJupiterCount");
		_punchingRayCount = new ProtectTypeSave("_punchingRayCount");
		_usingStrongMammothCount = new ProtectTypeSave("_usingStrongMammothCount");
		_usingTimeMachineCount = new ProtectTypeSave("_usingTimeMachineCount");
		_usingAngryStateCount = new ProtectTypeSave("_usingAngryStateCount");
		_clashMammothCount = new ProtectTypeSave("_clashMammothCount");
		_clashPelicanCount = new ProtectTypeSave("_clashPelicanCount");
		_clashTurtleCount = new ProtectTypeSave("_clashTurtleCount");
		_clashRayCount = new ProtectTypeSave("_clashRayCount");
		_punchingMeteoGiantBABACount = new ProtectTypeSave("_punchingMeteoGiantBABACount");
		_punchingUFOZombieBABACount = new ProtectTypeSave("_punchingUFOZombieBABACount");
		_punchingBugGolemBABACount = new ProtectTypeSave("_punchingBugGolemBABACount");
		_punchingWasteSantaBABACount = new ProtectTypeSave("_punchingWasteSantaBABACount");
		_punchingMissileGangBABACount = new ProtectTypeSave("_punchingMissileGangBABACount");
		_punchingMetaoRobotBABACount = new ProtectTypeSave("_punchingMetaoRobotBABACount");

		// Runs last, after every stored value exists. A missing "SkinUnlock" leaves all six levels
		// at 0.
		LoadSkinUnlockState();
	}

	public void OnApplicationQuit() {
		_instance = null;
	}

	/// <summary>
	/// a_charMode indexes the six-slot array directly with no range check, so a value outside 0..5
	/// throws IndexOutOfRangeException; the same holds for SetSkinUnlock.
	/// </summary>
	public int GetSkinUnlock(int a_charMode) {
		return m_skinUnlock[a_charMode];
	}

	public void SetSkinUnlock(int a_charMode, int a_level) {
		m_skinUnlock[a_charMode] = a_level;
	}

	//UISkin 이 저장한 "SkinUnlock" 목록 불러오기
	public void LoadSkinUnlockState() {
		// PlayerPrefs.GetString gives an empty string for a missing key, so a fresh install takes
		// the early return.
		string loadString = PlayerPrefs.GetString("SkinUnlock");
		if (loadString == string.Empty)
			return;

		string[] dataSplit = loadString.Split(',');
		// Stops at whichever is shorter. For "2,0,1", slots 0-2 become 2, 0 and 1, and slots 3-5
		// keep their current values; entries past the sixth are ignored.
		for (int i = 0; i < dataSplit.Length && i < m_skinUnlock.Length; i++) {
			// Convert.ToInt32 throws FormatException on a non-numeric entry, such as the empty
			// piece between two adjacent commas. That stops the loop partway and propagates out of
			// Awake.
			m_skinUnlock[i] = System.Convert.ToInt32(dataSplit[i]);
		}
	}
}
