/*
 * Tracks achievement progress by registering tiered goals at startup and polling game counters
 * once per second to unlock them. Start fills _acheivetList with entries keyed by an attribute
 * string from _acheiveNames plus a tier number, then schedules AcheiveCheck to repeat.
 * AcheiveCheck copies each entry's current value from DataManager. When that value reaches the
 * entry's target, it stores 1 under the entry's name in PlayerPrefs and increments DataManager's
 * achievement counter. Those PlayerPrefs flags persist across sessions and are what
 * GetAcheiveState reads back, while the static Instance property finds or creates the single
 * component.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;

public class AcheiveManager : MonoBehaviour {
    /// <summary>
    /// Cached singleton, filled lazily by Instance and cleared on application quit.
    /// </summary>
    private static AcheiveManager _instance;

    [HideInInspector]
    public List<Acheive> _acheivetList = new List<Acheive>();
    /// <summary>
    /// Each member's integer value indexes _acheiveNames, so the enum and the array must keep the
    /// same order and length.
    /// </summary>
    public enum EAcheive
    {
        PunchingMoon, PunchingJupiter, PunchingRay, UsingStrongMammoth, UsingTimeMachine, UsingAngryState, ClashMammoth, ClashPelican, ClashTurtle, ClashRay, PunchingMeteoGiantBABA, PunchingUFOZombieBABA, PunchingBugGolemBABA, PunchingWasteSantaBABA, PunchingMissileGangBABA, PunchingMetaoRobotBABA, LevelUpAllSkill, BuyAllSkin, LevelUpAllSkin
    }

    /// <summary>
    /// Attribute strings that group the entries; an entry's PlayerPrefs key is one of these with
    /// its tier number appended.
    /// </summary>
    string[] _acheiveNames = new string[] { "PunchingMoonAcheive", "PunchingJupiterAcheive", "PunchingRayAcheive", "UsingStrongMammothAcheive", 
        "UsingTimeMachineAcheive", "UsingAngryStateAcheive", "ClashMammothAcheive", "ClashPelicanAcheive", "ClashTurtleAcheive", 
        "ClashRayAcheive", "PunchingMeteoGiantBABAAcheive", "PunchingUFOZombieBABAAcheive", "PunchingBugGolemBABAAcheive", "PunchingWasteSantaBABAAcheive", 
        "PunchingMissileGangBABAAcheive", "PunchingMetaoRobotBABAcheive", "LevelUpAllSkillAcheive", "BuyAllSkinAcheive", "LevelUpAllSkinAcheive" };

    public static AcheiveManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Looks for an existing component in the scene before creating one, so a manager
                // placed in the scene is reused.
                _instance = FindObjectOfType(typeof(AcheiveManager)) as AcheiveManager;
                if (_instance == null)
                {
                    // Creates a new GameObject holding the component when none exists, so callers
                    // never get null.
                    _instance = new GameObject("Acheive Manager").AddComponent<AcheiveManager>();
                }
            }
            return _instance;
        }
    }

    public string GetAcheiveName(EAcheive a_acheiveName)
    {
        // The enum is cast to an array index; an out-of-range value would throw
        // IndexOutOfRangeException.
        return _acheiveNames[(int)a_acheiveName];
    }

    /// <summary>
    /// One tier of one achievement. Its name is attribute plus number and is the PlayerPrefs key.
    /// Amount is the target, and curAmount is the progress AcheiveCheck computed most recently.
    /// </summary>
    public class Acheive
    {
        public string attribute;
        public int number;
        public string name;
        public int amount;
        public int curAmount;
    }

    /// <summary>
    /// Points at the entry most recently built by AcheiveAdd; the list keeps its own references.
    /// </summary>
    public Acheive _acheive;
    GameManager m_gameManager;

    void Start()
    {
        Instance.m_gameManager = GameManager.Instance;

        // Tier 0 targets. For example, ClashPelican tier 0 gets the name "ClashPelicanAcheive0"
        // and unlocks once its counter reaches 300.
        AcheiveAdd(GetAcheiveName(EAcheive.ClashPelican), 0, 300);
        AcheiveAdd(GetAcheiveName(EAcheive.ClashTurtle), 0, 300);
        AcheiveAdd(GetAcheiveName(EAcheive.ClashRay), 0, 300);
        AcheiveAdd(GetAcheiveName(EAcheive.ClashMammoth), 0, 300);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingMoon), 0, 25);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingJupiter), 0, 25);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingRay), 0, 25);
        AcheiveAdd(GetAcheiveName(EAcheive.UsingStrongMammoth), 0, 25);
        AcheiveAdd(GetAcheiveName(EAcheive.UsingTimeMachine), 0, 25);
        AcheiveAdd(GetAcheiveName(EAcheive.UsingAngryState), 0, 25);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingMeteoGiantBABA), 0, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingUFOZombieBABA), 0, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingBugGolemBABA), 0, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingWasteSantaBABA), 0, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingMissileGangBABA), 0, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingMetaoRobotBABA), 0, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.LevelUpAllSkill), 0, 5);
        // LevelUpAllSkill has a second tier needing level 10, while BuyAllSkin and LevelUpAllSkin
        // get only tier 0.
        AcheiveAdd(GetAcheiveName(EAcheive.LevelUpAllSkill), 1, 10);
        AcheiveAdd(GetAcheiveName(EAcheive.BuyAllSkin), 0, 6);
        AcheiveAdd(GetAcheiveName(EAcheive.LevelUpAllSkin), 0, 5);

        // Tier 1 targets for the same counters. One counter value can unlock both tiers, for
        // example a ClashPelican count of 1000 satisfies both 300 and 1000.
        AcheiveAdd(GetAcheiveName(EAcheive.ClashPelican), 1, 1000);
        AcheiveAdd(GetAcheiveName(EAcheive.ClashTurtle), 1, 1000);
        AcheiveAdd(GetAcheiveName(EAcheive.ClashRay), 1, 1000);
        AcheiveAdd(GetAcheiveName(EAcheive.ClashMammoth), 1, 1000);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingMoon), 1, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingJupiter), 1, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.PunchingRay), 1, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.UsingStrongMammoth), 1, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.UsingTimeMachine), 1, 100);
        AcheiveAdd(GetAcheiveName(EAcheive.UsingAngryState), 1, 100);

        // Runs AcheiveCheck immediately and then every second, so an unlock can lag its counter by
        // up to a second. The method is named by string, so renaming it breaks this call silently.
        InvokeRepeating("AcheiveCheck", 0, 1);
    }

    /// <summary>
    /// Builds one tier entry with zero progress and appends it; calling it twice with the same
    /// attribute and number creates two entries that share one PlayerPrefs key.
    /// </summary>
    void AcheiveAdd(string a_attribute, int a_number, int a_amount)
    {
        _acheive = new Acheive();
        _acheive.attribute = a_attribute;
        _acheive.number = a_number;
        _acheive.name = a_attribute + a_number;
        _acheive.amount = a_amount;
        _acheive.curAmount = 0;
        _acheivetList.Add(_acheive);
    }

    void Update()
    {
    }

    public void OnApplicationQuit()
    {
        // Clears the static reference so the next Instance access searches again.
        _instance = null;
    }

    /// <summary>
    /// Expects the full key (attribute plus tier, e.g. "PunchingMoonAcheive1"). It returns 1 once
    /// AcheiveCheck has unlocked it and 0 for a key never written, which is PlayerPrefs.GetInt's
    /// default.
    /// </summary>
    public int GetAcheiveState(string a_acheiveName)
    {
        return PlayerPrefs.GetInt(a_acheiveName);
    }

    void AcheiveCheck()
    {
        // Each entry's attribute matches exactly one branch below, which refreshes curAmount and
        // applies the same unlock rule.
        for(int i = 0; i < _acheivetList.Count; i++)
        {
            // attack Class
            if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.PunchingMoon))
            {
                // Example: with a moon count of 30, tier 0 (target 25) unlocks and tier 1 (target
                // 100) stays locked.
                _acheivetList[i].curAmount = DataManager.Instance._punchingMoonCount.Value;
                // The stored flag must still be 0, so an achievement is counted once even though
                // this check repeats every second and across sessions.
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    // Increments the shared achievement total only at the moment of unlock; it is
                    // never decremented here.
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.PunchingJupiter))
            {
                // Same pattern as the moon branch, reading the Jupiter counter.
                _acheivetList[i].curAmount = DataManager.Instance._punchingJupiterCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.PunchingRay))
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingRayCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.UsingStrongMammoth))
            {
                // These use-count branches follow the same copy-then-compare pattern with targets
                // 25 and 100.
                _acheivetList[i].curAmount = DataManager.Instance._usingStrongMammothCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.UsingTimeMachine))
            {
                _acheivetList[i].curAmount = DataManager.Instance._usingTimeMachineCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.UsingAngryState))
            {
                _acheivetList[i].curAmount = DataManager.Instance._usingAngryStateCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }

            // Defence Class
            if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.ClashMammoth))
            {
                // A separate if chain starts here instead of an else-if, but since attributes are
                // distinct an entry still lands in at most one branch overall.
                _acheivetList[i].curAmount = DataManager.Instance._clashMammothCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.ClashPelican))
            {
                // Clash branches use targets 300 for tier 0 and 1000 for tier 1.
                _acheivetList[i].curAmount = DataManager.Instance._clashPelicanCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.ClashTurtle))
            {
                _acheivetList[i].curAmount = DataManager.Instance._clashTurtleCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.ClashRay))
            {
                _acheivetList[i].curAmount = DataManager.Instance._clashRayCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }

            // Defeat BABA Class
            if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.PunchingMeteoGiantBABA))
            {
                // Each BABA counter has only a tier 0 entry, with a target of 100.
                _acheivetList[i].curAmount = DataManager.Instance._punchingMeteoGiantBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.PunchingUFOZombieBABA))
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingUFOZombieBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.PunchingBugGolemBABA))
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingBugGolemBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.PunchingWasteSantaBABA))
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingWasteSantaBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.PunchingMissileGangBABA))
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingMissileGangBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.PunchingMetaoRobotBABA))
            {
                // Reads its own counter field; the attribute string compared here comes from the
                // last element of _acheiveNames.
                _acheivetList[i].curAmount = DataManager.Instance._punchingMetaoRobotBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }

            // etc
            if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.LevelUpAllSkill))
            {
                // Progress is the lowest of the three skill levels. For example, power 7, bounce 5
                // and more-ruby 12 give 5, unlocking tier 0 (target 5) but not tier 1 (target 10).
                _acheivetList[i].curAmount = DataManager.Instance.powerSkillLevel.Value;
                if(DataManager.Instance.bounceSkillLevel.Value < _acheivetList[i].curAmount)
                {
                    _acheivetList[i].curAmount = DataManager.Instance.bounceSkillLevel.Value;
                }

                if(DataManager.Instance.moreRubySkillLevel.Value < _acheivetList[i].curAmount)
                {
                    _acheivetList[i].curAmount = DataManager.Instance.moreRubySkillLevel.Value;
                }

                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.BuyAllSkin))
            {
                // Reset each tick because the loop below counts from scratch rather than
                // accumulating.
                _acheivetList[i].curAmount = 0;
                // The loop bound is the entry's own target (6), so skin indices 0 through 5 are
                // checked and every one must be unlocked to finish.
                for (int count = 0; count < _acheivetList[i].amount; count++)                
                {
                    // A skin counts as bought when GetSkinUnlock returns a positive value.
                    if (DataManager.Instance.GetSkinUnlock(count) > 0)
                    {
                        _acheivetList[i].curAmount++;
                    }
                }

                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == GetAcheiveName(EAcheive.LevelUpAllSkin))
            {
                // Starts at 5 so the result is capped there; any skin reporting less lowers it.
                _acheivetList[i].curAmount = 5;

                // The bound of 6 is fixed here and must stay in step with the skin count that
                // BuyAllSkin checks through its target.
                for (int count = 0; count < 6; count++)
                {
                    // Keeps the minimum across skins. For example, values 5, 5, 3, 5, 5, 5 give 3,
                    // which is below the target of 5 and leaves the achievement locked.
                    if (_acheivetList[i].curAmount > DataManager.Instance.GetSkinUnlock(count))
                    {
                        _acheivetList[i].curAmount = DataManager.Instance.GetSkinUnlock(count);
                    }
                }

                // With the cap at 5 and a target of 5, this unlocks only when every one of the six
                // skins reports at least 5.
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
        }
    }
}
