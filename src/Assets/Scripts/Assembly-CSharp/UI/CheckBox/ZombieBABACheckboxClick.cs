/*
 * Handles taps on the Zombie BABA character checkbox. The outcome depends on the unlock level and
 * the ruby balance. An owned skin is selected at once. A locked skin the player can afford opens a
 * buy popup, and the purchase runs in UpgradeClickDelegate only on confirm. Otherwise a popup
 * shows the ruby shortfall and can switch to the AP tab. Selecting the character sets the toggle,
 * stores the mode in DataManager and destroys the current BabaManager model.
 */
using UnityEngine;
using FiveRocksUnity;

public class ZombieBABACheckboxClick : MonoBehaviour {
	
	public GameObject m_popupPos;
	
	void OnClick () {
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		int charMode = (int)GameManager.ECharMode.ZOMBIE_BABA;
		
		int skinBuyPrice = 0;
		
		// A price is looked up only for unlock levels below 5; at 5 or more the price stays 0.
		if(DataManager.Instance.GetSkinUnlock(charMode) < 5)
		{
			skinBuyPrice
				= GameManager.Instance.CharUnLockPrices(charMode, DataManager.Instance.GetSkinUnlock(charMode));
		}
		
		// A positive value is the shortfall. For example, price 300 with 120 rubies gives 180,
		// which leads to the last branch; with 500 rubies it gives -200, which allows the
		// purchase.
		int need = skinBuyPrice - DataManager.Instance.haveRuby.Value;
		
		if(DataManager.Instance.GetSkinUnlock(charMode) >= 1)
		{
			// Tapping the character that is already active does nothing, so the current model is
			// not destroyed needlessly.
			if(DataManager.Instance.curCharMode.Value != charMode)
			{
				gameObject.GetComponent<UIToggle>().value = true;
				
				DataManager.Instance.curCharMode.Value = charMode;
				
				// The old character model is destroyed so that a model for the new mode can take
				// its place.
				GameObject.Destroy(BabaManager.Instance.m_baba);
			}
		}
		
		else if (DataManager.Instance.GetSkinUnlock(charMode) == 0 && need <= 0)
		{
			// The popup is parented under m_popupPos and stored on UIController. Its labels and
			// delegate are set right after creation, before its own Start runs.
			UIController.Instance.m_popup = NGUITools.AddChild(m_popupPos, Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "ZombieBABABuyTitle";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get("ZombieBABABuyExplan") + Localization.instance.Get("BuyCost") + " " + skinBuyPrice;
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Buy";
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(UpgradeClickDelegate);
		}
		
		else
		{
			UIController.Instance.m_popup = NGUITools.AddChild(m_popupPos, Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "ZombieBABABuyTitle";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text = Localization.instance.Get("ZombieBABABuyExplan") + Localization.instance.Get("BuyCost") + " " + skinBuyPrice 
				+ Localization.instance.Get("NeedCost") + " " + need;
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "GetAP";
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(GetPAClickDelegate);
		}
	}
	
	/// <summary>
	/// Only plays the click sound, whatever the popup state.
	/// </summary>
	void OkClickDelegate( UIPopupState state )
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}
	
	void UpgradeClickDelegate( UIPopupState state )
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		if(state == UIPopupState.SUBMIT)
		{
			int charMode = (int)GameManager.ECharMode.ZOMBIE_BABA;
			
			// The price is read at the current unlock level, which is still 0 here. It must be
			// read before SetSkinUnlock raises the level, or a different tier's price would be
			// charged.
			DataManager.Instance.haveRuby.Value -= GameManager.Instance.CharUnLockPrices(charMode, DataManager.Instance.GetSkinUnlock(charMode));
			
			// The analytics event reports the spent rubies as a negative amount of the same price.
			FiveRocks.TrackEvent( "Economy", "UseRuby", 
			                     "Character", "Zombie", "ruby"
			                     , -GameManager.Instance.CharUnLockPrices (charMode, DataManager.Instance.GetSkinUnlock(charMode)));
			
			DataManager.Instance.SetSkinUnlock(charMode, 1);
			
			// The new unlock state is saved through the skin panel only after SetSkinUnlock has
			// updated DataManager.
			GameObject.Find("Skin Panel").GetComponent<UISkin>().SaveSkinUnlockState();
			
			gameObject.GetComponent<UIToggle>().value = true;
			
			DataManager.Instance.curCharMode.Value = charMode;
			
			GameObject.Destroy(BabaManager.Instance.m_baba);
		}
	}
	
	void GetPAClickDelegate( UIPopupState state )
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		if(state == UIPopupState.SUBMIT)
		{
			// Confirming the shortfall popup switches to the AP tab by turning its toggle on;
			// Cancel only plays the sound.
			GameObject.Find("AP Tap").GetComponent<UIToggle>().value = true;
		}
	}
}
