// Stand-in for the Google Mobile Ads plugin: ads load and show at once and report the ordinary result; it prints what happens.
using System;
using UnityEngine;

#pragma warning disable 67 // AdLoaded, AdFailedToLoad and AdLeftApplication are never raised: loading answers nothing.

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; }
	}

	public class BannerView
	{
		// The banner made last (the game keeps one), for the host and the tests.
		public static BannerView Current { get; private set; }

		readonly string mAdUnitId;

		// Whether the banner is on the screen.
		public bool IsVisible { get; private set; }

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			mAdUnitId = adUnitId;
			Current = this;
			Debug.Log("[admob] banner created (" + adUnitId + ", " + position + ")");
		}

		// Loaded at once and, as the plugin, on the screen until hidden; no event is raised from here.
		public void LoadAd(AdRequest request)
		{
			IsVisible = true;
			Debug.Log("[admob] banner loaded and shown (" + mAdUnitId + ")");
		}

		public void Show()
		{
			IsVisible = true;
			Debug.Log("[admob] banner shown");
		}

		public void Hide()
		{
			IsVisible = false;
			Debug.Log("[admob] banner hidden");
		}

		public void Destroy()
		{
			IsVisible = false;
			Debug.Log("[admob] banner destroyed");
		}
	}

	public class InterstitialAd
	{
		readonly string mAdUnitId;
		bool mLoaded;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd(string adUnitId)
		{
			mAdUnitId = adUnitId;
		}

		// Loaded at once; no event is raised from here (the game loads again from its handlers).
		public void LoadAd(AdRequest request)
		{
			mLoaded = true;
			Debug.Log("[admob] interstitial loaded (" + mAdUnitId + ")");
		}

		public bool IsLoaded() { return mLoaded; }

		// Shown and closed at once: Opened, Closing, Closed.
		public void Show()
		{
			if (!mLoaded)
			{
				Debug.Log("[admob] interstitial not loaded, not shown");
				return;
			}
			mLoaded = false;
			Debug.Log("[admob] interstitial shown");
			if (AdOpened != null) AdOpened(this, EventArgs.Empty);
			Debug.Log("[admob] interstitial closed");
			if (AdClosing != null) AdClosing(this, EventArgs.Empty);
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			mLoaded = false;
			Debug.Log("[admob] interstitial destroyed");
		}
	}
}
