/*
 * Drives the game only through typed commands and checks each job a player sees, from leaving the
 * logo to quitting. Every test starts on the logo scene prepared by the GameTest constructor and
 * reaches its state through ToMainMenu, NewGame and Kill. It then checks engine state directly,
 * such as the loaded level, static counters and scene objects. It also reads what the engine
 * printed, through Printed and Count. The game state is static and shared, so the tests run one at
 * a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job the game must do, from the start on typed commands.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void LogoLeadsToMainMenuOnAnyKey()
	{
		// A key press alone, with no release, leaves the logo within half a second; the
		// five-second timeout without a key is checked in RuleTests.
		Run("down Space", "wait 0.5");
		Assert.Equal("mainmenu", Application.loadedLevelName);
		Assert.True(Shown<MainMenuInterface>());
	}

	[Fact]
	public void MainMenuButtonsWorkByClickAndTouch()
	{
		ToMainMenu();
		// Touch id 1 is pressed and lifted at the point that a mouse click uses to open settings,
		// so the main menu must answer touch too.
		Run("touch 1 640 360", "wait 0.1", "lift 1", "wait 1");
		Assert.True(Shown<SettingsInterface>());
		Assert.False(Shown<MainMenuInterface>());
		// A device reports a tap as the mouse too: the toggle still switches once.
		Run("mouse 640 480", "touch 2 640 480", "down Mouse0", "wait 0", "lift 2", "up Mouse0", "wait 0");
		// Sound starts enabled because the constructor deletes settings.xml before Settings.Load,
		// so one switch leaves it false; a switch counted twice would bring it back to true and
		// fail here.
		Assert.False(Settings.SoundEnabled);
	}

	[Fact]
	public void SettingsToggleSaveAndComeBack()
	{
		ToMainMenu();
		// In settings, 640 480 switches sound and 640 360 switches music, and both start on, so
		// one click each turns both off.
		Run("click 640 360", "wait 1", "click 640 480", "click 640 360", "wait 0.5");
		// dataPath is the folder handed to the game through PERSISTENT_DATA_PATH, so this reads
		// the file the game itself wrote.
		Assert.Contains("sound=\"false\"", File.ReadAllText(Path.Combine(dataPath, "settings.xml")));
		Settings.Load();
		Assert.False(Settings.SoundEnabled);
		Assert.False(Settings.MusicEnabled);
		// In settings this point leads back to the main menu, while in the main menu the same
		// point quits, as ExitButtonQuits shows.
		Run("click 640 240", "wait 1");
		Assert.True(Shown<MainMenuInterface>());
	}

	[Fact]
	public void NewGameBuildsTheLevel()
	{
		ToMainMenu();
		Run("click 640 480", "wait 1");
		// One second into a new game, inertial motion is still paused for the arrival; NewGame
		// waits five seconds to get past it.
		Assert.True(InertialObject.paused);
		// At five seconds in all, play is running, and the screen dump lets the HUD labels be read
		// from Printed.
		Run("wait 4", "screen");
		Assert.False(InertialObject.paused);
		Assert.Equal(200, Hero.Life);
		Assert.Equal(3, LevelController.EnemyCount);
		// Layer 9 holds the colliders that the shooting tests treat as asteroids, and a level must
		// build more than a hundred of them.
		Assert.True(GameObject.Find("Game").GetComponentsInChildren<SphereCollider>().Count(c => c.gameObject.layer == 9) > 100);
		Assert.Contains("\"200\"", Printed);
		Assert.Contains("\"3\"", Printed);
		Assert.Contains("mark_enemy", Printed);
	}

	[Fact]
	public void FlightThrustsRollsAndKeepsGoing()
	{
		NewGame();
		Transform hero = Hero.Instance.thisTransform;
		Vector3 start = hero.position;
		Run("down W", "wait 1", "screen", "up W", "wait 0.1");
		// The rear engine effect must be on screen while W is held.
		Assert.Contains("engine_back engine", Printed);
		Vector3 coasting = hero.position;
		Run("wait 1");
		// With no key held, the hero still covers more than ten units in the next second.
		Assert.True((hero.position - coasting).magnitude > 10);
		// The net move since the start must point along the hero's forward axis, so thrust pushes
		// forward.
		Assert.True(Vector3.Dot(hero.position - start, hero.rotation * Vector3.forward) > 0);
		Quaternion before = hero.rotation;
		Run("down Q", "mouse 100 0", "wait 0.5", "up Q");
		// Both the up axis and the forward axis must turn by more than five degrees, so the input
		// must roll and also steer.
		Assert.True(Vector3.Angle(before * Vector3.up, hero.rotation * Vector3.up) > 5);
		Assert.True(Vector3.Angle(before * Vector3.forward, hero.rotation * Vector3.forward) > 5);
	}

	[Fact]
	public void ShootingFiresCannonsInTurnAndSparksOnAsteroids()
	{
		NewGame();
		Transform hero = Hero.Instance.thisTransform;
		// The first layer-9 collider becomes the target; it is enlarged threefold and placed
		// thirty units straight ahead of the hero.
		Transform asteroid = GameObject.Find("Game").GetComponentsInChildren<SphereCollider>().First(c => c.gameObject.layer == 9).transform;
		asteroid.localScale = Vector3.one * 3;
		hero.position = asteroid.position - hero.rotation * Vector3.forward * 30;
		ParticleSystem sparks = GameObject.Find("EmitController").GetComponent<ParticleSystem>();
		int sparkCount = 0;
		Run("down Mouse0");
		for (int i = 0; i < 30; i++)
		{
			Run("wait 0");
			// The peak particle count is kept because sparks can fade before the loop ends.
			sparkCount = System.Math.Max(sparkCount, sparks.particleCount);
		}
		Run("up Mouse0");
		Assert.True(sparkCount > 0);
		Assert.True(Count("sound laser_2") >= 2);
	}

	[Fact]
	public void FiveHitsKillAnEnemy()
	{
		NewGame();
		Enemy enemy = Enemies()[0];
		GameObject wreck = enemy.gameObject;
		Kill(enemy);
		// Kill stops once the Enemy component compares null, yet its game object is still there,
		// so death leaves a wreck.
		Assert.True(wreck != null);
		Assert.Equal(2, LevelController.EnemyCount);
		// One kill is worth 100 points.
		Assert.Equal(100, LevelController.Points);
		Assert.Equal(1, Count("sound blow"));
		// Two enemy marks remain on the compass, one for each enemy still alive.
		Assert.Equal(2, GameObject.Find("compass").GetComponentsInChildren<MeshRenderer>().Count(r => r.sharedMaterial.name == "mark_enemy"));
		Run("screen");
		Assert.Contains("\"2\"", Printed);
	}

	[Fact]
	public void HeroDiesAtZeroLife()
	{
		ToMainMenu();
		Run("click 640 480");
		// Life is set to 2 after the click and before the arrival wait, so that the enemy placed
		// thirty units ahead can end the hero within five seconds.
		LevelController.Life = 2;
		Run("wait 5");
		Transform hero = Hero.Instance.thisTransform;
		Enemies()[0].transform.position = hero.position + hero.rotation * Vector3.forward * 30;
		Run("wait 5");
		Assert.True(Hero.Instance == null);
		Assert.True(Shown<LoseInterface>());
		Assert.True(Count("sound blow") >= 1);
	}

	[Fact]
	public void HudShowsHyperjumpReadyWithNoEnemyLeft()
	{
		NewGame();
		KillAll();
		// Three seconds after the last kill, the HUD text and the jump sound show the jump is
		// ready.
		Run("wait 3", "screen");
		Assert.Contains("\"Hyperjump ready\"", Printed);
		Assert.True(Count("sound jump") >= 1);
		Run("wait 5", "screen");
		// By eight seconds the HUD text has changed to the key prompt.
		Assert.Contains("\"Press <H> to jump\"", Printed);
	}

	[Fact]
	public void HyperjumpLeadsToTheNextLevel()
	{
		NewGame();
		KillAll();
		Run("down H", "wait 0.1", "up H");
		// Life is read just after the jump starts, so the next level can be checked to keep it.
		int life = Hero.Life;
		// Presses during the departure and during its loading fade start no other jump.
		Run("wait 1", "down H", "wait 0.1", "up H", "wait 1.6", "down H", "wait 0.1", "up H");
		Run("wait 4");
		Assert.Equal(2, LevelController.Level);
		// Level 2 holds five enemies where level 1 held three.
		Assert.Equal(5, LevelController.EnemyCount);
		Assert.Equal(life, Hero.Life);
	}

	[Fact]
	public void PauseOpensAndResumes()
	{
		NewGame();
		// Outside Android, Escape opens pause rather than quitting; BackKeyQuitsOnAndroidOnly
		// covers the other branch.
		Run("down Escape", "wait 0.1", "up Escape", "wait 0.5");
		Assert.True(Shown<PauseInterface>());
		Assert.True(InertialObject.paused);
		Assert.False(Engine.HasQuit);
		// 640 420 on the pause screen resumes play.
		Run("click 640 420", "wait 0.5");
		Assert.True(Shown<GameInterface>());
		Assert.False(InertialObject.paused);
		// 1220 660 on the game HUD opens pause again, and 640 300 there returns to the main menu.
		Run("click 1220 660", "wait 0.5", "click 640 300", "wait 1");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void LoseScreenShowsLevelAndPointsAndGoesBack()
	{
		NewGame();
		// A hit of 500 exceeds the starting life of 200.
		Hero.Instance.Hit(Vector3.zero, 500);
		Run("wait 1", "screen");
		// The doubled spaces around the level number are part of the printed text.
		Assert.Contains("\"You lose after  1  hyperjump\"", Printed);
		Assert.Contains("\"and gained 0 points\"", Printed);
		Run("click 640 90", "wait 1");
		Assert.True(Shown<MainMenuInterface>());
	}

	[Fact]
	public void CompassMarksEnemiesAndHidesFarOnes()
	{
		NewGame();
		Transform hero = Hero.Instance.thisTransform;
		Enemy enemy = Enemies()[0];
		// An enemy fifty units along world z counts as near, and its mark sits within half a unit
		// of local (0, 0, -0.4).
		enemy.transform.position = hero.position + new Vector3(0, 0, 50);
		Run("wait 0");
		Transform compass = GameObject.Find("compass").transform;
		Assert.Contains(compass.GetComponentsInChildren<MeshRenderer>(), r => r.sharedMaterial.name == "mark_enemy" && (r.transform.localPosition - new Vector3(0, 0, -0.4f)).magnitude < 0.5f);
		enemy.transform.position = hero.position + new Vector3(0, 0, 500);
		Run("wait 0");
		// At 500 units the mark is kept but moved to local x = 100.
		Assert.Contains(compass.GetComponentsInChildren<MeshRenderer>(), r => r.sharedMaterial.name == "mark_enemy" && r.transform.localPosition.x == 100);
	}

	[Fact]
	public void SoundsPlayUnlessSoundIsOff()
	{
		ToMainMenu();
		Run("click 640 360", "wait 1");
		Assert.Equal(1, Count("sound button"));
		Run("click 640 480", "click 640 360", "click 640 240", "wait 1");
		// The first click turns sound off without a sound, so three more clicks leave the count at
		// one.
		Assert.Equal(1, Count("sound button"));
	}

	[Fact]
	public void MusicLoopsAndFollowsTheToggle()
	{
		ToMainMenu();
		Run("wait 11");
		// After about eleven seconds on the menu, the track must have started twice at full
		// volume.
		Assert.Equal(2, Count("sound menu_music 1.00"));
		Run("click 640 360", "wait 1", "click 640 360");
		// Opening settings and switching music off drops the current source volume to zero.
		Assert.Equal(0, Music.currentSource.volume);
		Run("click 640 360");
		// Switching music back on prints the track at volume 0.50.
		Assert.Contains("sound menu_music 0.50", Printed);
	}

	[Fact]
	public void ExitButtonQuits()
	{
		ToMainMenu();
		Run("click 640 240");
		// Quitting is recorded as soon as the click is handled, so no wait is needed.
		Assert.True(Engine.HasQuit);
		Assert.Contains("quit", Printed);
	}

	[Fact]
	public void FpsCounterIsOnScreen()
	{
		Run("wait 2.5", "screen");
		// The counter must read 60 or 61 after 2.5 seconds on the logo.
		Assert.Matches("gui \"6[01]\"", Printed);
	}

	[Fact]
	public void MenuCameraRigPansZoomsAndRotates()
	{
		ToMainMenu();
		Transform rig = GameObject.Find("Control").transform;
		Transform camera = rig.FindChild("Main Camera");
		Vector3 position = rig.position;
		// A left drag from (600, 300) to (650, 320) pans the rig.
		Run("mouse 600 300", "down Mouse0", "wait 0.1", "mouse 650 320", "wait 0.1", "up Mouse0", "wait 1");
		Assert.True((rig.position - position).magnitude > 1);
		float distance = camera.localPosition.z;
		Run("wheel 1", "wait 1");
		Assert.True(camera.localPosition.z > distance);
		float yaw = rig.eulerAngles.y;
		Run("down Mouse2", "wait 0.1", "mouse 700 320", "wait 0.1", "up Mouse2", "wait 0.1");
		// A middle drag turns the rig about y; a precision of 1 compares the angles to one
		// decimal.
		Assert.NotEqual(yaw, rig.eulerAngles.y, 1);
		position = rig.position;
		Run("down D", "wait 1", "up D");
		Assert.True((rig.position - position).magnitude > 5);
	}

	[Fact]
	public void EffectsWorkForTheirCallers()
	{
		NewGame();
		Vector3 ahead = Hero.Instance.thisTransform.position + Hero.Instance.thisTransform.rotation * Vector3.forward * 20;
		// The effects are called directly, as their callers would call them, without any game
		// input.
		LaserImpulse.Emit(ahead, ahead + Vector3.up, 0.5f);
		TextEffect.Show(ahead, "+100", Color.white);
		EmitController.Emit(ahead);
		ChangeCameraFOW.Change(30, 0.5f);
		Run("wait 0.3", "screen");
		Assert.Contains("\"+100\"", Printed);
		Assert.Contains("LaserRay", Printed);
		Run("wait 2");
		Assert.Equal(30, MainCamera.mainCamera.fieldOfView);
		// After two more seconds the field of view has reached 30 and the floating label is gone.
		Assert.Null(GameObject.Find("Label"));
	}
}
