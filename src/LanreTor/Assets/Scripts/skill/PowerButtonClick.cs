/*
 * Handles a click on the power-skill upgrade button by opening one of three NGUI popups under the
 * "Popup Pos" object and storing it in UIController.Instance.m_popup. The stored power level and
 * ruby count pick the popup: a maximum-level notice, an upgrade confirmation, or a shortfall
 * notice that offers the AP tab. Each popup is wired to one delegate below. The upgrade and AP
 * delegates act only when the popup reports SUBMIT.
 */
using UnityEngine;

public class PowerButtonClick : MonoBehaviour {

	void OnClick(){
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);

		//맥시멈 도달시
		if(DataManager.Instance.powerSkillLevel.Value >= GameManager.Instance.aForcePrices.Length){
			UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"),
			                                                   Resources.Load("NGUI UI/Prefeb/UI Popup Ok") as GameObject);
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "MaximumLevel";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabelKey.key = 
				"MaximumLevelExplan";
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Ok";
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(OkClickDelegate);
		}else {

			int cost = GameManager.Instance.ForcePrices(DataManager.Instance.powerSkillLevel.Value);
			// need is the ruby shortfall. With cost 50 and 30 rubies it is 20, so the shortfall
			// popup opens. With 60 rubies it is -10, so the upgrade popup opens.
			int need = cost - DataManager.Instance.haveRuby.Value;	

			//루비로 업그레이드
			if(need <=0){
				UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"),
				                                                   Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
				
				UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "PowerUpgradeTitle";
				// The text is set directly, not by key, because the numeric cost is appended after
				// the localized strings.
				UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text =
					Localization.instance.Get("PowerUpgradeExplan") + 
						Localization.instance.Get("UpgradeCost") + " " + cost;
				UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Upgrade";
				UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
				UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(UpgradeClickDelegate);
				
			}
			//P.A.구매 유도
			else{
				UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"),
				                                                   Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
				
				UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "PowerUpgradeTitle";
				// The shortfall is appended as well, so the player sees how many more rubies the
				// upgrade needs.
				UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text =
					Localization.instance.Get("PowerUpgradeExplan") + 
						Localization.instance.Get("UpgradeCost") + " " + cost +
						Localization.instance.Get("NeedCost")+ " " + need;
				UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "GetAP";
				UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
				UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(GetPAClickDelegate);
				
			}
		}
}

	//Ok클릭시
	void OkClickDelegate(UIPopupState state){
		// Plays the click sound for any popup state, since the maximum-level popup has nothing
		// else to do.
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}

	//업그레이드
	void UpgradeClickDelegate(UIPopupState state){
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		if(state == UIPopupState.SUBMIT)
		{
			// Only the submit button raises the level. Cancel just plays the sound.
			GameManager.Instance.ForceLevelUp();
		}
	}
	
	//P.A구매 처리
	void GetPAClickDelegate(UIPopupState state){
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		if(state == UIPopupState.SUBMIT)
		{
			// Checks the UIToggle on the scene object named "AP Tap", which is looked up by name
			// at click time.
			GameObject.Find("AP Tap").GetComponent<UIToggle>().isChecked = true;
		}
	}
}
