/*
 * Checks the store screen by driving a GameRun from the main menu through the rank and ready
 * screens, after seeding saved values through a callback. Tests tap tabs, cards and popup buttons,
 * then read the screen text, where a selected toggle reads as "name [x]" and a label as
 * "path/Child: text". They also read the log and DataManager values, and rubies are seeded so each
 * purchase can be traced as a subtraction.
 */
using System;
using UnityEngine;
using Xunit;

// The store screen as the start builds it - skills, items, BABAs, its tabs and lists, in-app purchases.
public class StoreTests
{
	// the store as a user reaches it: main menu, Start (the rank screen, no server here), Ready;
	// saved sets the saved game first, as earlier games would have left it
	public static GameRun ToStore(Action<DataManager> saved = null, string prefs = null)
	{
		// A given prefs path lets a later run start from an earlier run's file. The callback runs
		// right after construction and before any wait, so the seeded values are in place before
		// the store is reached.
		GameRun run = new GameRun(prefs);
		saved?.Invoke(DataManager.Instance);
		run.Run("wait 5", "tap Start Button", "wait 2", "tap Ready Button", "wait 2");
		Assert.True(GameRun.Active("UI Store"));
		return run;
	}

	[Fact]
	public void PowerUpgradeRaisesTheLevelAndSpendsTheRubies()
	{
		using GameRun run = ToStore(data => data.haveRuby.Value = 5000);
		// Labels are matched exactly, including the double space after Level. Level 0 costs 1000
		// and level 1 costs 2000, so 5000 rubies become 4000 after one upgrade.
		Assert.Contains("Power Skill/Level Text: Level  0 / 12", run.Screen);
		run.Run("tap Power Skill", "wait 0.5");
		Assert.Contains("Title: Power Upgrade", run.Screen);
		Assert.Contains("Explanation: Punch harder. | Cost: 1000", run.Screen);
		run.Run("tap Submit Button", "wait 0.5");

		string screen = run.Screen;
		Assert.DoesNotContain("Title: Power Upgrade", screen);
		Assert.Contains("Power Skill/Level Text: Level  1 / 12", screen);
		Assert.Contains("Power Skill/Cost Price: 2000", screen);
		Assert.Contains("Ruby Count: 4000", screen);
	}

	[Fact]
	public void TimeMachinePurchaseAddsOneAndSpendsTheRubies()
	{
		using GameRun run = ToStore(data => data.haveRuby.Value = 1500);
		run.Run("tap Item Tap", "wait 0.5");
		Assert.Contains("Time Machine Item/Count: 0", run.Screen);
		Assert.DoesNotContain("Power Skill", run.Screen);
		run.Run("tap Time Machine Item", "wait 0.5", "tap Submit Button", "wait 0.5");

		Assert.Contains("Time Machine Item/Count: 1", run.Screen);
		Assert.Contains("Ruby Count: 500", run.Screen);
		// The spend is logged as a negative ruby amount equal to the price, and 1500 - 1000 leaves
		// 500.
		Assert.Contains("[fiverocks] TrackEvent Economy/UseRuby/Item/TimeMachine ruby=-1000", run.Log);
	}

	[Fact]
	public void ZombieBabaIsBoughtChosenAndUpgraded()
	{
		using GameRun run = ToStore(data => data.haveRuby.Value = 8000);
		run.Run("tap Skin Tap", "wait 0.5");
		Assert.Contains("Zombie BABA Card/Buy Button/Cost Price: 5000", run.Screen);
		Assert.Contains("Giant BABA Card [x]", run.Screen);

		run.Run("tap Zombie BABA Card", "wait 0.5");
		Assert.Contains("Title: Zombie BABA", run.Screen);
		run.Run("tap Submit Button", "wait 0.5");
		// Buying also selects the skin: both the saved mode and the spawned BABA change, and 8000
		// - 5000 leaves 3000.
		Assert.Equal((int)GameManager.ECharMode.ZOMBIE_BABA, DataManager.Instance.curCharMode.Value);
		Assert.Equal("Zombie BABA(Clone)", BabaManager.Instance.m_baba.name);
		Assert.Contains("Zombie BABA Card [x]", run.Screen);
		Assert.Contains("Giant BABA Card [ ]", run.Screen);
		Assert.Contains("Zombie BABA Card/Level Label: Level 1 / 7", run.Screen);
		Assert.Contains("Ruby Count: 3000", run.Screen);

		// Tapping the Buy Button of an owned skin opens an upgrade instead. Going from level 1 to
		// 2 costs 1750, so 3000 becomes 1250.
		run.Run("tap Zombie BABA Card/Buy Button", "wait 0.5");
		Assert.Contains("Submit Button/Label: Upgrade", run.Screen);
		run.Run("tap Submit Button", "wait 0.5");
		Assert.Contains("Zombie BABA Card/Level Label: Level 2 / 7", run.Screen);
		Assert.Contains("Zombie BABA Card/Stats Label: Power + 111", run.Screen);
		Assert.Contains("Ruby Count: 1250", run.Screen);
	}

	[Fact]
	public void TabsShowTheirPanelsAndTheListsShowTheSavedCounts()
	{
		using GameRun run = ToStore(data => {
			// Each seeded value feeds one label below: 12345 shows with a thousands separator, 12
			// clashes count against 300, and 2 achievements count against 30 with a matching 2 %
			// bonus. The 420 is also measured against the 300 of the first quest.
			data.highSumDistance.Value = 12345;
			data.highDistance.Value = 420;
			data.highGetRuby.Value = 77;
			data._achevieCount.Value = 2;
			data._clashPelicanCount.Value = 12;
		});
		Assert.Contains("Skill Tap [x]", run.Screen);
		Assert.Contains("AP Tap/Label: AP", run.Screen);

		run.Run("tap Acheive Tap", "wait 0.5");
		Assert.Contains("Acheive 0/Acheive Count Label: ( [0000ff]12[-] / 300 )", run.Screen);
		Assert.Contains("Bonus Label: Achievements ( 2 / 30 )     [FF9900]Distance Bonus + 2 %", run.Screen);
		Assert.DoesNotContain("Skill Panel", run.Screen);

		run.Run("tap Stats Tap", "wait 0.5");
		Assert.Contains("Cumulative Dist/Count Label: 12,345", run.Screen);
		Assert.Contains("Longest Dist/Count Label: 420", run.Screen);
		Assert.Contains("Most AP/Count Label: 77", run.Screen);
		Assert.Contains("Quest0/Label: Throw in one punch ( 420 / 300 )", run.Screen);
		Assert.DoesNotContain("Acheive Panel", run.Screen);

		run.Run("key Escape", "wait 2");
		Assert.True(GameRun.Active("UI Rank"));
		run.Run("tap Ready Button", "wait 2", "tap Start Button", "wait 2");
		Assert.True(GameRun.Active("UI Game"));
	}

	[Fact]
	public void AnApButtonReachesTheBillingStandInAndCreditsNothing()
	{
		using GameRun run = ToStore(data => data.haveRuby.Value = 100);
		// The purchase request is only logged; the rubies, the ad-free flag and the displayed
		// count all stay as seeded.
		run.Run("tap AP Tap", "wait 0.5", "tap InApp 1 Button", "wait 1");
		Assert.Contains("[android] InAppPurchase(1)", run.Log);
		Assert.Equal(100, DataManager.Instance.haveRuby.Value);
		Assert.Equal(0, DataManager.Instance.InAppADFree);
		Assert.Contains("Ruby Count: 100", run.Screen);
	}

	/// <summary>
	/// Each case holds 300 rubies, so AP needed is the cost minus 300, e.g. 1000 - 300 = 700.
	/// </summary>
	[Theory]
	[InlineData("Skill Tap", "Bounce Skill", "Cost: 1000 | AP needed: 700")]
	[InlineData("Item Tap", "Angry State Item", "Cost: 2000 | AP needed: 1700")]
	[InlineData("Skin Tap", "Golem BABA Card", "Cost: 15000 | AP needed: 14700")]
	[InlineData("Skin Tap", "Santa BABA Card/Buy Button", "Cost: 25000 | AP needed: 24700")]
	public void TooFewRubiesOfferTheApTabAndCancelStays(string tab, string target, string explanation)
	{
		using GameRun run = ToStore(data => data.haveRuby.Value = 300);
		run.Run("tap " + tab, "wait 0.5", "tap " + target, "wait 0.5");
		Assert.Contains(explanation, run.Screen);
		Assert.Contains("Submit Button/Label: Get AP", run.Screen);
		run.Run("tap Cancel Button", "wait 0.5");
		Assert.Contains(tab + " [x]", run.Screen);

		// Confirming the popup switches to the AP tab with its purchase buttons and spends
		// nothing.
		run.Run("tap " + target, "wait 0.5", "tap Submit Button", "wait 0.5");
		Assert.Contains("AP Tap [x]", run.Screen);
		Assert.True(GameRun.Active("InApp 1 Button"));
		Assert.Equal(300, DataManager.Instance.haveRuby.Value);
	}

	[Fact]
	public void MaxLevelAndTheNinetyNineItemCapSellNothing()
	{
		using GameRun run = ToStore(data => {
			data.haveRuby.Value = 50000;
			data.mammothSkillLevel.Value = 5;
			data.angryModeItemCount.Value = 99;
		});
		// At level 5 of 5 the price reads Max Level and the AP icon is hidden.
		Assert.Contains("Mammoth Skill/Level Text: Level  5 / 5", run.Screen);
		Assert.Contains("Mammoth Skill/Cost Price: Max Level", run.Screen);
		Assert.False(GameRun.Active("Mammoth Skill/AP Sprite"));
		run.Run("tap Mammoth Skill", "wait 0.5");
		// The max-level popup has no Cancel; Submit closes it.
		Assert.Contains("Title: Max Level", run.Screen);
		Assert.False(GameRun.Active("Cancel Button"));
		run.Run("tap Submit Button", "wait 0.5");

		run.Run("tap Item Tap", "wait 0.5", "tap Angry State Item", "wait 0.5");
		// 99 items is the cap, so the purchase popup is replaced and the count stays 99; neither
		// the level nor the rubies change.
		Assert.Contains("Title: Max Items", run.Screen);
		run.Run("tap Submit Button", "wait 0.5");
		Assert.Contains("Angry State Item/Count: 99", run.Screen);
		Assert.Equal(5, DataManager.Instance.mammothSkillLevel.Value);
		Assert.Equal(50000, DataManager.Instance.haveRuby.Value);
	}

	[Fact]
	public void SkinPricesFollowTheLevelAndTheUnlockListIsSavedAndLoaded()
	{
		string prefs;
		using (GameRun run = ToStore(data => {
			data.haveRuby.Value = 10000;
			data.SetSkinUnlock((int)GameManager.ECharMode.ROBOT_BABA, 7);
		})) {
			prefs = run.PrefsFile;
			// Cancelling the Golem popup leaves it unchosen. Buying Zombie then leaves 10000 -
			// 5000 = 5000 rubies and a next-level price of 1750.
			run.Run("tap Skin Tap", "wait 0.5", "tap Golem BABA Card", "wait 0.5", "tap Cancel Button", "wait 0.5");
			Assert.Contains("Golem BABA Card [ ]", run.Screen);
			run.Run("tap Zombie BABA Card", "wait 0.5", "tap Submit Button", "wait 0.5");
			Assert.Contains("Zombie BABA Card/Buy Button/Cost Price: 1750", run.Screen);
			// The unlock list is saved as comma-separated levels, one per skin: 1 for the bought
			// Zombie, 7 for the seeded Robot, 0 for the rest.
			Assert.Equal("0,1,0,0,0,7", PlayerPrefs.GetString("SkinUnlock"));
		}
		using (GameRun again = ToStore(prefs: prefs)) {
			again.Run("tap Skin Tap", "wait 0.5");
			string screen = again.Screen;
			Assert.Contains("Zombie BABA Card [x]", screen);
			Assert.Contains("Zombie BABA Card/Level Label: Level 1 / 7", screen);
			// An unowned skin still shows its full price and its Unlock marker, while owned ones
			// hide the marker.
			Assert.Contains("Golem BABA Card/Buy Button/Cost Price: 15000", screen);
			Assert.Contains("Robot BABA Card/Level Label: Max Level", screen);
			Assert.Contains("Robot BABA Card/Stats Label: Power + 156 | Rage Power + 10%", screen);
			Assert.False(GameRun.Active("Robot BABA Card/Buy Button"));
			Assert.False(GameRun.Active("Zombie BABA Card/Unlock"));
			Assert.True(GameRun.Active("Golem BABA Card/Unlock"));

			// an unlocked BABA is chosen without a popup
			again.Run("tap Robot BABA Card", "wait 0.5");
			Assert.Equal("Robot BABA(Clone)", BabaManager.Instance.m_baba.name);
			// Choosing an owned skin costs nothing; the 5000 left by the first run is read back
			// from the prefs file.
			Assert.Equal(5000, DataManager.Instance.haveRuby.Value);
		}
	}

	[Theory]
	[InlineData(149, false)]
	[InlineData(150, true)]
	public void LuckyOfferShowsAtItsPlayCountsOncePerRun(int plays, bool shown)
	{
		using GameRun run = ToStore(data => data.gamePlayCount.Value = plays);
		Assert.Equal(shown, GameRun.Active("Lucky Inapp Popup"));
		if (!shown)
			return;
		run.Run("tap InApp 777 Button", "wait 0.5");
		Assert.Contains("[android] InAppPurchase(777)", run.Log);
		// Rubies were never seeded here and the purchase credits nothing, so the count stays 0.
		Assert.Equal(0, DataManager.Instance.haveRuby.Value);

		// Leaving and re-entering the store in the same run does not show the offer again.
		run.Run("tap Back Button", "wait 2", "tap Ready Button", "wait 2");
		Assert.True(GameRun.Active("UI Store"));
		Assert.False(GameRun.Active("Lucky Inapp Popup"));
	}
}
