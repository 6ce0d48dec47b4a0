using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on a clean store, and keeps what it logs.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Log = new StringWriter();
	readonly TextWriter StandardError = Console.Error;

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		UIMgr.Instance.ClearAllView();
		GarageViewBtn.index = 0;
		GoogleIAB.SetTestAnswers(null, false);
		Console.SetError(Log);
		Scenes.Register();
		SceneManager.LoadScene(0);
		Engine.Frame();
	}

	protected static string Run(params string[] lines) => string.Concat(lines.Select(Commands.Run));

	// Start, the garage's truck, Play, and the frames the loading and the level start take.
	protected static void EnterGame(int truck = 0)
	{
		Run("click GameStart_Btn");
		for (int i = 0; i < truck; i++)
			Run("click R_Btn");
		Run("click Play_Btn", "wait 4");
	}

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public void Dispose() => Console.SetError(StandardError);
}
