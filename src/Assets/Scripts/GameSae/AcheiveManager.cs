using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;

public class AcheiveManager : MonoBehaviour {
    private static AcheiveManager _instance;

    [HideInInspector]
    public List<Acheive> _acheivetList = new List<Acheive>();
    public enum EAcheive
    {
        PunchingMoon, PunchingJupiter, PunchingRay, UsingStrongMammoth, UsingTimeMachine, UsingAngryState, ClashMammoth, ClashPelican, ClashTurtle, ClashRay, PunchingMeteoGiantBABA, PunchingUFOZombieBABA, PunchingBugGolemBABA, PunchingWasteSantaBABA, PunchingMissileGangBABA, PunchingMetaoRobotBABA, LevelUpAllSkill, BuyAllSkin, LevelUpAllSkin
    }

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
                _instance = FindObjectOfType(typeof(AcheiveManager)) as AcheiveManager;
                if (_instance == null)
                {
                    _instance = new GameObject("Acheive Manager").AddComponent<AcheiveManager>();
                }
            }
            return _instance;
        }
    }

    public string GetAcheiveName(EAcheive a_acheiveName)
    {
        return _acheiveNames[(int)a_acheiveName];
    }

    public class Acheive
    {
        public string attribute;
        public int number;
        public string name;
        public int amount;
        public int curAmount;
    }

    public Acheive _acheive;
    GameManager m_gameManager;

    void Start()
    {
        Instance.m_gameManager = GameManager.Instance;

        AcheiveAdd(_acheiveNames[7], 0, 300);
        AcheiveAdd(_acheiveNames[8], 0, 300);
        AcheiveAdd(_acheiveNames[9], 0, 300);
        AcheiveAdd(_acheiveNames[6], 0, 300);
        AcheiveAdd(_acheiveNames[0], 0, 25);
        AcheiveAdd(_acheiveNames[1], 0, 25);
        AcheiveAdd(_acheiveNames[2], 0, 25);
        AcheiveAdd(_acheiveNames[3], 0, 25);
        AcheiveAdd(_acheiveNames[4], 0, 25);
        AcheiveAdd(_acheiveNames[5], 0, 25);
        AcheiveAdd(_acheiveNames[10], 0, 100);
        AcheiveAdd(_acheiveNames[11], 0, 100);
        AcheiveAdd(_acheiveNames[12], 0, 100);
        AcheiveAdd(_acheiveNames[13], 0, 100);
        AcheiveAdd(_acheiveNames[14], 0, 100);
        AcheiveAdd(_acheiveNames[15], 0, 100);
        AcheiveAdd(_acheiveNames[16], 0, 5);
        AcheiveAdd(_acheiveNames[16], 1, 10);
        AcheiveAdd(_acheiveNames[17], 0, 6);
        AcheiveAdd(_acheiveNames[18], 0, 5);

        AcheiveAdd(_acheiveNames[7], 1, 1000);
        AcheiveAdd(_acheiveNames[8], 1, 1000);
        AcheiveAdd(_acheiveNames[9], 1, 1000);
        AcheiveAdd(_acheiveNames[6], 1, 1000);
        AcheiveAdd(_acheiveNames[0], 1, 100);
        AcheiveAdd(_acheiveNames[1], 1, 100);
        AcheiveAdd(_acheiveNames[2], 1, 100);
        AcheiveAdd(_acheiveNames[3], 1, 100);
        AcheiveAdd(_acheiveNames[4], 1, 100);
        AcheiveAdd(_acheiveNames[5], 1, 100);

        InvokeRepeating("AcheiveCheck", 0, 1);
    }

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
        _instance = null;
    }

    public int GetAcheiveState(string a_acheiveName)
    {
        return PlayerPrefs.GetInt(a_acheiveName);
    }

    void AcheiveCheck()
    {
        for(int i = 0; i < _acheivetList.Count; i++)
        {
            // attack Class
            if (_acheivetList[i].attribute == _acheiveNames[0])
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingMoonCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[1])
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingJupiterCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[2])
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingRayCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[3])
            {
                _acheivetList[i].curAmount = DataManager.Instance._usingStrongMammothCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[4])
            {
                _acheivetList[i].curAmount = DataManager.Instance._usingTimeMachineCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[5])
            {
                _acheivetList[i].curAmount = DataManager.Instance._usingAngryStateCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }

            // Defence Class
            if (_acheivetList[i].attribute == _acheiveNames[6])
            {
                _acheivetList[i].curAmount = DataManager.Instance._clashMammothCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[7])
            {
                _acheivetList[i].curAmount = DataManager.Instance._clashPelicanCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[8])
            {
                _acheivetList[i].curAmount = DataManager.Instance._clashTurtleCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[9])
            {
                _acheivetList[i].curAmount = DataManager.Instance._clashRayCount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }

            // Defeat BABA Class
            if (_acheivetList[i].attribute == _acheiveNames[10])
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingMeteoGiantBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[11])
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingUFOZombieBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[12])
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingBugGolemBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[13])
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingWasteSantaBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[14])
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingMissileGangBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
            else if (_acheivetList[i].attribute == _acheiveNames[15])
            {
                _acheivetList[i].curAmount = DataManager.Instance._punchingMetaoRobotBABACount.Value;
                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }

            // etc
            if (_acheivetList[i].attribute == _acheiveNames[16])
            {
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
            else if (_acheivetList[i].attribute == _acheiveNames[17])
            {
                _acheivetList[i].curAmount = 0;
                for (int count = 0; count < _acheivetList[i].amount; count++)                
                {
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
            else if (_acheivetList[i].attribute == _acheiveNames[18])
            {
                _acheivetList[i].curAmount = 5;

                for (int count = 0; count < 6; count++)
                {
                    if (_acheivetList[i].curAmount > DataManager.Instance.GetSkinUnlock(count))
                    {
                        _acheivetList[i].curAmount = DataManager.Instance.GetSkinUnlock(count);
                    }
                }

                if (PlayerPrefs.GetInt(_acheivetList[i].name) == 0 && _acheivetList[i].curAmount >= _acheivetList[i].amount)
                {
                    PlayerPrefs.SetInt(_acheivetList[i].name, 1);
                    DataManager.Instance._achevieCount.Value++;
                }
            }
        }
    }
}
