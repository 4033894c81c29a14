// Runs the game through the start program, as `dotnet run --project start` does, in a fresh data folder.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	/// <summary>The stand-in display's modes, put back after a test that gives it others.</summary>
	readonly Resolution[] display = Screen.modes;

	protected Play() { Engine.output = null; }
	public void Dispose()
	{
		Screen.modes = display;
		foreach (string f in Directory.GetFiles(Path.GetDirectoryName(data), Path.GetFileName(data) + "*")) File.Delete(f);
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}

	/// <summary>The save file as the scripts name it: dataPath + "\" + name.</summary>
	protected string Save(string name) { return Path.GetFullPath(data) + "\\" + name; }
	protected void Start() { UnityEngine.Random.InitState(1); Program.Start(data); }
	protected void Wait(float s) { Program.Wait(s); }
	protected void Run(params string[] lines) { foreach (string l in lines) Program.Run(l); }
	protected static Resolution Mode(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }
	protected static GameObject Find(string name) { return Engine.SceneObjects().FirstOrDefault(g => g.name == name); }
	protected static bool Logged(string text) { return Engine.log.Any(l => l.Contains(text)); }
	/// <summary>Loads a scene straight away, as if an earlier scene had asked for it.</summary>
	protected void Load(string scene) { UnityEngine.SceneManagement.SceneManager.LoadScene(scene); Engine.Frame(Program.FrameTime); }
}
