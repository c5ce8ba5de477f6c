using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game anew from the start's scenes, types commands and reads what is
/// printed. Settings live in a temporary folder.
/// </summary>
public abstract class GameTest
{
	protected static readonly string dataPath = Path.Combine(Path.GetTempPath(), "space-shooter-tests");
	protected readonly StringWriter output = new StringWriter();

	static GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		Scenes.Register();
	}

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("RUNTIME_PLATFORM", null);
		File.Delete(Path.Combine(Application.persistentDataPath, "settings.xml"));
		Settings.Load();
		Engine.Reset();
		Engine.Output = output;
		LevelController.Level = 1;
		LevelController.Points = 0;
		Application.LoadLevel("logo");
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Engine.Execute(command);
		}
	}

	protected string Printed
	{
		get { return output.ToString(); }
	}

	protected int Count(string text)
	{
		return Printed.Split('\n').Count(line => line.Contains(text));
	}

	protected void ToMainMenu()
	{
		Run("down Space", "wait 0.1", "up Space", "wait 1");
	}

	/// <summary>
	/// New game from the main menu, past the arrival sequence.
	/// </summary>
	protected void NewGame()
	{
		ToMainMenu();
		Run("click 640 480", "wait 5");
	}

	protected static Enemy[] Enemies()
	{
		return GameObject.Find("Game").GetComponentsInChildren<Enemy>();
	}

	/// <summary>
	/// Keeps the enemy twelve units ahead of the hero and fires until it dies.
	/// </summary>
	protected void Kill(Enemy enemy)
	{
		Transform hero = Hero.Instance.thisTransform;
		Run("down Mouse0");
		for (int i = 0; i < 600 && enemy != null; i++)
		{
			enemy.transform.position = hero.position + hero.rotation * Vector3.forward * 12;
			Run("wait 0");
		}
		Run("up Mouse0", "wait 0.3");
	}

	protected void KillAll()
	{
		foreach (Enemy enemy in Enemies())
		{
			Kill(enemy);
		}
	}

	protected static bool Shown<T>() where T : Component
	{
		GameObject shown = GameObject.Find(typeof(T).Name);
		return shown != null && shown.GetComponent<T>() != null;
	}
}
