// The level scenes ("map_01", "map_01_bonus", "map_test") and the prefabs they load, as the scene files and the
// Resources folder would hold them.
//
// Layout (y up; the player walks along +z on x = 0; floors' tops are at y = 0, the pond ledge's at -2; `console teleport N`):
//   z 0 start (init_pos_rayman) · blue lums z 8..20 · red lum (6,1,12) · cage (-8,0,24) · checkpoint 01 z 30 ·
//   blue lums z 36, 40 · camHider wall x 3..15 at z 36 · pit z 46..52 (water, die_fall below; a jump clears it) ·
//   checkpoint 02 z 66 · blue lums z 74, 78 ·
//   end: map_01 the end cage at z 100, which brings its end sign (z 106) when broken; map_01_bonus / map_test an
//   end sign at z 106, kept by scene_handler (enable_kill_end_sign off).
//   teleport.001 (0,0,8) first blue lum · .002 (6,0,12) red lum · .003 (0,0,30) checkpoint 01 · .004 (0,-11,49) bottom
//   of the pit (die_fall) · .005 (0,0,106) the end sign · .006 (150,0,90) hunter · .007 (150,0,20) antitoons, livingstone ·
//   .008 (150,0,-36) piranhas · .009 (-150,0,0) world area (switches, lilyponds, plums: SceneWorld) · .0010 (162.5,-2,-55)
//   the pond ledge, facing the vertical piranha.
//   Message triggers at (-30..-50, 0, -20).
//   Enemies sit 150 units aside so nothing of theirs reaches the main path.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
	/// <summary>The HUD's life point sprites, shared by the scene_handler inspector and the life_point_image prefab.</summary>
	static Sprite red_point, yellow_point;
	/// <summary>The layer of the walls that hide the player (tag camHider), the only one the level camera raycasts.</summary>
	const int CamHiderLayer = 8;

	static void Level(string name)
	{
		bool map01 = name == "map_01", bonus = name == "map_01_bonus";

		// ---- lights, camera, player ----
		Transform lights = Obj("lights").transform;
		Light sun = Obj("light_sun_shadow", lights, 0, 50, 0).AddComponent<Light>();
		sun.type = LightType.Directional;
		sun.shadows = LightShadows.Soft;
		Obj("light_fill", lights, 0, 20, 40).AddComponent<Light>();

		GameObject camOffset = Obj("cam_offset", null, 0, 8, -12);
		camOffset.AddComponent<camera>().layermask = 1 << CamHiderLayer;	// the camera's ray sees only the walls that hide the player
		GameObject cam = Obj("camera", camOffset.transform);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		GameObject player = Obj("rayman");
		player.tag = "Player";
		rayman ray = player.AddComponent<rayman>();
		CharacterController cc = player.AddComponent<CharacterController>();
		cc.center = new Vector3(0, 1, 0);
		ray.anim = player.AddComponent<Animator>();
		Obj("raym_center", player.transform, 0, 1, 0);
		Obj("santa_hat", player.transform, 0, 2.2f, 0).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("santa_hat");
		Obj("santa_hat_halo", player.transform, 0, 2.6f, 0).AddComponent<MeshRenderer>().sharedMaterial = Mat("halo");

		Obj("init_pos_rayman", null, 0, 0, 0);
		Obj("cam_pos.000", null, 0, 10, -14);
		Obj("cam_pos.001", null, 0, 8, -12);
		Obj("cam_pos.003", null, 0, 6, 118);

		// ---- ground: the pit between the two floors holds water, with the die_fall zone under everything ----
		Floor("floor_start", -30, -40, 30, 46);
		Floor("floor_end", -30, 52, 30, 130);
		Floor("floor_enemies", 100, -40, 200, 120);
		Floor("floor_world", -200, -60, -100, 80);
		Floor("floor_messages", -60, -50, -20, -10);
		// a ledge in the piranhas' pond, 2 under the floor, its west end beside the vertical piranha (teleport.0010)
		Floor("floor_pond_ledge", 160.5f, -56, 165.5f, -40, -2);
		// a wall that hides the player: beside the path, right of it; walking right past its far side puts it between the
		// trailing camera and the player
		GameObject hider = Obj("cam_hider_wall_01", null, 9, 3, 36);
		hider.tag = "camHider";
		hider.layer = CamHiderLayer;
		Box(hider, Vector3.zero, new Vector3(12, 6, 1), false);
		hider.AddComponent<MeshRenderer>().sharedMaterial = Mat("wall");
		GameObject water = Obj("water_splash_die", null, 0, -5.5f, 0);
		water.tag = "water_splash";
		water.layer = 4;
		Box(water, new Vector3(0, 0, 49), new Vector3(60, 1, 6), true);
		water.AddComponent<MeshRenderer>().sharedMaterial = Mat("water");
		water.AddComponent<MirrorReflection>();
		GameObject pond = Obj("water_splash_piranhas", null, 150, -5.5f, -60);
		pond.tag = "water_splash";
		pond.layer = 4;
		Box(pond, Vector3.zero, new Vector3(40, 1, 40), true);
		GameObject fall = Obj("die_fall", null, 0, -12, 0);
		fall.tag = "die_fall";
		Box(fall, Vector3.zero, new Vector3(800, 6, 800), true);
		die_fall df = fall.AddComponent<die_fall>();
		df.water = true;
		df.sound_die_water = Clip("die_water", 1.2f);

		// ---- collectibles and their loaders ----
		Transform blue = Obj("lums_loaders_blue").transform;
		int n = 0;
		foreach (float z in new float[] { 8, 12, 16, 20, 36, 40, 74, 78 })
			Obj("lums_loader_" + (++n).ToString("000"), blue, 0, 1, z).AddComponent<lums_loader>();
		Obj("lums_loader_red_01", Obj("lums_loaders_red").transform, 6, 1, 12);
		Transform checkpoints = Obj("lums_loaders_checkpoint").transform;
		Obj("lums_loader_checkpoint_01", checkpoints, 0, 1, 30);
		Obj("lums_loader_checkpoint_02", checkpoints, 0, 1, 66);

		Transform cages = Obj("cages_loaders").transform;
		if (!bonus) Obj("cage_loader_01", cages, -8, 0, 24).AddComponent<cage_loader>();
		if (map01) Obj("cage_loader_end", cages, 0, 0, 100).AddComponent<cage_loader>().end_sign = true;

		// ---- enemies (enemy area, 150 units aside) ----
		Obj("hunter_loader_001", Obj("hunters_loaders").transform, 150, 0, 100).transform.rotation = Quaternion.Euler(0, 180, 0);
		Transform antitoons = Obj("antitoons_loaders").transform;
		// A ping-pong patrol turns at its ends only with three waypoints or more (enemy_antitoon's go_back).
		Transform patrol = Obj("antitoon_patrol_pingpong_01", antitoons, 140, 0, 30).transform;
		Obj("waypoint_01", patrol, 0, 0, 0);
		Obj("waypoint_02", patrol, 0, 0, 8);
		Obj("waypoint_03", patrol, 0, 0, 16);
		Transform guard = Obj("antitoon_wait_01", antitoons, 160, 0, 30).transform;
		Obj("waypoint_01", guard, 0, 0, 0);
		Obj("waypoint_02", guard, 0, 0, 4);
		Transform stone = Obj("livingstone_pingpong_01", Obj("livingstones_loaders").transform, 170, 0, 50).transform;
		// The walker turns slowly (Slerp by 2·dt): waypoints 8 apart leave it circling one; 15 apart it reaches each.
		Obj("waypoint_01", stone, 0, 0, 0);
		Obj("waypoint_02", stone, 0, 0, 15);
		Obj("waypoint_03", stone, 0, 0, 30);
		Transform piranhas = Obj("piranha_loaders").transform;
		Transform arc = Obj("piranha_01", piranhas, 145, -7, -60).transform;
		arc.gameObject.AddComponent<piranha_spawner>();
		Obj("waypoint_01", arc, 0, 0, 0);
		Obj("waypoint_02", arc, 10, 0, 0);
		Transform up = Obj("piranha_vertical_01", piranhas, 160, -7, -55).transform;
		up.gameObject.AddComponent<piranha_spawner>().jump_height = 1.2f;	// a rise of 1.2 per physics step, slowing by 0.1: ~6.6 units
		Obj("waypoint_01", up, 0, 0, 0);

		// ---- the end: map_01's end cage brings the end sign; the other levels keep theirs in the scene ----
		if (!map01) EndSign(Obj("end_sign", null, 0, 0, 106));

		// ---- world objects: switches (filled by World), lilyponds, plums, scenery ----
		Obj("switches");

		// ---- helpers: moskito, message triggers, console, teleport points, snow ----
		GameObject mosk = Obj("moskito", null, 6, 5, 0);
		mosk.AddComponent<moskito>();
		mosk.AddComponent<SphereCollider>().isTrigger = true;
		Obj("moskito_init_pos", null, 6, 5, 0);
		Obj("moskito_area", null, 0, 0, 20);
		Message("message_trigger_intro", -40, -20, "intro_dialogue", "", true, true);
		Message("message_trigger_tuto01", -50, -20, "tuto01", "", true, false);
		Message("message_trigger_short", -30, -20, "short", "The forest is quiet today.", false, false);

		GameObject console = Obj("UConsole");
		console.AddComponent<SolriVia.UConsole>();
		console.AddComponent<SolriVia.RaymanCommands>();
		// The teleport points sit on the jobs: the first blue lum, the red lum, checkpoint 01, the bottom of the pit,
		// the end sign, then the enemy areas, the world area and the pond ledge.
		Vector3[] teleports = { new Vector3(0, 0, 8), new Vector3(6, 0, 12), new Vector3(0, 0, 30), new Vector3(0, -11, 49),
			new Vector3(0, 0, 106), new Vector3(150, 0, 90), new Vector3(150, 0, 20), new Vector3(150, 0, -36), new Vector3(-150, 0, 0),
			new Vector3(162.5f, -2, -55) };
		for (int i = 0; i < teleports.Length; i++)
			Obj("teleport.00" + (i + 1), null, teleports[i].x, teleports[i].y, teleports[i].z);
		GameObject.Find("teleport.0010").transform.rotation = Quaternion.Euler(0, -90, 0);	// facing the vertical piranha
		Obj("snow", null, 0, 40, 50).AddComponent<ParticleSystem>();

		// ---- UI ----
		Obj("EventSystem").AddComponent<EventSystem>();
		GameObject camUi = Obj("camera_ui");
		camUi.AddComponent<Camera>();
		camUi.AddComponent<Twirl>();
		Transform canvas = Obj("canvas").transform;

		Transform monitor = Obj("monitor", canvas).transform;
		Img("lums_icon", monitor);
		Hud("lums_number", monitor, "000");
		Hud("lums_total", monitor, "0");
		Img("cage_icon", monitor);
		Hud("cage_number", monitor, "0");
		Hud("cage_total", monitor, cages.childCount.ToString());
		Img("lifes_icon", monitor);
		Hud("lifes_counter", monitor, "01");
		Hud("time_number", monitor, "00:00:00");
		Obj("gauge_points", monitor, -300, 200);

		GameObject medal = Obj("cage_medal", canvas);
		medal.AddComponent<Animator>();
		for (int i = 1; i <= 6; i++) Obj("pinkHead_0" + i, medal.transform, -100 + 40 * i, 0);
		GameObject cpMessage = Obj("checkpoint_message", canvas);
		cpMessage.AddComponent<Animator>();
		Label("checkpoint_text", cpMessage.transform, "CHECKPOINT!");
		GameObject go = Obj("go_message", canvas);
		go.AddComponent<Animator>();
		Label("go_text", go.transform, "GO!").gameObject.AddComponent<text_gradient>();
		Transform misc = Obj("misc_text", canvas, 0, -300).transform;
		Label("misc_text_input", Img("bg", misc).transform, "");

		List<Button> keyButtons = Menus(canvas);
		Img("screen_fader", canvas).color = Color.black;

		World(name);

		// ---- the level's handler, last, so the scene's other objects are awake when it starts the level ----
		GameObject handlerObj = Obj("scene_handler");
		AudioSource music = handlerObj.AddComponent<AudioSource>();
		music.clip = Clip("music_dream_forest", 120f);
		music.loop = true;
		handlerObj.AddComponent<fps>();
		scene_handler handler = handlerObj.AddComponent<scene_handler>();
		handler.red_point = red_point;
		handler.yellow_point = yellow_point;
		handler.cageMedal_Head_pos = new GameObject[6];
		handler.mat_water_low = Mat("water_low");
		handler.mat_water_high = Mat("water_high");
		handler.yeah_clip = Clip("yeah", 1.5f);
		handler.bip_sound = Clip("bip", 0.2f);
		handler.life_gauge_max = 6;	// the six points init fills the gauge with
		handler.timer_mode = bonus ? 1 : 0;
		handler.enable_kill_end_sign = map01;
		foreach (Button b in keyButtons) b.onClick.AddPersistentListener(handler, "input_changeKey");
	}

	/// <summary>The pause menu and its option menus, as the level's canvas holds them; returns the key buttons of the
	/// input row template, to be wired to scene_handler.input_changeKey.</summary>
	static List<Button> Menus(Transform canvas)
	{
		blip = Clip("ui_blip", 0.2f);
		Transform pause = Obj("pause_menu", canvas).transform;
		foreach (string b in new[] { "pm_resume", "pm_graphics", "pm_game", "pm_inputs", "pm_quit" }) MenuBtn(b, pause);

		Transform graphics = Obj("graphics_menu", canvas).transform;
		Transform gLeft = Obj("gm_left_btns", graphics).transform, gRight = Obj("gm_right_btns", graphics).transform;
		foreach (string b in new[] { "aa", "af", "shadows", "shadows_clip", "shadows_resol", "vsync", "filters", "water" })
		{
			MenuBtn(b, gLeft, "<");
			MenuBtn(b, gRight, ">");
		}
		foreach (string v in new[] { "gm_aa_value", "gm_af_value", "gm_shad_value", "gm_shadClip_value", "gm_shadResol_value", "gm_vsync_value", "gm_water_value", "gm_filters_value" })
			Label(v, graphics);
		MenuBtn("back", graphics);

		Transform game = Obj("game_menu", canvas).transform;
		Transform left = Obj("g_left_btns", game).transform, right = Obj("g_right_btns", game).transform;
		foreach (string b in new[] { "cam_mode", "x_axis", "y_axis", "sensitivity", "tuto", "timer" })
		{
			MenuBtn(b, left, "<");
			MenuBtn(b, right, ">");
		}
		foreach (string v in new[] { "g_camera_value", "g_help_text", "g_xaxis_value", "g_yaxis_value", "g_sensitivity_value", "g_tuto_value", "g_timer_value" })
			Label(v, game);
		MenuBtn("back", game);

		Transform inputs = Obj("input_menu", canvas).transform;
		Transform scroll = Obj("Scroll View", inputs).transform;
		Obj("Scrollbar Vertical", scroll).AddComponent<Scrollbar>();
		Transform content = Obj("input_content", Obj("Viewport", scroll).transform).transform;
		Transform row = Obj("left", content).transform;
		Label("label", row, "left");
		var keys = new List<Button> { MenuBtn("1", row, "LeftArrow"), MenuBtn("2", row, "Joy1 Axis 1-") };
		Transform options = Obj("i_options", inputs).transform;
		MenuBtn("reset_inputs", options);
		MenuBtn("mouse_inputs", options);
		MenuBtn("back", inputs);
		return keys;
	}

	static AudioClip blip;

	static Button MenuBtn(string name, Transform parent, string text = null)
	{
		Button b = Btn(name, parent, text);
		b.gameObject.AddComponent<button_sound>().sound = blip;
		return b;
	}

	static Text Hud(string name, Transform parent, string text)
	{
		Text t = Label(name, parent, text);
		t.gameObject.AddComponent<text_gradient>();
		return t;
	}

	static Material Mat(string name)
	{
		return new Material(Shader.Find("Standard")) { name = name, color = Color.white };
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.center = center;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>A solid floor (tag "floor") whose top is at y = top, from (x0, z0) to (x1, z1).</summary>
	static void Floor(string name, float x0, float z0, float x1, float z1, float top = 0)
	{
		GameObject f = Obj(name, null, (x0 + x1) / 2, top - 0.5f, (z0 + z1) / 2);
		f.tag = "floor";
		Box(f, Vector3.zero, new Vector3(x1 - x0, 1, z1 - z0), false);
	}

	static void Message(string name, float x, float z, string subject, string body, bool destroyOnHit, bool stop)
	{
		GameObject m = Obj(name, null, x, 0, z);
		Box(m, new Vector3(0, 1, 0), new Vector3(4, 2, 4), true);
		m.AddComponent<message_trigger>()._message_parameters = new message_parameters { message_subject = subject, message_body = body, destroyOnHit = destroyOnHit, stop_rayman = stop };
	}

	static GameObject EndSign(GameObject sign)
	{
		sign.tag = "end_sign";
		Box(sign, new Vector3(0, 2, 0), new Vector3(4, 4, 4), true);
		sign.AddComponent<end_sign>();
		Obj("end_sign_mesh", sign.transform, 0, 2, 0).AddComponent<MeshRenderer>().sharedMaterial = Mat("end_sign");
		return sign;
	}

	static GameObject Fx(string name, bool particles = true)
	{
		GameObject go = Obj(name);
		if (particles) go.AddComponent<ParticleSystem>();
		return go;
	}

	static GameObject Billboard(string name)
	{
		GameObject go = Obj(name);
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
		go.AddComponent<fx_explode>();
		return go;
	}

	static GameObject Lum(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Obj(name, parent, x, y, z);
		lums l = go.AddComponent<lums>();
		l.lums_sound = Clip("lums", 0.4f);
		l.lums_red_sound = Clip("lums_red", 0.5f);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
		go.AddComponent<SphereCollider>().isTrigger = true;
		return go;
	}

	static void Prefabs()
	{
		red_point = new Sprite { name = "red_point" };
		yellow_point = new Sprite { name = "yellow_point" };

		// ---- lums ----
		Engine.AddPrefab("lums_blue", Lum("lums_blue"));
		Engine.AddPrefab("lums_red", Lum("lums_red"));
		Engine.AddPrefab("lums_checkpoint", Lum("lums_checkpoint"));

		// ---- the player's punch ----
		GameObject punch = Obj("punchball");
		punch.tag = "punchball";
		punchball pb = punch.AddComponent<punchball>();
		pb.speed = 40f;
		pb.sound_collide = Clip("punch_collide", 0.3f);
		punch.AddComponent<Rigidbody>().useGravity = false;
		SphereCollider ps = punch.AddComponent<SphereCollider>();
		ps.radius = 0.5f;
		ps.isTrigger = true;
		punch.AddComponent<MeshRenderer>().sharedMaterial = Mat("punchball");
		Engine.AddPrefab("punchball", punch);

		// ---- cage (with the end sign it brings), medal head ----
		// The cage: its chain is the first skinned mesh (init hides its first material when the loader has no chain);
		// the yellow lum (worth 5) and the end sign sleep inside until cage_lums breaks it.
		GameObject cage = Obj("cage_lums");
		cage.AddComponent<Animator>();
		Obj("cage_chain", cage.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("cage_chain");
		Obj("cage_body", cage.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("cage_body");
		GameObject kick = Obj("cage_kickable", cage.transform, 0, 1.5f);
		kick.AddComponent<cage_lums>();
		Box(kick, Vector3.zero, new Vector3(3, 3, 3), true);
		for (int i = 0; i < 3; i++)
		{
			GameObject toon = Obj("electoon_0" + (i + 1), cage.transform, i - 1f, 1f);
			toon.transform.localRotation = Quaternion.Euler(0, i * 120, 0);
			toon.AddComponent<Animator>();
			toon.AddComponent<Rigidbody>();
			Box(toon, Vector3.zero, new Vector3(0.6f, 1f, 0.6f), false);
			toon.AddComponent<electoon>();
		}
		Lum("lums_yellow", cage.transform, 0, 1.5f).SetActive(false);
		EndSign(Obj("end_sign", cage.transform, 0, 0, 6)).SetActive(false);
		Engine.AddPrefab("cage_lums", cage);
		GameObject head = Obj("cageMedal_head");
		head.AddComponent<Animator>();
		head.AddComponent<cageMedal_head>();
		Engine.AddPrefab("cageMedal_head", head);

		// ---- enemies ----
		GameObject bullet = Obj("hunter_bullet");
		bullet.AddComponent<enemy_hunter_bullet>().impact_sound = Clip("bullet_impact", 0.5f);
		bullet.AddComponent<Rigidbody>().useGravity = false;
		Box(bullet, Vector3.zero, Vector3.one * 0.6f, true);
		Obj("bullet_offset", bullet.transform).AddComponent<MeshRenderer>().sharedMaterial = Mat("bullet");
		Obj("bullet_trail", bullet.transform).AddComponent<ParticleSystem>();
		Engine.Asset(bullet);

		GameObject hunter = Obj("enemy_hunter");
		hunter.AddComponent<Animator>();
		hunter.AddComponent<Rigidbody>().isKinematic = true;
		enemy_hunter eh = hunter.AddComponent<enemy_hunter>();
		eh.bullet = bullet;
		eh.gunshot_sound = Clip("gunshot", 0.6f);
		eh.poing01 = Clip("poing01", 0.3f);
		eh.poing02 = Clip("poing02", 0.3f);
		eh.fall_01 = Clip("hunter_fall", 0.8f);
		Obj("bullet_spawner", hunter.transform, 0, 3, 1);
		Box(Obj("hunter_kickable", hunter.transform), new Vector3(0, 2, 0), new Vector3(2, 4, 2), true);
		Transform bone = Obj("hunter_offset", hunter.transform).transform;
		foreach (string b in new[] { "hunter_rig", "traj.x", "spine01.x", "spine02.x", "look_at_rayman.x" }) bone = Obj(b, bone, 0, b == "traj.x" ? 2 : 0.3f, 0).transform;
		Obj("hand.l", bone, 0.5f, 0, 0.5f);
		eh.gun = Obj("gun", bone, 0.5f, 0, 1);
		Obj("hunter_mesh", hunter.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("hunter");
		Engine.AddPrefab("enemy_hunter", hunter);

		GameObject antitoon = Obj("enemy_antitoon");
		antitoon.AddComponent<Animator>();
		antitoon.AddComponent<Rigidbody>().freezeRotation = true;
		Box(antitoon, new Vector3(0, 1, 0), new Vector3(2, 2, 2), false);
		enemy_antitoon at = antitoon.AddComponent<enemy_antitoon>();
		at.rayWallLayers = ~(1 << 4);
		at.fall = Clip("antitoon_fall", 0.6f);
		Obj("antitoon_center", antitoon.transform, 0, 1, 0);
		Box(Obj("hurting_trigger", antitoon.transform), new Vector3(0, 1, 0), new Vector3(2.4f, 2.4f, 2.4f), true);
		Obj("antitoon_mesh", antitoon.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("antitoon");
		Engine.AddPrefab("enemy_antitoon", antitoon);

		GameObject stone = Obj("enemy_livingstone");
		stone.AddComponent<Animator>();
		stone.AddComponent<Rigidbody>().freezeRotation = true;
		Box(stone, new Vector3(0, 1.5f, 0), new Vector3(2, 3, 2), false);
		enemy_livingstone ls = stone.AddComponent<enemy_livingstone>();
		ls.poing01 = Clip("poing01", 0.3f);
		ls.poing02 = Clip("poing02", 0.3f);
		ls.fall = Clip("livingstone_fall", 0.6f);
		ls.mumble_01 = Clip("mumble_01", 1f);
		ls.mumble_02 = Clip("mumble_02", 1f);
		ls.hurt_01 = Clip("hurt_01", 0.4f);
		ls.hurt_02 = Clip("hurt_02", 0.4f);
		Obj("livingstone_center", stone.transform, 0, 1.5f, 0);
		Box(Obj("hurting_trigger", stone.transform), new Vector3(0, 1.5f, 0), new Vector3(2.4f, 3.4f, 2.4f), true);
		GameObject sensor = Obj("livingstone_grounded", stone.transform);
		Box(sensor, new Vector3(0, -0.1f, 0), new Vector3(1.6f, 0.4f, 1.6f), true);
		sensor.AddComponent<enemy_livingstone_grounded>();
		Obj("livingstone_mesh", stone.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("livingstone");
		Engine.AddPrefab("enemy_livingstone", stone);

		GameObject piranha = Obj("enemy_piranha");
		piranha.AddComponent<Rigidbody>().useGravity = false;
		Box(piranha, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 2), true);
		piranha.AddComponent<enemy_piranha>().fish_punch = Clip("fish_punch", 0.5f);
		enemy_piranha_splash splash = piranha.AddComponent<enemy_piranha_splash>();
		splash.rayLayerMask = 1 << 4;
		splash.sound_splash = Clip("splash", 0.6f);
		Box(Obj("hurting_trigger", piranha.transform), new Vector3(0, 0.5f, 0), new Vector3(1.4f, 1.4f, 2.4f), true);
		Obj("piranha_mesh", piranha.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("piranha");
		Engine.AddPrefab("enemy_piranha", piranha);

		// ---- plum ----
		GameObject plumGo = Obj("plum");
		plumGo.AddComponent<Rigidbody>();
		Box(plumGo, new Vector3(0, 1, 0), new Vector3(2, 2, 2), false);
		plum p = plumGo.AddComponent<plum>();
		p.ray_water_layer_mask = 1 << 4;
		p.ray_water_level_layer_mask = 1 << 4;
		enemy_piranha_splash plumSplash = Obj("plum_splash_spawner", plumGo.transform).AddComponent<enemy_piranha_splash>();
		plumSplash.rayLayerMask = 1 << 4;
		plumSplash.sound_splash = Clip("splash", 0.6f);
		GameObject plumFloor = Obj("plum_floor", plumGo.transform);
		Box(plumFloor, new Vector3(0, -0.1f, 0), new Vector3(1.6f, 0.4f, 1.6f), true);
		plumFloor.AddComponent<plum_grounded>();
		Obj("plum_mesh", plumGo.transform, 0, 1, 0).AddComponent<MeshRenderer>().sharedMaterial = Mat("plum");
		Engine.AddPrefab("plum", plumGo);

		// ---- HUD ----
		GameObject point = Obj("life_point_image");
		point.AddComponent<Image>().sprite = yellow_point;
		Engine.AddPrefab("life_point_image", point);
		Engine.AddPrefab("life_point_fx_part", Fx("life_point_fx_part"));

		// ---- effects ----
		Engine.AddPrefab("lums_explode_part", Fx("lums_explode_part"));
		Engine.AddPrefab("punchExplode_part", Fx("punchExplode_part"));
		GameObject shot = Fx("hunter_fx_shot");
		Obj("fire_offset", shot.transform).AddComponent<ParticleSystem>();
		Engine.AddPrefab("hunter_fx_shot", shot);
		Engine.AddPrefab("billboard_explode", Billboard("billboard_explode"));
		Engine.AddPrefab("billboard_smoke", Billboard("billboard_smoke"));
		Engine.AddPrefab("bullet_explode_smoke", Fx("bullet_explode_smoke"));
		GameObject circles = Obj("splash_circles");
		circles.AddComponent<fx_splash>().rayLayerMask = 1 << 4;
		Obj("splash_mesh", Obj("splash_offset", circles.transform).transform).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("splash");
		Engine.AddPrefab("splash_circles", circles);
		Engine.AddPrefab("splash_spray_sprite", Billboard("splash_spray_sprite"));
	}
}
