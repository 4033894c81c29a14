/*
 * Spawns a level's enemies and drives them by moving the player, dropping punchballs into them or
 * renaming their loaders, then checks their states, positions and removal. Level loads a map past
 * its intro hold; One returns the first live object of a type that matches an optional filter; Put
 * places the player; Flat measures distance with height ignored. Route samples an enemy's waypoint
 * index every 0.1 s and keeps each change. The result is the order in which the enemy visits its
 * waypoints, as a comma-separated list.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The enemies scene_handler spawns from the level's loaders (enemy area, 150 units aside).</summary>
public class EnemyTests : Play
{
	/// <summary>map_01 (or another level) loaded, past the intro's 2 s stop; the player waits at the start.</summary>
	void Level(string map = "map_01")
	{
		Start();
		Load(map);
		Wait(2.5f);
	}
	/// <summary>
	/// With no filter every object matches. FirstOrDefault gives null when none does, which the
	/// bullet-waiting loop below relies on.
	/// </summary>
	static T One<T>(System.Func<T, bool> which = null) where T : Object { return Object.FindObjectsOfType<T>().FirstOrDefault(which ?? (t => true)); }
	/// <summary>
	/// y is forced to 0, whatever height the player had before.
	/// </summary>
	static void Put(float x, float z) { Find("rayman").transform.position = new Vector3(x, 0, z); }
	/// <summary>The player's punchball, dropped into the enemy.</summary>
	void Punch(Component enemy, float up = 1)
	{
		// The punchball is loaded from Resources by name and spawned up units above the enemy's
		// origin. The 0.1 s wait lets it hit before the caller checks the state.
		Object.Instantiate((GameObject)Resources.Load("punchball"), enemy.transform.position + Vector3.up * up, Quaternion.identity);
		Wait(0.1f);
	}
	/// <summary>
	/// Example: a bullet at (130, 4, 85) and b = (129, 0, 85) gives 1, because the heights are
	/// dropped.
	/// </summary>
	static float Flat(Component a, Vector3 b) { Vector3 d = a.transform.position - b; d.y = 0; return d.magnitude; }

	[Fact]
	public void HunterTurnsToThePlayerAndShootsHomingBulletsThatExplodeOnContactOrAfterFourSeconds()
	{
		Level();
		enemy_hunter hunter = One<enemy_hunter>();
		Put(135, 85);
		Wait(0.1f);
		// The hunter's yaw is compared to 0 decimal places, so it must round to 225.
		Assert.Equal(225f, hunter.transform.eulerAngles.y, 0);
		enemy_hunter_bullet bullet = One<enemy_hunter_bullet>();
		Assert.NotNull(bullet);
		Put(129, 85); // it bends toward the player
		Wait(2.5f);
		// A bullet that has lost its bullet_offset child is treated as exploded.
		Assert.Null(bullet.transform.Find("bullet_offset"));
		Assert.True(Flat(bullet, new Vector3(129, 0, 85)) < 2, "exploded at " + bullet.transform.position);
		Assert.NotNull(Find("billboard_explode(Clone)"));
		Wait(3f);
		Assert.True(bullet == null);
		Put(110, 70); // 50 away: the next bullet gives up after 4 s, 40 units on
		var old = Object.FindObjectsOfType<enemy_hunter_bullet>();
		while ((bullet = One<enemy_hunter_bullet>(b => !old.Contains(b))) == null) Wait(0.05f);
		Wait(3.8f);
		Assert.NotNull(bullet.transform.Find("bullet_offset"));
		Wait(0.3f);
		// Still whole at 3.8 s and exploded by 4.1 s, so the four-second limit falls between the
		// two checks.
		Assert.Null(bullet.transform.Find("bullet_offset"));
		Assert.True(Flat(bullet, new Vector3(110, 0, 70)) > 5, "exploded at " + bullet.transform.position);
	}

	[Fact]
	public void HunterDiesOnTheThirdPunchOutsideItsHurtTime()
	{
		Level();
		enemy_hunter hunter = One<enemy_hunter>();
		Punch(hunter, 2);
		Punch(hunter, 2); // within 1.2 s: not counted
		Assert.Equal(1, hunter.hurt_count);
		Assert.Equal("hurt", hunter.state);
		Wait(1.2f);
		Punch(hunter, 2);
		Wait(1.3f);
		Punch(hunter, 2);
		// Counted punches: the first, the third after the 1.2 s hurt time, and the fourth 1.3 s
		// later. That fourth drop is the third counted hit and kills the hunter.
		Assert.Equal("die", hunter.state);
		Assert.Null(hunter.transform.Find("hunter_kickable"));
		Wait(0.5f);
		Assert.True(hunter == null);
	}

	[Fact]
	public void StopEnemiesAtTheLevelEndKeepsTheHunterFromShooting()
	{
		Level("map_test");
		Put(135, 85);
		Wait(2f);
		Assert.NotNull(One<enemy_hunter_bullet>());
		// Moving the end sign onto the player sets enable_end_level, and after that no new bullet
		// appears for 3.5 s.
		GameObject.FindGameObjectWithTag("end_sign").transform.position = new Vector3(135, 0, 85);
		Wait(0.1f);
		Assert.True(Find("scene_handler").GetComponent<scene_handler>().enable_end_level);
		var old = Object.FindObjectsOfType<enemy_hunter_bullet>();
		Wait(3.5f);
		Assert.Null(One<enemy_hunter_bullet>(b => !old.Contains(b)));
	}

	/// <summary>The waypoints the enemy heads for, in order, over the given time.</summary>
	static string Route(System.Func<int> pos, float seconds)
	{
		var seen = new System.Collections.Generic.List<int> { pos() };
		// Only changes are appended, so samples 0,0,1,1,2 give "0,1,2".
		for (float t = 0; t < seconds; t += 0.1f)
		{
			// Route is static, so it calls Program.Wait directly.
			Program.Wait(0.1f);
			if (pos() != seen.Last()) seen.Add(pos());
		}
		return string.Join(",", seen);
	}

	[Fact]
	public void PatrollersPingPongOrLoopTheirWaypointsFromTheLoaderName()
	{
		Level();
		enemy_antitoon at = One<enemy_antitoon>(a => a.patrol_mode == 1 && a.transform.position.x > 100);
		Assert.Equal(0, at.mode);
		// A loader named with pingpong makes the patroller go back and forth: 0,1,2,1,0.
		Assert.Contains("0,1,2,1,0,1", Route(() => at.waypoints_pos, 6));
		Find("antitoon_patrol_pingpong_01").name = "antitoon_patrol_01";
		// After the rename, init destroys the old patroller and spawns a new one that loops
		// 0,1,2,0.
		Run("console init");
		Assert.True(at == null);
		at = One<enemy_antitoon>(a => a.transform.position.x < 150 && a.transform.position.x > 100);
		Assert.Contains("0,1,2,0,1", Route(() => at.waypoints_pos, 6));
	}

	[Fact]
	public void APatrollerThatLosesThePlayerReturnsToItsNearestWaypoint()
	{
		Level();
		enemy_antitoon at = One<enemy_antitoon>(a => a.patrol_mode == 1 && a.transform.position.x > 100);
		Put(140, 60);	// in view beyond the last waypoint: it follows the player there
		Wait(2f);
		Assert.True(at.target == Find("rayman").transform && at.transform.position.z > 46, "the patroller at " + at.transform.position);
		Put(100, 100);
		Wait(0.3f);
		// Once the player is moved away, the patroller's target becomes the waypoint closest to
		// where it stopped.
		GameObject nearest = at.waypoints.OrderBy(w => Vector3.Distance(w.transform.position, at.transform.position)).First();
		Assert.Same(nearest.transform, at.target);
	}

	[Fact]
	public void GuardWaitsThenChasesAndBitesThePlayerWithinRange()
	{
		Level();
		// The mode 1 antitoon is the guard. It stays idle until the player is put 20 units past
		// its post, then walks toward the player and plays antitoon_bite.
		enemy_antitoon guard = One<enemy_antitoon>(a => a.mode == 1 && a.transform.position.x > 100);
		Vector3 post = guard.transform.position;
		Assert.Equal("idle", guard.state);
		Put(post.x, post.z + 20);
		Wait(1.5f);
		Assert.Equal("walking", guard.state);
		Assert.True(guard.transform.position.z > post.z + 5, "guard at " + guard.transform.position);
		Assert.Equal("antitoon_bite", guard.GetComponent<Animator>().GetCurrentStateName(0));
	}

	[Fact]
	public void APunchOrTheDieFallKillsAnAntitoon()
	{
		Level();
		enemy_antitoon[] ats = Object.FindObjectsOfType<enemy_antitoon>().Where(a => a.transform.position.x > 100).ToArray();
		Punch(ats[0]);
		Assert.Equal("die", ats[0].state);
		Assert.Null(ats[0].transform.Find("hurting_trigger"));
		// Placing the second antitoon on the die_fall object kills it without a punch.
		ats[1].transform.position = Find("die_fall").transform.position;
		Wait(0.1f);
		Assert.Equal("die", ats[1].state);
		Wait(1f);
		Assert.True(ats[0] == null && ats[1] == null);
	}

	[Fact]
	public void LivingstoneWalksItsWaypointsChargesThePlayerAndDiesOnTheSecondPunch()
	{
		Level();
		enemy_livingstone ls = One<enemy_livingstone>();
		Assert.Contains("2,1,0,1,2", Route(() => ls.waypoints_pos, 8)); // ping-pong
		Assert.Equal("walking", ls.state);
		Put(ls.transform.position.x + 15, ls.transform.position.z);
		Wait(0.5f);
		Assert.Equal("attacking", ls.state);
		// The first punch leaves it attacking; the second, 0.4 s later, kills it.
		Punch(ls, 1.5f);
		Assert.Equal("attacking", ls.state);
		Wait(0.4f);
		Punch(ls, 1.5f);
		Assert.Equal("die", ls.state);
		Wait(1f);
		Assert.True(ls == null);
	}

	[Fact]
	public void LivingstoneGroundedSensorFollowsTheFloor()
	{
		Level();
		enemy_livingstone ls = One<enemy_livingstone>();
		Assert.True(ls.grounded);
		ls.transform.position += Vector3.up * 20;
		Wait(0.1f);
		// Lifted 20 units, it loses grounded within 0.1 s and has it again after 2.5 s.
		Assert.False(ls.grounded);
		Wait(2.5f);
		Assert.True(ls.grounded);
	}

	[Fact]
	public void PiranhasJumpInArcsOrStraightUpSplashingAndDieOnOnePunch()
	{
		Level();
		// mode 0 picks the arc jumper and mode 1 the straight-up jumper.
		enemy_piranha arc = One<enemy_piranha>(p => p.mode == 0), up = One<enemy_piranha>(p => p.mode == 1);
		Vector3 upStart = up.transform.position;
		float arcTop = -100, upTop = -100;
		string route = Route(() =>
		{
			arcTop = Mathf.Max(arcTop, arc.transform.position.y);
			upTop = Mathf.Max(upTop, up.transform.position.y);
			// Runs inside every sample: the straight jumper's horizontal position must stay at its
			// start to 3 decimals.
			Assert.Equal(0, Flat(up, upStart), 3);
			return arc.waypoints_pos;
		}, 5);
		Assert.Contains("0,1,0", route);
		Assert.True(arcTop > -5 && upTop > -3, "tops " + arcTop + " " + upTop); // the water is at -5
		Assert.NotNull(Find("splash_circles(Clone)"));
		Punch(arc, 0.5f);
		Assert.True(arc == null);
		Assert.NotNull(Find("billboard_smoke(Clone)"));
	}

	static MonoBehaviour[] Enemies()
	{
		// Gathers every MonoBehaviour and keeps only the four enemy types.
		return Object.FindObjectsOfType<MonoBehaviour>().Where(m => m is enemy_hunter || m is enemy_antitoon || m is enemy_livingstone || m is enemy_piranha).ToArray();
	}

	[Fact]
	public void SetInvisibleHidesTheEnemiesAndARespawnReplacesThem()
	{
		Level();
		foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null).ToList())
			root.BroadcastMessage("setInvisible", "true", SendMessageOptions.DontRequireReceiver);
		MonoBehaviour[] before = Enemies();
		// Piranhas are left out of the renderer check.
		Assert.All(before.Where(e => !(e is enemy_piranha)), e => Assert.False(e.GetComponentInChildren<SkinnedMeshRenderer>().enabled, e.name));
		Run("console teleport 4"); // the die_fall: the player respawns and init spawns the enemies again
		Wait(3f);
		Assert.All(before, e => Assert.True(e == null, e.name));
		Assert.Equal(before.Length, Enemies().Length);
		// Every old enemy is destroyed, the same number is spawned again, and each new one is
		// visible.
		Assert.All(Enemies(), e => Assert.True(e.GetComponentInChildren<SkinnedMeshRenderer>().enabled));
	}
}
