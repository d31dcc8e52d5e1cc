/*
 * Reacts to a tap on the SANTA_BABA skin checkbox. If the skin was ever unlocked, the tap makes it
 * the current character mode. Otherwise an Ok/Cancel popup is created under m_popupPos and kept in
 * UIController.Instance.m_popup. Its callback either buys the skin with rubies through
 * UpgradeClickDelegate or turns on the AP tab through GetPAClickDelegate.
 */
using UnityEngine;

public class SantaBABACheckboxClick : MonoBehaviour {
	public GameObject m_popupPos;

	private void OnClick() {
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);

		int index = (int)GameManager.ECharMode.SANTA_BABA;	// 체크리스트 인덱스.
		int price = 0;	// 해금 가격.

		// 캐릭터가 한 번이라도 잠금해제된 적이 있으면 5 이상의 숫자로 나옴.
		// 잠금해제된 적이 없으면 해금가격.
		if(DataManager.Instance.GetSkinUnlock(index) < 5)
			price = GameManager.Instance.CharUnLockPrices(index, DataManager.Instance.GetSkinUnlock(index));

		// Example: price 250 and 100 rubies give remain 150, which routes to the shortfall popup.
		int remain = price - DataManager.Instance.haveRuby.Value;	// 몇 루비 부족한지.

		if(DataManager.Instance.GetSkinUnlock(index) >= 1) {	// 이미 해금됐으면
			// 현재 모드랑 다른 모드면
			if(DataManager.Instance.curCharMode.Value != index) {
				gameObject.GetComponent<UIToggle>().value = true;
				
				DataManager.Instance.curCharMode.Value = index;
				Destroy(BabaManager.Instance.m_baba);
			}
		}
		else if(DataManager.Instance.GetSkinUnlock(index) == 0 && remain <= 0) {	// 첫 구매 + 가격이 허용범위
			UIController.Instance.m_popup = NGUITools.AddChild(m_popupPos, 
					Resources.Load( "NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);

			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "SantaBABABuyTitle";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text 
					= Localization.instance.Get("SantaBABABuyExplan") + Localization.instance.Get("BuyCost") + " " + price;
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "Buy";
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(UpgradeClickDelegate);
		}
		else {	// 가격이 허용범위 밖이면
			UIController.Instance.m_popup = NGUITools.AddChild(m_popupPos, 
					Resources.Load( "NGUI UI/Prefeb/UI Popup Ok Cancel") as GameObject);

			UIController.Instance.m_popup.GetComponent<UIPopup>().titleLabelKey.key = "SantaBABABuyTitle";
			UIController.Instance.m_popup.GetComponent<UIPopup>().explanationLabel.text 
					= Localization.instance.Get("SantaBABABuyExplan") + 
					  Localization.instance.Get("BuyCost") + " " + price + 
					  Localization.instance.Get("NeedCost") + " " + remain;
			UIController.Instance.m_popup.GetComponent<UIPopup>().submitLabelKey.key = "GetAP";
			UIController.Instance.m_popup.GetComponent<UIPopup>().cancelLabelKey.key = "Cancel";
			
			UIController.Instance.m_popup.GetComponent<UIPopup>().SetClickDelegate(GetPAClickDelegate);
		}
	}

	void OkClickDelegate(UIPopupState state) {
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
	}

	void UpgradeClickDelegate(UIPopupState state) {
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		if(state == UIPopupState.SUBMIT) {
			int index = (int)GameManager.ECharMode.SANTA_BABA;	// 체크리스트 인덱스.
			// The price is looked up while the unlock value is still 0, since SetSkinUnlock below
			// changes the argument CharUnLockPrices receives.
			FiveRocksUnity.FiveRocks.TrackEvent("Economy", "UseRuby", "Character", "Santa", "ruby", 
						-GameManager.Instance.CharUnLockPrices(index, DataManager.Instance.GetSkinUnlock(index)));
			DataManager.Instance.haveRuby.Value -= GameManager.Instance.CharUnLockPrices(index, DataManager.Instance.GetSkinUnlock(index));
			DataManager.Instance.SetSkinUnlock(index, 1);

			// Saves through the UISkin found on "Skin Panel", after DataManager already holds the
			// new value.
			GameObject.Find("Skin Panel").GetComponent<UISkin>().SaveSkinUnlockState();

			gameObject.GetComponent<UIToggle>().value = true;
			DataManager.Instance.curCharMode.Value = index;
			Destroy(BabaManager.Instance.m_baba);
		}
	}

	void GetPAClickDelegate(UIPopupState state) {
		SoundManager.Instance.PlayEffect(SoundManager.EEffect.UIClick);
		
		if(state == UIPopupState.SUBMIT) {
			GameObject.Find("AP Tap").GetComponent<UIToggle>().value = true;
		}
	}
}
