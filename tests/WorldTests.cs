// The level's world objects (start/SceneWorld.cs): switches and lilyponds, the falling lilypond, the plum, effects
// and the moving scenery, played in map_01's world area.
using UnityEngine;
using Xunit;

public class WorldTests : Play
{
	/// <summary>
	/// Find returns null for an unknown name, so this throws when the object is missing.
	/// </summary>
	static Transform T(string name) { return Find(name).transform; }

	/// <summary>map_01, the player free and standing in the world area at (-150, 0, 0), facing switch_flower_01.</summary>
	void Level()
	{
		Start();
		Load("map_01");
		Wait(2.5f);
		Stand(-150, 0, 0);
	}
	static void Stand(float x, float y, float z)
	{
		T("rayman").position = new Vector3(x, y, z);
		// Rotation is reset so each placement faces the same way.
		T("rayman").rotation = Quaternion.identity;
	}
	/// <summary>Falls in the world area's pond (water_world, a die_fall) and waits for the respawn.</summary>
	void Die() { Stand(-150, -9, 95); Wait(3f); }

	[Fact]
	public void PunchedSwitchSendsItsLilypondToItsTargetCarryingTheAntitoon()
	{
		Level();
		Transform lily = T("lilypond_01");
		Transform toon = lily.GetComponentInChildren<enemy_antitoon>().transform;
		Wait(1);
		// Lilypond_01 starts at z 20, compared to one decimal.
		Assert.Equal(20f, lily.position.z, 1);
		// From the starting spot the punch hits switch_flower_01.
		Run("press Space");
		Wait(4);
		Assert.True(Find("switch_flower_01").GetComponent<switch_flower>().switch_on);
		Assert.True(lily.position.z > 39.5f);
		// The antitoon stays a child of the lilypond and moves with it.
		Assert.Equal(lily, toon.parent);
		Assert.Equal(lily.position.z, toon.position.z, 2);
		// Only the punched switch turns on.
		Assert.False(Find("switch_flower_02").GetComponent<switch_flower>().switch_on);
	}

	[Fact]
	public void KillSwitchesTurnsEverySwitchOnAndTheCyclicLilypondGoesBackAndForth()
	{
		Level();
		Transform lily = T("lilypond_02");
		Run("console kill_switches");
		float far = 0, back = 0;
		for (int i = 0; i < 50; i++)
		{
			Wait(0.2f);
			// far reaches below -19 once z passes -39; back counts only after that and rises above
			// 19.2 when z returns past -20.8, so the lilypond travels from -20 to -40 and back
			// within ten seconds.
			far = Mathf.Min(far, lily.position.z + 20);
			if (far < -19) back = Mathf.Max(back, lily.position.z + 40);
		}
		Assert.True(far < -19.2f && back > 19.2f, far + " " + back);
		// kill_switches also sends lilypond_01 to its target.
		Assert.True(T("lilypond_01").position.z > 39.5f);
	}

	[Fact]
	public void SwitchSavedAtACheckpointStaysOnAfterADeathAndAnUnsavedOneResets()
	{
		Level();
		Run("press Space");
		Wait(0.5f);
		Vector3 checkpoint = T("lums_loader_checkpoint_01").position;
		// Standing on the checkpoint saves switch_flower_01 as on; kill_switches comes after the
		// save.
		Stand(checkpoint.x, 0, checkpoint.z);
		Wait(0.5f);
		Run("console kill_switches");
		Wait(3);
		Assert.True(T("lilypond_02").position.z < -39);
		Die();
		// After the death the saved switch stays on, while switch_flower_02 is off again and
		// lilypond_02 sits still at z -20.
		Assert.True(Find("switch_flower_01").GetComponent<switch_flower>().switch_on);
		Assert.True(T("lilypond_01").position.z > 39.5f);
		Assert.False(Find("switch_flower_02").GetComponent<switch_flower>().switch_on);
		Assert.Equal(-20f, T("lilypond_02").position.z, 1);
		Wait(2);
		Assert.Equal(-20f, T("lilypond_02").position.z, 1);
	}

	[Fact]
	public void FallingLilypondGlowsDropsHalfASecondAfterTheLandingAndIsBackOnRespawn()
	{
		Level();
		Transform lily = T("lilypond_falling_01");
		Material mat = Find("lilypond_mesh").GetComponent<MeshRenderer>().material;
		// Stands just above the falling lilypond at y 3.
		Stand(-135, 3.1f, -20);
		Wait(0.3f);
		Assert.True(mat.IsKeywordEnabled("_EMISSION"));
		Assert.True(mat.GetColor("_EmissionColor").r > 0.3f);
		// 0.3 s after landing it glows but is still at y 3; 0.5 s later it has dropped below 0.
		Assert.Equal(3f, lily.position.y, 2);
		Wait(0.5f);
		Assert.True(lily.position.y < 0);
		Die();
		// After the respawn it is back at y 3 with its emission off and black.
		Assert.Equal(3f, lily.position.y, 2);
		Assert.False(mat.IsKeywordEnabled("_EMISSION"));
		Assert.Equal(Color.black, mat.GetColor("_EmissionColor"));
	}

	[Fact]
	public void PlumGrowsIsFreedByAPunchBouncesRidesFloatsThenSinksAndGrowsAgain()
	{
		// No wait past the intro: at one second the plum is still growing at scale 0.5, and grown
		// up by 2.5 s.
		Start();
		Load("map_01");
		Transform spawner = T("plum_spawner_01");
		Wait(1);
		plum p = spawner.GetComponentInChildren<plum>();
		Assert.Equal(0.5f, spawner.localScale.x, 1);
		Assert.Equal("growing", p.state);
		Wait(1.5f);
		Assert.Equal("grownup", p.state);
		Stand(-150, 0, 66);
		Wait(0.2f);
		Run("press Space");
		Wait(0.3f);
		Assert.Equal("free", p.state);
		Assert.Null(p.transform.parent);
		float top = 0;
		// Thirty samples over one second catch the bounce, which must top 2.5.
		for (int i = 0; i < 30; i++) { Wait(1 / 30f); top = Mathf.Max(top, p.transform.position.y); }
		Assert.True(top > 2.5f, "bounce " + top);
		// A second punch sends the plum into the pond, where it floats at y -7.
		Run("press Space");
		Wait(2.5f);
		Assert.True(p.on_water);
		Assert.Equal(-7f, p.transform.position.y, 2);
		Vector3 on = p.transform.position + new Vector3(0, 2.1f, 0);
		Stand(on.x, on.y, on.z);
		// Ridden for five seconds, the plum stays free.
		Wait(5);
		Assert.True(Find("rayman").GetComponent<rayman>().on_plum);
		Assert.Equal("free", p.state);
		Stand(-150, 0, 0);
		// Left alone 4.5 s it sinks; 3.5 s later it is destroyed and a new plum grows in the
		// spawner.
		Wait(4.5f);
		Assert.Equal("sinking", p.state);
		Wait(3.5f);
		Assert.True(p == null);
		Assert.Equal("growing", spawner.GetComponentInChildren<plum>().state);
		Assert.True(spawner.localScale.x < 1);
	}

	[Fact]
	public void APlumPunchedFromTheBankCarriesItsRiderOntoThePondAndKeepsHimThere()
	{
		Start();
		Load("map_01");
		Wait(2.5f);
		rayman ray = Find("rayman").GetComponent<rayman>();
		Run("console teleport 9");
		Wait(4f);
		Run("down UpArrow");	// to the plum tree, the camera behind
		Wait(4.3f);
		Run("up UpArrow");
		Stand(-150, 0, 64.9f);	// in line with the plum, as a player steers
		Run("press Space");	// the plum drops and bounces
		Wait(0.3f);
		Run("down UpArrow");
		Wait(0.15f);
		Run("press Q");	// onto it
		Wait(0.4f);
		Run("up UpArrow");
		Wait(1f);
		plum p = ray.plum_transform.GetComponent<plum>();
		Assert.True(ray.on_plum);
		Run("down LeftShift", "down DownArrow");	// turn toward the bank
		Wait(0.15f);
		Run("up DownArrow", "up LeftShift");
		Wait(0.5f);
		Run("press Space");	// a punch from on top sends it the other way, into the pond
		Wait(4f);
		Assert.True(p.on_water);
		Assert.True(ray.on_plum && !ray.die, "left at " + ray.transform.position + ", the plum at " + p.transform.position);
		// The rider stays two units above the plum, to one decimal.
		Assert.Equal(p.transform.position.y + 2f, ray.transform.position.y, 1);
	}

	[Fact]
	public void ExplodeGrowsFadesAndGoesAndSplashSticksToTheWaterAndFades()
	{
		Level();
		GameObject boom = Object.Instantiate(Engine.prefabs["billboard_explode"], new Vector3(-150, 2, 10), Quaternion.identity);
		GameObject splash = Object.Instantiate(Engine.prefabs["splash_circles"], new Vector3(-150, -1, 95), Quaternion.identity);
		Wait(1);
		Material tint = boom.GetComponent<MeshRenderer>().material, water = splash.GetComponentInChildren<SkinnedMeshRenderer>().material;
		// Within a second the explosion grows past scale 5 with a tint alpha near 0.6.
		Assert.True(boom.transform.localScale.x > 5);
		Assert.Equal(0.6f, tint.GetColor("_TintColor").a, 1);
		// The splash made at y -1 has moved to the water at -2.8.
		Assert.Equal(-2.8f, splash.transform.position.y, 2);
		Assert.Equal(0.35f, water.color.a, 2);
		Wait(1.6f);
		// By 2.6 s the explosion is destroyed and the splash fully transparent.
		Assert.True(boom == null);
		Assert.True(water.color.a <= 0);
	}

	[Fact]
	public void FloatingElementSinksWhileStoodOnAndRisesAfter()
	{
		Level();
		Transform raft = T("floating_element_01");
		// The raft floats above 1.4, sinks under 0.6 while stood on and rises once the player
		// leaves.
		Assert.True(raft.position.y > 1.4f);
		Stand(-170, 2.6f, 40);
		Wait(1.5f);
		Assert.True(raft.position.y < 0.6f, "" + raft.position.y);
		Stand(-150, 0, 0);
		Wait(1.5f);
		Assert.True(raft.position.y > 1.4f);
	}

	[Fact]
	public void RotatingPlatformTurnsWithItsCubesKeptLevel()
	{
		Level();
		Transform cube = T("Cube.001");
		Vector3 from = cube.position;
		Wait(2);
		Assert.True((cube.position - from).magnitude > 3);
		// The cube keeps a radius of 5 around the platform's centre and no rotation.
		Assert.Equal(5f, (cube.position - T("platform_motion_01").position).magnitude, 2);
		Assert.Equal(Quaternion.identity, cube.rotation);

		Transform wheel = Object.Instantiate(Find("platform_motion_01")).transform;	// one whose other parts follow its cubes
		foreach (string part in new[] { "bolt_1", "bolt_2", "bolt_3" }) new GameObject(part).transform.SetParent(wheel, false);
		Wait(2);
		foreach (Transform part in wheel)
			Assert.True(part.name.Contains("Cube") == (Quaternion.Angle(Quaternion.identity, part.rotation) < 1), part.name + " at " + part.rotation.eulerAngles);
	}

	[Fact]
	public void VegetationSwaysAndBendsWhenTouched()
	{
		Level();
		SkinnedMeshRenderer fern = Find("veg_fern_01").GetComponent<SkinnedMeshRenderer>();
		float bend = fern.GetBlendShapeWeight(0);
		Wait(0.3f);
		// Blend shape 0 changes over time as the fern sways; shape 2, the bend, stays 0 until
		// touched.
		Assert.NotEqual(bend, fern.GetBlendShapeWeight(0));
		Assert.Equal(0f, fern.GetBlendShapeWeight(2));
		Stand(-160, 0, -10);
		Wait(0.3f);
		Assert.True(fern.GetBlendShapeWeight(2) > 0);
		Stand(-150, 0, 0);
		Wait(1.5f);
		// The bend goes back to 0 within 1.5 s of the player leaving.
		Assert.Equal(0f, fern.GetBlendShapeWeight(2));
	}

	[Fact]
	public void LodSwapsMeshesByTheDistanceToTheCamera()
	{
		Start();
		Load("map_01");
		MeshFilter tree = Find("tree_01_mesh").GetComponent<MeshFilter>();
		Wait(0.2f);
		// Far from the camera at load the tree uses LOD2 with its Animator off.
		Assert.Equal("tree_LOD2", tree.sharedMesh.name);
		Assert.False(Find("tree_01").GetComponent<Animator>().enabled);
		// Offset (20, 0, 20), about 28 units away, switches to LOD0 and enables the Animator; 70
		// ahead gives LOD1.
		T("tree_01").position = T("camera").position + new Vector3(20, 0, 20);
		Wait(2);
		Assert.Equal("tree_LOD0", tree.sharedMesh.name);
		Assert.True(Find("tree_01").GetComponent<Animator>().enabled);
		T("tree_01").position = T("camera").position + new Vector3(0, 0, 70);
		Wait(2);
		Assert.Equal("tree_LOD1", tree.sharedMesh.name);
	}
}
