/*
 * Drives a character skin shop panel. Each entry in m_skins shows a character's unlock level,
 * price and stats, and clicking one opens a buy, upgrade or get-more-ruby popup. Unlock levels
 * live in DataManager and are saved as a comma-separated string under the "SkinUnlock" PlayerPrefs
 * key. Start runs Initalize, which seeds that key if it is missing and loads it back into
 * DataManager; SaveSkinUnlockState then redraws every entry and rewrites the key. ClickSkin
 * records the chosen mode in m_charMode, which the popup callbacks read when the player confirms,
 * and a confirmed upgrade spends ruby, raises the level and redraws the panel.
 */
using UnityEngine;
using FiveRocksUnity;

public class UISkin : MonoBehaviour {
	
	/// <summary>
	/// Skin entries indexed by ECharMode value as int. Each needs children named Name, Level Label,
	/// Unlock, Buy Button (holding Cost Price) and Stats Label.
	/// </summary>
	public GameObject[] m_skins;
	
	public GameObject m_popupPos;
	
	private Localization localization;
	private DataManager m_dataManager;
	
	/// <summary>
	/// Character mode of the last clicked skin. The popup delegates read it after the click, so
	/// ClickSkin must set it first.
	/// </summary>
	private int m_charMode;
	
	/// <summary>
	/// Number of levels, taken from the second dimension of the price table inside
	/// SaveSkinUnlockState. ClickSkin compares against it, so that method must have run for it to
	/// hold a real value.
	/// </summary>
	private int _skinMaxLevel;
	// Use this for initialization
	void Start () {
		localization = Localization.instance;
		
		m_dataManager = DataManager.Instance;
		
		Initalize();
	}
	
	void Initalize()
	{
		// On first run the key is written from DataManager's current levels, so the load below
		// finds a number in every split part; Convert.ToInt32 throws on an empty string.
		if(!PlayerPrefs.HasKey("SkinUnlock"))
			SaveSkinUnlockState();
		
		m_dataManager = DataManager.Instance;
		
		// Loading ends in SaveSkinUnlockState, so the labels are drawn and the key is rewritten
		// here as well.
		LoadSkinUnlockState();
		
		for(int i=0; i < m_skins.Length; i++)
			m_skins[i].transform.FindChild("Name").GetComponent<UILabel> ().text = Localization.instance.Get("CharactorName" + i);
		
		// Turns on the toggle of the currently selected character; curCharMode must be a valid
		// index into m_skins.
		m_skins[DataManager.Instance.curCharMode.Value].GetComponent<UIToggle>().value = true;
	}
	
	/// <summary>
	/// Serialises each skin's level and refreshes its labels in one pass. Example with levels 0, 2
	/// and 5 and a max of 5: the saved string is "0,2,5" and the level labels read empty,
	/// "LevelBack 2 / 5" and MaxLevel.
	/// </summary>
	public void SaveSkinUnlockState()
	{
		string saveString = string.Empty;
		
		string statString = string.Empty;
		
		_skinMaxLevel = GameManager.Instance.aCharUnLockPrices.GetLength(1);
		
		for(int i=0; i < m_skins.Length; i++)
		{
			saveString += DataManager.Instance.GetSkinUnlock(i);
			
			if(i < m_skins.Length - 1)
				saveString += ",";
			
			if(m_dataManager.GetSkinUnlock(i) == 0) //계약 전 모습
				m_skins[i].transform.FindChild("Level Label").GetComponent<UILabel>().text = string.Empty;
			
			else if(m_dataManager.GetSkinUnlock(i) == _skinMaxLevel) //계약 완료
				m_skins[i].transform.FindChild("Level Label").GetComponent<UILabel>().text 
				= Localization.instance.Get("MaxLevel");
			
			else //계약 중간
				m_skins[i].transform.FindChild("Level Label").GetComponent<UILabel>().text 
				= Localization.instance.Get("LevelBack") + " " + DataManager.Instance.GetSkinUnlock(i)
					+ " / " + _skinMaxLevel;
			
			
			// Any level of 1 or more counts as unlocked, so the lock overlay is hidden.
			if(m_dataManager.GetSkinUnlock(i) >= 1)//한 캐릭터만 계약했니?
				m_skins[i].transform.FindChild("Unlock").gameObject.SetActive(false);

			// At or above the max level the buy button is hidden; otherwise it shows the price of
			// going up from the current level.
			if(m_dataManager.GetSkinUnlock(i) >= _skinMaxLevel)//만렙계약
			{
				m_skins[i].transform.FindChild("Buy Button").gameObject.SetActive(false);
				
				print("TEST1");
			}
			
			else //계약을 한다 ->
			{
				print("TEST2");
				
				UILabel buyPriceLabel 
					= m_skins[i].transform.FindChild("Buy Button").FindChild("Cost Price").GetComponent<UILabel>();
				
				int price = GameManager.Instance.CharUnLockPrices(i, m_dataManager.GetSkinUnlock(i));
				
				buyPriceLabel.text = price.ToString();
			}
			
			statString = string.Empty;
			
			// Levels 0 and 1 both give stat level 0, so stats at unlock equal the base value.
			// Example: Zombie at level 3 gives stat level 2, so Power reads + 105 + 2*6 = 117.
			int statLevel = m_dataManager.GetSkinUnlock (i) - 1;
			
			if(m_dataManager.GetSkinUnlock (i) == 0)
				statLevel = 0;
			
			int increase;
			
			// An index with no matching case leaves the stats label empty.
			switch(i)
			{
			case (int)GameManager.ECharMode.GIANT_BABA: //기간트베바
				
				increase = 6;
				
				statString = Localization.instance.Get("Power") + " + " + (90 + statLevel * increase);
				
				break;
				
			case (int)GameManager.ECharMode.ZOMBIE_BABA: //좀비베바
				
				increase = 6;
				
				statString = Localization.instance.Get("Power") + " + " + (105 + statLevel * increase);
				
				break;

			case (int)GameManager.ECharMode.GOLEM_BABA: //골렘베바
				
				increase = 6;
				
				statString = Localization.instance.Get("Power") + " + " + (105 + statLevel * increase);
				
				statString += "\n";
				
				// The secondary percent is 2 plus 2 per stat level, capped at stat level 4. Stat
				// level 6 therefore gives 10%, not 14%.
				statString += Localization.instance.Get("RagePower") + " + " 
					+ (2 + 2 * (statLevel > 4 ? 4 : statLevel)) + "%";
				
				break;
				
			case (int)GameManager.ECharMode.SANTA_BABA: //산타베바
				
				increase = 6;
				
				statString = Localization.instance.Get("Power") + " + " + (105 + statLevel * increase);
				
				statString += "\n";
				
				statString += Localization.instance.Get("GetCoin") + " + " 
					+ 33 + "%";
				
				break;
				
			case (int)GameManager.ECharMode.GANG_BABA: //껭돌베바
				
				increase = 6;
				
				statString = Localization.instance.Get("Power") + " + " + (120 + statLevel * increase);
				
				statString += "\n";
				
				statString += Localization.instance.Get("MamothPower") + " + " 
					+ (2 + 2 *( statLevel > 4 ? 4 : statLevel)) + "%";
				
				break;
				
			case (int)GameManager.ECharMode.ROBOT_BABA: //로봇베바
				
				increase = 6;
				
				statString = Localization.instance.Get("Power") + " + " + (120 + statLevel * increase);
				
				statString += "\n";
				

				
				statString += Localization.instance.Get("RagePower") + " + " 
					+ (2 + 2 * (statLevel > 4 ? 4 : statLevel)) + "%";
				
				break;
			}
			
			m_skins[i].transform.FindChild("Stats Label").GetComponent<UILabel>().text = statString;
		}
		
		// The string is written only after every entry has been processed.
		PlayerPrefs.SetString("SkinUnlock", saveString);
	}
	
	/// <summary>
	/// Copies each saved number into DataManager by position, then redraws and rewrites the key
	/// through SaveSkinUnlockState.
	/// </summary>
	public void LoadSkinUnlockState()
	{
		string loadString = PlayerPrefs.GetString("SkinUnlock");
		
		string[] dataSplit = loadString.Split(',');
		
		for(int i=0; i < dataSplit.Length; i++)
		{
			m_dataManager.SetSkinUnlock(i, System.Convert.ToInt32(dataSplit[i]));
		}
		
		SaveSkinUnlockState();
	}
	
	public void OnClickGientBABA()
	{
		ClickSkin((int)GameManager.ECharMode.GIANT_BABA);
	}
	
	public void OnClickZombieBABA()
	{
		ClickSkin((int)GameManager.ECharMode.ZOMBIE_BABA);
	}
	
	public void OnClickGolemBABA()
	{
		ClickSkin((int)GameManager.ECharMode.GOLEM_BABA);
	}
	
	public void OnClickSantaBABA()
	{
		ClickSkin((int)GameManager.ECharMode.SANTA_BABA);
	}
	
	public void OnClickGangBABA()
	{
		ClickSkin((int)GameManager.ECharMode.GANG_BABA);
	}
	
	public void OnClickRobotBABA()
	{
		ClickSkin((int)GameManager.ECharMode.ROBOT_BABA);
	}
	
	void ClickSkin(int a_charMode)
	{
		m_charMode = a_charMode;
		
		// Price is for the chosen character's next level, read from its current level. need is
		// that price minus the ruby held, so a positive value is the shortfall.
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		//해당 기계의 가격
		int skinBuyPrice = GameManager.Instance.CharUnLockPrices(m_charMode, m_dataManager.GetSkinUnlock(m_charMode));
		
		//보유량
		int need = skinBuyPrice - DataManager.Instance.haveRuby.Value;
		
		string buyTitle = string.Empty;
		
		string buyExplan = string.Empty;
		
		// Picks localisation keys for the popup title and text per character; an unknown mode
		// leaves both empty.
		switch (m_charMode)
		{
		case (int)GameManager.ECharMode.GIANT_BABA:
			buyTitle = "GiantBABABuyTitle";
			
			buyExplan = "GiantBABABuyExplan";
			
			break;
			
		case (int)GameManager.ECharMode.ZOMBIE_BABA:
			buyTitle = "ZombieBABABuyTitle";
			
			buyExplan = "ZombieBABABuyExplan";
			
			break;
			
		case (int)GameManager.ECharMode.GOLEM_BABA:
			buyTitle = "GolemBABABuyTitle";
			
			buyExplan = "GolemBABABuyExplan";
			
			break;
			
		case (int)GameManager.ECharMode.SANTA_BABA:
			buyTitle = "SantaBABABuyTitle";
			
			buyExplan = "SantaBABABuyExplan";
			
			break;
			
		case (int)GameManager.ECharMode.GANG_BABA:
			buyTitle = "GangBABABuyTitle";
			
			buyExplan = "GangBABABuyExplan";
			
			break;
			
		case (int)GameManager.ECharMode.ROBOT_BABA:
			buyTitle = "RobotBABABuyTitle";
			
			buyExplan = "RobotBABABuyExplan";
			
			break;
		}
		
		// need <= 0 means the player can afford it. Level 0 and affordable opens a Buy popup, and
		// the next branch covers levels 1 to max as Upgrade. Anything else shows the shortfall and
		// links to the AP tab: price 300 with 120 ruby gives need 180.
		if(DataManager.Instance.GetSkinUnlock(m_charMode) == 0 && need <= 0)
		{
			UIController.Instance.m_popup = NGUITools.AddChild(m_popupPos, Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = buyTitle;
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get(buyExplan) + Localization.instance.Get("BuyCost") + " " + skinBuyPrice;
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Buy";
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(UpgradeClickDelegate);
		}
		
		else if (DataManager.Instance.GetSkinUnlock(m_charMode) > 0
		         && DataManager.Instance.GetSkinUnlock(m_charMode) <= _skinMaxLevel 
		         && need <= 0)
		{
			UIController.Instance.m_popup = NGUITools.AddChild(m_popupPos, Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = buyTitle;
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get(buyExplan) + Localization.instance.Get("BuyCost") + " " + skinBuyPrice;
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Upgrade";
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(UpgradeClickDelegate);
		}
		
		else
		{
			UIController.Instance.m_popup = NGUITools.AddChild(m_popupPos, Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = buyTitle;
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get(buyExplan) + Localization.instance.Get("BuyCost") + " " + skinBuyPrice
				+ Localization.instance.Get("NeedCost") + " " + need;
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "GetAP";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(GetPAClickDelegate);
		}
	}
	
	/// <summary>
	/// Only plays the click sound and changes no state.
	/// </summary>
	void OkClickDelegate( UIPopupState state )
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}
	
	/// <summary>
	/// Runs when the Buy or Upgrade popup closes; only SUBMIT changes any state.
	/// </summary>
	void UpgradeClickDelegate( UIPopupState state )
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		if(state == UIPopupState.SUBMIT)
		{
			// Name sent with the analytics events. It stays Giant if the mode matches no case.
			string charaName = "Giant";
			
			switch(m_charMode)
			{
			case (int)GameManager.ECharMode.GIANT_BABA:
				charaName = "Giant";
				
				break;
				
			case (int)GameManager.ECharMode.ZOMBIE_BABA:
				charaName = "Zombie";
				
				break;
				
			case (int)GameManager.ECharMode.GOLEM_BABA:
				charaName = "Golem";
				
				break;
				
			case (int)GameManager.ECharMode.SANTA_BABA:
				charaName = "Santa";
				
				break;
				
			case (int)GameManager.ECharMode.GANG_BABA:
				charaName = "Gang";
				
				break;
				
			case (int)GameManager.ECharMode.ROBOT_BABA:
				charaName = "Robot";
				
				break;
			}
			
			// The spend is logged as a negative ruby amount. The upgrade event names the level
			// being reached, which is the current level + 1.
			FiveRocks.TrackEvent( "Economy", "UseRuby", 
			                     "Character", charaName, "ruby"
			                     , -GameManager.Instance.CharUnLockPrices (m_charMode, DataManager.Instance.GetSkinUnlock(m_charMode)));
			
			FiveRocks.TrackEvent("Upgrade", "Character", charaName, "Level"+(DataManager.Instance.GetSkinUnlock(m_charMode)+1), 1);
			
			// The price is read before the level is incremented below. Swapping these two lines
			// would charge the next level's price.
			DataManager.Instance.haveRuby.Value -=  GameManager.Instance.CharUnLockPrices(m_charMode, m_dataManager.GetSkinUnlock(m_charMode));
			
			DataManager.Instance.SetSkinUnlock(m_charMode, DataManager.Instance.GetSkinUnlock(m_charMode) + 1);
			
			// Redraws through the panel found by name, which also saves the new level to
			// PlayerPrefs.
			GameObject.Find("Skin Panel").GetComponent<UISkin>().SaveSkinUnlockState();
			
			DataManager.Instance.curCharMode.Value = m_charMode;
			
			// The current character object is destroyed after curCharMode has switched to the
			// bought character.
			GameObject.Destroy(BabaManager.Instance.m_baba);
		}
	}
	
	void GetPAClickDelegate( UIPopupState state )
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		if(state == UIPopupState.SUBMIT)
		{
			// Confirming the shortfall popup selects the AP tab toggle.
			GameObject.Find("AP Tap").GetComponent<UIToggle>().value = true;
		}
	}
}
