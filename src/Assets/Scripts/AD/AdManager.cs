/*
 * Routes the game's ad calls to the network wrappers. Banners and ShowInterstitialAdmob go to
 * AdMob, while ShowInterstitialAd and ShowRewardedVideoAd choose between Unity Ads and Heyzap at
 * random, with fallback. Banner and interstitial show calls return early when
 * DataManager.Instance.InAppADFree is 1, but rewarded videos ignore that flag. RewardComplete is
 * the payout that the Heyzap listener calls.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

    public static void ShowBannerAd()
    {
        if(DataManager.Instance.InAppADFree == 1)
        {
            return;
        }

        AdmobManager.ShowBannerAd();
    }

    public static void HideBannerAd()
    {
        AdmobManager.HideBannerAd();
    }

    public static void ReadyAd()
    {
        UnityAdsManager.ReadyRewardedVideoAd();
        HeyzapManager.ReadyRewardedVideoAd();
    }

    public static void ShowInterstitialAdmob()
    {
        if (DataManager.Instance.InAppADFree == 1)
        {
            return;
        }

        if (AdmobManager.IsAvailableInterstitialAd())
        {
            AdmobManager.ShowInterstitialAd();
        }
    }

    public static void ShowInterstitialAd()
    {
        if (DataManager.Instance.InAppADFree == 1)
        {
            return;
        }

        // Random.Range with ints excludes its upper bound, so randNum is 1..99 and 50 of 99 values
        // try Unity Ads first. Otherwise, or if Unity Ads has nothing ready, Heyzap and then Unity
        // Ads are tried.
        int randNum = Random.Range(1, 100);
        
        if (randNum <= 50 && UnityAdsManager.IsAvailableInterstitialAd())
        {
            UnityAdsManager.ShowInterstitialAd();
        }
        else if (HeyzapManager.IsAvailableInterstitialAd())
        {
            HeyzapManager.ShowInterstitialAd();
        }
        else if (UnityAdsManager.IsAvailableInterstitialAd())
        {
            UnityAdsManager.ShowInterstitialAd();
        }
    }

    public static void ShowRewardedVideoAd()
    {
        int randNum = Random.Range(1, 100);

        if (randNum <= 50 && UnityAdsManager.IsAvailableRewardedVideoAd())
        {
            UnityAdsManager.ShowRewardedVideoAd();
        }
        else if(HeyzapManager.IsAvailableRewardedVideoAd())
        {
            HeyzapManager.ShowRewardedVideoAd();
        }
        else if(UnityAdsManager.IsAvailableRewardedVideoAd())
        {
            UnityAdsManager.ShowRewardedVideoAd();
        }
    }

    public static void RewardComplete()
    {
        // Adds the current getRuby, with any fraction dropped by the cast, before doubling it. For
        // example, getRuby 10 gives +10 rubies and then becomes 20.
        DataManager.Instance.haveRuby.Value += (int)GameManager.Instance.getRuby.Value;
        GameManager.Instance.getRuby.Value *= 2;
    }
}
