// The intro animatic ("intro_01") and the game over scene ("scene/game_over"), as their scene files would hold them.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
	static void Intro()
	{
		// Only the lights with "shadow" in their name get the saved shadow type.
		Transform lights = Obj("lights").transform;
		Light sun = Obj("light_sun_shadow", lights, 0, 20, 0).AddComponent<Light>();
		sun.type = LightType.Directional;
		sun.shadows = LightShadows.Soft;
		Obj("light_fill", lights, 5, 3, -5).AddComponent<Light>();
		Obj("light_point_shadow", lights, -4, 2, 6).AddComponent<Light>().shadows = LightShadows.Hard;

		// The camera baked in the animatic's fbx; its animation clip is missing art, so it holds its first pose.
		GameObject fbx = Obj("intro_01_camera", null, 12, 4, -18);
		fbx.transform.rotation = Quaternion.Euler(10, -30, 0);
		fbx.AddComponent<Animator>();

		// The rig the script moves onto the baked camera; it carries the main camera.
		Transform rig = Obj("cam_offset").transform;
		GameObject cam = Obj("Main Camera", rig);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Bloom>();

		Transform canvas = Obj("canvas").transform;
		Transform misc = Obj("misc_text", canvas, 0, -300).transform;
		Label("misc_text_input", Img("bg", misc).transform, "Dream Forest");
		Img("screen_fader", canvas).color = Color.black;

		Obj("intro_01").AddComponent<intro_01>();
	}

	static void GameOver()
	{
		Transform canvas = Obj("canvas").transform;
		Transform title = Label("title", canvas, "GAME OVER").transform;
		Img("screen_fader", canvas).color = Color.black;
		Obj("game_over_menu").AddComponent<game_over_menu>().title = title;
	}
}
