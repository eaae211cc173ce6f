// The host example plays Unity's part: it registers the scene builders (Scenes.cs, in place of the
// editor's scene files), then the engine stand-in's console player loads the first scene, runs the
// frames and reads the typed commands from standard input.
//   dotnet run --project example/Host [-- --scene NAME] [--play-to-win]
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "main_menu";
		bool playToWin = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
			else if (args[i] == "--play-to-win") playToWin = true;
		}
		Scenes.RegisterAll(playToWin);
		Player.Run(scene, Console.In);
	}
}
