using System;
using UnityEngine;

/// <summary>
/// Loads the logo scene and runs frames on the commands typed on standard input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("logo");
		Engine.Run(Console.In);
	}
}
