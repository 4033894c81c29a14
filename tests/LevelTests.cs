using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level jobs of scene_handler, run through the start program in the level scenes (layout: start/SceneLevel.cs;
// `console teleport N` goes to the first blue lum (1), the red lum (2), checkpoint 01 (3), the pit's bottom (4), the end sign (5)).
public class LevelTests : Play
{
	static scene_handler Handler { get { return Find("scene_handler").GetComponent<scene_handler>(); } }
	static string Text(string name) { return Find(name).GetComponent<Text>().text; }
	static Transform Player { get { return Find("rayman").transform; } }
	static float Fader { get { return Find("screen_fader").GetComponent<Image>().color.a; } }

	[Fact]
	public void StartsAtInitPosHeldTwoSecondsFadesInAndSpawnsLumsAndEnemies()
	{
		Start();
		Load("map_01");
		Assert.Equal(Find("init_pos_rayman").transform.position, Player.position);
		Assert.True(Player.GetComponent<rayman>().stop_rayman);
		Assert.True(Fader > 0.95f);
		Assert.Equal("18", Text("lums_total"));	// 8 blue loaders + 5 for each of the 2 cages
		Assert.All(Find("lums_loaders_blue").GetComponentsInChildren<lums_loader>(), l => Assert.Equal("lums_blue(Clone)", l.transform.GetChild(0).name));
		Assert.NotNull(Find("lums_red(Clone)"));
		Assert.NotNull(Find("hunter_cloneer_001"));
		Assert.NotEmpty(Object.FindObjectsOfType<enemy_antitoon>());
		Assert.NotEmpty(Object.FindObjectsOfType<enemy_livingstone>());
		Assert.NotEmpty(Object.FindObjectsOfType<enemy_piranha>());
		Assert.Equal(2, Object.FindObjectsOfType<cage_lums>().Length);
		Wait(2.1f);
		Assert.False(Player.GetComponent<rayman>().stop_rayman);
		Wait(1.2f);
		Assert.Equal(0f, Fader, 2);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BlueLumCountsOnceAndRedLumHealsAnUnfilledGauge()
	{
		Start();
		Load("map_01");
		Wait(2.5f);
		Run("console teleport 1");
		Wait(0.3f);
		Assert.Equal("001", Text("lums_number"));
		Assert.Equal(0, Find("lums_loader_001").transform.childCount);
		Run("console teleport 1");	// the same spot again: that lum is gone
		Wait(0.3f);
		Assert.Equal("001", Text("lums_number"));

		Handler.life_gauge = 4;
		Run("console teleport 2");
		Wait(0.3f);
		Assert.Equal(5, Handler.life_gauge);
		Assert.Equal(5, Find("gauge_points").GetComponentsInChildren<Image>().Count(i => i.sprite == Handler.yellow_point));
		Assert.Null(Find("lums_red(Clone)"));
	}

	[Fact]
	public void AFallFadesToBlackCostsALifeAndRespawnsThenAnEmptyGaugeWithNoLifeLeftIsGameOver()
	{
		Start();
		Load("map_01");
		Wait(3.2f);	// the fade-in is over
		Run("console teleport 4");	// into the die_fall zone at the pit's bottom
		Wait(1.6f);
		Assert.True(Fader > 0.99f);
		Assert.Equal("01", Text("lifes_counter"));
		Wait(0.6f);
		Assert.Equal("00", Text("lifes_counter"));
		Assert.Equal(0f, Player.position.z, 1);	// no checkpoint yet: back at the start
		Wait(3f);

		Handler.life_gauge = 0;	// as the player's last hit leaves it
		Handler.SendMessage("updateLifeGauge");
		Wait(1.9f);
		Assert.False(Logged("loaded scene/game_over"));
		Wait(0.3f);
		Assert.True(Logged("loaded scene/game_over"));
	}

	[Fact]
	public void ARespawnAtTheCheckpointKeepsItsScoreAndTheLumsTakenBeforeIt()
	{
		Start();
		Load("map_01");
		Wait(2.5f);
		Run("console teleport 1");	// lum 001
		Wait(0.3f);
		Run("console teleport 3");	// checkpoint 01
		Wait(0.3f);
		Assert.True(Find("checkpoint_message").activeSelf);
		Assert.Equal(1, Handler.checkpoints_position);
		Player.position = Find("lums_loader_005").transform.position;	// a lum past the checkpoint
		Wait(0.3f);
		Assert.Equal("002", Text("lums_number"));

		Run("console teleport 4");
		Wait(2.3f);
		Assert.Equal(30f, Player.position.z, 1);
		Assert.Equal("001", Text("lums_number"));
		Assert.Equal(0, Find("lums_loader_001").transform.childCount);
		Assert.Equal(1, Find("lums_loader_005").transform.childCount);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheEndCageBringsTheEndSignWhichSavesProgressAndReturnsToTheMenu()
	{
		Start();
		Load("map_01");
		Assert.Null(GameObject.FindGameObjectWithTag("end_sign"));
		Wait(2.5f);
		electoon[] toons = Find("cage_loader_end").GetComponentsInChildren<electoon>();
		Player.position = new Vector3(0, 0, 96);	// facing the end cage
		Run("press Space");
		Wait(3.5f);	// the medal reveal holds the game for 3 s
		GameObject sign = GameObject.FindGameObjectWithTag("end_sign");
		Assert.NotNull(sign);
		Assert.Null(sign.transform.parent);
		Assert.All(toons, t => Assert.True(t.enable_end_sign));
		Run("console teleport 5");
		Wait(0.5f);
		Assert.True(Player.GetComponent<rayman>().stop_rayman);
		Assert.False(sign.GetComponent<BoxCollider>().enabled);
		Assert.Contains("<level01>1 not_full</level01>", File.ReadAllText(Save("save_progress.xml")));
		Wait(1.5f);
		Assert.False(Find("go_message").activeSelf);	// no high score with lums left
		Wait(4.5f);
		Assert.True(Logged("[scene] loaded menu"));
		Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.False(Logged("has no content"));
	}

	[Fact]
	public void EveryLumAndCageTakenShowsHighScoreAndSavesBonusyeah()
	{
		Start();
		Load("map_test");
		Wait(2.5f);
		Run("console score_max", "console teleport 5");
		Wait(1.6f);
		Assert.Equal("HIGH SCORE!", Text("go_text"));
		Assert.Contains("<level01>1 bonusyeah</level01>", File.ReadAllText(Save("save_progress.xml")));
	}

	[Fact]
	public void AStoredBonusyeahIsNotDowngraded()
	{
		File.WriteAllText(Save("save_progress.xml"), "<xml><progress><level01>1 bonusyeah</level01></progress></xml>");
		Start();
		Load("map_test");
		Wait(2.5f);
		Run("console teleport 5");
		Wait(0.5f);
		Assert.Contains("1 bonusyeah", File.ReadAllText(Save("save_progress.xml")));
	}

	[Fact]
	public void TheChronoShowsOnlyWithTheTimerOption()
	{
		Start();
		Load("map_01");	// first run: the timer option is off
		Assert.False(Find("time_number").activeSelf);
		File.WriteAllText(Save("save_pref.xml"), File.ReadAllText(Save("save_pref.xml")).Replace("<timer>0</timer>", "<timer>1</timer>"));
		Load("map_01");
		Wait(1.5f);
		Assert.True(Find("time_number").activeSelf);
		Assert.Matches(@"^00:01:[45]\d$", Text("time_number"));
	}

	[Fact]
	public void TheBonusCountdownTurnsRedBipsThenShowsTooLateAndReturnsToTheMenu()
	{
		Start();
		Load("map_01_bonus");
		Wait(1f);
		Assert.Equal("00:20:00", Text("time_number"));	// held until the intro releases the player
		Wait(1.5f);
		Assert.Equal("GO!", Text("go_text"));
		Wait(14f);
		Text time = Find("time_number").GetComponent<Text>();
		Assert.NotEqual(Color.red, new Color(time.color.r, time.color.g, time.color.b));	// the HUD fade owns its alpha
		var bips = new System.Collections.Generic.HashSet<AudioSource>();
		for (int i = 0; i < 340; i++)	// the last 5.7 s: the time runs out at 20 s after the release
		{
			Wait(Program.FrameTime);
			bips.UnionWith(Object.FindObjectsOfType<AudioSource>().Where(a => a.clip == Handler.bip_sound));
		}
		Assert.Equal(Color.red, new Color(time.color.r, time.color.g, time.color.b));
		Assert.Equal(4, bips.Count);
		Assert.Equal("TOO LATE!", Text("go_text"));
		Assert.Equal(71f / 255f, Find("go_text").GetComponent<Text>().color.b, 3);
		Assert.Equal(0f, Time.timeScale);
		Wait(3.5f);
		Assert.True(Logged("loaded scene/menu"));
		Assert.False(Logged("game_over"));
	}
}
