/*
 * Plays the player character in map_01 with held and pressed keys, console commands and
 * single-frame steps, checking movement, jumps and flight, enemies and the life gauge, platforms
 * and plums. Level loads the scene directly without the title and caches ray and handler, which
 * the tests and helpers read afterwards. Engine.Frame(Program.FrameTime) advances one frame where
 * a check must run every frame, as in Peak and PondPiranhaRising.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaymanTests : Play
{
	rayman ray;
	scene_handler handler;

	/// <summary>map_01 loaded, past the intro's 2 s stop.</summary>
	void Level(bool pastIntro = true)
	{
		Start();
		Load("map_01");
		ray = Find("rayman").GetComponent<rayman>();
		handler = Find("scene_handler").GetComponent<scene_handler>();
		if (pastIntro) Wait(2.5f);
	}
	Vector3 Pos { get { return ray.transform.position; } }
	/// <summary>
	/// Parses the HUD text, so "001" reads as 1.
	/// </summary>
	int Lums { get { return int.Parse(Find("lums_number").GetComponent<Text>().text); } }

	[Fact]
	public void WalksIntoLumsAndCountsThem()
	{
		Level();
		Vector3 start = Pos;
		Run("down UpArrow");
		Wait(1.5f);
		Run("up UpArrow");
		// Holding forward for 1.5 s must cover more than 15 units.
		Assert.True(Pos.z > start.z + 15, "moved to " + Pos);
		Assert.True(Lums >= 3, "lums " + Lums);
	}

	[Fact]
	public void WalkKeyMovesSlower()
	{
		Level();
		float z = Pos.z;
		Run("down UpArrow", "down LeftShift");
		Wait(1f);
		float walked = Pos.z - z;
		Run("up LeftShift");
		Wait(1f);
		Run("up UpArrow");
		// ran is the distance of the second second alone; walking must exceed 1 yet stay under
		// half of it.
		float ran = Pos.z - z - walked;
		Assert.True(walked > 1 && walked < ran / 2, "walked " + walked + " ran " + ran);
	}

	[Fact]
	public void IgnoresInputWhileStoppedAndJustAfterTheConsole()
	{
		// Level(false) stays inside the intro's 2 s stop, so keys are ignored and no punchball
		// appears.
		Level(false);
		Vector3 start = Pos;
		Run("down UpArrow", "press Space", "press Q");
		Wait(1.5f);
		Assert.True(ray.stop_rayman);
		Assert.True((Pos - start).magnitude < 0.01f, "moved to " + Pos);
		Assert.Null(Find("punchball(Clone)"));
		// By 2.5 s the stop has ended and the still-held UpArrow moves the player.
		Wait(1f);
		Assert.NotEqual(start, Pos);

		Run("console snow");	// closing the console resets hasJustResumed: two frames without input
		Vector3 closed = Pos;
		// The first frame after the console moves nothing; the second does.
		Engine.Frame(Program.FrameTime);
		Assert.True((Pos - closed).magnitude < 0.01f, "moved to " + Pos);
		Engine.Frame(Program.FrameTime);
		Assert.NotEqual(closed, Pos);
	}

	[Fact]
	public void JumpsAndAJumperLaunchesIt()
	{
		Level();
		float floor = Pos.y;
		Run("press Q");
		float peak = Peak(1.4f);
		Assert.InRange(peak - floor, 2f, 6f);
		Assert.True(Mathf.Abs(Pos.y - floor) < 0.01f, "at " + Pos.y);

		GameObject pad = new GameObject("jumper");	// test-only: no jumper in the level yet
		// The pad is centred 0.25 below the feet with height 0.5, so its top is level with Pos.y.
		pad.transform.position = Pos + new Vector3(0, -0.25f, 0);
		pad.AddComponent<BoxCollider>().size = new Vector3(4, 0.5f, 4);
		pad.AddComponent<jumper>()._jumper_params = new jumper_params { force = 2f };
		// Lifted one unit so the player falls onto the pad and is launched.
		ray.transform.position += Vector3.up;
		// The launch must reach 3 to 5 times the plain jump's height.
		Assert.InRange(Peak(1.5f) - floor, 3f * (peak - floor), 5f * (peak - floor));
	}

	[Fact]
	public void JumpPressedAgainInTheAirFliesDownSlowlyOverThePitThatAPlainJumpFallsIn()
	{
		Level();
		Run("console teleport 3", "down UpArrow");	// checkpoint 01: the run-up starts 16 before the pit
		Wait(0.4f);
		Run("press Q");
		Wait(1.2f);
		Run("up UpArrow");
		// A plain jump from the run-up ends below -5, in the pit.
		Assert.True(Pos.y < -5, "a plain jump landed at " + Pos);
		Wait(3f);	// the respawn at checkpoint 01

		Run("console teleport 3", "down UpArrow");
		Wait(0.4f);
		Run("press Q");
		Wait(0.3f);
		float y = Pos.y;
		// A second Q in the air switches to fly: gravity goes off and the player never rises.
		Run("press Q");
		Assert.Equal("fly", ray.state);
		Assert.True(Pos.y <= y && !ray.use_gravity, "rose to " + Pos.y);
		Wait(0.5f);
		Assert.InRange(y - Pos.y, 1f, 2f);	// steadily, at fly_speed
		Wait(1f);
		Run("up UpArrow");
		// The flight lands beyond z 53 on the ground with gravity back on.
		Assert.True(Pos.z > 53 && Mathf.Abs(Pos.y) < 0.01f && ray.use_gravity, "landed at " + Pos);
	}

	[Fact]
	public void TurningBesideTheCamHiderWallStopsAtItsEnd()
	{
		Level();
		float wall = Find("cam_hider_wall_01").transform.position.z;
		Run("console teleport 3");
		Wait(3f);
		Run("down UpArrow");
		Wait(0.42f);	// level with cam_hider_wall_01, just short of its end at x 3
		Run("up UpArrow", "down RightArrow");
		// 90 frames of turning right; whenever the player is within 1 of the wall's z, x must stay
		// at or below 2.51.
		for (int i = 0; i < 90; i++)
		{
			Engine.Frame(Program.FrameTime);
			if (Mathf.Abs(Pos.z - wall) < 1) Assert.True(Pos.x <= 2.51f, "walked into the wall at " + Pos);
		}
		Run("up RightArrow");
	}

	float Peak(float seconds)
	{
		float top = Pos.y;
		// Runs seconds * 60 frames, e.g. 84 for 1.4 s.
		for (int i = 0; i < seconds * 60; i++) { Engine.Frame(Program.FrameTime); top = Mathf.Max(top, Pos.y); }
		return top;
	}

	/// <summary>On the pond ledge (teleport.0010), facing the vertical piranha, until it rises.</summary>
	enemy_piranha PondPiranhaRising()
	{
		Level();
		Run("console teleport 10");
		// The piranha with mode 1 is the vertical one.
		enemy_piranha fish = Object.FindObjectsOfType<enemy_piranha>().First(p => p.mode == 1);
		while (fish.state != "wait") Engine.Frame(Program.FrameTime);
		while (fish.state == "wait") Engine.Frame(Program.FrameTime);
		// Returned on the frame its state leaves "wait", as it starts rising.
		return fish;
	}

	[Fact]
	public void APunchTimedToItsJumpKillsThePondPiranha()
	{
		enemy_piranha fish = PondPiranhaRising();
		Wait(0.1f);
		Run("press Space");
		Wait(0.3f);
		// A destroyed object compares equal to null through Unity's == operator.
		Assert.True(fish == null, "the piranha lives");
	}

	[Fact]
	public void ThePondPiranhaBitesAPlayerAtTheLedgeEnd()
	{
		PondPiranhaRising();
		int gauge = handler.life_gauge;
		Wait(2.5f);	// at the teleport point it jumps out of reach
		Assert.Equal(gauge, handler.life_gauge);
		Run("down LeftShift", "down UpArrow");	// a step toward it
		Wait(0.3f);
		Run("up UpArrow", "up LeftShift");
		Wait(2.5f);
		// Exactly one life point is lost.
		Assert.Equal(gauge - 1, handler.life_gauge);
	}

	[Fact]
	public void HurtSparesThePlayerForAWhileAndNotAtAllWhenInvincible()
	{
		Level();
		Run("console teleport 7");
		int gauge = handler.life_gauge;
		enemy_antitoon foe = Object.FindObjectsOfType<enemy_antitoon>().OrderBy(a => (a.transform.position - Pos).magnitude).First();
		// Three touches 0.4 s apart cost only one point.
		for (int i = 0; i < 3; i++) { ray.transform.position = foe.transform.position + Vector3.right * 3; Wait(0.2f); ray.transform.position = foe.transform.position; Wait(0.2f); }
		Assert.Equal(gauge - 1, handler.life_gauge);
		Run("console teleport 1");	// back on the main path, away from every enemy
		Wait(2f);
		Run("console invincible");
		ray.transform.position = foe.transform.position;
		Wait(0.2f);
		// While invincible, a touch costs nothing.
		Assert.Equal(gauge - 1, handler.life_gauge);
	}

	[Fact]
	public void AHunterBulletCostsALifePoint()
	{
		Level();
		Run("console teleport 6");
		int gauge = handler.life_gauge;
		Wait(3f);
		Assert.True(handler.life_gauge < gauge, "gauge " + handler.life_gauge);
	}

	[Fact]
	public void RidesAMovingPlatformAndKnowsAPlum()
	{
		Level();
		GameObject deck = new GameObject("test_platform");	// test-only placement
		deck.transform.position = Pos + new Vector3(0, 3, 0);
		deck.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
		ray.transform.position = deck.transform.position + Vector3.up;
		Wait(0.5f);
		// The box under the player becomes its active platform.
		Assert.Same(deck.transform, ray.activePlatform);
		float x = Pos.x;
		// 60 frames of 0.1 move the deck 6 units, and the player is carried between 5.5 and 6.5.
		for (int i = 0; i < 60; i++) { deck.transform.position += new Vector3(0.1f, 0, 0); Engine.Frame(Program.FrameTime); }
		Assert.InRange(Pos.x - x, 5.5f, 6.5f);
		Assert.False(ray.on_plum);

		GameObject plum = (GameObject)Object.Instantiate(Resources.Load("plum"), Pos + new Vector3(0, 5, 0), Quaternion.identity);
		// Placed 2.2 above the plum so it lands on top and on_plum is set.
		ray.transform.position = plum.transform.position + new Vector3(0, 2.2f, 0);
		Wait(0.5f);
		Assert.True(ray.on_plum);
		Assert.Same(plum.transform, ray.plum_transform);
	}

	[Fact]
	public void SantaCapReachesThePlayer()
	{
		Level();
		Run("console santa_cap");
		Assert.True(ray.santa_hat);
		// No "has no receiver" log line, so the console's message reached the player.
		Assert.False(Logged("has no receiver"));
	}
}
