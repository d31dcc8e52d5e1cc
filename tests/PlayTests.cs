/*
 * Plays whole games by stepping Host frames and tapping through GameRun, then checks GameManager,
 * DataManager, PunchManager and the screen text. ToGame carries most tests from the main menu
 * through the rank screen and the store into play. PunchAt and UntilNext follow the object that
 * Incoming finds, pressing and releasing at a chosen x and then stepping until the next one comes.
 * Wait is the bounded poll under them all: it steps at most seconds × 60 frames and then asserts
 * its condition. The singletons keep their state across a test, so a test's steps rely on the
 * order they run in.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Play: a game from the store's Start to the game-over screen.
public class PlayTests
{
	// a meteor comes down at 12 units a second and touches BABA's fist at x = 5.5; the punch (the "go"
	// clip) lasts 0.5 s, so letting go when it is at x = 10.5 meets it late in the punch: a perfect hit
	const float Perfect = 10.5f, Early = 7.9f;

	// the game, from the main menu through the rank screen and the store; before: what is saved by then
	static GameRun ToGame(bool tutorialDone = true, Action before = null)
	{
		// The play count is set after the run reaches the main menu and before Start is tapped, so
		// the game reads it when it decides between the tutorial and a normal game.
		GameRun run = new GameRun().ToMainMenu();
		if (tutorialDone)
			DataManager.Instance.gamePlayCount.Value = 1;
		// before runs after the play count is set and before any tap, so a saved value such as
		// powerSkillLevel is in place when the game starts; it can also override the play count.
		before?.Invoke();
		// Start on the main menu opens the rank screen, Ready opens the store, and Start in the
		// store begins the game; each "wait 2" gives a screen switch time to finish.
		run.Run("tap Start Button", "wait 2", "tap Ready Button", "wait 2", "tap Start Button");
		// At most 180 frames: a run that lands in the wrong state fails here, because Wait asserts
		// its condition at the end.
		Wait(() => GameManager.Instance.m_gameState == (tutorialDone ? GameManager.EGameState.Start : GameManager.EGameState.Tutorial), 3f);
		Assert.True(GameRun.Active("UI Game"));
		return run;
	}

	/// <summary>
	/// The first active scene object that Player.Incoming accepts, or null; the helpers below poll
	/// it every frame.
	/// </summary>
	static GameObject Incoming() => Host.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && Player.Incoming(go));

	// holds the finger, lets go when the incoming object reaches x
	static void PunchAt(GameRun run, float x)
	{
		// Up to 1200 frames, which is 20 s at 60 frames a second, for an object to come down.
		for (int frame = 0; frame < 60 * 20 && Incoming() == null; frame++)
			Host.Step();
		// The finger goes down as soon as an object appears and stays down until the release
		// below.
		run.Run("press");
		// The object is kept so the next loops follow this one even if another object appears
		// meanwhile.
		GameObject target = Incoming();
		// Objects move toward smaller x, so stepping goes on while x is still above the release
		// point; for Perfect, (10.5 − 5.5) / 12 ≈ 0.42 s is left before contact, and for Early
		// (7.9 − 5.5) / 12 = 0.2 s.
		for (int frame = 0; frame < 60 * 20 && target.transform.position.x > x; frame++)
			Host.Step();
		run.Run("release");
		// Up to 300 frames until Incoming stops returning the target, so the hit result is settled
		// when the caller reads it.
		for (int frame = 0; frame < 60 * 5 && Incoming() == target; frame++)
			Host.Step();
	}

	// frames until the punched object has stopped and the next one is on its way (or the game is over)
	static void UntilNext(GameRun run)
	{
		// Up to 3600 frames; it returns at once if an object is already incoming, and it stops
		// early when the state leaves Start, so it also ends at game over.
		for (int frame = 0; frame < 60 * 60 && Incoming() == null && GameManager.Instance.m_gameState == GameManager.EGameState.Start; frame++)
			Host.Step();
	}

	/// <summary>
	/// done is called once more for the assert after the loop, so it must give the same answer on a
	/// second call.
	/// </summary>
	static void Wait(Func<bool> done, float seconds = 30f)
	{
		for (int frame = 0; frame < seconds * 60 && !done(); frame++)
			Host.Step();
		Assert.True(done());
	}

	/// <summary>
	/// True while the punched object is flying, the phase in which the item and fast-forward tests
	/// expect the buttons to work.
	/// </summary>
	static bool InFlight => PunchManager.Instance.m_collisionState == PunchManager.ECollisionState.eFly;

	[Fact]
	public void PerfectPunchesSendMeteorsFarAndBringTheBoss()
	{
		using GameRun run = ToGame();
		// Each round is a perfect punch, half a second for the result text, then a wait for the
		// next object.
		for (int i = 0; i < 3; i++) {
			PunchAt(run, Perfect);
			run.Run("wait 0.5");
			Assert.True(GameManager.Instance.m_isPerfectHit);
			Assert.Contains("Distance: ", run.Screen);
			UntilNext(run);
		}
		// lifeCount starts the game at 3 (as the restart in the pause test shows) and reaches 0
		// after these three objects; the next one is Ray.
		Assert.True(GameManager.Instance.highDistance.Value > 1000);
		Assert.Equal(0, GameManager.Instance.lifeCount.Value);
		Assert.Equal("Ray", Incoming().name);

		PunchAt(run, Perfect);
		// Four seconds for the Ray punch to resolve and its count and "catch" text to appear, then
		// up to 10 s for game over.
		run.Run("wait 4");
		Assert.Equal(1, DataManager.Instance._punchingRayCount.Value);
		Assert.Contains("catch ", run.Screen);
		Wait(() => GameRun.Active("UI GameOver"), 10f);
	}

	[Fact]
	public void OnePerfectHitOfThreeBringsTheMoonAndAMissedMoonEndsTheGame()
	{
		using GameRun run = ToGame();
		PunchAt(run, Early);
		run.Run("wait 0.5");
		Assert.False(GameManager.Instance.m_isPerfectHit);
		// Releasing 0.2 s before contact scores under 80 on the timing gauge; the angry test
		// expects over 90 from a perfect punch.
		Assert.True(GameManager.Instance.timingCount < 80);
		UntilNext(run);
		PunchAt(run, Perfect);
		UntilNext(run);
		PunchAt(run, Early);
		UntilNext(run);
		// The message carries the hit and perfect counts, so a failure shows which hits the game
		// counted.
		Assert.True(Incoming().name == "Moon", "hits " + GameManager.Instance.m_hitCount + " perfect " + GameManager.Instance.m_perfectHitCount);
		// The Moon is left unpunched, so the game should end on its own and no Moon punch should
		// be counted.
		Wait(() => GameManager.Instance.m_gameState == GameManager.EGameState.End, 10f);
		Assert.Equal(0, DataManager.Instance._punchingMoonCount.Value);
	}

	[Fact]
	public void ThreeMissesEndTheGame()
	{
		using GameRun run = ToGame();
		// No input at all: all three objects fall unpunched, and the default 30 s limit covers
		// them.
		Wait(() => GameRun.Active("UI GameOver"));
		Assert.Equal(0, GameManager.Instance.m_hitCount);
		Assert.Contains("UI GameOver/Total Score: 0m", run.Screen);
		// ToGame set the count to 1, so 2 means the game over counted exactly this one play.
		Assert.Equal(2, DataManager.Instance.gamePlayCount.Value);
	}

	[Fact]
	public void GameOverShowsTheResultsAndKeepsTheRecords()
	{
		using GameRun run = ToGame();
		PunchAt(run, Perfect);
		// 60 s covers the flight of the punched meteor and the two objects that then fall
		// unpunched.
		Wait(() => GameRun.Active("UI GameOver"), 60f);
		long best = GameManager.Instance.highDistance.Value;
		// "{0:#,0}" groups thousands, so a best of 12345 must appear as "Best Distance: 12,345m".
		Assert.Contains("Best Distance: " + string.Format("{0:#,0}", best) + "m", run.Screen);
		Assert.Equal(best, DataManager.Instance.highDistance.Value);
		Assert.Equal(best, DataManager.Instance._weeklyHighDistance.Value);
		run.Run("tap Game Over Button", "wait 1");
		Assert.True(GameRun.Active("UI Rank"));
	}

	[Fact]
	public void ItemsWorkInFlightOnly()
	{
		using GameRun run = ToGame();
		// The counts are set in play, so no store purchase is needed.
		DataManager.Instance.timeMachineItemCount.Value = 1;
		DataManager.Instance.mammothPowerUpItemCount.Value = 1;
		DataManager.Instance.angryModeItemCount.Value = 1;

		// before the punch: time machine and mammoth wait for the flight, angry state works at once
		Wait(() => Incoming() != null);
		// The three taps come before any punch; "wait 0.1" gives them a frame or more to take
		// effect.
		run.Run("tap Time Machine Button", "tap Mammoth Button", "tap Angry Button", "wait 0.1");
		Assert.Equal(1, DataManager.Instance.timeMachineItemCount.Value);
		Assert.Equal(1, DataManager.Instance.mammothPowerUpItemCount.Value);
		Assert.Equal(0, DataManager.Instance.angryModeItemCount.Value);
		Assert.True(GameManager.Instance.m_isAngryBABA);

		PunchAt(run, Perfect);
		Wait(() => InFlight);
		// Lives are read in flight so the time machine's extra life can be checked against them.
		long lives = GameManager.Instance.lifeCount.Value;
		run.Run("tap Mammoth Button", "tap Time Machine Button", "wait 0.1");
		Assert.Equal(0, DataManager.Instance.mammothPowerUpItemCount.Value);
		Assert.True(GameManager.Instance.m_isUsingMammothPowerUpItem);
		Assert.Equal(0, DataManager.Instance.timeMachineItemCount.Value);
		Assert.Equal(lives + 1, GameManager.Instance.lifeCount.Value);
		Assert.Equal(1, DataManager.Instance._usingTimeMachineCount.Value);
		// the time machine throws again: a new meteor comes
		Wait(() => Incoming() != null, 5f);
	}

	[Fact]
	public void CaughtAngryPointsAndDroppedItemsCount()
	{
		using GameRun run = ToGame();
		DataManager.Instance._weeklyHighDistance.Value = 0;
		// The same three perfect punches that in the first test leave Ray as the fourth object;
		// after its punch and 4 s, an item and an angry point are expected in the scene.
		for (int i = 0; i < 3; i++) {
			PunchAt(run, Perfect);
			UntilNext(run);
		}
		PunchAt(run, Perfect);
		run.Run("wait 4");
		int rubies = DataManager.Instance.haveRuby.Value;
		// First throws if no active Item is in the scene, so the test fails here when nothing
		// dropped.
		GameObject item = Host.SceneObjects().First(go => go.activeInHierarchy && go.GetComponent<Item>() != null);
		int items = DataManager.Instance.timeMachineItemCount.Value + DataManager.Instance.mammothPowerUpItemCount.Value;
		run.Run("tap " + item.name, "wait 0.5", "tap AngryPoint Normal(Clone)", "wait 0.5");
		// The two counts are summed because the dropped item may be either kind.
		Assert.Equal(items + 1, DataManager.Instance.timeMachineItemCount.Value + DataManager.Instance.mammothPowerUpItemCount.Value);
		Assert.True(DataManager.Instance.haveRuby.Value > rubies);
		Assert.True(GameManager.Instance.getRuby.Value > 0);
	}

	[Fact]
	public void PauseResumeFastForwardAndRestart()
	{
		using GameRun run = ToGame();
		// The first object falls unpunched before pausing, so the restart below has a lost life to
		// restore.
		Wait(() => GameManager.Instance.lifeCount.Value == 2);
		run.Run("tap Pause Button", "wait 0.5");
		// While paused, time scale is 0, yet "wait 0.5" still steps frames.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameRun.Active("Resume Button"));
		run.Run("tap Resume Button", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		run.Run("tap Pause Button", "tap Restart Button", "wait 1");
		// Restart puts the lives back to 3.
		Assert.Equal(3, GameManager.Instance.lifeCount.Value);

		// fast forward only in flight
		run.Run("tap Fast Forward Button", "wait 0.1");
		// Before the punch the tap is ignored and the toggle shows unchecked.
		Assert.Contains("Fast Forward Button [ ]", run.Screen);
		PunchAt(run, Perfect);
		Wait(() => InFlight);
		run.Run("tap Fast Forward Button", "wait 0.1");
		Assert.True(GameManager.Instance.m_isFastForward);
		Assert.Contains("Fast Forward Button [x]", run.Screen);

		// The pause waits until the collision state has left eSlow.
		Wait(() => PunchManager.Instance.m_collisionState != PunchManager.ECollisionState.eSlow);
		run.Run("tap Pause Button", "tap Main Button");
		Wait(() => GameRun.Active("UI Rank"), 10f);
	}

	[Fact]
	public void TutorialOnTheFirstGameFailsThenSucceeds()
	{
		using GameRun run = ToGame(false);
		// The tutorial runs at once because ToGame(false) left the play count unset.
		Wait(() => run.Screen.Contains("Tutorial Label: Touch and hold"), 2f);
		run.Run("press", "wait 0.2");
		Assert.Contains("Tutorial Label: Keep holding", run.Screen);
		// not letting go: the meteor falls on BABA and the tutorial starts again
		Wait(() => run.Screen.Contains("Tutorial Label: Now let go"));
		Wait(() => run.Screen.Contains("Tutorial Label: Touch and hold"), 5f);
		// The finger from the failed try is released before the second try presses again.
		run.Run("release", "wait 0.2");

		run.Run("press", "wait 0.2");
		Wait(() => run.Screen.Contains("Tutorial Label: Now let go"));
		run.Run("release");
		Wait(() => run.Screen.Contains("Tutorial Label: Touch the AP"), 10f);
		// Time stands still while the tutorial waits for the angry point to be touched.
		Assert.Equal(0f, Time.timeScale);
		run.Run("tap AngryPoint 1", "wait 0.5");
		Assert.Contains("Tutorial Label: Well done", run.Screen);
		Wait(() => run.Screen.Contains("Title: Tutorial Complete"), 60f);
		// Finishing the tutorial leaves the play count at 1, the value ToGame sets to skip it.
		Assert.Equal(1, DataManager.Instance.gamePlayCount.Value);
		run.Run("wait 0.1", "tap Submit Button", "wait 0.5");
		Assert.Equal(GameManager.EGameState.Start, GameManager.Instance.m_gameState);
	}

	[Fact]
	public void QuestPaysOnceAndTheNextComesAfterTheGame()
	{
		using GameRun run = ToGame();
		Assert.Contains("Quest: Throw in one punch 300m", run.Screen);
		PunchAt(run, Perfect);
		Wait(() => GameManager.Instance.m_isQuestComplete);
		Assert.Contains("Quest Complete Label: Mission Success!", run.Screen);
		UntilNext(run);
		// haveRuby minus this game's getRuby leaves what did not come from the game itself: the
		// quest's 500.
		Assert.Equal(500, DataManager.Instance.haveRuby.Value - GameManager.Instance.getRuby.Value);
		Assert.Equal(0, QuestManager.Instance.curQuestGoingNumber);
		Wait(() => GameManager.Instance.m_gameState == GameManager.EGameState.End, 60f);
		run.Run("wait 0.1");
		// The quest number moves on only once the game has ended.
		Assert.Equal(1, QuestManager.Instance.curQuestGoingNumber);
	}

	[Fact]
	public void PauseRestartAfterAQuestShowsTheNextAndPaysNoMore()
	{
		using GameRun run = ToGame();
		PunchAt(run, Perfect);
		Wait(() => GameManager.Instance.m_isQuestComplete);
		int rubies = DataManager.Instance.haveRuby.Value;
		run.Run("tap Pause Button", "tap Restart Button", "wait 1");
		// A restart after completing a quest moves to the next quest at once and shows it.
		Assert.Equal(1, QuestManager.Instance.curQuestGoingNumber);
		Assert.Contains("Quest: Get AP in one game 100", run.Screen);
		PunchAt(run, Perfect);
		UntilNext(run);
		// The same subtraction as in the quest test: the second punch pays no more quest rubies.
		Assert.Equal(rubies, DataManager.Instance.haveRuby.Value - GameManager.Instance.getRuby.Value);
	}

	[Fact]
	public void EachQuestAttributeIsCheckedAgainstThisGame()
	{
		using GameRun run = ToGame();
		GameManager game = GameManager.Instance;
		Wait(() => game.m_gameState == GameManager.EGameState.Start);
		// Entry i sets the value that quest i checks: a 300 distance, 100 rubies, the time
		// machine, a 1000 sum distance, the mammoth, the angry item.
		Action[] done = {
			() => game.highDistance.Value = 300,
			() => game.getRuby.Value = 100,
			() => game.m_isUsingTimeMachineItem = true,
			() => game.prevSumDistance.Value = 1000,
			() => game.m_isUsingMammothPowerUpItem = true,
			() => game._isUsingAngryModeItem = true,
		};
		for (int quest = 0; quest < done.Length; quest++) {
			// StartGame before each quest resets the game, and the Assert.False below checks that
			// the previous entry no longer counts.
			game.StartGame();
			run.Run("wait 0.1");
			QuestManager.Instance.curQuestGoingNumber = quest;
			run.Run("wait 0.1");
			Assert.False(game.m_isQuestComplete);
			done[quest]();
			run.Run("wait 0.1");
			// On failure the message names the attribute of the quest that did not complete.
			Assert.True(game.m_isQuestComplete, QuestManager.Instance.questList[quest].attribute);
		}
	}

	[Fact]
	public void AchievementsUnlockOnceAndAddTheDistanceBonus()
	{
		using GameRun run = new GameRun().ToMainMenu();
		// 299 is one short of the unlock; the wait shows nothing is granted.
		DataManager.Instance._clashPelicanCount.Value = 299;
		run.Run("wait 1.5");
		Assert.Equal(0, DataManager.Instance._achevieCount.Value);
		DataManager.Instance._clashPelicanCount.Value = 300;
		run.Run("wait 3");
		Assert.Equal(1, PlayerPrefs.GetInt("ClashPelicanAcheive0"));
		Assert.Equal(1, DataManager.Instance._achevieCount.Value);
		// each achievement adds 1 % to the distance
		FallingObjectManager.Instance.SendMessage("CreateMeteo");
		// With one achievement the private bonus reads 1.01, compared to 3 decimal places after
		// CreateMeteo runs through SendMessage.
		Assert.Equal(1.01f, (float)typeof(FallingObjectManager).GetField("_scoreBonusePercent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(FallingObjectManager.Instance), 3);
	}

	[Fact]
	public void PunchForceComesFromThePowerLevelAndTheCharacter()
	{
		using GameRun run = new GameRun().ToMainMenu();
		DataManager.Instance.gamePlayCount.Value = 1;
		DataManager.Instance.powerSkillLevel.Value = 2;
		// Character 4 reads the fifth entry of SkinUnlock below, which is 3.
		DataManager.Instance.curCharMode.Value = 4;
		PlayerPrefs.SetString("SkinUnlock", "0,0,0,0,3,0");
		GameManager.Instance.StartGame();
		// level 2 x 6 + Gang BABA 120 + (unlock level 3 - 1) x 6
		Assert.Equal(2 * 6 + 120 + 2 * 6, GameManager.Instance.m_punchForce);
		// That is 2 × 9 + 20 = 38.
		Assert.Equal(2 * 9 + 20, GameManager.Instance.m_maxAngryGuage);
	}

	[Fact]
	public void FullGaugeMakesBabaAngryUntilThePunch()
	{
		using GameRun run = ToGame();
		// Filling the gauge by hand is enough to turn BABA angry within 0.1 s.
		GameManager.Instance.m_curAngryGuage = GameManager.Instance.m_maxAngryGuage;
		run.Run("wait 0.1");
		Assert.True(GameManager.Instance.m_isAngryBABA);
		Assert.True(ParticleManager.Instance.m_bgAngry.renderer.enabled);
		PunchAt(run, Perfect);
		// Up to 20 s after the punch for the angry state to end; the gauge is then back to 0.
		Wait(() => !GameManager.Instance.m_isAngryBABA, 20f);
		Assert.Equal(0f, GameManager.Instance.m_curAngryGuage);
		// angry: the gauges count to 110
		Assert.True(GameManager.Instance.timingCount > 90);
	}

	[Fact]
	public void HigherPowerBringsOtherObjectsAndSlantedApproaches()
	{
		// before sets power level 6 before Start is tapped, so the game begins with it.
		using (GameRun run = ToGame(before: () => DataManager.Instance.powerSkillLevel.Value = 6)) {
			bool otherObject = false, slanted = false;
			for (int i = 0; i < 3; i++) {
				Wait(() => Incoming() != null);
				GameObject incoming = Incoming();
				otherObject |= incoming.name != "Meteo Parent";
				// An animation name ending in "2" marks the lower approach.
				bool low = incoming.GetComponent<FallingObject>().m_meteoAnimationName.EndsWith("2");
				PunchAt(run, Perfect);
				// the lower approach meets the fist at a worse angle: no perfect hit even well timed
				if (low) {
					slanted = true;
					Assert.True(GameManager.Instance.angleCount < 100);
					Assert.False(GameManager.Instance.m_isPerfectHit);
				}
				UntilNext(run);
			}
			// Both cases must show up among the three objects.
			Assert.True(otherObject && slanted);
			// the bug (the first object at this seed) comes with its sound, as the others do
			Assert.Contains("SE-BugCreate", run.Log);
			Assert.DoesNotContain("[exception]", run.Log);
		}
	}
}
