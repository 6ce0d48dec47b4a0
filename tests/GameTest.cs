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
		Console.SetError(Log);
		Scenes.Register();
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		GoogleIAB.SetTestAnswers(null, false);
		Restart();
	}

	// A new start of the game on the menu, the stored preferences kept.
	protected static void Restart()
	{
		Engine.Reset();
		UIMgr.Instance.ClearAllView();
		GarageViewBtn.index = 0;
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

	// Settings and analytics as an earlier session saved them.
	protected static void Saved(SettingsStore settings, AnalyticsStore analytics)
	{
		SaveDataManager store = new SaveDataManager();
		PlayerPrefs.SetString("SavedData_Settings", store.EncryptData(settings));
		PlayerPrefs.SetString("SavedData_Analytics", store.EncryptData(analytics));
	}

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	protected static bool Shown(string name) => GameObject.Find(name) != null;

	protected static string Label(string name) => Find<UILabel>(name).text;

	protected int Count(string text) => Log.ToString().Split(text).Length - 1;

	public void Dispose() => Console.SetError(StandardError);
}
