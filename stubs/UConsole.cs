// Stand-in for the UConsole asset (SolriVia in-game developer console): open/close, typed commands run on the UConsoleCommands components, event log.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SolriVia
{
	public class UConsole : MonoBehaviour
	{
		/// <summary>Every event reported so far, oldest first.</summary>
		public static List<string> events = new List<string>();

		/// <summary>The typed line after the command word, trimmed ("" when there is none).</summary>
		public string inputArgument = "";
		public bool isOpen;

		public static void NewEvent(string text)
		{
			events.Add(text);
			UnityEngine.Engine.Print("[console] " + text);
		}

		/// <summary>Opens the console; GameSpecificActivate runs on this object's UConsoleCommands (it pauses the game).</summary>
		public void Open()
		{
			if (isOpen) return;
			isOpen = true;
			SendMessage("GameSpecificActivate", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Closes the console; GameSpecificDeactivate restores the game.</summary>
		public void Close()
		{
			if (!isOpen) return;
			isOpen = false;
			SendMessage("GameSpecificDeactivate", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Runs a typed line: the first word names a parameterless method of a UConsoleCommands subclass on this
		/// object, the rest goes to inputArgument. Ignored while the console is closed.</summary>
		public void Submit(string line)
		{
			if (!isOpen) { Debug.LogWarning("UConsole: closed, ignored \"" + line + "\""); return; }
			line = (line ?? "").Trim();
			if (line.Length == 0) return;
			int sp = line.IndexOf(' ');
			string name = sp < 0 ? line : line.Substring(0, sp);
			inputArgument = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			foreach (UConsoleCommands c in GetComponents<UConsoleCommands>()) {
				for (Type t = c.GetType(); t != typeof(UConsoleCommands); t = t.BaseType) {
					MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m == null) continue;
					try { m.Invoke(c, null); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }	// logged, the game goes on
					return;
				}
			}
			NewEvent("Unknown command: " + name);
		}
	}
}
