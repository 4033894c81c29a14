/*
 * Walks the title screen and main menu with simulated key presses and clicks on named UI paths. It
 * checks which panels are open, what their labels read, what the options apply to the engine and
 * what is written to save_pref.xml and save_progress.xml. MainMenu waits out the disclaimer and
 * title and presses Return; Open clicks a button and waits 0.5 s for its panel. Go uses
 * GameObject.Find, which does not return inactive objects, so a null means the panel is not
 * active. Click returns whether the click was taken, and several tests expect false for a disabled
 * or busy button.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	/// <summary>
	/// Path prefixes for the graphics, game and input panels; Rows reaches the rows of key
	/// bindings.
	/// </summary>
	const string G = "canvas/graphics_menu/", O = "canvas/game_menu/", Rows = "canvas/input_menu/Scroll View/Viewport/input_content/";
	static GameObject Go(string path) { return GameObject.Find(path); }
	/// <summary>
	/// Reads the first Text under the object, so a button's label is read through the button's own
	/// path.
	/// </summary>
	static string Text(string path) { return Go(path).GetComponentInChildren<Text>().text; }
	static bool Click(string path) { return Program.Click(path); }

	/// <summary>The disclaimer, then the title; Return opens the main menu.</summary>
	void MainMenu()
	{
		Start();
		Wait(9.5f);
		Run("press Return");
		Wait(1.2f);
	}
	void Open(string button) { Assert.True(Click(button)); Wait(0.5f); }

	[Fact]
	public void TitlePromptBlinksThenReturnOpensTheMainMenuAndSavesThePrefs()
	{
		Start();
		Wait(7f);
		// The prompt is still hidden at 7 s and visible by 9 s.
		Assert.False(Find("im_press_text").activeSelf);
		Wait(2f);
		Text press = Go("canvas/intro_menu/im_press_text").GetComponent<Text>();
		text_gradient grad = press.GetComponent<text_gradient>();
		Assert.InRange(press.color.a, 0.05f, 0.95f);
		// The gradient's corner colours carry the prompt's current alpha, and corner 2 takes
		// color2's green.
		Assert.Equal(press.color.a, grad.corner_colors[0].a, 3);
		Assert.Equal(press.color.a, grad.corner_colors[2].a, 3);
		Assert.Equal(grad.color2.g, grad.corner_colors[2].g, 3);
		// The prefs file is deleted just before Return, so finding it afterwards proves that
		// Return saved it.
		File.Delete(Save("save_pref.xml"));
		Run("press Return");
		Assert.False(press.gameObject.activeInHierarchy);
		Wait(0.8f);
		Assert.Null(Go("pause_menu"));
		Wait(0.2f);
		// The main menu appears between 0.8 s and 1.0 s after Return, with pm_play selected.
		Assert.True(Go("pause_menu").activeInHierarchy);
		Assert.Null(Go("intro_menu"));
		Assert.Equal("pm_play", EventSystem.current.currentSelectedGameObject.name);
		Assert.True(File.Exists(Save("save_pref.xml")));
	}

	[Fact]
	public void MainMenuButtonsOpenTheirMenusAndBackOrEscapeReturn()
	{
		MainMenu();
		foreach (string key in new[] { "back", "Escape" })
			foreach (string menu in new[] { "levels_menu", "graphics_menu", "game_menu", "input_menu", "credits_menu" })
			{
				if (menu == "levels_menu" && key == "Escape") continue; // the levels menu has no cancel
				// Maps each panel name to the button that opens it.
				Open(menu == "levels_menu" ? "pm_play" : menu == "graphics_menu" ? "pm_graphics" : menu == "game_menu" ? "pm_game" : menu == "input_menu" ? "pm_inputs" : "pm_credits");
				Assert.True(Go(menu).activeInHierarchy);
				Assert.Null(Go("pause_menu"));
				if (key == "back") Assert.True(Click("canvas/" + menu + "/back")); else Run("press Escape");
				Wait(0.5f);
				Assert.True(Go("pause_menu").activeInHierarchy);
				Assert.Null(Go(menu));
			}
	}

	[Fact]
	public void ButtonSoundsPlayOnSelectOrClickButNotWhileTheMenusScale()
	{
		MainMenu();
		Open("pm_graphics");
		Run("press Escape");
		AudioSource play = Go("canvas/pause_menu/pm_play").GetComponent<AudioSource>();
		Wait(0.1f);
		Assert.Equal("pm_play", EventSystem.current.currentSelectedGameObject.name);
		// Returning with Escape reselects pm_play while the menus scale, and that selection plays
		// no sound; a click 0.5 s later does play one.
		Assert.False(play.isPlaying);
		Wait(0.4f);
		Assert.True(Click("pm_game"));
		Assert.True(Go("pm_game").GetComponent<AudioSource>().isPlaying);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SandboxAndSpeedRunOpenOnlyWithTheBonusOrCtrlShiftF2(bool bonus)
	{
		if (bonus) File.WriteAllText(Save("save_progress.xml"), "<xml><progress><level01>1 bonusyeah</level01></progress></xml>");
		MainMenu();
		Open("pm_play");
		Button sandbox = Go("lm_sandbox").GetComponent<Button>();
		// With bonusyeah stored for level 1, both extra levels start enabled; without it they are
		// disabled and their labels have alpha 0.4.
		Assert.Equal(bonus, sandbox.enabled);
		Assert.Equal(bonus, Go("lm_speed_run").GetComponent<Button>().enabled);
		Assert.Equal(bonus ? 1f : 0.4f, sandbox.GetComponentInChildren<Text>().color.a, 3);
		Assert.True(Go("lm_dream_forest").GetComponent<Button>().enabled);
		Assert.Equal(bonus, Click("lm_sandbox"));
		if (bonus) return;
		// The Ctrl+Shift+F2 chord enables the sandbox only until the levels menu is opened again.
		Run("down LeftControl", "down LeftShift", "press F2", "up LeftControl", "up LeftShift");
		Assert.True(sandbox.enabled);
		Assert.Equal(1f, sandbox.GetComponentInChildren<Text>().color.a, 3);
		Click("canvas/levels_menu/back");
		Wait(0.5f);
		Open("pm_play");
		Assert.False(sandbox.enabled);
	}

	[Theory]
	[InlineData("lm_dream_forest", "intro_01")]
	[InlineData("lm_sandbox", "map_test")]
	[InlineData("lm_speed_run", "map_01_bonus")]
	public void LevelButtonsFadeOutThenLoadTheirLevelOnce(string button, string scene)
	{
		File.WriteAllText(Save("save_progress.xml"), "<xml><progress><level01>1 bonusyeah</level01></progress></xml>");
		MainMenu();
		Open("pm_play");
		Assert.True(Click(button));
		// A second level button clicked during the fade must not start another load, so exactly
		// one non-menu scene load is logged.
		Click(button == "lm_sandbox" ? "lm_speed_run" : "lm_sandbox");
		Wait(2f);
		Assert.True(Go("screen_fader").GetComponent<Image>().color.a > 0.9f);
		Assert.False(Logged("loaded " + scene));
		Wait(1f);
		Assert.Single(Engine.log.FindAll(l => l.StartsWith("[scene] loaded") && !l.Contains("scene/")));
		Assert.True(Logged("[scene] loaded " + scene));
	}

	[Fact]
	public void GraphicsOptionsStepWrapApplyAndAreReadBackOnTheNextStart()
	{
		MainMenu();
		Open("pm_graphics");
		Assert.Equal("Soft", Text(G + "gm_shad_value"));
		Click(G + "gm_left_btns/shadows");
		Assert.Equal("Hard", Text(G + "gm_shad_value"));
		Assert.Equal(LightShadows.Hard, Go("lights/light_sun_shadow").GetComponent<Light>().shadows);
		Assert.Equal(LightShadows.None, Go("lights/light_fill").GetComponent<Light>().shadows);
		// Options wrap as they step: vsync goes from "Enable every 2" back to "Disable", and two
		// aa clicks from the start give 4.
		Click(G + "gm_right_btns/vsync");
		Assert.Equal("Enable every 2", Text(G + "gm_vsync_value"));
		Click(G + "gm_right_btns/vsync");
		Assert.Equal("Disable", Text(G + "gm_vsync_value"));
		Assert.Equal(0, QualitySettings.vSyncCount);
		Click(G + "gm_left_btns/aa");
		Click(G + "gm_left_btns/aa");
		Assert.Equal("4", Text(G + "gm_aa_value"));
		Click(G + "gm_left_btns/water");
		Assert.Equal("low", Text(G + "gm_water_value"));
		GameObject water = Go("env/start_menu/water");
		Assert.Equal("water_low", water.GetComponent<MeshRenderer>().sharedMaterial.name);
		Assert.False(water.GetComponent<MirrorReflection>().enabled);
		// The new resolution shows in the label at once but reaches Screen only when back is
		// clicked.
		Click(G + "gm_right_btns/resol");
		Assert.Equal("1280.720", Text(G + "gm_resol_value"));
		Assert.Equal(1024, Screen.width);
		Click(G + "back");
		Assert.Equal(1280, Screen.width);
		Assert.Contains("<antialiasing>2</antialiasing>", File.ReadAllText(Save("save_pref.xml")));

		// Restarting the program reads the saved options back.
		Start();
		Wait(7f);
		Assert.Equal(1280, Screen.width);
		Assert.Equal(4, QualitySettings.antiAliasing);
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(LightShadows.Hard, Go("lights/light_sun_shadow").GetComponent<Light>().shadows);
		water = Go("env/start_menu/water");
		Assert.Equal("water_low", water.GetComponent<MeshRenderer>().sharedMaterial.name);
		Assert.False(water.GetComponent<MirrorReflection>().enabled);
	}

	[Fact]
	public void GameOptionsStepShowTheirHelpAndAreSaved()
	{
		MainMenu();
		Open("pm_game");
		Assert.Equal("semi-auto", Text(O + "g_camera_value"));
		// Left and right step the camera mode in opposite directions; full control binds cam_left
		// to Mouse Left and semi-auto binds it to A.
		Click(O + "g_left_btns/cam_mode");
		Assert.Equal("Full control", Text(O + "g_camera_value"));
		Assert.Equal("camera: full mouse/joystick control!", Text(O + "g_help_text"));
		Assert.Equal("Mouse Left", cInput.GetText("cam_left", 1));
		Click(O + "g_right_btns/cam_mode");
		Assert.Equal("A", cInput.GetText("cam_left", 1));
		Click(O + "g_right_btns/x_axis");
		Assert.Equal("default", Text(O + "g_xaxis_value"));
		Assert.Equal("Default or inverted camera horizontal rotation", Text(O + "g_help_text"));
		Click(O + "g_left_btns/sensitivity");
		Assert.Equal("2", Text(O + "g_sensitivity_value"));
		Click(O + "g_right_btns/timer");
		Assert.Equal("Enable", Text(O + "g_timer_value"));
		Assert.Equal("Enable the timer for speed run", Text(O + "g_help_text"));
		Click(O + "g_right_btns/tuto");
		Assert.Equal("Disable", Text(O + "g_tuto_value"));
		Click(O + "back");
		// Newlines and spaces are removed, so the check does not depend on how the file is laid
		// out.
		string xml = File.ReadAllText(Save("save_pref.xml")).Replace("\n", "").Replace(" ", "");
		Assert.Contains("<cam_mode>0</cam_mode><xaxis>0</xaxis><yaxis>1</yaxis><sensitivity>1</sensitivity><tuto>0</tuto><timer>1</timer>", xml);
	}

	[Fact]
	public void KeyButtonsRebindToTheNextKeyAndTheOptionsResetOrUseTheMouse()
	{
		MainMenu();
		Open("pm_inputs");
		Assert.Equal("Q", Text(Rows + "jump/1"));
		Assert.Equal("Space", Text(Rows + "shoot/1"));
		Assert.True(Click(Rows + "jump/1"));
		Assert.Equal("...", Text(Rows + "jump/1"));
		// The first click arms the row and shows "...", a second click is refused, and the next
		// key pressed becomes the binding.
		Assert.False(Click(Rows + "jump/1"));
		Run("press K");
		Assert.Equal("K", Text(Rows + "jump/1"));
		Assert.Equal("K", cInput.GetText("jump", 1));
		// A click within 0.1 s of the labels' refresh starts no change.
		Assert.True(Click(Rows + "jump/1"));
		Assert.Equal("K", Text(Rows + "jump/1"));
		// mouse_inputs binds the camera rows to mouse directions; reset_inputs restores the
		// defaults Q and A.
		Click("canvas/input_menu/i_options/mouse_inputs");
		Assert.Equal("Mouse Left", Text(Rows + "cam_left/1"));
		Assert.Equal("Mouse Down", Text(Rows + "cam_down/1"));
		Click("canvas/input_menu/i_options/reset_inputs");
		Assert.Equal("Q", Text(Rows + "jump/1"));
		Assert.Equal("A", Text(Rows + "cam_left/1"));
	}

	[Fact]
	public void CreditsScrollForTwentySecondsThenTheMainMenuReturns()
	{
		MainMenu();
		Open("pm_credits");
		Scrollbar bar = Go("canvas/credits_menu/Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>();
		Wait(9.5f);
		// At 9.5 s the scrollbar is near 0.5, and the panel closes between 19.3 s and 20.1 s after
		// opening.
		Assert.Equal(0.5f, bar.value, 1);
		Wait(9.8f);
		Assert.NotNull(Go("credits_menu"));
		Wait(0.8f);
		Assert.Null(Go("credits_menu"));
		Assert.True(Go("pause_menu").activeInHierarchy);
	}

	[Fact]
	public void QuitFadesTheScreenThenEndsTheProgram()
	{
		MainMenu();
		Assert.True(Click("pm_quit"));
		Wait(0.5f);
		// Halfway through the fade the program has not quit; quitRequested and the
		// Application.Quit log entry appear by 1.1 s.
		Assert.InRange(Go("screen_fader").GetComponent<Image>().color.a, 0.3f, 0.7f);
		Assert.False(Engine.quitRequested);
		Wait(0.6f);
		Assert.True(Engine.quitRequested);
		Assert.True(Logged("Application.Quit"));
	}
}
