/*
 * Exposes the Toast Analytics promotion check through a lazily created singleton and holds the
 * _isInstallReward flag for other scripts. It has no Awake, so _instance is set only by the
 * getter.
 */
using UnityEngine;
using Toast.Analytics;

public class ToastAnalysticsManager : MonoBehaviour {
	private static ToastAnalysticsManager _instance;

	//설치 보상 팝업을 보여줘야 하는지
	public bool _isInstallReward;

	public static ToastAnalysticsManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(ToastAnalysticsManager)) as ToastAnalysticsManager;
				if (_instance == null) {
					_instance = new GameObject("Toast Analystics Manager").AddComponent<ToastAnalysticsManager>();
				}
			}
			return _instance;
		}
	}

	public bool IsPromotionAvailable() {
		return GameAnalytics.isPromotionAvailable();
	}
}
