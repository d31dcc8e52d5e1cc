// Stand-in for Toast Analytics: prints the purchases traced; no promotion is ever running.
using UnityEngine;

namespace Toast.Analytics
{
	public static class GameAnalytics
	{
		public static void tracePurchase(string itemCode, float payment, float unitCost, string currency, int level)
		{
			Debug.Log("[toast] tracePurchase " + itemCode + " " + payment.ToString(System.Globalization.CultureInfo.InvariantCulture)
				+ " " + currency + " (unit " + unitCost.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", level " + level + ")");
		}

		/// <summary>
		/// Fixed false here; the real call reports whether a promotion is running.
		/// </summary>
		public static bool isPromotionAvailable()
		{
			return false;
		}
	}
}
