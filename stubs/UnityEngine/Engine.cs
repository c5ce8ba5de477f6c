// Stand-in for the Unity engine: the player loop. It holds the scene's objects, runs the frames,
// loads the levels the start registered, reads the typed commands and prints what the game shows
// and plays. Nothing is rendered and no sound is heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<AudioSource> startedSources = new List<AudioSource>();
		internal static int frameCount;
		internal static bool quitting;

		private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		private static readonly List<MonoBehaviour> pendingAwakes = new List<MonoBehaviour>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		private static int loading;

		/// <summary>
		/// Where the printed lines go.
		/// </summary>
		public static TextWriter Output = Console.Out;

		public static bool HasQuit { get { return quitting; } }

		/// <summary>
		/// A scene: the code that builds its objects, as the editor's scene would hold them.
		/// </summary>
		public static void AddLevel(string name, Action build)
		{
			levels[name] = build;
		}

		public static void Print(string line)
		{
			Output.WriteLine(Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + line);
		}

		internal static void PrintSound(AudioClip clip, float volume)
		{
			Print("sound " + clip.name + " " + volume.ToString("0.00", CultureInfo.InvariantCulture));
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return components.OfType<T>().Where(c => !c.destroyed);
		}

		internal static void Register(Component component)
		{
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				behaviour.activeFrom = frameCount + 1;
				behaviours.Add(behaviour);
			}
			if (component is Collider collider)
			{
				colliders.Add(collider);
			}
		}

		// LIFETIME

		internal static void BeginLoad()
		{
			loading++;
		}

		/// <summary>
		/// Awake runs for a loaded scene or copy only once all of it is built.
		/// </summary>
		internal static void EndLoad()
		{
			if (--loading == 0)
			{
				MonoBehaviour[] waiting = pendingAwakes.ToArray();
				pendingAwakes.Clear();
				foreach (MonoBehaviour behaviour in waiting)
				{
					if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
					{
						Awake(behaviour);
					}
				}
			}
		}

		internal static void Awake(MonoBehaviour behaviour)
		{
			if (behaviour.awoken)
			{
				return;
			}
			if (loading > 0)
			{
				if (!pendingAwakes.Contains(behaviour))
				{
					pendingAwakes.Add(behaviour);
				}
				return;
			}
			behaviour.awoken = true;
			// Only Awake is sent here; Unity follows Awake at once with OnEnable for an enabled
			// behaviour, and this stub never sends OnEnable.
			Send(behaviour, "Awake");
		}

		internal static void Activated(GameObject go)
		{
			foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>())
			{
				behaviour.activeFrom = frameCount + 1;
				Awake(behaviour);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj is object)
			{
				pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		/// <summary>
		/// A game object takes its children and components with it; OnDestroy runs for each
		/// behaviour that woke, while all of them are still there.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component[] parts = !(go is null) ? go.GetComponentsInChildren<Component>(true) : obj is Component part ? new[] { part } : new Component[0];
			// Only OnDestroy is sent; Unity sends OnDisable to each enabled behaviour before
			// OnDestroy, and this stub skips that.
			foreach (MonoBehaviour behaviour in parts.OfType<MonoBehaviour>())
			{
				if (behaviour.awoken && !behaviour.destroyed)
				{
					Send(behaviour, "OnDestroy");
				}
			}
			foreach (Component component in parts)
			{
				if (component is AudioSource source)
				{
					source.Stop();
				}
				component.destroyed = true;
				component.gameObject.destroyed |= component is Transform;
			}
			if (!(go is null))
			{
				go.transform.SetParentLocal(null);
			}
			else if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		private static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
		}

		internal static void LoadLevel(string name)
		{
			Action build;
			if (!levels.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent is null && !go.keep)
				{
					DestroyNow(go);
				}
			}
			Compact();
			Application.loadedLevelName = name;
			Time.levelLoadTime = Time.time;
			BeginLoad();
			build();
			EndLoad();
		}

		/// <summary>
		/// Destroys everything, the kept objects too, and starts time, input and random anew.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent is null && !go.asset)
				{
					DestroyNow(go);
				}
			}
			Compact();
			pendingDestroys.Clear();
			startedSources.Clear();
			GUI.texts.Clear();
			Input.Reset();
			Random.Reset();
			frameCount = 0;
			Time.levelLoadTime = 0;
			quitting = false;
		}

		// FRAMES

		private static void Send(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = Message(behaviour.GetType(), message);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				Print(inner.GetType().Name + ": " + inner.Message + " (" + behaviour.GetType().Name + "." + message + ")" + (inner.StackTrace ?? string.Empty).Split('\n')[0].TrimEnd());
			}
		}

		private static MethodInfo Message(Type type, string message)
		{
			Dictionary<string, MethodInfo> known;
			if (!messages.TryGetValue(type, out known))
			{
				messages[type] = known = new Dictionary<string, MethodInfo>();
			}
			MethodInfo method;
			if (!known.TryGetValue(message, out method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == 0);
				}
				known[message] = method;
			}
			return method;
		}

		private static bool Ready(MonoBehaviour behaviour)
		{
			return !behaviour.destroyed && behaviour.enabled && frameCount >= behaviour.activeFrom && behaviour.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// One frame: Start for the behaviours new to it, Update, OnGUI, then the sounds, the
		/// particles and the destroys that are due.
		/// </summary>
		public static void Frame()
		{
			frameCount++;
			Input.BeginFrame();
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!behaviour.started && Ready(behaviour))
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			// FixedUpdate and LateUpdate are never sent, and physics never steps, so no collision
			// or trigger messages arrive, unlike Unity, which sends all of these during its frame.
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.started && Ready(behaviour))
				{
					Send(behaviour, "Update");
				}
			}
			GUI.texts.Clear();
			// OnGUI runs once per frame here, whereas Unity calls it once for each GUI event, at
			// least a layout pass and a repaint per frame.
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (behaviour.started && Ready(behaviour))
				{
					Send(behaviour, "OnGUI");
				}
			}
			foreach (AudioSource source in Live<AudioSource>())
			{
				source.Tick(Time.deltaTime);
			}
			foreach (ParticleSystem system in Live<ParticleSystem>())
			{
				system.Tick(Time.deltaTime);
			}
			foreach (AudioSource source in startedSources)
			{
				if (!source.destroyed && source.isPlaying)
				{
					PrintSound(source.clip, source.volume);
				}
			}
			startedSources.Clear();
			var due = pendingDestroys.Where(d => d.Value <= Time.time + 1e-4f).ToList();
			pendingDestroys.RemoveAll(due.Contains);
			foreach (var destroy in due)
			{
				DestroyNow(destroy.Key);
			}
			Compact();
		}

		// COMMANDS

		/// <summary>
		/// Runs the typed commands until the input ends or the game quits.
		/// </summary>
		public static void Run(TextReader input)
		{
			string line;
			while (!quitting && (line = input.ReadLine()) != null)
			{
				Execute(line);
			}
		}

		public static void Execute(string line)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return;
			}
			float[] numbers = new float[words.Length - 1];
			bool numeric = true;
			for (int i = 1; i < words.Length; i++)
			{
				numeric &= float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]);
			}
			KeyCode key = KeyCode.None;
			bool isKey = words.Length == 2 && Enum.TryParse(words[1], out key) && !int.TryParse(words[1], out _);
			switch (words[0])
			{
				case "wait" when numeric && numbers.Length == 1:
					int frames = Math.Max(1, (int)Math.Round(numbers[0] / Time.frameTime));
					for (int i = 0; i < frames && !quitting; i++)
					{
						Frame();
					}
					return;
				case "down" when isKey:
					Input.Press(key);
					return;
				case "up" when isKey:
					Input.Release(key);
					return;
				case "mouse" when numeric && numbers.Length == 2:
					Input.MoveMouse(numbers[0], numbers[1]);
					return;
				case "wheel" when numeric && numbers.Length == 1:
					Input.Wheel(numbers[0]);
					return;
				case "click" when numeric && numbers.Length == 2:
					Input.MoveMouse(numbers[0], numbers[1]);
					Input.Press(KeyCode.Mouse0);
					Frame();
					Input.Release(KeyCode.Mouse0);
					if (!quitting)
					{
						Frame();
					}
					return;
				case "touch" when numeric && numbers.Length == 3:
					Input.PutFinger((int)numbers[0], numbers[1], numbers[2]);
					return;
				case "lift" when numeric && numbers.Length == 1:
					Input.LiftFinger((int)numbers[0]);
					return;
				case "screen" when words.Length == 1:
					PrintScreen();
					return;
			}
			Print("unknown command: " + line.Trim() + " (wait S, down NAME, up NAME, mouse X Y, wheel D, click X Y, touch ID X Y, lift ID, screen)");
		}

		// WHAT THE CAMERAS SHOW

		private static string Format(float value)
		{
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Each active camera, then what it draws nearest first with its pixel, then the GUI texts.
		/// </summary>
		public static void PrintScreen()
		{
			foreach (Camera camera in Live<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).OrderBy(c => c.depth).ToList())
			{
				Print("camera " + camera.name + " at " + camera.transform.position + " rotation " + camera.transform.eulerAngles
					+ (camera.isOrthoGraphic ? " size " + Format(camera.orthographicSize) : " fov " + Format(camera.fieldOfView)));
				var seen = new List<KeyValuePair<float, string>>();
				foreach (Component drawn in components)
				{
					Vector3 pivot;
					string text;
					if (drawn is Renderer renderer && renderer.enabled && renderer.Visible)
					{
						pivot = renderer.Pivot;
						TextMesh textMesh = renderer.GetComponent<TextMesh>();
						text = textMesh != null ? "\"" + textMesh.text + "\"" : renderer.name + " " + (renderer.sharedMaterial == null ? "(no material)" : renderer.sharedMaterial.name);
					}
					else if (drawn is ParticleSystem system && system.particleCount > 0)
					{
						pivot = system.Pivot;
						text = system.name + " " + system.particleCount + " particles";
					}
					else
					{
						continue;
					}
					if (drawn.destroyed || !drawn.gameObject.activeInHierarchy || (camera.cullingMask & (1 << drawn.gameObject.layer)) == 0)
					{
						continue;
					}
					Vector3 pixel = camera.WorldToScreenPoint(pivot);
					if (pixel.z > camera.nearClipPlane && pixel.z < camera.farClipPlane && pixel.x >= 0 && pixel.x <= Screen.width && pixel.y >= 0 && pixel.y <= Screen.height)
					{
						seen.Add(new KeyValuePair<float, string>(pixel.z, text + " at (" + (int)pixel.x + ", " + (int)pixel.y + ")"));
					}
				}
				foreach (var item in seen.OrderBy(s => s.Key))
				{
					Print("  " + item.Value);
				}
			}
			foreach (string text in GUI.texts)
			{
				Print("gui \"" + text + "\"");
			}
		}
	}
}
