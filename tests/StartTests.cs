/*
 * Drives the game through GameRun, either from a fresh start or from a prefs file left by an
 * earlier run, using scripted taps, keys and waits. It then checks scene objects, screen text, the
 * log and singleton state. Runs that share prefs are nested one after the other: the first is
 * disposed before the second starts from its file, which is how persistence across starts is
 * tested.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// The start, the main menu, the saved game, the scene's own scripts.
public class StartTests
{
	[Fact]
	public void StartShowsTheOpeningThenTheMainMenuWithItsMeteor()
	{
		using GameRun run = new GameRun();
		run.Run("wait 1");
		Assert.True(GameRun.Active("UI Opening1"));
		Assert.False(GameRun.Active("UI MainMenu"));

		run.ToMainMenu();
		Assert.False(GameRun.Active("UI Opening1"));
		Assert.Contains("Start Button/Label: Start", run.Screen);
		Assert.Equal(GameManager.EGameState.MainMenu, GameManager.Instance.m_gameState);
		// The meteor is checked through its sound effect in the log after three more seconds on
		// the menu.
		run.Run("wait 3");
		Assert.Contains("SE-MeteoCreate", run.Log);
	}

	[Fact]
	public void SoundToggleMutesAndTheNextStartIsStillMuted()
	{
		string prefs;
		using (GameRun run = new GameRun().ToMainMenu()) {
			// The path is kept before the run is disposed so the second run can start from the
			// same saved preferences.
			prefs = run.PrefsFile;
			run.Run("tap Sound Button", "wait 0.5");
			Assert.False(SoundManager.Instance.bSoundOn);
			Assert.Contains("Sound Button [x]", run.Screen);
		}
		using (GameRun again = new GameRun(prefs).ToMainMenu()) {
			Assert.False(SoundManager.Instance.bSoundOn);
			Assert.Contains("Sound Button [x]", again.Screen);
			again.Run("tap Sound Button", "wait 0.5");
			Assert.True(SoundManager.Instance.bSoundOn);
			Assert.Contains("Sound Button [ ]", again.Screen);
		}
	}

	[Fact]
	public void EscapeAsksToQuitCancelStaysQuitEnds()
	{
		using GameRun run = new GameRun().ToMainMenu();
		run.Run("key Escape", "wait 0.5");
		Assert.Contains("Title: Quit", run.Screen);
		run.Run("tap Cancel Button", "wait 0.5");
		Assert.DoesNotContain("Title: Quit", run.Screen);
		Assert.False(Host.QuitRequested);

		run.Run("key Escape", "wait 0.5", "tap Submit Button", "wait 0.5");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void StartButtonLeadsToTheRankScreen()
	{
		using GameRun run = new GameRun().ToMainMenu();
		run.Run("tap Start Button", "wait 2");
		Assert.True(GameRun.Active("UI Rank"));
		Assert.False(GameRun.Active("UI MainMenu"));
	}

	[Fact]
	public void SavedValuesAreEncryptedAndReadBackInTheNextRun()
	{
		string prefs;
		using (GameRun run = new GameRun().ToMainMenu()) {
			prefs = run.PrefsFile;
			DataManager.Instance.haveRuby.Value = 4321;
			DataManager.Instance.powerSkillLevel.Value = 3;
		}
		// The file is read after the first run has been disposed; it must name the key but not
		// hold the plain number 4321.
		string file = File.ReadAllText(prefs);
		Assert.Contains("haveRuby", file);
		Assert.DoesNotContain("4321", file);

		using (GameRun again = new GameRun(prefs).ToMainMenu()) {
			Assert.Equal(4321, DataManager.Instance.haveRuby.Value);
			Assert.Equal(3, DataManager.Instance.powerSkillLevel.GetDisplayValue);
			// another key does not read it
			string cipher = PlayerPrefs.GetString("haveRuby");
			// Init is given other arguments here; int.Parse throws on whatever Decrypt returns,
			// and ThrowsAny also accepts an exception thrown by Decrypt itself.
			AESCipher.Instance.Init("0123456789abcdef", "0123456789abcdef");
			Assert.ThrowsAny<Exception>(() => int.Parse(AESCipher.Instance.Decrypt(cipher)));
		}
	}

	[Fact]
	public void SceneScriptsRunOnTheirOwn()
	{
		using GameRun run = new GameRun().ToMainMenu();
		// FpsPrint draws the frame rate
		Assert.Matches(@"GUI: FPS: (59\.9|60)", run.Screen);
		// Bug idles, MoonMove drifts the moon to the left
		Assert.True(GameObject.Find("Bug").animation.IsPlaying("idle"));
		Assert.True(GameObject.Find("Moon Back").transform.position.x < -30f);
		// AngleCalcu: dragging up raises the angle
		run.Run("press 640 360", "wait 0.1", "move 640 400", "wait 0.1", "release", "wait 0.1");
		// The pointer moves from y 360 to 400, 40 pixels up in Unity screen coordinates, and the
		// angle must equal 26 to three decimal places.
		Assert.Equal(26f, GameObject.Find("GideLine").GetComponent<AngleCalcu>().m_angle, 3);
		// UIClick on a button plays the click besides the button's own
		int clicks = Count(run.Log, "SE-UIClick");
		run.Run("tap Start Button", "wait 0.1");
		Assert.Equal(clicks + 2, Count(run.Log, "SE-UIClick"));
		// ParticleManager shows the angry background
		ParticleManager.Instance.EmitBG(ParticleManager.EParticle.BGAngry);
		Assert.True(ParticleManager.Instance.m_bgAngry.renderer.enabled);
		ParticleManager.Instance.DisEmitBG(ParticleManager.EParticle.BGAngry);
		Assert.False(ParticleManager.Instance.m_bgAngry.renderer.enabled);
		// the star and angry-point effects remove themselves when their clip ends
		GameObject star = (GameObject)Object.Instantiate(ParticleManager.Instance.m_starEffectPrefeb);
		GameObject fast = (GameObject)Object.Instantiate(ParticleManager.Instance.m_starEffectPrefeb);
		star.GetComponent<StarEffect>().NormalEffect();
		fast.GetComponent<StarEffect>().FastEffect();
		run.Run("wait 0.1");
		// These comparisons use Unity's overloaded equality, which treats a destroyed object as
		// null; the fast effect is gone within 0.1 seconds while the normal one outlasts it.
		Assert.True(fast == null);
		Assert.False(star == null);
		run.Run("wait 0.6");
		Assert.True(star == null);
	}

	/// <summary>
	/// Counts non-overlapping occurrences from how much shorter the text gets when they are
	/// removed: two SE-UIClick (10 characters) shorten it by 20, giving 2. An empty word makes
	/// Replace throw ArgumentException.
	/// </summary>
	static int Count(string text, string word) => (text.Length - text.Replace(word, "").Length) / word.Length;
}
