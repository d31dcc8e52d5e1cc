/*
 * Bridges Unity to the Android activity. Awake fetches the current activity from UnityPlayer, and
 * most public methods forward a call by name to it, so each call works only if that activity
 * defines the method. InAppBillingSuccess, KakoInviteSuccess and Referrer work on the Unity side
 * instead: they add rubies through DataManager and send analytics events. All access goes through
 * the lazy Instance singleton.
 */
using UnityEngine;
using Toast.Analytics;

public class AndroidManager : MonoBehaviour {
		
	static private AndroidManager _instance;
	public AndroidJavaObject activity;
 	
	/// <summary>
	/// Returns an AndroidManager already in the scene or, if none exists, creates a GameObject with
	/// one. The result is cached in _instance, so later reads skip the search.
	/// </summary>
	static public AndroidManager Instance {
		get { 
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(AndroidManager)) as AndroidManager;
 				if (_instance == null) {
					_instance = new GameObject("Android Manager").AddComponent<AndroidManager>();
				}
			}
			return _instance;
		}
	}
	
	void Awake () {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // activity stays null until this runs, so any bridge method called on this component
        // before Awake throws a null reference.
        activity = jc.GetStatic < AndroidJavaObject > ("currentActivity");
		
	}

	//인앱구매 가능한 디바이스인지 체크
	public bool CanInAppPurchase() {
		return activity.Call<bool>("CheckBillingSupported");
	}
	
	//인앱구매 번호 보냄 > 자바에서 구현
	public void InAppPurchase(int number) {
		activity.Call("InAppPurchase", number);
	}
	
	public void HideAd() {
	}
	
	public void AppExit() {
		Application.Quit();
 	}
	
	public void ShowGameCenter() {
		activity.Call("ShowGameCenter");
	}
	
	public void LeadervoardRegister(string a_leadervoardId, string a_point) {
		activity.Call("LeadervoardRegister", a_leadervoardId, a_point);
	}

	public void LoginFacebook() {
		activity.Call("LoginFacebook");
	}
	public bool IsFacebook() {
		return activity.Call<bool>("IsFacebook");
	}
		
	public void SendScoreFacebook(int score) {
  		activity.Call("SendScoreFacebook", score);
	}
	
	public string GetScoreFacebook() {
		return activity.Call<string>("GetScoreFacebook");
	}
	
	public void KakaoInvite() {
		activity.Call("KakaoInvite");	
	}
		
	public void Rating() {
		Application.OpenURL("market://details?id=com.example.game");	
	}
	
	public void InAppBillingSuccess(string a_inappID) {
		// int.Parse throws on text that is not an integer. An ID not listed below leaves iapId at
		// 0, so no rubies are added, but the economy event is still sent.
		int inappId = int.Parse(a_inappID);
		int iapId = 0;
		// Each case sets the ruby amount and reports the USD price to both trackers. For example,
		// ID 3 adds 90000 rubies at 4.99, and ID 777 adds 250000 at 9.99.
		switch (inappId) {
			case 1: 
				iapId = 15000; 
				FiveRocksUnity.FiveRocks.TrackPurchase("ruby-0.99", "USD", 0.99);
				GameAnalytics.tracePurchase("ruby-0.99", 0.99f, 0.99f, "USD", DataManager.Instance.gamePlayCount.Value);
				break;	
			case 2: 
				iapId = 50000; 
				FiveRocksUnity.FiveRocks.TrackPurchase("ruby-2.99", "USD", 2.99);
				GameAnalytics.tracePurchase("ruby-2.99", 2.99f, 2.99f, "USD", DataManager.Instance.gamePlayCount.Value);
				break;
			case 3: 
				iapId = 90000; 
				FiveRocksUnity.FiveRocks.TrackPurchase("ruby-4.99", "USD", 4.99);
				GameAnalytics.tracePurchase("ruby-4.99", 4.99f, 4.99f, "USD", DataManager.Instance.gamePlayCount.Value);
				break;
			case 4: 
				iapId = 200000; 
				FiveRocksUnity.FiveRocks.TrackPurchase("ruby-9.99", "USD", 9.99);
				GameAnalytics.tracePurchase("ruby-9.99", 9.99f, 9.99f, "USD", DataManager.Instance.gamePlayCount.Value);
				break;
			case 5: 
				iapId = 700000; 
				FiveRocksUnity.FiveRocks.TrackPurchase("ruby-29.99", "USD", 29.99);
				GameAnalytics.tracePurchase("ruby-29.99", 29.99f, 29.99f, "USD", DataManager.Instance.gamePlayCount.Value);
				break;
			case 777 :
				iapId = 250000;
				FiveRocksUnity.FiveRocks.TrackPurchase("ruby-777", "USD", 9.99);	
				GameAnalytics.tracePurchase("ruby-777", 9.99f, 9.99f, "USD", DataManager.Instance.gamePlayCount.Value);
				break;
 		}
		DataManager.Instance.haveRuby.Value += iapId;
		FiveRocksUnity.FiveRocks.TrackEvent("Economy","BuyRuby","InApp","ruby",iapId);
		// Any purchase reaching this point, whatever its ID, sets the ad-free flag.
		DataManager.Instance.InAppADFree = 1;
	}

	public void KakoInviteSuccess() {
		// The flag makes this reward one-time: the first call adds 5000 rubies and sets it to 1,
		// and later calls do nothing.
		if (DataManager.Instance.isKakoInvite.Value == 0) {
			DataManager.Instance.haveRuby.Value+= 5000;
			FiveRocksUnity.FiveRocks.TrackEvent("Economy", "GetRuby", "Prize", "Kakao", "ruby", 5000);
			DataManager.Instance.isKakoInvite.Value = 1;
		} 
	}

	public void Referrer(string referrer) {
		Debug.Log ("Referrer : " + referrer);
		// Only the exact string "promotion" grants 150000 rubies and sets ToastAnalysticsManager's
		// install-reward flag. Any other string is only logged.
		if (referrer == "promotion") {
			DataManager.Instance.haveRuby.Value+= 150000;	
			ToastAnalysticsManager.Instance._isInstallReward = true;
		}
	}		
	
	public void ShowPopupAd() {
		activity.Call("ShowPopupAd");		
	}

	public void LoginMemoriki() {
		activity.Call("LoginMemoriki");	
	}	
	
		public bool IsLoginMemoriki() {
		return activity.Call<bool>("IsLgoinMemoriki");
	}
	
	public void MoreGame() {
		activity.Call("MoreGame");
	}
	
	public void FacebookFeed(string score) {
		activity.Call("FacebookFeed", score);
	}
	
	public void FacebookFeedCurrent(string score) {
		activity.Call("FacebookFeedCurrent", score);
	}
	public void FacebookAppRequest() {
		activity.Call("FacebookAppRequest");	
	}
}
