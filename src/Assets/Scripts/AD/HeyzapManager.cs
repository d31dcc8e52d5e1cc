/*
 * Starts Heyzap with automatic fetching off and registers a listener that pays out through
 * AdManager.RewardComplete when a rewarded video finishes. Every call uses the "default" tag, and
 * a rewarded video must be fetched through ReadyRewardedVideoAd before isAvailable can report one.
 */
using UnityEngine;

public class HeyzapManager : MonoBehaviour {
    void Start () {
        string publisher_id = "YOUR_HEYZAP_PUBLISHER_ID";
        HeyzapAds.start(publisher_id, HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);

        HZIncentivizedAd.AdDisplayListener showListencomp = delegate (string adState, string adTag) {
            // Any other state passed to the listener grants nothing.
            if (adState.Equals("incentivized_result_complete"))
            {
                AdManager.RewardComplete();
            }
        };

        HZIncentivizedAd.setDisplayListener(showListencomp);
    }
    
    public static bool IsAvailableInterstitialAd()
    {
        return true;
    }

    public static void ShowInterstitialAd()
    {
        HZInterstitialAd.show("default");
    }

    public static void ReadyRewardedVideoAd()
    {
        HZIncentivizedAd.fetch("default");
    }

    public static bool IsAvailableRewardedVideoAd()
    {
        return HZIncentivizedAd.isAvailable("default");
    }

    public static void ShowRewardedVideoAd()
    {
        HZIncentivizedAd.show("default");
    }
}
