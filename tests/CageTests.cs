/*
 * Checks in map_01 what breaking a cage does: the cage and lum counters, the time freeze, the
 * medal head, the electoons leaving and being destroyed, and which broken cages survive a death.
 * Each test calls Level first. Punch then spawns the punchball prefab at a cage loader, Wait
 * advances time and Hud reads a HUD Text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CageTests : Play
{
	scene_handler handler;

	/// <summary>map_01 loaded, past the intro's 2 s stop; its cages wait at cage_loader_01 (z 24) and cage_loader_end (z 100).</summary>
	void Level()
	{
		Start();
		Load("map_01");
		handler = Find("scene_handler").GetComponent<scene_handler>();
		Wait(2.5f);
	}
	static string Hud(string name) { return Find(name).GetComponent<Text>().text; }

	/// <summary>The player's punchball, fired into the loader's cage.</summary>
	void Punch(string loader)
	{
		Object.Instantiate((GameObject)Resources.Load("punchball"), Find(loader).transform.position + Vector3.up * 2, Quaternion.identity);
		Wait(0.1f);
	}

	[Fact]
	public void PunchedCageFreezesForTheMedalGivesFiveLumsAndFreesItsElectoons()
	{
		Level();
		Transform loader = Find("cage_loader_01").transform;
		// These are taken before the punch, because afterwards the loader has no children, so the
		// later checks follow these references.
		electoon[] toons = loader.GetComponentsInChildren<electoon>();
		Assert.Equal(3, toons.Length);
		Punch("cage_loader_01");
		Assert.Equal("1", Hud("cage_number"));
		Assert.Equal(0, loader.childCount);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Find("pinkHead_01").GetComponentInChildren<cageMedal_head>());
		Assert.All(toons, t => Assert.NotEqual("cage", t.state));
		Wait(2.8f);
		Assert.Equal("000", Hud("lums_number")); // the yellow lum waits out the freeze
		Wait(1.5f);
		// 4.3 s after the punch the freeze is over.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("005", Hud("lums_number"));
		Assert.All(toons, t => Assert.True(Vector3.Distance(t.transform.position, loader.position) > 3, "electoon at " + t.transform.position));
		Wait(7f);
		// Unity's == treats destroyed objects as null, so this checks that every electoon is gone.
		Assert.All(toons, t => Assert.True(t == null));
	}

	[Fact]
	public void AfterADeathACageBrokenBeforeTheCheckpointStaysBrokenAndOneBrokenAfterComesBack()
	{
		Level();
		Punch("cage_loader_01");
		Wait(3.5f);
		Run("console teleport 3"); // checkpoint 01
		Wait(0.5f);
		// Index 1 shows the checkpoint was taken, so cage_loader_01 was broken before it and
		// cage_loader_end after it.
		Assert.Equal(1, handler.checkpoints_position);
		Punch("cage_loader_end");
		Wait(3.5f);
		Assert.Equal("2", Hud("cage_number"));
		Run("console teleport 4"); // the pit's die_fall
		Wait(3f);
		// After the respawn the first cage stays empty, the end cage is rebuilt, the counter drops
		// from 2 to 1 and only the first medal head is kept.
		Assert.Equal(0, Find("cage_loader_01").transform.childCount);
		Assert.NotNull(Find("cage_loader_end").GetComponentInChildren<cage_lums>());
		Assert.Equal("1", Hud("cage_number"));
		Assert.NotNull(Find("pinkHead_01").GetComponentInChildren<cageMedal_head>());
		Assert.Null(Find("pinkHead_02").GetComponentInChildren<cageMedal_head>());
	}
}
