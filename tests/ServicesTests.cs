/*
 * Checks the game's calls to ads, analytics, social sign-in and Android by the lines they write to
 * run.Log and by what they change in DataManager. It also calls AndroidManager's reward entry
 * points directly, the way the phone's Java side would. StoreTests.ToStore starts a run in the
 * store with saved data set by its lambda.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// Ads, analytics, social and the Android calls, and the rewards the phone's Java side may send (tests only).
public class ServicesTests
{
	static bool BannerShown => BannerView.Current.IsVisible;

	[Fact]
	public void BannerShowsOnTheRankAndStoreScreensOnly()
	{
		using GameRun run = new GameRun().ToMainMenu();
		Assert.False(BannerShown);
		run.Run("tap Start Button", "wait 2");
		// The banner shows on the rank screen and in the store, and is hidden on the main menu and
		// in play.
		Assert.True(BannerShown);
		run.Run("tap Ready Button", "wait 2");
		Assert.True(GameRun.Active("UI Store"));
		Assert.True(BannerShown);
		run.Run("tap Start Button", "wait 2");
		Assert.True(GameRun.Active("UI Game"));
		Assert.False(BannerShown);
	}

	[Fact]
	public void AnalyticsPrintTheStartThePurchasesAndNoPromotion()
	{
		using GameRun run = StoreTests.ToStore(data => data.haveRuby.Value = 8000);
		Assert.Contains("[fiverocks] SetUserId device-0001", run.Log);
		Assert.Contains("[fiverocks] RequestPlacementContent After Splash: none", run.Log);
		Assert.False(GameRun.Active("Toast On Button"));

		run.Run("tap Bounce Skill", "wait 0.5", "tap Submit Button", "wait 0.5");
		run.Run("tap Item Tap", "wait 0.5", "tap Angry State Item", "wait 0.5", "tap Submit Button", "wait 0.5");
		run.Run("tap Skin Tap", "wait 0.5", "tap Zombie BABA Card", "wait 0.5", "tap Submit Button", "wait 0.5");
		Assert.Contains("[fiverocks] TrackEvent Economy/UseRuby/Skill/Bouncy ruby=-1000", run.Log);
		Assert.Contains("[fiverocks] TrackEvent Upgrade/Skill/Bouncy/Level0", run.Log);
		Assert.Contains("[fiverocks] TrackEvent Economy/UseRuby/Item/AngryState ruby=-2000", run.Log);
		Assert.Contains("[fiverocks] TrackEvent Economy/UseRuby/Character/Zombie ruby=-5000", run.Log);
	}

	[Fact]
	public void SocialSignInFailsAndReportsAnswerFalse()
	{
		using GameRun run = new GameRun().ToMainMenu();
		Assert.Contains("[social] authenticate: no account", run.Log);
		Assert.Contains("Authentication failed", run.Log);
		Assert.False(SocialManager.Instance.m_isSocialConnect);

		// These calls go through without an account; each one logs its failure.
		SocialManager.Instance.ReportScore(1234, "weekly");
		SocialManager.Instance.ReportProgress("moon", 50.0);
		SocialManager.Instance.Reset();
		Assert.Contains("Failed to report weekly 1234", run.Log);
		Assert.Contains("Failed to report achievement :moon 50", run.Log);
		Assert.Contains("No achievements returned", run.Log);
	}

	[Fact]
	public void AndroidCallsReachTheJavaStandInWhichAnswersNo()
	{
		using GameRun run = new GameRun().ToMainMenu();
		AndroidManager android = AndroidManager.Instance;
		android.ShowGameCenter();
		android.Rating();
		Assert.False(android.CanInAppPurchase());
		Assert.Contains("[android] ShowGameCenter()", run.Log);
		Assert.Contains("[android] CheckBillingSupported()", run.Log);
		Assert.Contains("[app] open url market://details?id=com.example.game", run.Log);
		Assert.Equal(0, DataManager.Instance.haveRuby.Value);
	}

	[Fact]
	public void AdFreeStopsBannersAndInterstitials()
	{
		using GameRun run = StoreTests.ToStore(data => {
			data.InAppADFree = 1;
			// 13 plays is a count at which the AdMob interstitial is shown when ads are on.
			data.gamePlayCount.Value = 13;
		});
		Assert.False(BannerShown);
		AdManager.ShowInterstitialAd();
		Assert.DoesNotContain("interstitial shown", run.Log);
		Assert.DoesNotContain("unity ads show", run.Log);

		DataManager.Instance.InAppADFree = 0;
		AdManager.ShowInterstitialAd();
		// Once ads are back on, the interstitial is accepted from either network.
		Assert.True(run.Log.Contains("[heyzap] interstitial shown") || run.Log.Contains("[ads] unity ads show default zone"));
	}

	[Theory]
	[InlineData(12, false)]
	[InlineData(13, true)]
	[InlineData(18, false)]
	public void AdmobInterstitialShowsEverySixthPlayAfterTheTwelfth(int plays, bool shown)
	{
		using GameRun run = StoreTests.ToStore(data => data.gamePlayCount.Value = plays);
		// Play 13 shows it; plays 12 and 18 do not.
		Assert.Equal(shown, run.Log.Contains("[admob] interstitial shown"));
		if (shown)
			Assert.Contains("HandleInterstitialClosed event received", run.Log);
	}

	[Fact]
	public void RewardedVideoDoublesThisGamesRubies()
	{
		using GameRun run = StoreTests.ToStore(data => data.haveRuby.Value = 1000);
		GameManager.Instance.getRuby.Value = 300;
		AdManager.ShowRewardedVideoAd();
		// 300 rubies from this game are doubled: 1000 + 300 saved and 600 for the game.
		Assert.Equal(1300, DataManager.Instance.haveRuby.Value);
		Assert.Equal(600, GameManager.Instance.getRuby.Value);

		// a skipped video pays nothing
		UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Skipped;
		UnityAdsManager.ShowRewardedVideoAd();
		Assert.Equal(1300, DataManager.Instance.haveRuby.Value);
	}

	[Fact]
	public void BillingSuccessCreditsTheRubiesOfItsIdAndEndsTheAds()
	{
		using GameRun run = StoreTests.ToStore(data => data.haveRuby.Value = 10);
		AndroidManager.Instance.InAppBillingSuccess("2");
		// Product id "2" credits 50,000 rubies and turns the ads off.
		Assert.Equal(10 + 50000, DataManager.Instance.haveRuby.Value);
		Assert.Contains("[fiverocks] TrackPurchase ruby-2.99", run.Log);
		Assert.Contains("[toast] tracePurchase ruby-2.99", run.Log);
		Assert.Equal(1, DataManager.Instance.InAppADFree);

		run.Run("tap Back Button", "wait 2");
		Assert.False(BannerShown);
	}

	[Fact]
	public void KakaoInviteRewardIsPaidOnce()
	{
		using GameRun run = new GameRun().ToMainMenu();
		AndroidManager.Instance.KakoInviteSuccess();
		AndroidManager.Instance.KakoInviteSuccess();
		// The second call pays nothing: 5000 rubies in all.
		Assert.Equal(5000, DataManager.Instance.haveRuby.Value);
		Assert.Equal(1, DataManager.Instance.isKakoInvite.Value);
	}

	[Fact]
	public void PromotionReferrerPaysAndTheStoreShowsTheInstallRewardOnce()
	{
		using GameRun run = new GameRun().ToMainMenu();
		AndroidManager.Instance.Referrer("organic");
		Assert.Equal(0, DataManager.Instance.haveRuby.Value);
		AndroidManager.Instance.Referrer("promotion");
		// The organic referrer pays nothing; only the promotion referrer credits 150,000.
		Assert.Equal(150000, DataManager.Instance.haveRuby.Value);

		run.Run("tap Start Button", "wait 2", "tap Ready Button", "wait 2");
		Assert.Contains("Title: Install Reward", run.Screen);
		run.Run("tap Submit Button", "wait 0.5");
		Assert.DoesNotContain("Install Reward", run.Screen);

		run.Run("tap Back Button", "wait 2", "tap Ready Button", "wait 2");
		Assert.True(GameRun.Active("UI Store"));
		// The install reward is shown once: it does not come back on the next visit to the store.
		Assert.DoesNotContain("Install Reward", run.Screen);
	}
}
