// The start program does the engine's part: it registers the scenes and prefabs (start/Scenes*.cs), loads the
// first scene and runs frames from a typed input script, printing what happens.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public const float FrameTime = 1f / 60f;

	public static int Main(string[] args)
	{
		string script = null, data = "Data";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else script = args[i];
		}
		if (script == null) { Console.Error.WriteLine("usage: dotnet run --project start -- SCRIPT [--data DIR]"); return 2; }
		Start(data);
		foreach (string raw in File.ReadLines(script))
		{
			if (Engine.quitRequested) break;
			string line = raw.Split('#')[0].Trim();
			if (line.Length > 0) Run(line);
		}
		return 0;
	}

	/// <summary>A fresh engine with the data folder set, every scene and prefab registered and scene 0 loaded.</summary>
	public static void Start(string data)
	{
		Engine.Reset();
		Directory.CreateDirectory(data);
		Application.dataPath = Path.GetFullPath(data);
		Scenes.Register();
		Engine.LoadFirstScene();
	}

	public static void Wait(float seconds)
	{
		for (int n = (int)Math.Round(seconds / FrameTime); n > 0 && !Engine.quitRequested; n--) Engine.Frame(FrameTime);
	}

	/// <summary>Runs one command of the input script.</summary>
	public static void Run(string line)
	{
		string[] parts = line.Split(new[] { ' ' }, 2);
		string cmd = parts[0], arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (cmd)
		{
			case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "down": Input.SetKey(Key(arg), true); break;
			case "up": Input.SetKey(Key(arg), false); break;
			case "press": Input.SetKey(Key(arg), true); Engine.Frame(FrameTime); Input.SetKey(Key(arg), false); Engine.Frame(FrameTime); break;
			case "click": Click(arg); break;
			case "console": Console_(arg); break;
			case "show": Engine.Print(Show(arg)); break;
			default: Engine.Print("[script] unknown command: " + line); break;
		}
	}

	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	/// <summary>Clicks the active Button on the object named NAME: it is selected, then its onClick runs.</summary>
	public static bool Click(string name)
	{
		GameObject go = GameObject.Find(name);
		Button b = go != null ? go.GetComponent<Button>() : null;
		if (b == null || !b.isActiveAndEnabled || !b.interactable) { Engine.Print("[click] " + name + ": no active button"); return false; }
		Engine.Print("[click] " + name);
		if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(go, new PointerEventData(EventSystem.current));
		ExecuteEvents.Execute<IPointerClickHandler>(go, new PointerEventData(EventSystem.current), (h, d) => h.OnPointerClick((PointerEventData)d));
		return true;
	}

	/// <summary>Opens the game console, types LINE, submits it and closes the console, a frame between each.</summary>
	public static void Console_(string line)
	{
		var console = Engine.SceneObjects().Select(g => g.GetComponent<SolriVia.UConsole>()).FirstOrDefault(c => c != null && c.isActiveAndEnabled);
		if (console == null) { Engine.Print("[console] no console in this scene"); return; }
		console.Open(); Engine.Frame(FrameTime);
		console.Submit(line); Engine.Frame(FrameTime);
		console.Close(); Engine.Frame(FrameTime);
	}

	/// <summary>One line: the object's active state, position and the text of its Text components.</summary>
	public static string Show(string name)
	{
		GameObject go = GameObject.Find(name) ?? Engine.SceneObjects().FirstOrDefault(g => g.name == name);
		if (go == null) return "[show] " + name + ": not found";
		string texts = string.Join(" | ", go.GetComponentsInChildren<Text>(true).Select(t => t.text));
		return "[show] " + name + " active=" + go.activeInHierarchy + " position=" + go.transform.position + (texts.Length > 0 ? " text=" + texts : "");
	}
}
