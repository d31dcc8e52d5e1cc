/*
 * Wraps the Unity Ads API in static helpers for showing interstitial and rewarded ads. Start
 * initializes the service once, using one of two game IDs picked at random. A finished rewarded
 * video is reported to AdManager.RewardComplete.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {
    [SerializeField]
    private bool _isTestMode;

    void Start() {
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            string _sid = "YOUR_UNITY_ADS_GAME_ID_1";

            // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1 and
            // each game ID is used about half the time.
            if (Random.Range(0, 2) == 0)
            {
                _sid = "YOUR_UNITY_ADS_GAME_ID_2";
            }

            Advertisement.Initialize(_sid, _isTestMode);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    public static bool IsAvailableInterstitialAd()
    {
        // Passing null checks the same zone that ShowInterstitialAd passes to Show.
        return Advertisement.isReady(null);
    }

    public static void ShowInterstitialAd()
    {
        ShowOptions showOption = new ShowOptions();
        showOption.pause = true;

        showOption.resultCallback = delegate (ShowResult result) {
        };

        Advertisement.Show(null, showOption);
    }

    public static void ReadyRewardedVideoAd()
    {

    }

    public static bool IsAvailableRewardedVideoAd()
    {
        return Advertisement.isReady("rewardedVideoZone");
    }

    public static void ShowRewardedVideoAd()
    {
        ShowOptions option = new ShowOptions {
            pause = true,
            resultCallback = delegate (ShowResult result)
            {
                // Only a fully watched video grants the reward; skipped or failed results do
                // nothing.
                if (result == ShowResult.Finished)
                    AdManager.RewardComplete();
            }
        };
        
        Advertisement.Show("rewardedVideoZone", option);
    }
}
