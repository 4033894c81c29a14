// The world objects of a level: switches and lilyponds, plums, floating and moving scenery.
//
// World area (floor_world, x -200..-100, z -60..80, top y = 0; `console teleport 9` at (-150,0,0) faces +z):
//   switch_flower_01 (-150,0,8), in the way of a punch from there · its lilypond_01 (-120,2,20) glides to
//   (-120,2,40) carrying the antitoon of antitoon_wait_parented_01 · switch_flower_02 (-165,0,8) and the cyclic
//   lilypond_02 (-120,2,-20) <-> (-120,2,-40) · lilypond_falling_01 (-135,3,-20) · plum_spawner_01 (-150,5,74),
//   its plum hanging at (-150,1,74) near the floor's edge, the pond beyond it, z 80..110 (water_splash_world, the
//   water y -5..-3, a floating plum's top at its bottom; water_world, tag die_fall, top y -8.5) ·
//   floating_element_01 (-170,2,40) · platform_motion_01 (-180,6,-40) · veg_fern_01 (-160,0,-10) ·
//   trees/tree_01/tree_01_mesh (-140,0,20), LOD meshes by distance to `camera`.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Adds the level's world objects; called by Level() once its roots exist.</summary>
	static void World(string level)
	{
		// ---- switches and the lilyponds they drive ----
		Transform switches = GameObject.Find("switches").transform;
		Transform lilyponds = Obj("lilyponds").transform;
		lilypond lily1 = Lilypond("lilypond_01", lilyponds, new Vector3(-120, 2, 20), new Vector3(-120, 2, 40), false);
		Switch("switch_flower_01", switches, -150, 8, lily1);
		lilypond lily2 = Lilypond("lilypond_02", lilyponds, new Vector3(-120, 2, -20), new Vector3(-120, 2, -40), true);
		Switch("switch_flower_02", switches, -165, 8, lily2);
		// an antitoon spawned on lilypond_01: scene_handler.init hands its loader to the lilypond, and the antitoon
		// ("parented") attaches itself to the lilypond's trigger
		Transform rider = Obj("antitoon_wait_parented_01", GameObject.Find("antitoons_loaders").transform, -120, 2, 20).transform;
		Obj("waypoint_01", rider, 0, 0, 0);
		Obj("waypoint_02", rider, 0, 0, 1);
		lily1.add_children = new[] { rider };

		// ---- a falling lilypond: it drops 0.5 s after the player lands on it ----
		GameObject falling = Obj("lilypond_falling_01", lilyponds, -135, 3, -20);
		falling.AddComponent<lilypond_falling>();
		Transform offset = Obj("lilypond_offset", falling.transform).transform;
		GameObject floor = Obj("lilypond_floor", offset);
		floor.tag = "floor";
		Box(floor, new Vector3(0, -0.25f, 0), new Vector3(5, 0.5f, 5), false);
		floor.AddComponent<MeshRenderer>().sharedMaterial = Mat("lilypond_floor");
		Obj("lilypond_mesh", offset).AddComponent<MeshRenderer>().sharedMaterial = Mat("lilypond");
		GameObject col = Obj("lilypond_col_floor", offset);
		Box(col, new Vector3(0, 0.5f, 0), new Vector3(4.6f, 1, 4.6f), true);
		col.AddComponent<lilypond_col_floor>().emit_color = new Color(1f, 0.6f, 0.2f);

		// ---- a plum tree over the floor's edge, and the pond beyond it ----
		Obj("plum_spawner_01", Obj("plums").transform, -150, 5, 74).AddComponent<plum_spawner>();
		// plum.cs floats a plum 2 under the water's bottom face (found by a ray up) and 1.5 over water_world (a ray down);
		// a rider's feet are then at that face, so the water is deep enough to hold the rider's centre
		GameObject surface = Obj("water_splash_world", null, -150, -4, 95);
		surface.tag = "water_splash";
		surface.layer = 4;
		Box(surface, Vector3.zero, new Vector3(30, 2, 30), true);
		surface.AddComponent<MeshRenderer>().sharedMaterial = Mat("water");
		GameObject pond = Obj("water_world", null, -150, -9.5f, 95);
		pond.tag = "die_fall";
		pond.layer = 4;
		Box(pond, Vector3.zero, new Vector3(30, 2, 30), true);
		die_fall drown = pond.AddComponent<die_fall>();
		drown.water = true;
		drown.sound_die_water = Clip("die_water", 1.2f);

		// ---- scenery ----
		GameObject raft = Obj("floating_element_01", null, -170, 2, 40);
		raft.tag = "floor";
		Box(raft, new Vector3(0, -0.25f, 0), new Vector3(4, 0.5f, 4), false);
		Box(raft, new Vector3(0, 0.5f, 0), new Vector3(3.6f, 1, 3.6f), true);
		raft.AddComponent<MeshRenderer>().sharedMaterial = Mat("floating_element");
		floating_element fe = raft.AddComponent<floating_element>();
		fe.height_factor = 0.5f;

		GameObject wheel = Obj("platform_motion_01", null, -180, 6, -40);
		wheel.AddComponent<MeshRenderer>().sharedMaterial = Mat("platform_axis");
		wheel.AddComponent<platform_motion>().type = 1;
		foreach (float z in new[] { 5f, -5f })
		{
			GameObject cube = Obj(z > 0 ? "Cube.001" : "Cube.002", wheel.transform, 0, 0, z);
			cube.tag = "floor";
			Box(cube, Vector3.zero, new Vector3(3, 0.5f, 3), false);
			cube.AddComponent<MeshRenderer>().sharedMaterial = Mat("platform");
		}

		GameObject fern = Obj("veg_fern_01", null, -160, 0, -10);
		fern.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = "veg_fern_01", blendShapeCount = 3 };
		Box(fern, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
		veg_anim_shapekeys veg = fern.AddComponent<veg_anim_shapekeys>();
		veg.wind_shapes_total = 2;
		veg.shapesKeys_hit = true;

		GameObject tree = Obj("tree_01", Obj("trees").transform, -140, 0, 20);
		tree.AddComponent<Animator>();
		GameObject treeMesh = Obj("tree_01_mesh", tree.transform);
		Mesh lod0 = new Mesh { name = "tree_LOD0" };
		treeMesh.AddComponent<MeshFilter>().sharedMesh = lod0;
		treeMesh.AddComponent<MeshRenderer>().sharedMaterial = Mat("tree");
		lod l = treeMesh.AddComponent<lod>();
		l.LOD0 = lod0;
		l.LOD1 = new Mesh { name = "tree_LOD1" };
		l.LOD2 = new Mesh { name = "tree_LOD2" };
		l.DistanceLOD1 = 50;
		l.DistanceLOD2 = 100;
	}

	/// <summary>A lilypond at from, gliding to to once switched: a floor the antitoons stand on and a trigger named
	/// like it that the "parented" ones attach to.</summary>
	static lilypond Lilypond(string name, Transform parent, Vector3 from, Vector3 to, bool cyclic)
	{
		GameObject go = Obj(name, parent, from.x, from.y, from.z);
		go.tag = "floor";
		Box(go, new Vector3(0, -0.5f, 0), new Vector3(6, 1, 6), false);
		Box(go, new Vector3(0, 1, 0), new Vector3(6, 2, 6), true);
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat("lilypond");
		lilypond lily = go.AddComponent<lilypond>();
		lily.cyclic = cyclic;
		lily.init_pos = Obj(name + "_init_pos", parent, from.x, from.y, from.z).transform;
		lily.goto_target = Obj(name + "_goto_target", parent, to.x, to.y, to.z).transform;
		return lily;
	}

	static void Switch(string name, Transform parent, float x, float z, lilypond lily)
	{
		GameObject go = Obj(name, parent, x, 0, z);
		Box(go, new Vector3(0, 1.5f, 0), new Vector3(2, 3, 2), true);
		Obj("switch_flower_mesh", go.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("switch_flower");
		go.AddComponent<switch_flower>().lilypond = lily.gameObject;
	}
}
