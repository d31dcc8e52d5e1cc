// Stand-in for the Heyzap ads SDK: fetched ads are available at once, shown at once and watched to the end; it prints what happens.
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
	public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;

	// A new session: nothing fetched yet.
	public static void start(string publisherId, int flags)
	{
		HZIncentivizedAd.Clear();
		Debug.Log("[heyzap] start (flags " + flags + ")");
	}
}

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string adState, string adTag);

	static AdDisplayListener sListener;
	static readonly HashSet<string> sFetched = new HashSet<string>();

	public static void setDisplayListener(AdDisplayListener listener)
	{
		sListener = listener;
	}

	// Available at once; the listener hears nothing from here.
	public static void fetch(string tag)
	{
		sFetched.Add(tag);
		Debug.Log("[heyzap] incentivized ad fetched (" + tag + ")");
	}

	public static bool isAvailable(string tag)
	{
		return sFetched.Contains(tag);
	}

	// The video plays to the end: "show", "incentivized_result_complete", "hide" ("failed" when none was fetched).
	public static void show(string tag)
	{
		if (!sFetched.Remove(tag))
		{
			Debug.Log("[heyzap] no incentivized ad fetched (" + tag + ")");
			Tell("failed", tag);
			return;
		}
		Debug.Log("[heyzap] incentivized ad shown and watched (" + tag + ")");
		Tell("show", tag);
		Tell("incentivized_result_complete", tag);
		Tell("hide", tag);
	}

	internal static void Clear()
	{
		sFetched.Clear();
	}

	static void Tell(string state, string tag)
	{
		if (sListener != null) sListener(state, tag);
	}
}

public static class HZInterstitialAd
{
	public static void show(string tag)
	{
		Debug.Log("[heyzap] interstitial shown and closed (" + tag + ")");
	}
}
