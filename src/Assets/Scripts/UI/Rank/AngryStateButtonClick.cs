/*
 * Handles a click on the angry-state item purchase button by opening one of three popups. A full
 * stack shows a notice, enough rubies offers a purchase, and too few rubies shows the shortfall.
 * The popup's button result then comes back through one of the delegate methods below, which
 * applies the purchase or switches tabs.
 */
using UnityEngine;

public class AngryStateButtonClick : MonoBehaviour 
{
	/// <summary>
	/// Checks run in a fixed order, so the 99-item cap wins even when the player could afford
	/// another item.
	/// </summary>
	void OnClick()
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		int needCash = GameManager.Instance.ItemPrices((int)UIItem.EItem.AngryState);
		
		// A value of zero or less means the player can pay. For example, a price of 500 with 700
		// rubies gives -200 (affordable), and 300 rubies gives 200 still needed.
		int need = needCash - DataManager.Instance.haveRuby.Value;
	
		if(DataManager.Instance.angryModeItemCount.Value >= 99)
		{
			UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("NGUI UI/Prefeb/UI Popup Ok") as GameObject);
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key						= "MaximumItem";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabelKey.key					= "MaximumItemExplan";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key						= "Ok";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(OkClickDelegate);
			return;
		}
	
		if(need <= 0)
		{
			UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key						= "AngryStateBuyTitle";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text					=  Localization.instance.Get("AngryStateBuyExplan") + Localization.instance.Get("BuyCost") + " " + needCash;
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key						= "Buy"; 
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key						= "Cancel";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(UpgradeClickDelegate);
			
			return;
			
		}
		else
		{
			// When the player cannot pay, the popup shows both the full price and the missing
			// amount, and its submit button leads to the tab where the currency can be obtained.
			UIController.Instance.m_popup = NGUITools.AddChild(GameObject.Find("Popup Pos"), Resources.Load("NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key						= "AngryStateBuyTitle";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text					=  Localization.instance.Get("AngryStateBuyExplan") + Localization.instance.Get("BuyCost")  + " " + needCash
                                                                                                            + Localization.instance.Get("NeedCost") + " " + need;
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key						= "GetAP"; 
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key						= "Cancel";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(GetPAClickDelegate);
			
			return;
		}
		
	}
	
	void OkClickDelegate(UIPopupState state)
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}
	
	/// <summary>
	/// Only the submit result changes data. The price is read again here rather than reused from
	/// OnClick, so the deduction uses the value current at confirmation time.
	/// </summary>
	void UpgradeClickDelegate(UIPopupState state)
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		if(state == UIPopupState.SUBMIT)
		{
			DataManager.Instance.angryModeItemCount.Value += 1;
			
			DataManager.Instance.haveRuby.Value -= GameManager.Instance.ItemPrices((int)UIItem.EItem.AngryState);
			
			// Logs a negative ruby amount to the analytics event so the entry records spending.
			FiveRocksUnity.FiveRocks.TrackEvent("Economy", "UseRuby", "Item", "AngryState", "ruby", -GameManager.Instance.ItemPrices((int)UIItem.EItem.AngryState));
		}
	}
	
	/// <summary>
	/// On submit, switches the UI to the "AP Tap" toggle. Cancel only plays the click sound.
	/// </summary>
	void GetPAClickDelegate(UIPopupState state)
	{
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		if(state == UIPopupState.SUBMIT)
		{
			GameObject.Find("AP Tap").GetComponent<UIToggle>().isChecked = true;
		}
	}
}
