// Stand-in for the FiveRocks analytics SDK: prints the events; there is never any placement content.
using System;
using UnityEngine;

#pragma warning disable 67 // Ready, Show, Close, Click and Dismiss never happen: there is no content.

namespace FiveRocksUnity
{
	// What a clicked placement asks of the game; never made here.
	public class FiveRocksActionRequest
	{
	}

	public static class FiveRocks
	{
		public delegate void PlacementActionHandler(string placement, FiveRocksActionRequest request);

		public static event Action<string> OnPlacementContentNone;
		public static event Action<string> OnPlacementContentReady;
		public static event Action<string> OnPlacementContentShow;
		public static event Action<string> OnPlacementContentClose;
		public static event PlacementActionHandler OnPlacementContentClick;
		public static event PlacementActionHandler OnPlacementContentDismiss;

		public static void SetUserId(string userId)
		{
			Debug.Log("[fiverocks] SetUserId " + userId);
		}

		public static void TrackEvent(string category, string name, string parameter1 = null, string parameter2 = null)
		{
			Print(category, name, parameter1, parameter2, null);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
			Print(category, name, parameter1, parameter2, " value=" + value);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2,
			string value1Name, long value1)
		{
			Print(category, name, parameter1, parameter2, " " + value1Name + "=" + value1);
		}

		static void Print(string category, string name, string parameter1, string parameter2, string values)
		{
			string text = "[fiverocks] TrackEvent " + category + "/" + name;
			if (parameter1 != null) text += "/" + parameter1;
			if (parameter2 != null) text += "/" + parameter2;
			Debug.Log(text + values);
		}

		public static void TrackPurchase(string productId, string currencyCode, double price)
		{
			Debug.Log("[fiverocks] TrackPurchase " + productId + " " + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currencyCode);
		}

		// Answers at once that the placement has no content.
		public static void RequestPlacementContent(string placement)
		{
			Debug.Log("[fiverocks] RequestPlacementContent " + placement + ": none");
			if (OnPlacementContentNone != null) OnPlacementContentNone(placement);
		}

		public static bool HasPlacementContent(string placement)
		{
			// This stub answers false for every placement, while the real SDK returns true once
			// content for the placement has been loaded.
			return false;
		}

		public static void ShowPlacementContent(string placement)
		{
			Debug.Log("[fiverocks] ShowPlacementContent " + placement + ": no content");
		}
	}
}
