// The start menu scene ("scene/menu"), as its scene file would hold it.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
	static void Menu()
	{
		Obj("EventSystem").AddComponent<EventSystem>();

		// Only the lights named with "shadow" follow the shadow option; the fill lights come first in the hierarchy.
		Transform lights = Obj("lights").transform;
		Obj("light_ambient", lights, 0, 10, 0).AddComponent<Light>();
		Obj("light_fill", lights, 8, 4, -6).AddComponent<Light>();
		Light sun = Obj("light_sun_shadow", lights, 0, 30, 10).AddComponent<Light>();
		sun.type = LightType.Directional;
		sun.shadows = LightShadows.Soft;
		Obj("light_tree_shadow", lights, -6, 5, 4).AddComponent<Light>().shadows = LightShadows.Soft;

		// The swaying camera rig carries the main camera; the UI camera carries the menu's image effects.
		GameObject main = Obj("Main Camera", Obj("camera", null, 0, 2, -10).transform);
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		main.AddComponent<Bloom>();
		GameObject ui = Obj("camera_ui");
		ui.AddComponent<Camera>();
		ui.AddComponent<Twirl>();
		ui.AddComponent<MotionBlur>();
		ui.AddComponent<SunShafts>();
		Obj("flare", Obj("sun_ui_01", null, 0, 40, 60).transform).AddComponent<Light>();

		// The lake in front of the title, with its planar reflection.
		GameObject water = Obj("water", Obj("start_menu", Obj("env").transform).transform);
		Material low = new Material(Shader.Find("water_low")), high = new Material(Shader.Find("water_high"));
		water.AddComponent<MeshRenderer>().sharedMaterial = high;
		water.AddComponent<MirrorReflection>();

		AudioClip blip = Clip("ui_blip", 0.2f);
		System.Func<string, Transform, string, Button> B = (name, parent, text) =>
		{
			Button b = Btn(name, parent, text);
			b.gameObject.AddComponent<button_sound>().sound = blip;
			return b;
		};
		Transform canvas = Obj("canvas").transform;

		Transform intro = Obj("intro_menu", canvas).transform;
		Label("start_menu_title", intro, "Solrivia").gameObject.AddComponent<Animator>();
		Text press = Label("im_press_text", intro, "press enter");
		text_gradient grad = press.gameObject.AddComponent<text_gradient>();
		grad.color1 = new Color(1f, 0.95f, 0.4f);
		grad.color2 = new Color(1f, 0.5f, 0.1f);

		Transform pause = Obj("pause_menu", canvas).transform;
		foreach (string n in new[] { "pm_play", "pm_graphics", "pm_game", "pm_inputs", "pm_credits", "pm_quit" }) B(n, pause, n.Substring(3));

		Transform levels = Obj("levels_menu", canvas).transform;
		Button dream = B("lm_dream_forest", levels, "Dream Forest"), sandbox = B("lm_sandbox", levels, "Sandbox"), speed = B("lm_speed_run", levels, "Speed Run");
		Button levels_back = B("back", levels, "back");

		// Graphics and game options: a value label per option, and a left and a right column of arrows named after it.
		Transform graphics = Obj("graphics_menu", canvas).transform;
		foreach (string n in new[] { "resol", "fullscreen", "aa", "af", "shad", "shadClip", "shadResol", "vsync", "water", "filters" }) Label("gm_" + n + "_value", graphics);
		Transform gl = Obj("gm_left_btns", graphics).transform, gr = Obj("gm_right_btns", graphics).transform;
		foreach (string n in new[] { "resol", "fullscreen", "aa", "af", "shadows", "shadows_clip", "shadows_resol", "vsync", "filters", "water" }) { B(n, gl, "<"); B(n, gr, ">"); }
		B("back", graphics, "back");

		Transform game = Obj("game_menu", canvas).transform;
		foreach (string n in new[] { "camera", "xaxis", "yaxis", "sensitivity", "tuto", "timer" }) Label("g_" + n + "_value", game);
		Label("g_help_text", game);
		Transform ggl = Obj("g_left_btns", game).transform, ggr = Obj("g_right_btns", game).transform;
		foreach (string n in new[] { "cam_mode", "x_axis", "y_axis", "sensitivity", "tuto", "timer" }) { B(n, ggl, "<"); B(n, ggr, ">"); }
		B("back", game, "back");

		// Inputs: one row, "left" (its label, then a key button per slot); start_menu clones it for the other actions.
		Transform inputs = Obj("input_menu", canvas).transform;
		B("back", inputs, "back");
		Transform scroll = Obj("Scroll View", inputs).transform;
		Obj("Scrollbar Vertical", scroll).AddComponent<Scrollbar>();
		Transform row = Obj("left", Obj("input_content", Obj("Viewport", scroll).transform).transform).transform;
		Label("action", row, "left");
		Button key1 = B("1", row, ""), key2 = B("2", row, "");
		Transform options = Obj("i_options", inputs).transform;
		B("reset_inputs", options, "reset");
		B("mouse_inputs", options, "mouse");

		Transform credits = Obj("credits_menu", canvas).transform;
		B("back", credits, "back");
		Transform cscroll = Obj("Scroll View", credits).transform;
		Obj("Scrollbar Vertical", cscroll).AddComponent<Scrollbar>();
		Label("credits_text", Obj("Viewport", cscroll).transform, "Solrivia\nA fan game\nThanks for playing");

		Img("screen_fader", canvas).color = Color.black;

		start_menu menu = Obj("start_menu_handler").AddComponent<start_menu>();
		menu.woosh_clip = Clip("woosh", 0.6f);
		menu.mat_water_low = low;
		menu.mat_water_high = high;
		// The listeners set in the inspector rather than in code.
		dream.onClick.AddPersistentListener(menu, "start_level01");
		sandbox.onClick.AddPersistentListener(menu, "start_sandbox");
		speed.onClick.AddPersistentListener(menu, "start_speed_run");
		levels_back.onClick.AddPersistentListener(menu, "displayPauseMenu");
		key1.onClick.AddPersistentListener(menu, "input_changeKey");
		key2.onClick.AddPersistentListener(menu, "input_changeKey");
	}
}
