/*
 * Drives the pause menu and its sub-menus, the level's message lines, the moskito guide and the
 * HUD fade with scripted key presses, clicks and timed waits, then checks scene objects,
 * Time.timeScale and the contents of save_pref.xml. Most tests enter map_01 through Level, which
 * passes the title first so the start menu has written its prefs. The helpers Text, Click, Msg and
 * Open read UI state by scene path or object name. Pause and Sub each add half a second so a menu
 * change has finished before the next assertion, which makes the Wait lengths part of what is
 * checked.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PauseTests : Play
{
	const string Game = "canvas/game_menu/", Gfx = "canvas/graphics_menu/", Rows = "canvas/input_menu/Scroll View/Viewport/input_content/";
	static string Text(string path) { return GameObject.Find(path).GetComponentInChildren<Text>().text; }
	static bool Click(string path) { return Program.Click(path); }
	/// <summary>
	/// Null means misc_text_input is inactive, so Assert.Null(Msg()) says no message is shown,
	/// unlike the blank " " first line of a talk.
	/// </summary>
	static string Msg() { GameObject m = Find("misc_text_input"); return m.activeInHierarchy ? m.GetComponent<Text>().text : null; }
	/// <summary>
	/// Uses activeInHierarchy, so a menu under an inactive parent counts as closed.
	/// </summary>
	static bool Open(string menu) { return Find(menu).activeInHierarchy; }

	/// <summary>The menu writes the prefs (title, then Return); then map_01, past its 2 s intro stop.</summary>
	void Level(string prefs = null)
	{
		Start();
		// The 9.5 s wait lets the title take Return, and the 1.2 s after it lets the menu write
		// its prefs.
		Wait(9.5f);
		Run("press Return");
		Wait(1.2f);
		// Overwrites the menu's file before map_01 loads, so the level reads these options; prefs
		// is a fragment placed inside game_options.
		if (prefs != null) File.WriteAllText(Save("save_pref.xml"), "<xml><game_options>" + prefs + "</game_options></xml>");
		Load("map_01");
		// 2.5 s runs past the level's 2 s intro stop.
		Wait(2.5f);
	}
	void Pause() { Run("press Escape"); Wait(0.5f); }
	void Sub(string button) { Assert.True(Click(button)); Wait(0.5f); }
	/// <summary>The player walks into the message trigger standing at x (z -20).</summary>
	void Enter(float x) { Find("rayman").transform.position = new Vector3(x, 0, -20); Wait(0.1f); }

	[Fact]
	public void EscapePausesAndSavesThenEscapeOrResumeRestartsTheGameAQuarterSecondLater()
	{
		Level();
		File.Delete(Save("save_pref.xml"));
		Pause();
		Assert.True(Open("pause_menu"));
		Assert.Equal("pm_resume", EventSystem.current.currentSelectedGameObject.name);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(File.Exists(Save("save_pref.xml")));
		// Both ways of closing are tried in turn; the Pause at the end of each pass reopens the
		// menu for the next.
		foreach (string how in new[] { "press Escape", "click pm_resume" })
		{
			Run(how);
			Wait(0.2f);
			Assert.False(Open("pause_menu"));
			// After 0.2 s the game is still frozen, and by 0.27 s it runs: the restart falls a
			// quarter second after closing.
			Assert.Equal(0f, Time.timeScale);
			Wait(0.07f);
			Assert.Equal(1f, Time.timeScale);
			Pause();
		}
	}

	[Fact]
	public void QuitFadesOutThenLoadsTheMenu()
	{
		Level();
		Pause();
		Assert.True(Click("pm_quit"));
		// Cleared after the click, so only what the quit causes is counted.
		Engine.log.Clear();
		Wait(1.5f);
		Assert.True(Find("screen_fader").GetComponent<Image>().color.a > 0.9f);
		// At 1.5 s the screen is faded out but no scene has loaded yet; by 2.7 s exactly one load
		// is logged.
		Assert.Empty(Engine.log);
		Wait(1.2f);
		Assert.Equal("[scene] loaded scene/menu", Assert.Single(Engine.log));
	}

	[Fact]
	public void GameAndGraphicsOptionsStepApplyAndSaveAndEscapeReturnsToThePauseMenu()
	{
		Level();
		camera cam = Find("cam_offset").GetComponent<camera>();
		Pause();
		Sub("pm_game");
		Assert.True(Open("game_menu"));
		Click(Game + "g_left_btns/cam_mode");
		Assert.Equal("Full control", Text(Game + "g_camera_value"));
		Assert.Equal(2, cam.camMode);
		// Holds when invertX + invertY is -2; after one click on each axis both read 1.
		Assert.Equal(-1, cam.invertX + cam.invertY + 1);
		Click(Game + "g_right_btns/x_axis");
		Click(Game + "g_left_btns/y_axis");
		Assert.Equal(1, cam.invertX);
		Assert.Equal(1, cam.invertY);
		Click(Game + "g_right_btns/sensitivity");
		Assert.Equal("4", Text(Game + "g_sensitivity_value"));
		Assert.Equal(4, cam.sensitivity);
		Assert.False(Find("time_number").activeSelf);
		Click(Game + "g_right_btns/timer");
		Assert.True(Find("time_number").activeSelf);
		Run("press Escape");
		Wait(0.5f);
		Assert.True(Open("pause_menu"));
		Assert.False(Open("game_menu"));
		// Newlines and spaces are stripped so the match does not depend on the XML's layout.
		string xml = File.ReadAllText(Save("save_pref.xml")).Replace("\n", "").Replace(" ", "");
		// The file stores 3 for the label "4" and 0 for axes the camera reads as 1, so saved
		// values differ from the camera's own.
		Assert.Contains("<cam_mode>2</cam_mode><xaxis>0</xaxis><yaxis>0</yaxis><sensitivity>3</sensitivity><tuto>1</tuto><timer>1</timer>", xml);

		Sub("pm_graphics");
		Click(Gfx + "gm_left_btns/shadows");
		Assert.Equal("Hard", Text(Gfx + "gm_shad_value"));
		Assert.Equal(LightShadows.Hard, Find("light_sun_shadow").GetComponent<Light>().shadows);
		Click(Gfx + "gm_left_btns/water");
		Assert.Equal("low", Text(Gfx + "gm_water_value"));
		Assert.False(Find("water_splash_die").GetComponent<MirrorReflection>().enabled);
		// The graphics menu returns through Back, the game menu through Escape; both land on the
		// pause menu.
		Click(Gfx + "back");
		Wait(0.5f);
		Assert.True(Open("pause_menu"));
		Assert.Contains("<shadows>1</shadows>", File.ReadAllText(Save("save_pref.xml")));
	}

	/// <summary>Only the template row "left" gets input_changeKey at run time; its clones keep the scene's persistent one.</summary>
	[Fact]
	public void ALevelRunBeforeAnyOptionsAreSavedStoresItsOwnAndOpensItsGraphicsMenu()
	{
		Screen.modes = new[] { Mode(800, 600), Mode(1280, 720) };	// no 1024x768
		// Loads map_01 without passing the title, so no prefs file exists until the level writes
		// one.
		Start();
		Load("map_01");
		Wait(2.5f);
		Assert.True(File.Exists(Save("save_pref.xml")));
		Pause();
		Sub("pm_graphics");
		Assert.Equal("Disabled", Text(Gfx + "gm_filters_value"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EveryActionsRowRebindsItsKey()
	{
		Level();
		Pause();
		Sub("pm_inputs");
		Transform content = GameObject.Find(Rows.TrimEnd('/')).transform;
		// One row for each cInput entry.
		Assert.Equal(cInput.length, content.childCount);
		foreach (Transform row in content)
		{
			// Child "2" is the binding cell; clicking it shows "..." while it waits for a key, and
			// F5 then reaches both the label and cInput.
			Assert.True(Click(Rows + row.name + "/2"));
			Assert.Equal("...", Text(Rows + row.name + "/2"));
			Run("press F5");
			Assert.Equal("F5", Text(Rows + row.name + "/2"));
			Assert.Equal("F5", cInput.GetText(row.name, 2));
			Wait(0.15f);
		}
	}

	/// <summary>The start menu's sensitivity runs 1..10; 9 is its label "10".</summary>
	[Fact]
	public void ASensitivityOfTenFromTheStartMenuOpensInTheLevelsGameOptions()
	{
		Start();
		Wait(9.5f);
		Run("press Return");
		Wait(1.2f);
		Sub("pm_game");
		// Three clicks of the left button take the start menu's default to the label "10".
		for (int i = 0; i < 3; i++) Click(Game + "g_left_btns/sensitivity");
		Assert.Equal("10", Text(Game + "g_sensitivity_value"));
		Click(Game + "back");
		Load("map_01");
		Wait(2.5f);
		camera cam = Find("cam_offset").GetComponent<camera>();
		Assert.Equal(10, cam.sensitivity);
		Pause();
		Sub("pm_game");
		Assert.Equal("10", Text(Game + "g_sensitivity_value"));
		// The right button steps past 10 and wraps to 1.
		Click(Game + "g_right_btns/sensitivity");
		Assert.Equal("1", Text(Game + "g_sensitivity_value"));
		Assert.Equal(1, cam.sensitivity);
		Assert.False(Logged("[exception]"));
	}

	[Fact]
	public void MessageLinesAdvanceEveryFourSecondsOrOnEscapeOrReturnAndKeepThePauseClosed()
	{
		Level("<tuto>0</tuto>");
		rayman ray = Find("rayman").GetComponent<rayman>();
		Enter(-40);
		// The talk opens on a blank line while stop_rayman holds the player.
		Assert.Equal(" ", Msg());
		Assert.True(ray.stop_rayman);
		Assert.Null(Find("message_trigger_intro"));
		// Escape advances the talk instead of pausing.
		Run("press Escape");
		Assert.StartsWith("-Rayman", Msg());
		Assert.False(Open("pause_menu"));
		// The second line stays 3.8 s and has changed by 4.1 s: lines advance every four seconds.
		Wait(3.8f);
		Assert.StartsWith("-Rayman", Msg());
		Wait(0.3f);
		Assert.StartsWith("-That's terrible", Msg());
		Assert.True(ray.stop_rayman);
		Run("press Return");
		Assert.StartsWith("Be careful", Msg());
		// The line "Be careful" frees the player before the talk ends.
		Assert.False(ray.stop_rayman);
		Run("press Return");
		Assert.Null(Msg());
		Enter(-50);
		Assert.Null(Msg());
		// The x -30 message shows again on each entry, and Escape closes it without opening the
		// pause menu.
		for (int i = 0; i < 2; i++)
		{
			Enter(-30);
			Assert.Equal("The forest is quiet today.", Msg());
			Run("press Escape");
			Assert.Null(Msg());
			Assert.False(Open("pause_menu"));
			Enter(-50);
		}
		Pause();
		Assert.True(Open("pause_menu"));
	}

	[Fact]
	public void PauseIsRefusedDuringTheCageMedalAndResumeRestoresTheGamesTimeScale()
	{
		Level();
		Run("console time_scale 0.5");
		// A punchball dropped on the cage loader starts the cage medal, which sets the time scale
		// to 0.
		Object.Instantiate((GameObject)Resources.Load("punchball"), Find("cage_loader_01").transform.position + Vector3.up * 2, Quaternion.identity);
		Wait(0.1f);
		Assert.Equal(0f, Time.timeScale);
		Pause();
		Assert.False(Open("pause_menu"));
		// After the medal the scale is back to the console's 0.5, not 1, and resuming keeps 0.5.
		Wait(3f);
		Assert.Equal(0.5f, Time.timeScale);
		Pause();
		Assert.True(Open("pause_menu"));
		Run("press Escape");
		Wait(0.3f);
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void WithTheTutorialOnTutoSubjectsShowAndTheIntroTeaches()
	{
		Level();
		Enter(-50);
		// With the default prefs the tutorial is on, so the hint at x -50 shows and clears after
		// four seconds.
		Assert.Equal("Time to fly Rayman! \nPress two time <color=cyan>Q</color> !", Msg());
		Wait(4.1f);
		Assert.Null(Msg());
		Enter(-40);
		// Four Returns reach the teaching line, and thirteen more close the talk.
		for (int i = 0; i < 4; i++) Run("press Return");
		Assert.Equal("Let me teach you!", Msg());
		for (int i = 0; i < 13; i++) Run("press Return");
		Assert.Null(Msg());
	}

	[Fact]
	public void MoskitoWandersAroundItsAreaFollowsThePlayerWhileTalkingAndComplainsWhenPunched()
	{
		Level();
		Transform mosk = Find("moskito").transform, area = Find("moskito_area").transform, ray = Find("raym_center").transform;
		moskito m = mosk.GetComponent<moskito>();
		// Eight one-second samples all keep the moskito within 30 of its area's centre.
		for (int i = 0; i < 8; i++)
		{
			Wait(1f);
			Assert.InRange(Vector3.Distance(mosk.position, area.position), 0f, 30f);
		}
		Assert.InRange(mosk.position.y, 3f, 7f);
		Enter(-40);
		Assert.True(m.is_talking_to_raym && m.is_teaching);
		Wait(3f);
		// While talking it stays 8 to 13 from the player.
		Assert.InRange(Vector3.Distance(mosk.position, ray.position), 8f, 13f);
		Object.Instantiate((GameObject)Resources.Load("punchball"), mosk.position, Quaternion.identity);
		Wait(0.1f);
		Assert.Equal("Ow! \nManage on your own now!", Msg());
		Assert.False(m.is_teaching);
		Wait(4.1f);
		Assert.Null(Msg());
		Assert.False(m.is_talking_to_raym);
		// A second punch gives another line and starts the talk again.
		Object.Instantiate((GameObject)Resources.Load("punchball"), mosk.position, Quaternion.identity);
		Wait(0.1f);
		Assert.Equal("Come on! \nDon't do that... my friend?", Msg());
		Assert.True(m.is_talking_to_raym);
	}

	[Fact]
	public void TheHudFadesOutAfterThreeSecondsAndALumOrThePauseBringsItBack()
	{
		Level();
		Text lums = Find("lums_number").GetComponent<Text>();
		Image icon = Find("lums_icon").GetComponent<Image>();
		text_gradient grad = lums.GetComponent<text_gradient>();
		Assert.Equal(1f, lums.color.a);
		// By now more than three seconds have passed since the load, so the lums text, icon and
		// gradient are all transparent.
		Wait(2f);
		Assert.Equal(0f, lums.color.a);
		Assert.Equal(0f, icon.color.a);
		Assert.Equal(0f, grad.color1.a);
		// After teleport 1 the count reads 001 and the HUD is fully visible again.
		Run("console teleport 1");
		Wait(0.6f);
		Assert.Equal("001", lums.text);
		Assert.Equal(1f, lums.color.a);
		Assert.Equal(1f, icon.color.a);
		Assert.Equal(1f, grad.color2.a);
		Wait(4.5f);
		Assert.Equal(0f, icon.color.a);
		// Opening the pause menu brings the faded icon and text back at once.
		Pause();
		Assert.Equal(1f, icon.color.a);
		Assert.Equal(1f, lums.color.a);
	}
}
