/*
 * Wraps a Google Mobile Ads banner and interstitial behind static calls that AdManager uses. Start
 * on the scene instance builds both ads into static fields, so the static show, hide and
 * availability methods work only after that Start has run. The banner loads and is hidden at once,
 * then is shown or hidden on demand. The interstitial is reloaded after it closes or fails to
 * load, so IsAvailableInterstitialAd can report readiness for the next show. Both ads are
 * destroyed when the application quits.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour {
    /// <summary>
    /// These are static so AdManager's static calls reach them without a component reference, and
    /// they stay null until Start runs.
    /// </summary>
    static BannerView _bannerView;
    static InterstitialAd _interstitialAd;

    void Start () {
        RequestBannerAd();
        RequestInterstitialAd();
    }

    private void OnApplicationQuit()
    {
        _bannerView.Destroy();
        _interstitialAd.Destroy();
    }

    void RequestBannerAd()
    {
        string adUnitId = "ca-app-pub-YOUR_PUBLISHER_ID_1/YOUR_BANNER_AD_UNIT_ID_1";

        // Random.Range(0, 2) yields 0 or 1, so each request picks either ad unit about half the
        // time.
        if (Random.Range(0, 2) == 0)
        {
            adUnitId = "ca-app-pub-YOUR_PUBLISHER_ID_2/YOUR_BANNER_AD_UNIT_ID_2";
        }

        // create banner at constructor
        _bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        // register event
        _bannerView.AdLoaded += HandleAdLoaded;
        _bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        _bannerView.AdOpened += HandleAdOpened;
        _bannerView.AdClosing += HandleAdClosing;
        _bannerView.AdClosed += HandleAdClosed;
        _bannerView.AdLeftApplication += HandleAdLeftApplication;

        _bannerView.LoadAd(createAdRequest());

        // The banner is hidden right after loading so it appears only when ShowBannerAd is called.
        HideBannerAd();
    }

    void RequestInterstitialAd()
    {
        string adUnitId = "ca-app-pub-YOUR_PUBLISHER_ID_1/YOUR_INTERSTITIAL_AD_UNIT_ID_1";

        if (Random.Range(0, 2) == 0)
        {
            adUnitId = "ca-app-pub-YOUR_PUBLISHER_ID_2/YOUR_INTERSTITIAL_AD_UNIT_ID_2";
        }

        // create interstitial at constructor
        _interstitialAd = new InterstitialAd(adUnitId);

        // register event
        _interstitialAd.AdLoaded += HandleInterstitialLoaded;
        _interstitialAd.AdFailedToLoad += HandleInterstitialFailedToLoad;
        _interstitialAd.AdOpened += HandleInterstitialOpened;
        _interstitialAd.AdClosing += HandleInterstitialClosing;
        _interstitialAd.AdClosed += HandleInterstitialClosed;
        _interstitialAd.AdLeftApplication += HandleInterstitialLeftApplication;

        _interstitialAd.LoadAd(createAdRequest());
    }

    public static void ShowBannerAd()
    {
        _bannerView.Show();
    }

    public static void HideBannerAd()
    {
        _bannerView.Hide();
    }

    public static bool IsAvailableInterstitialAd()
    {
        // This is true only once the latest LoadAd has finished, and AdManager checks it before
        // showing.
        return _interstitialAd.IsLoaded();
    }

    public static void ShowInterstitialAd()
    {
        _interstitialAd.Show();
    }

    private AdRequest createAdRequest()
    {
        // Each load gets a fresh default request with no extra targeting.
        return new AdRequest.Builder().Build();
    }

    #region Banner callback handlers
    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, System.EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }
    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        // A failed load is retried at once so an interstitial can still become available later.
        _interstitialAd.LoadAd(createAdRequest());
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        // An InterstitialAd is single-use, so a new load here keeps IsAvailableInterstitialAd able
        // to return true for the next show.
        _interstitialAd.LoadAd(createAdRequest());
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");                           
    }
    #endregion
}
