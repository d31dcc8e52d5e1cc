/*
 * Handles a click on the time-machine item button by choosing a popup from the owned count and the
 * ruby balance, and buys the item when the buy popup is submitted. OnClick computes the price and
 * the shortfall, then opens a limit popup, a buy popup or an AP-tab popup under "Popup Pos",
 * storing it in UIController.Instance.m_popup. Each branch wires a different delegate, so what a
 * later button press does depends on which branch ran. Only UpgradeClickDelegate alters
 * timeMachineItemCount and haveRuby.
 */
using UnityEngine;

public class TimeMachineButtonClick : MonoBehaviour {

	void OnClick(){
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		int cost = GameManager.Instance.ItemPrices((int)UIItem.EItem.TimeMachine);
		// Zero or less means the balance covers the price: a price of 20 against 20 rubies gives 0
		// and takes the buy branch, while 15 rubies gives 5, which the AP popup displays.
		int need = cost - DataManager.Instance.haveRuby.Value;	

		//맥시멈 도달시
		if(DataManager.Instance.timeMachineItemCount.Value >= 99){
			UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"),
			                                                   Resources.Load("NGUI UI/Prefeb/UI Popup Ok") as GameObject);
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "MaximumItem";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabelKey.key = 
					"MaximumItemExplan";
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Ok";
			// This delegate only plays the click sound, so closing the limit popup changes
			// nothing.
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(OkClickDelegate);
		

		}//루비로 구매
		else if(need <=0){
			UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"),
			                                                   Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "TimeMachineBuyTitle";
			// Built from localized text plus the numeric price, since a plain key cannot carry the
			// number.
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text =
				Localization.instance.Get("TimeMachineBuyExplan") + 
					Localization.instance.Get("BuyCost") + " " + cost;
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Buy";
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
			// Only this branch wires the delegate that spends rubies.
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(UpgradeClickDelegate);

		}
		//P.A.구매 유도
		else{
			UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"),
			                                                   Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);

			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "TimeMachineBuyTitle";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text =
				Localization.instance.Get("TimeMachineBuyExplan") + 
					Localization.instance.Get("BuyCost") + " " + cost +
					Localization.instance.Get("NeedCost")+ " " + need;
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "GetAP";
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(GetPAClickDelegate);
			
		}
	}

	//Ok클릭시
	void OkClickDelegate(UIPopupState state){
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}

	//타임머신 구매
	void UpgradeClickDelegate(UIPopupState state){
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		if(state == UIPopupState.SUBMIT)
		{
			// The count goes up by one and the price is fetched again at this moment rather than
			// reused from OnClick.
			++DataManager.Instance.timeMachineItemCount.Value;
			DataManager.Instance.haveRuby.Value -= GameManager.Instance.ItemPrices((int)UIItem.EItem.TimeMachine);

			// Records the purchase with FiveRocks, passing the price negated as the ruby change.
			FiveRocksUnity.FiveRocks.TrackEvent("Economy", "UseRuby", "Item", "TimeMachine", 
			                                    "ruby",
			                                    -(GameManager.Instance.ItemPrices((int)UIItem.EItem.TimeMachine)));
		}
	}

	//P.A구매 처리
	void GetPAClickDelegate(UIPopupState state){
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		if(state == UIPopupState.SUBMIT)
		{
			// On SUBMIT the "AP Tap" toggle is switched on instead of buying anything.
			GameObject.Find("AP Tap").GetComponent<UIToggle>().isChecked = true;
		}
	}
}
