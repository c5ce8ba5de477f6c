// Stand-in for the Unity engine: application, screen, time, log and resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		WP8Player = 26
	}

	public static class Application
	{
		/// <summary>
		/// The folder named by PERSISTENT_DATA_PATH, else one in the user's local data folder.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SpaceShooter");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// A desktop player unless RUNTIME_PLATFORM names another (Android, IPhonePlayer ...).
		/// </summary>
		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform value;
				return Enum.TryParse(Environment.GetEnvironmentVariable("RUNTIME_PLATFORM"), out value) ? value : RuntimePlatform.LinuxPlayer;
			}
		}

		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Works at once: the lines after the call already see the new scene.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		/// <summary>
		/// The run ends after this frame.
		/// </summary>
		public static void Quit()
		{
			if (!Engine.quitting)
			{
				Engine.Print("quit");
				Engine.quitting = true;
			}
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool lockCursor { get; set; }
	}

	/// <summary>
	/// 60 frames a second of game time, however fast the machine runs.
	/// </summary>
	public static class Time
	{
		public const float frameTime = 1.0f / 60.0f;
		internal static float levelLoadTime;

		public static float deltaTime { get { return frameTime; } }
		public static float time { get { return Engine.frameCount * frameTime; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Engine.Print("warning: " + message);
		}

		public static void LogError(object message)
		{
			Engine.Print("error: " + message);
		}
	}

	/// <summary>
	/// Serves what the start registered; a Material that was not is a blank one.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// A game object registered here is a prefab: it stays out of the scene and Instantiate
		/// copies it.
		/// </summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject prefab)
			{
				prefab.asset = true;
				prefab.keep = true;
			}
			assets[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			if (Load(path) is T asset)
			{
				return asset;
			}
			if (typeof(T) == typeof(Material))
			{
				var blank = new Material(path.Substring(path.LastIndexOf('/') + 1));
				assets[path] = blank;
				return blank as T;
			}
			return null;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
