// The host example: does what the engine would do to start the game. It registers the menu and game
// scenes, loads the menu, then runs one command a line from standard input until its end.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		SceneManager.LoadScene(0);
		Engine.Frame();
		Console.WriteLine("Menu loaded. Commands: click, send, key, controller, stick, tilt, focus, wait, show.");
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Commands.Run(line));
		Engine.Quit();
	}
}
