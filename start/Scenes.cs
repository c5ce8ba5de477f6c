/*
 * Register fills the resource table with silent sounds and prefabs, then maps each scene name to
 * the method that builds it. The scene methods do not run here; Engine runs one each time its name
 * is loaded, so they can look up what RegisterResources put in place. Prefabs and scene objects
 * are put together from small helpers that add children, meshes with materials looked up by name,
 * shield layers, cameras and HUD labels. Serialized writes private fields by reflection where the
 * editor would fill them in.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes and resources, built in code as the editor's scenes and prefabs would hold them:
/// only names, layers, tags, children and the fields the editor sets.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// World cameras leave this layer out of their culling mask, and HUD labels and the logo are
	/// put on it.
	/// </summary>
	private const int interfaceLayer = Interface.INTERFACE_LAYER;
	/// <summary>
	/// Layer given to every asteroid prefab.
	/// </summary>
	private const int asteroidLayer = 9;

	public static void Register()
	{
		RegisterResources();
		Engine.AddLevel("logo", Logo);
		Engine.AddLevel("mainmenu", MainMenu);
		Engine.AddLevel("gamescene", GameScene);
	}

	// RESOURCES

	private static void RegisterResources()
	{
		Sound("laser_2", 0.3f);
		Sound("blow", 1.5f);
		Sound("blow_2", 1.5f);
		Sound("jump", 1.0f);
		Sound("button", 0.2f);
		Sound("menu_music", 10.0f);
		Sound("game_music", 10.0f);

		// Children are added after registration, and Resources keeps this same object, so they are
		// part of the prefab that gets copied.
		GameObject enemy = Prefab("Prefabs/enemy");
		Model(enemy.transform, "hull", Vector3.zero, "enemy");
		for (int i = 0; i < 2; i++)
		{
			// Turret 0 sits 1.2 to the left of the hull's centre and turret 1 sits 1.2 to the
			// right, both 0.6 up.
			GameObject turret = Child(enemy.transform, "turret_" + i, new Vector3(i == 0 ? -1.2f : 1.2f, 0.6f, 0));
			turret.AddComponent<TurretRotator>();
			// The cannon sits at its turret's origin, so it moves and turns with the turret.
			Child(turret.transform, "turret_cannon", Vector3.zero).AddComponent<Cannon>();
		}
		Shields(enemy.transform, "enemy_shield");
		Child(enemy.transform, "engine", new Vector3(0, 0, -2)).AddComponent<EngineController>();

		// These give Enviroment/big_asteroid_0 to _3, med_asteroid_0 to _2 and small_asteroid_0 to
		// _3, eleven prefabs in all.
		Asteroids("big_asteroid_", 4);
		Asteroids("med_asteroid_", 3);
		Asteroids("small_asteroid_", 4);
	}

	private static void Sound(string name, float length)
	{
		// The length in seconds becomes a sample count at 44100 Hz mono. For example, 1.5 gives
		// 66150 samples, which AudioClip.Create turns back into a length of 1.5 s.
		Resources.Register("Sounds/" + name, AudioClip.Create(name, (int)(length * 44100), 1, 44100, false));
	}

	private static GameObject Prefab(string path)
	{
		// The object is named after the last path segment, so "Prefabs/enemy" gives "enemy". A
		// path with no '/' keeps its whole text, because LastIndexOf returns -1.
		GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Register(path, prefab);
		return prefab;
	}

	private static void Asteroids(string name, int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject asteroid = Prefab("Enviroment/" + name + i);
			asteroid.layer = asteroidLayer;
			asteroid.AddComponent<MeshFilter>();
			// The first Load stores a blank material under this path, so every asteroid shares
			// that one Material object.
			asteroid.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/asteroid");
			asteroid.AddComponent<SphereCollider>().radius = 1.0f;
		}
	}

	// PARTS

	private static GameObject Child(Transform parent, string name, Vector3 position)
	{
		// Only the local position is set, unlike Utils.CreateGameObject; rotation and scale stay
		// as a new object has them. A null parent leaves the object at the root.
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		child.transform.localPosition = position;
		return child;
	}

	private static GameObject Model(Transform parent, string name, Vector3 position, string material)
	{
		GameObject model = Child(parent, name, position);
		model.AddComponent<MeshFilter>();
		model.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/" + material);
		return model;
	}

	private static void Shields(Transform parent, string material)
	{
		// Three shield models sit on top of each other at the parent's origin, and each has its
		// own ShieldEffect.
		for (int i = 0; i < 3; i++)
		{
			Model(parent, "shield_" + i, Vector3.zero, material).AddComponent<ShieldEffect>();
		}
	}

	/// <summary>
	/// Sets a private [SerializeField] as the editor's inspector does.
	/// </summary>
	private static void Serialized(object target, string field, object value)
	{
		// Only non-public instance fields declared on the object's own class are found; a private
		// field of a base class is not. A wrong name makes GetField return null, and the SetValue
		// call then throws a NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	private static void AddMusic()
	{
		foreach (string name in new[] { "menu_music", "game_music" })
		{
			// Each object is named after its clip, and GameObject.Find below picks it up again by
			// that name.
			new GameObject(name).AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Sounds/" + name);
		}
		GameObject.Find("menu_music").AddComponent<Music>();
		GameObject.Find("game_music").AddComponent<Music>();
	}

	private static Camera SceneCamera(Transform parent, string name, Vector3 position)
	{
		GameObject cameraObject = Child(parent, name, position);
		// This tag is what Unity's Camera.main looks for.
		cameraObject.tag = "MainCamera";
		Camera camera = cameraObject.AddComponent<Camera>();
		// Every layer bit is set except the interface layer's, so HUD text and the logo are left
		// to another camera.
		camera.cullingMask = ~(1 << interfaceLayer);
		cameraObject.AddComponent<MainCamera>();
		cameraObject.AddComponent<ChangeCameraFOW>();
		return camera;
	}

	private static StarField Stars()
	{
		GameObject stars = new GameObject("StarField");
		StarField field = stars.AddComponent<StarField>();
		Material material = Resources.Load<Material>("Materials/stars");
		Serialized(field, "material", material);
		// No MeshRenderer is added in this method, so GetComponent here needs one to be on the
		// object already. The same material goes into StarField's private field and onto the
		// renderer.
		stars.GetComponent<MeshRenderer>().sharedMaterial = material;
		return field;
	}

	private static Label HudLabel(Transform parent, string name, Vector3 position, ElementLink link, string text)
	{
		GameObject labelObject = Child(parent, name, position);
		labelObject.layer = interfaceLayer;
		Label label = labelObject.AddComponent<Label>();
		// The TextMesh is there because Label's RequireComponent adds it along with the Label.
		// Text and the 0.1 size are set directly, matching Label.Create's default.
		TextMesh textMesh = labelObject.GetComponent<TextMesh>();
		textMesh.text = text;
		textMesh.characterSize = 0.1f;
		labelObject.AddComponent<InterfaceElement>().link = link;
		return label;
	}

	// SCENES

	private static void Logo()
	{
		GameObject interfaceCamera = new GameObject("InterfaceCamera");
		interfaceCamera.transform.position = new Vector3(0, 0, -10);
		Camera camera = interfaceCamera.AddComponent<Camera>();
		interfaceCamera.AddComponent<InterfaceCamera>();
		// The interface camera at z -10 keeps the default culling mask, so it also draws the
		// interface layer.
		interfaceCamera.AddComponent<InterfaceCameraBorders>().interfaceCamera = camera;

		new GameObject("SoundEffects").AddComponent<SoundEffects>();
		new GameObject("FPS").AddComponent<FPS>().textStyle = new GUIStyle();

		// The logo is a root model on the interface layer, so only a camera that draws that layer
		// shows it.
		GameObject logo = Model(null, "Logo", Vector3.zero, "logo");
		logo.layer = interfaceLayer;
		logo.AddComponent<Logo>();
	}

	private static void MainMenu()
	{
		AddMusic();
		GameObject rig = new GameObject("Control");
		rig.AddComponent<Control>();
		rig.AddComponent<CameraController>();
		// The menu camera is a child of the Control rig, 12 units behind it.
		SceneCamera(rig.transform, "Main Camera", new Vector3(0, 0, -12));
		Stars();
	}

	private static void GameScene()
	{
		AddMusic();
		GameObject gameInterface = new GameObject("GameInterface");
		gameInterface.AddComponent<GameInterface>();
		HudLabel(gameInterface.transform, "enemy_label", new Vector3(-5, 5, 0), ElementLink.Left, "0");
		HudLabel(gameInterface.transform, "life_label", new Vector3(-5, 4, 0), ElementLink.Left, "0");
		HudLabel(gameInterface.transform, "hyper_jump", new Vector3(0, 2, 0), ElementLink.Absolute, "Hyperjump ready");
		Label pause = HudLabel(gameInterface.transform, "pause", new Vector3(5, 5, 0), ElementLink.Right, "pause");
		// The button goes on the pause label's own object, 2 by 1 in size, and is set up with the
		// method name ShowPauseMenu.
		InterfaceButton pauseButton = pause.gameObject.AddComponent<InterfaceButton>();
		pauseButton.size = new Vector3(2, 1, 1);
		pauseButton.TryToFindOwner();
		pauseButton.SetMethodName("ShowPauseMenu");

		new GameObject("Game").AddComponent<Game>();

		GameObject emitter = new GameObject("EmitController");
		emitter.AddComponent<ParticleSystem>().enableEmission = false;
		emitter.AddComponent<EmitController>();

		GameObject hero = new GameObject("Hero");
		// The star field gets the hero as its pivot before the hero has any children or
		// components.
		Stars().gameObject.AddComponent<MoveAsPivotObject>().pivotObject = hero;
		Child(hero.transform, "cannon_left", new Vector3(-1, 0, 1)).AddComponent<Cannon>();
		Child(hero.transform, "cannon_right", new Vector3(1, 0, 1)).AddComponent<Cannon>();
		Shields(hero.transform, "shield");
		string[] engines = { "engine_back", "engine_front", "engine_left", "engine_right" };
		Vector3[] places = { new Vector3(0, 0, -1.5f), new Vector3(0, 0, 1.5f), new Vector3(-1, 0, 0), new Vector3(1, 0, 0) };
		EngineController.EngineDirection[] directions = { EngineController.EngineDirection.Backward, EngineController.EngineDirection.Forward, EngineController.EngineDirection.Left, EngineController.EngineDirection.Right };
		// The three arrays pair up by index: entry 2, for example, is engine_left at (-1, 0, 0)
		// with direction Left.
		for (int i = 0; i < engines.Length; i++)
		{
			Serialized(Child(hero.transform, engines[i], places[i]).AddComponent<EngineController>(), "direction", directions[i]);
		}
		Camera mainCamera = SceneCamera(hero.transform, "Main Camera", new Vector3(0, 1.5f, -6));
		// The camera sits 1.5 above and 6 behind the hero, and StressCamera shakes this local
		// position.
		mainCamera.gameObject.AddComponent<StressCamera>();
		GameObject hyperJump = Child(mainCamera.transform, "HyperJump", Vector3.zero);
		Camera hyperCamera = hyperJump.AddComponent<Camera>();
		// Depth 1 draws after the main camera's default depth of 0, and PrintScreen also lists
		// cameras in depth order.
		hyperCamera.depth = 1;
		hyperCamera.cullingMask = ~(1 << interfaceLayer);
		Child(hyperJump.transform, "hyper_stars", new Vector3(0, 0, 5)).AddComponent<ParticleSystem>();
		hyperJump.AddComponent<HyperJump>();
		// Hero is added last, when its cannons, shields, engines and cameras already hang under
		// it.
		hero.AddComponent<Hero>();
	}
}
