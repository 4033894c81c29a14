/*
 * Drives the in-game console through its commands in a loaded level and checks what they do to the
 * scene, the HUD and the console's event log. Each test first calls Level, which starts the
 * program, loads map_01, caches the scene_handler and rayman components in the shared fields and
 * waits past the intro's hold. Commands go either through UConsole's Open, Submit and Close or
 * through Run with a "console ..." string. LastEvent then reads the newest entry of
 * UConsole.events to see what the command reported, and Runs checks that the game is not left
 * frozen.
 */
using System.Linq;
using System.Text.RegularExpressions;
using SolriVia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConsoleTests : Play
{
	/// <summary>
	/// Both fields are set by Level, and every test calls Level before it reads them.
	/// </summary>
	scene_handler handler;
	rayman ray;

	/// <summary>map_01 loaded, past the intro's 2 s stop.</summary>
	void Level()
	{
		Start();
		Load("map_01");
		handler = Find("scene_handler").GetComponent<scene_handler>();
		ray = Find("rayman").GetComponent<rayman>();
		// Waiting 2.5 s rather than 2 s leaves a half-second margin past the intro's stop, so the
		// player can already move when the test begins.
		Wait(2.5f);
	}
	/// <summary>
	/// Static, so it needs no loaded-level fields; it reads the text of the UI Text on the named
	/// object.
	/// </summary>
	static string Hud(string name) { return Find(name).GetComponent<Text>().text; }
	static string LastEvent { get { return UConsole.events.Last(); } }
	/// <summary>
	/// Advances the engine by one frame of Program.FrameTime, so that Open, Submit and Close take
	/// effect before the asserts that follow them.
	/// </summary>
	static void Frame() { Engine.Frame(Program.FrameTime); }
	/// <summary>Whether the scene's player runs forward and its timer counts, over half a second.</summary>
	bool Runs()
	{
		Transform player = Find("rayman").transform;
		Vector3 at = player.position;
		string time = Hud("time_number");
		Run("down UpArrow");
		Wait(0.5f);
		Run("up UpArrow");
		// Both must hold: a move of more than 3 units and a changed time_number text. A level
		// where the player moves but the clock has stopped still counts as frozen.
		return (player.position - at).magnitude > 3 && Hud("time_number") != time;
	}

	[Fact]
	public void OpeningPausesTheLevelACommandReadsItsArgumentAndClosingResumes()
	{
		Level();
		UConsole console = Find("UConsole").GetComponent<UConsole>();
		console.Open(); Frame();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(handler.console_active);
		Run("press Escape");	// the pause menu stays shut while the console is open
		Assert.False(Find("pause_menu").activeSelf);
		// Submit splits "lifes 4" into the command and the argument "4". The counter shows two
		// digits, so 4 reads "04".
		console.Submit("lifes 4"); Frame();
		Assert.Equal("4", console.inputArgument);
		Assert.Equal("04", Hud("lifes_counter"));
		Assert.Equal("set lifes to4", LastEvent);
		console.Close(); Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(handler.console_active);
		// The value set through the console outlives Close: the handler still holds 4 once the
		// level resumes.
		Assert.Equal(4, handler.lifes_count);
	}

	[Fact]
	public void PlayerCommandsMoveDressAndProtectRayman()
	{
		Level();
		Renderer hat = Find("santa_hat").GetComponent<SkinnedMeshRenderer>(), halo = Find("santa_hat_halo").GetComponent<MeshRenderer>();
		Assert.False(hat.enabled);
		Run("console santa_cap");
		Assert.True(hat.enabled && halo.enabled && ray.santa_hat);
		Assert.Equal("santa cap True", LastEvent);
		// santa_cap is a toggle, so the second run turns the hat, its halo and the flag all off
		// again.
		Run("console santa_cap");
		Assert.False(hat.enabled || halo.enabled || ray.santa_hat);

		// stop_rayman is set first, so the check below proves that teleport clears it.
		ray.stop_rayman = true;
		Run("console teleport 3");
		// The argument 3 selects the object named teleport.003, with the number written as three
		// digits.
		Assert.Equal(new Vector3(0, 0, 30), Find("teleport.003").transform.position);
		Assert.True(Vector3.Distance(ray.transform.position, new Vector3(0, 0, 30)) < 0.5f, "at " + ray.transform.position);
		Assert.False(ray.stop_rayman);
		// Teleport also turns off the camera's constrain_loc.
		Assert.False(Find("cam_offset").GetComponent<camera>().constrain_loc);
		Vector3 at = ray.transform.position;
		Run("console teleport 0");	// no teleport.000: nothing moves, the event is still told
		Assert.Equal("Teleport to position 0", LastEvent);
		Assert.True(Vector3.Distance(ray.transform.position, at) < 0.1f, "moved to " + ray.transform.position);

		Run("console invincible");
		Assert.True(ray.invicible);
		Assert.Equal("invincible mode", LastEvent);
		Run("console time_scale -2");	// |X|, kept once the console closes
		Assert.Equal(2f, Time.timeScale);
		Wait(0.5f);
		Assert.Equal(2f, Time.timeScale);
		// The event reports the argument as typed, -2, while the applied scale is 2.
		Assert.Equal("time scale to -2", LastEvent);
	}

	[Fact]
	public void KillCommandsClearTheLevelAndInitRestartsAtTheCheckpoint()
	{
		Level();
		Run("console teleport 3");	// checkpoint 01, which keeps the blue lums still in place
		Wait(0.5f);
		// checkpoints_position 1 shows that the teleport passed checkpoint 01.
		Assert.Equal(1, handler.checkpoints_position);
		Assert.NotEmpty(Object.FindObjectsOfType<enemy_hunter>());
		Run("console kill_enemies");
		Assert.Equal("killed everyone!", LastEvent);
		Assert.Empty(Object.FindObjectsOfType<enemy_hunter>());
		Assert.Empty(Object.FindObjectsOfType<enemy_antitoon>());
		switch_flower[] switches = Object.FindObjectsOfType<switch_flower>();
		Assert.NotEmpty(switches);
		Run("console kill_switches");
		// kill_switches turns on every switch_flower that was gathered before the command.
		Assert.All(switches, s => Assert.True(s.switch_on));
		Assert.NotEmpty(Object.FindObjectsOfType<cage_lums>());
		Run("console kill_cages");
		Assert.Empty(Object.FindObjectsOfType<cage_lums>());
		Run("console kill_lums");
		Assert.Equal("destroyed lums", LastEvent);
		Assert.All(Object.FindObjectsOfType<lums>(), l => Assert.Contains("checkpoint", l.name));	// checkpoint lums stay

		// Run takes several commands in order: first to the end sign (5), then init, which
		// respawns at the last checkpoint and brings back the lums and enemies cleared above.
		Run("console teleport 5", "console init");
		Assert.Equal("init", LastEvent);
		Assert.True(Vector3.Distance(ray.transform.position, Find("lums_loader_checkpoint_01").transform.position) < 0.5f, "at " + ray.transform.position);
		Assert.Contains(Object.FindObjectsOfType<lums>(), l => l.name.Contains("blue"));
		Assert.NotEmpty(Object.FindObjectsOfType<enemy_hunter>());
		// The one-letter command k also removes the hunters that init brought back.
		Run("console k");
		Assert.Empty(Object.FindObjectsOfType<enemy_hunter>());
	}

	[Fact]
	public void ScoreCommandsFillTheCageCounterAndTheGameRunsAfterTheMedal()
	{
		Level();
		Run("console lums_cage");
		Assert.Equal("new lums cage", LastEvent);
		Assert.Equal("1", Hud("cage_number"));
		Assert.NotNull(Find("pinkHead_01").GetComponentInChildren<cageMedal_head>());
		// The 4 s wait covers the medal that lums_cage shows; Runs then checks that the game is
		// not left frozen after it.
		Wait(4f);
		Assert.True(Runs(), "frozen after the medal");
		Run("console score_max");
		// score_max sets ting_score to 100 and the cage counter to 6.
		Assert.Equal(100, handler.ting_score);
		Assert.Equal("6", Hud("cage_number"));
	}

	[Fact]
	public void SceneCommandsToggleSnowAndTheFpsOverlay()
	{
		Level();
		ParticleSystem snow = Find("snow").GetComponent<ParticleSystem>();
		// Emission is off when the level starts, and each snow command flips it.
		Assert.False(snow.emission.enabled);
		Run("console snow");
		Assert.True(snow.emission.enabled);
		Run("console snow");
		Assert.False(snow.emission.enabled);

		Assert.Empty(GUI.labels);
		Run("console fps");
		Assert.Equal("Show/Hide FPS", LastEvent);
		Wait(2f);
		// After 2 s the overlay shows exactly one label. With frames of 1/60 s, 1000 / 60 ≈ 16.7
		// ms, which gives "16.7 ms (60 fps)".
		Assert.Matches(new Regex(@"^\d+\.\d ms \(\d+ fps\)$"), Assert.Single(GUI.labels));
		Assert.Equal("16.7 ms (60 fps)", GUI.labels[0]);
		Run("console fps");
		Assert.Empty(GUI.labels);
	}

	[Fact]
	public void ALevelLoadedFromTheConsoleRuns()
	{
		Level();
		// Loads map_test and then map_01 again from the console. Each must become the active scene
		// and must not be frozen after its start hold.
		foreach (string map in new[] { "map_test", "map_01" })
		{
			Run("console " + map);
			Assert.Equal(map, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Wait(2.5f);	// the start hold
			Assert.True(Runs(), map + " frozen");
		}
	}
}
