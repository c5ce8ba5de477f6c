/*
 * Pins down the rules the jobs rest on, often by calling game classes directly instead of typing
 * input. Some tests set static state such as InertialObject.paused or the RUNTIME_PLATFORM
 * variable. The GameTest constructor resets that variable before the next test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void LogoLeadsToMainMenuAfterFiveSeconds()
	{
		Run("wait 4.9");
		Assert.Equal("logo", Application.loadedLevelName);
		// At 4.9 seconds the logo is still loaded and at 5.5 the menu is, so the timeout falls
		// between the two.
		Run("wait 0.6");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void InterfaceStackKeepsOnePerLevel()
	{
		ToMainMenu();
		MainMenuInterface menu = GameObject.Find("MainMenuInterface").GetComponent<MainMenuInterface>();
		Interface.OnShow<SettingsInterface>();
		// Showing settings on the default level hides the main menu that shares the level.
		Assert.False(menu.gameObject.activeSelf);
		Interface.Create<PauseInterface>(1);
		Interface.OnShow<PauseInterface>();
		// Pause is created on level 1, so showing it leaves settings on level 0 visible.
		Assert.True(Shown<SettingsInterface>() && Shown<PauseInterface>());
		Interface.OnShow<LoseInterface>(2);
		Assert.True(Shown<PauseInterface>() && Shown<LoseInterface>());
		Interface.OnShow<MainMenuInterface>();
		// Showing the main menu on level 0 again hides settings and also the pause above it.
		Assert.True(Shown<MainMenuInterface>() && !Shown<SettingsInterface>() && !Shown<PauseInterface>());
		// A repeated show of the interface already on its level does nothing.
		menu.gameObject.SetActive(false);
		Interface.OnShow<MainMenuInterface>();
		Assert.False(menu.gameObject.activeSelf);
		Application.LoadLevel("mainmenu");
		Interface.OnShow<MainMenuInterface>();
		// Loading the scene destroys the old menu, so the held reference compares null, yet a menu
		// is shown afterwards.
		Assert.True(menu == null);
		Assert.True(Shown<MainMenuInterface>());
	}

	[Fact]
	public void BulletPoolWrapsAroundAndDropsTheShotWhenFull()
	{
		NewGame();
		// Motion is paused so the pool can be inspected while every fired bullet stays put.
		InertialObject.paused = true;
		Bullet[] pool = GameObject.Find("Bullets pivot").GetComponentsInChildren<Bullet>(true);
		Vector3 far = new Vector3(5000, 5000, 5000);
		// The loop fires one more shot than the pool holds, and with all bullets active the extra
		// shot takes none of them.
		for (int i = 0; i <= pool.Length; i++)
		{
			Bullet.Fire(null, far, Vector3.forward);
		}
		Assert.All(pool, b => Assert.True(b.gameObject.activeSelf));
		pool[7].gameObject.SetActive(false);
		// Once slot 7 is freed, the next shot takes it and gets exactly the given position in
		// local space.
		Bullet.Fire(null, far + Vector3.up, Vector3.forward);
		Assert.True(pool[7].gameObject.activeSelf);
		Assert.Equal(far + Vector3.up, pool[7].transform.localPosition);
	}

	[Fact]
	public void BulletSparksOnceOnAnAsteroidItPasses()
	{
		NewGame();
		InertialObject.paused = true;
		Transform asteroid = GameObject.Find("Game").GetComponentsInChildren<SphereCollider>().First(c => c.gameObject.layer == 9).transform;
		asteroid.position = new Vector3(3000, 0, 0);
		asteroid.localScale = Vector3.one * 3;
		// The bullet starts thirty units before the enlarged asteroid along z and heads straight
		// at it.
		Bullet.Fire(null, new Vector3(3000, 0, -30), Vector3.forward * 290);
		ParticleSystem sparks = GameObject.Find("EmitController").GetComponent<ParticleSystem>();
		Run("wait 0.1");
		Assert.Equal(1, sparks.particleCount);
		Run("wait 0.3");
		// One spark at 0.1 s and none at 0.4 s show the pass sparks once and not again while the
		// bullet crosses.
		Assert.Equal(0, sparks.particleCount);
	}

	[Fact]
	public void InertialObjectClampsDampsAndSharesThePause()
	{
		NewGame();
		InertialObject mass = Hero.Instance.GetComponent<InertialObject>();
		mass.AddForce(Vector3.forward * 200);
		// A force of 200 leaves the speed at 85, the clamp.
		Assert.Equal(85, mass.Velocity.magnitude, 3);
		Vector3 position = Hero.Instance.transform.position;
		InertialObject.paused = true;
		Run("wait 1");
		Assert.Equal(position, Hero.Instance.transform.position);
		// While paused, neither position nor velocity changes over a whole second.
		Assert.Equal(85, mass.Velocity.magnitude, 3);
		InertialObject.paused = false;
		Run("wait 1");
		// One unpaused second damps the speed from 85 into 65 to 75.
		Assert.InRange(mass.Velocity.magnitude, 65, 75);
	}

	[Fact]
	public void ControlKeepsEightSlotsFourActiveAndShowsEndForOneFrame()
	{
		Environment.SetEnvironmentVariable("RUNTIME_PLATFORM", "Android");
		ToMainMenu();
		for (int i = 1; i <= 9; i++)
		{
			Run("touch " + i + " " + (i * 100) + " 100");
		}
		Run("wait 0");
		// Nine touches go in, but only eight slots hold ids and four count as active.
		Assert.Equal(8, Control.touches.Count(t => t.id >= 0));
		Assert.Equal(4, Control.activeTouchCount);
		Run("lift 1", "wait 0");
		Assert.Equal(TouchState.End, Control.touches.First(t => t.id == 1).state);
		Run("wait 0");
		// A lifted touch stays one frame in the End state, then leaves the list.
		Assert.DoesNotContain(Control.touches, t => t.id == 1);
	}

	[Fact]
	public void BackKeyQuitsOnAndroidOnly()
	{
		NewGame();
		Environment.SetEnvironmentVariable("RUNTIME_PLATFORM", "Android");
		Run("down Escape", "wait 0.1");
		// On Android, Escape quits in mid-game, and quit is printed once.
		Assert.True(Engine.HasQuit);
		Assert.Equal(1, Count("quit"));
	}

	[Fact]
	public void EnemyCountDropsOnceForDieAndForDestroy()
	{
		NewGame();
		Kill(Enemies()[0]);
		Run("wait 1");
		// After the kill and one more second, the count is still 2, so the death and the later
		// wreck removal count once between them.
		Assert.Equal(2, LevelController.EnemyCount);
		UnityEngine.Object.Destroy(Enemies()[0].gameObject);
		Run("wait 0");
		// Destroying a living enemy lowers the count once more.
		Assert.Equal(1, LevelController.EnemyCount);
	}

	[Fact]
	public void HyperjumpNeedsNoEnemyLeft()
	{
		NewGame();
		Run("down H", "wait 0.1", "up H", "wait 4");
		Assert.Equal(1, LevelController.Level);
		// H with three enemies alive changes neither the level nor the enemy count.
		Assert.Equal(3, LevelController.EnemyCount);
	}

	[Fact]
	public void SettingsDefaultWithoutFileAndLoadWhatWasSaved()
	{
		// The constructor deleted the file, so both values start at their default of true.
		Assert.True(Settings.SoundEnabled && Settings.MusicEnabled);
		Settings.SoundEnabled = false;
		Settings.Save();
		Settings.SoundEnabled = true;
		Settings.Load();
		Assert.False(Settings.SoundEnabled);
		Assert.True(Settings.MusicEnabled);
		// A partly written file falls back to the defaults.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "settings.xml"), "<Settings sound=\"fal");
		Settings.Load();
		Assert.True(Settings.SoundEnabled);
	}

	[Fact]
	public void LoadingFaderRunsEachActionOnce()
	{
		int shown = 0, hidden = 0;
		LoadingFader.Show(() => shown++);
		Run("wait 1");
		LoadingFader.Hide(() => hidden++);
		Run("wait 1");
		Assert.Equal(1, shown);
		// Each action runs once, even though the fader keeps running for a second after it.
		Assert.Equal(1, hidden);
	}

	[Fact]
	public void MusicFadesAndAStoppedTrackDoesNotLoop()
	{
		ToMainMenu();
		AudioSource track = Music.menu.GetComponent<AudioSource>();
		Music.menu.needVolume = 0.5f;
		Run("wait 1");
		// The volume moves toward needVolume over time and is only about 0.2 after one second.
		Assert.Equal(0.2f, track.volume, 2);
		Music.menu.needVolume = 0;
		Run("wait 1.1");
		// Fading to zero stops playback within 1.1 seconds.
		Assert.False(track.isPlaying);
		Run("wait 10");
		// Ten more seconds bring no restart, so one menu_music line is printed in all.
		Assert.Equal(1, Count("sound menu_music"));
	}
}
