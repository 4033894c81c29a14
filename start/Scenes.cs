// The scenes and prefabs, as the project's scene files would hold them: only the objects, components and inspector
// values that the scripts look up. Missing art (clips, materials, sprites) is a blank placeholder.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The build settings: scene 0 first, then every scene the scripts load by name, and the prefabs.</summary>
	public static void Register()
	{
		Engine.AddScene("scene/disclaimer", Disclaimer);
		Engine.AddScene("scene/menu", Menu);
		Engine.AddScene("intro_01", Intro);
		Engine.AddScene("map_01", () => Level("map_01"));
		Engine.AddScene("map_01_bonus", () => Level("map_01_bonus"));
		Engine.AddScene("map_test", () => Level("map_test"));
		Engine.AddScene("scene/game_over", GameOver);
		Engine.BeginBuild();
		Prefabs();
		Engine.EndBuild();
	}

	static void Disclaimer()
	{
		Img("screen_fader", null).color = Color.black;
		Obj("disclaimer").AddComponent<disclaimer>();
	}

	// ---- builders ----
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}
	public static Image Img(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<Image>();
	}
	/// <summary>A button with its label Text as a child.</summary>
	public static Button Btn(string name, Transform parent, string text = null)
	{
		Button b = Obj(name, parent).AddComponent<Button>();
		Label("Text", b.transform, text ?? name);
		return b;
	}
	public static AudioClip Clip(string name, float length = 0.5f) { return AudioClip.Create(name, (int)(length * 44100), 1, 44100, false); }
}
