/*
 * Runs one level scene. On load it reads the XML preference and progress files, applies the
 * graphics and camera settings, binds cInput keys, wires the pause and option menus, and spawns
 * lums, cages and enemies from loader objects. init() repeats the reset-and-spawn step after each
 * death or checkpoint. Each frame, Update drives the level clock, HUD fades, pause toggling, the
 * death countdown and the medal freeze. Option rows store list positions in the *_values_pos
 * fields: the set_ methods step through them and save_pref_xml writes them out. Menu buttons reach
 * the set_ methods by reflection on their object names, and spawned objects are reset by
 * BroadcastMessage, so renaming scene objects or methods changes behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Xml;
using UnityStandardAssets.ImageEffects;

public class scene_handler : MonoBehaviour {
	
	/// <summary>
	/// Player-tagged transform; init moves it to init_pos_rayman at level start or to a checkpoint
	/// loader after a death.
	/// </summary>
	private Transform rayman;
	private Transform init_pos_rayman;
	private Transform cam;
	/// <summary>
	/// Camera component on cam_offset; setGamePref and the game-option setters push camMode,
	/// invertX, invertY and sensitivity into it.
	/// </summary>
	private camera _camera;
	private rayman _rayman;
	private Transform gauge_points;
	private CharacterController rayman_charControl;
	private Transform moskito;
	private moskito _moskito;
	private Transform moskito_init_pos;

	/// <summary>
	/// Each loader array comes from GetComponentsInChildren, which also returns the group object
	/// itself. The spawn loops skip that entry by instance ID, and the group sits at index 0, which
	/// is why checkpoints_position 0 is used for the level start rather than a checkpoint.
	/// </summary>
	[HideInInspector] public Transform[] lums_loaders_blue;
	[HideInInspector] public Transform[] lums_loaders_red;
	[HideInInspector] public Transform[] lums_loaders_checkpoint;
	[HideInInspector] public Transform[] cages_loaders;
	[HideInInspector] public Transform[] hunters_loaders;
	[HideInInspector] public Transform[] antitoons_loaders;
	[HideInInspector] public Transform[] livingstones_loaders;
	[HideInInspector] public Transform[] plum_loaders;
	[HideInInspector] public Transform[] piranha_loaders;
	/// <summary>
	/// Assigned only if found, but Awake reads its Animator and init deactivates it
	/// unconditionally, so the scene needs this object.
	/// </summary>
	[HideInInspector] public GameObject checkpoint_message;
	/// <summary>
	/// Built only when a "switches" object exists, yet init iterates it on every call.
	/// </summary>
	[HideInInspector] public List<Transform> switches;

	private GameObject lums_blue;
	private GameObject lums_red;
	private GameObject lums_checkpoint;
	private GameObject cage_lums;
	private GameObject enemy_hunter;
	private GameObject cageMedal_head;
	private GameObject enemy_antitoon;
	private GameObject enemy_livingstone;
	private GameObject enemy_piranha;

	private Text text_lums_counter;
	private Text text_lifes_counter;
	private Text text_lums_total;
	private Text text_cage_counter;
	private Text timer_level_text;
	/// <summary>
	/// Every Text, text_gradient and Image under "monitor". monitorFading moves all their alphas
	/// toward one shared target, and init sets them all to zero.
	/// </summary>
	private Text[] hudTexts;
	private Image screen_fader;
	private text_gradient[] hudGrad;
	private Image[] hudImages;
	/// <summary>
	/// Read after createLifeGauge has added its points, so the array includes them; updateLifeGauge
	/// colours these images in order.
	/// </summary>
	private Image[] life_points;
	private GameObject life_point;
	private GameObject current_menu;
	private GameObject fx_star;
	private GameObject life_point_fx_part;
	private GameObject pause_menu;
	private GameObject graphics_menu;
	private GameObject game_menu;
	private GameObject input_menu;
	private GameObject misc_message;
	private GameObject go_message;
	
	public Sprite red_point;
	public Sprite yellow_point;
	public GameObject[] cageMedal_Head_pos;

	private Animator cageMedalAnim;
	public Animator checkpoint_anim;

	public Material mat_water_low;
	public Material mat_water_high;

	private Twirl twirl;
	
	/// <summary>
	/// Exact strings compared across Update and the menu methods: "none", "pause",
	/// "resume_transition", "graphics", "game_options", "inputs" and "medal".
	/// </summary>
	[HideInInspector] public string menu_state = "none";
	[HideInInspector] public List<Light> lights;
	/// <summary>
	/// Seconds since the last startMonitorFading call; Update hides the HUD once this passes 3.
	/// </summary>
	[HideInInspector] public float monitor_fade_timer;
	/// <summary>
	/// Unscaled seconds since updateInputsText last ran; input_changeKey ignores clicks until it
	/// passes 0.1.
	/// </summary>
	[HideInInspector] public float click_timer;
	[HideInInspector] public float timer_level;
	/// <summary>
	/// 0 shows the time since the scene loaded; 1 counts down from timer_duration once
	/// timer_can_start is set.
	/// </summary>
	public float timer_mode;
	[HideInInspector] public bool isPaused;
	[HideInInspector] public bool console_active;
	[HideInInspector] public bool die;
	[HideInInspector] public bool medalAnim;
	[HideInInspector] public bool enable_end_level;
	[HideInInspector] public bool timer_can_start;
	[HideInInspector] public bool timer_bip_enable;

	private Text aa_text;
	private Text af_text;
	private Text shad_text;
	private Text shadClip_text;
	private Text shadResol_text;
	private Text vsync_text;
	private Text camMode_text;
	private Text xaxis_text;
	private Text yaxis_text;
	private Text sensitivity_text;
	private Text tuto_text;
	private Text camHelp_text;
	private Text water_text;
	private Text filters_text;
	private Text timer_text;

	private EventSystem eventsystem;
	public string level01_state;
	private string timer;
	private System.TimeSpan t;

	/// <summary>
	/// Starts at 10 so the "cageTimer &gt; 3" test in Update allows pausing before any cage is
	/// broken. newCageDestroyed resets it to 0, and Update adds unscaled time while medalAnim is
	/// set.
	/// </summary>
	private float cageTimer = 10;
	private float die_timer;
	private float message_timer;
	/// <summary>
	/// -1 means no message line is shown yet; the first advance in display_messages moves to index
	/// 0.
	/// </summary>
	private int messages_list_pos = -1;
	/// <summary>
	/// Time scale saved before a pause or medal freeze sets it to 0, and put back afterwards, so a
	/// scale other than 1 survives the freeze.
	/// </summary>
	private float current_time_scale = 1;
	private List<string> messages_list;
	private int tuto_checkpoint;
	private bool misc_message_active = false;

	[HideInInspector] public Color color_medal = new Color(1, 1, 1);
	[HideInInspector] public Color color_black = new Color(0, 0, 0);
	
	[HideInInspector] public bool fadingScreen = false;
	[HideInInspector] public bool fadingScreen_unscaled = false;
	[HideInInspector] public bool fadingMonitor = false;
	[HideInInspector] public bool fadingMonitor_unscaled = false;
	[HideInInspector] public bool is_popping = false;

	[HideInInspector] public float fadingScreen_time;
	[HideInInspector] public float fadingScreen_target;

	[HideInInspector] public float fadingMonitor_time;
	[HideInInspector] public float fadingMonitor_target;
	[HideInInspector] public Color fadingScreen_color;

	[HideInInspector] public Color grad_top_color;
	[HideInInspector] public Color grad_bot_color;
	private Color timer_level_text_init_color;

	/// <summary>
	/// Each *_pos field is an index into the matching *_values list. The prefs file stores these
	/// indexes, not the setting values.
	/// </summary>
	private Resolution[] gm_resol_values; 
	private int gm_resol_values_pos = 0;
	private int gm_fullscreen_values_pos = 0;
	private int gm_aa_values_pos = 0;
	private int gm_af_values_pos = 0; 
	private int gm_shad_values_pos = 0; 
	private int gm_shadClip_values_pos = 0; 
	private int gm_shadResol_values_pos = 0; 
	private int gm_vsync_values_pos = 0; 
	private int g_camera_values_pos = 0; 
	private int gm_filters_values_pos = 0; 
	private int g_timer_values_pos = 0;
	
	/// <summary>
	/// Defaults used when no prefs file exists: both camera axes "inverted", sensitivity position 2
	/// (value 3), tutorial "Enable" and water "good".
	/// </summary>
	private int g_xaxis_values_pos = 1;
	private int g_yaxis_values_pos = 1;
	private int g_sensitivity_values_pos = 2;
	private int g_tuto_values_pos = 1;
	private int gm_water_values_pos = 1;

	/// <summary>
	/// The graphics lists are filled by storeCurrentGraphicValues or setGraphicPref, and the game
	/// lists by displayGameOptionsMenu. A set_ method with a non-zero step indexes its list, so the
	/// list has to be built first.
	/// </summary>
	[HideInInspector] public List<string> gm_af_values; 
	[HideInInspector] public List<string> gm_shad_values; 
	[HideInInspector] public List<string> gm_vsync_values; 
	[HideInInspector] public List<string> g_camera_values; 
	[HideInInspector] public List<string> g_xaxis_values;
	[HideInInspector] public List<string> g_yaxis_values;
	[HideInInspector] public List<string> g_sensitivity_values;
	[HideInInspector] public List<string> g_tuto_values;
	/// <summary>
	/// The camHelp lists are never created here, only appended to, and each opening of the game
	/// menu appends the same texts again.
	/// </summary>
	[HideInInspector] public List<string> g_camHelpMode_values;
	[HideInInspector] public List<string> g_camHelpXAxis_values;
	[HideInInspector] public List<string> g_camHelpYAxis_values;
	[HideInInspector] public List<string> g_camHelpSensitivity_values;
	[HideInInspector] public List<string> g_camHelpTuto_values;
	/// <summary>
	/// Parallel lists rebuilt by replaceInputsDisplayList: keys_list[i] is the binding text for the
	/// action named in actions_list[i].
	/// </summary>
	[HideInInspector] public List<string> actions_list;
	[HideInInspector] public List<string> keys_list;
	[HideInInspector] public List<string> gm_shadResol_values;
	[HideInInspector] public List<string> gm_water_values;
	[HideInInspector] public List<string> gm_filters_values;
	[HideInInspector] public List<string> g_timer_values;

	private List<int> gm_aa_values;
	private List<int> gm_shadClip_values;

	private AudioSource asource01;
	public AudioClip yeah_clip;
	public AudioClip bip_sound;
	/// <summary>
	/// Both paths are joined to Application.dataPath with a backslash. The save methods write them
	/// and the load methods read them.
	/// </summary>
	[HideInInspector] public string filepath_pref;
	[HideInInspector] public string filepath_progress;

	/// <summary>
	/// life_gauge is the number of filled points; life_gauge_max is how many point images
	/// createLifeGauge builds.
	/// </summary>
	public int life_gauge = 4;
	public int life_gauge_max = 4;
	/// <summary>
	/// Spare tries. A death with lifes_count above 0 spends one and restarts through init; a death
	/// at 0 loads the game-over scene.
	/// </summary>
	public int lifes_count = 1;
	public int ting_music = 0;
	/// <summary>
	/// ting_score is the lum count shown in the HUD. The *_checkpoint copies are what init restores
	/// when it respawns at a checkpoint.
	/// </summary>
	public int ting_score = 0;
	public int ting_score_checkpoint = 0;
	public int cages_counter = 0;
	public int cages_counter_checkpoint = 0;
	/// <summary>
	/// Index into lums_loaders_checkpoint; 0 selects the level-start branch of init.
	/// </summary>
	public int checkpoints_position = 0;
	/// <summary>
	/// Index of the message line at which display_messages lets the player move again.
	/// </summary>
	public int stop_for_x_message = 0;
	/// <summary>
	/// Capped at 2 by Update and reset to 0 by resume_ and by the end of the medal freeze, so it
	/// counts the frames since play resumed.
	/// </summary>
	public int hasJustResumed = 2;

	/// <summary>
	/// Countdown length in seconds for timer_mode 1.
	/// </summary>
	public float timer_duration = 20f;
	public bool enable_kill_end_sign = true;

	// Call functions that are necessary before the game shows up
	void Awake () {
		// The same file names are used by save_pref_xml and load_pref_xml, and by the progress
		// pair.
		filepath_pref = Application.dataPath + "\\save_pref.xml";
		filepath_progress = Application.dataPath + "\\save_progress.xml";

		// Get the camera and the texture
		_camera = GameObject.Find ("cam_offset").GetComponent<camera>();
		// Looked up before the prefs are applied, because setGamePref writes to _camera and
		// set_timer(0) toggles this text. The start colour is kept so init can restore it after
		// the countdown has turned it red.
		timer_level_text = GameObject.Find ("time_number").GetComponent<Text> ();
		timer_level_text_init_color = timer_level_text.color;

		// Get lights and find if the light is a shadow caster (to manage shadow pref)
		lights = new List<Light>(GameObject.Find("lights").GetComponentsInChildren<Light>());
		// Keeps only lights whose object name contains "shadow". The i-- after RemoveAt re-checks
		// the element that shifted into slot i. The preference code reads lights[0], so at least
		// one such light must exist.
		for(int i = 0; i < lights.Count; i++) {
			if(!lights[i].transform.name.Contains("shadow")) {
				lights.RemoveAt(i);
				i--;
			}
		}

		// Create the xml pref file if it doesn't exist. Otherwise load it.
		if (!File.Exists(filepath_pref)) {
			// With no prefs file, positions are derived from the current QualitySettings and
			// written out. Otherwise the saved positions are read and applied. Both branches build
			// the gm_ value lists that the graphics setters index.
			storeCurrentGraphicValues();
			save_pref_xml();
		} else {
			load_pref_xml();
			setGraphicPref();
		}
		// Game options are applied in both cases, from the field defaults or from the loaded
		// positions.
		setGamePref ();
		// Sets level01_state, which end_level checks before overwriting the progress file.
		load_progress_xml ();

		// reset time scale because the console or the pause menu of the scene that loaded this one sets it to 0
		Time.timeScale = 1;

		// Inputs pref
		cInput.Init(false);
		// Each action gets a keyboard name and a joystick name. SetAxis takes the negative action
		// first, then the positive one, and the sensitivity and gravity of 10 set how fast the
		// axis ramps toward and back from full.
		cInput.SetKey("left", "LeftArrow", "Joy1 Axis 1-");
		cInput.SetKey("right", "RightArrow", "Joy1 Axis 1+");
		cInput.SetAxis("horizontal", "left", "right");
		cInput.SetAxisSensitivity("horizontal", 10); 
		cInput.SetAxisGravity("horizontal", 10); 
		
		cInput.SetKey("up", "UpArrow", "Joy1 Axis 2-");
		cInput.SetKey("down", "DownArrow", "Joy1 Axis 2+");
		cInput.SetAxis("vertical", "down", "up");
		cInput.SetAxisSensitivity("vertical", 10); 
		cInput.SetAxisGravity("vertical", 10); 
		
		cInput.SetKey("jump", "Q", "Joystick1Button0");
		cInput.SetKey("shoot", "Space", "Joystick1Button2");
		cInput.SetKey("walk", "LeftShift", "None");
		
		//SetKey creates a defined name for the key mapping, which can be set/changed to a keyboard & a joystick key
		cInput.SetKey("cam_left", "A", "Joy1 Axis 4-");
		// These keyboard defaults for cam_left and cam_right are the same pair set_cam_mode
		// restores when leaving the full-control camera mode.
		cInput.SetKey("cam_right", "E", "Joy1 Axis 4+");
		cInput.SetAxis ("cam_orbit", "cam_left", "cam_right");
		cInput.SetAxisSensitivity("cam_orbit", 20); 
		cInput.SetAxisGravity ("cam_orbit", 10); 

		cInput.SetKey("cam_up", "Mouse Up", "Joy1 Axis 5-");
		cInput.SetKey("cam_down", "Mouse Down", "Joy1 Axis 5+");
		// Pairs cam_down as the negative side and cam_up as the positive side of cam_tilt.
		cInput.SetAxis ("cam_tilt", "cam_down", "cam_up");
		cInput.SetAxisSensitivity("cam_tilt", 20); 
		cInput.SetAxisGravity ("cam_tilt", 10); 

		cInput.SetKey ("cancel", "Escape", "JoystickButton7");

		// Created empty here; replaceInputsDisplayList fills them when the tutorial text is built.
		actions_list = new List<string> ();
		keys_list = new List<string> ();

		// Find rayman and the init pos
		rayman = GameObject.FindGameObjectWithTag ("Player").transform;
		cam = GameObject.Find ("cam_offset").transform;
		init_pos_rayman = GameObject.Find ("init_pos_rayman").transform;
		
		// Load / create prefabs
		lums_blue = Resources.Load("lums_blue", typeof(GameObject)) as GameObject;
		lums_red = Resources.Load("lums_red", typeof(GameObject)) as GameObject;
		lums_checkpoint  = Resources.Load("lums_checkpoint", typeof(GameObject)) as GameObject;

		cage_lums = Resources.Load("cage_lums", typeof(GameObject)) as GameObject;

		enemy_hunter = Resources.Load("enemy_hunter", typeof(GameObject)) as GameObject;
		enemy_antitoon = Resources.Load("enemy_antitoon", typeof(GameObject)) as GameObject;
		enemy_livingstone = Resources.Load("enemy_livingstone", typeof(GameObject)) as GameObject;
		enemy_piranha = Resources.Load("enemy_piranha", typeof(GameObject)) as GameObject;

		// Six slots named pinkHead_01 to pinkHead_06. newCageDestroyed indexes them by
		// cages_counter, so at most six cages can be revealed.
		for(int i = 0; i < 6; i++){ 
			cageMedal_Head_pos[i] = GameObject.Find("pinkHead_0" + (i+1).ToString());
		}

		// Find the lum loaders, cage loaders and hunter spawners
		if (GameObject.Find ("lums_loaders_blue")) {
			lums_loaders_blue = GameObject.Find ("lums_loaders_blue").GetComponentsInChildren<Transform> ();
		}

		if (GameObject.Find ("lums_loaders_red")) {
			lums_loaders_red = GameObject.Find ("lums_loaders_red").GetComponentsInChildren<Transform> ();
		}

		if (GameObject.Find ("lums_loaders_checkpoint")) {
			lums_loaders_checkpoint = GameObject.Find ("lums_loaders_checkpoint").GetComponentsInChildren<Transform> ();
		}

		if (GameObject.Find ("cages_loaders")) {
			cages_loaders = GameObject.Find ("cages_loaders").GetComponentsInChildren<Transform> ();
		}

		if (GameObject.Find ("hunters_loaders")) {
			hunters_loaders = GameObject.Find ("hunters_loaders").GetComponentsInChildren<Transform> ();
		}

		if (GameObject.Find ("antitoons_loaders")) {
			antitoons_loaders = GameObject.Find ("antitoons_loaders").GetComponentsInChildren<Transform> ();
		}

		if (GameObject.Find ("livingstones_loaders")) {
			livingstones_loaders = GameObject.Find ("livingstones_loaders").GetComponentsInChildren<Transform> ();
		}

		if (GameObject.Find ("piranha_loaders")) {
			piranha_loaders = GameObject.Find ("piranha_loaders").GetComponentsInChildren<Transform> ();
		}

		if (GameObject.Find ("checkpoint_message")) {
			checkpoint_message = GameObject.Find ("checkpoint_message");
		}

		if(GameObject.Find("switches")) {
			switches = new List<Transform>();
			// Only children that carry a switch_flower component are collected; other children of
			// "switches" are ignored.
			switch_flower[] _switch = GameObject.Find("switches").GetComponentsInChildren<switch_flower>();
			foreach(switch_flower it in _switch) {
				switches.Add(it.transform);
			}
		}

		// Get rayman and moskito script and charController
		_rayman = GameObject.Find ("rayman").GetComponent<rayman> ();
		rayman_charControl = GameObject.Find ("rayman").GetComponent<CharacterController> ();
		checkpoint_anim = checkpoint_message.GetComponent<Animator> ();

		// The moskito is optional here, but display_messages and trigger_message use _moskito, so
		// scenes that send messages need it.
		if (GameObject.Find ("moskito")) {
			moskito = GameObject.Find ("moskito").transform;
			moskito_init_pos = GameObject.Find ("moskito_init_pos").transform;
			_moskito = moskito.GetComponent<moskito> ();
		}

		// Get audiosource
		asource01 = GetComponent<AudioSource> ();

		// Load cageMedal_head 
		cageMedal_head = Resources.Load ("cageMedal_head", typeof(GameObject)) as GameObject;
		life_point_fx_part = Resources.Load ("life_point_fx_part", typeof(GameObject)) as GameObject;

		// Get text comptor lums/lifes
		text_lums_counter = GameObject.Find ("lums_number").GetComponent<Text> ();
		text_lums_total = GameObject.Find ("lums_total").GetComponent<Text> ();
		// cage_number is optional here, but init writes text_cage_counter on every call.
		if (GameObject.Find ("cage_number") != null) {
			text_cage_counter = GameObject.Find ("cage_number").GetComponent<Text> ();
		}
		text_lifes_counter = GameObject.Find ("lifes_counter").GetComponent<Text> ();
		screen_fader = GameObject.Find ("screen_fader").GetComponent<Image> ();
		eventsystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
		cageMedalAnim = GameObject.Find ("cage_medal").GetComponent<Animator> ();

		// Gathered once, so HUD elements added under "monitor" later are not faded.
		hudTexts = GameObject.Find ("monitor").GetComponentsInChildren<Text> ();
		hudGrad = GameObject.Find ("monitor").GetComponentsInChildren<text_gradient> ();
		twirl = GameObject.Find ("camera_ui").GetComponent<Twirl> ();
		
		// Find menu prefabs
		graphics_menu = GameObject.Find ("graphics_menu");
		game_menu = GameObject.Find ("game_menu");
		input_menu = GameObject.Find ("input_menu");
		pause_menu = GameObject.Find ("pause_menu");
		gauge_points = GameObject.Find ("gauge_points").transform;
		misc_message = GameObject.Find ("misc_text");
		go_message = GameObject.Find ("go_message");

		// Hidden until the countdown starts or a high score is shown.
		go_message.SetActive (false);
		
		// Init menus
		set_menu_buttons ();
		update_lifes_counter ();
		// Must run before life_points is read below so that the point images it creates are
		// included.
		createLifeGauge ();

		// Twirl stays off until quit_transition, which turns it on only when filters are enabled.
		twirl.enabled = false;

		life_points = GameObject.Find ("gauge_points").GetComponentsInChildren<Image> ();
		hudImages = GameObject.Find ("monitor").GetComponentsInChildren<Image> ();

		// input menu pref
		GameObject input_button = GameObject.Find("input_content").transform.FindChild("left").gameObject;

		// Exclude Joy1 Axis
		for (int i =1; i < cInput.length; i++) {

			// Clones the "left" row for each later cInput index and names the clone after that
			// action. updateInputsText reads the action from this row name. Because clones start
			// at 1, the template row itself stands for index 0.
			GameObject input_button_clone = (GameObject)GameObject.Instantiate(input_button, Vector3.zero, input_button.transform.rotation);
			input_button_clone.transform.name = cInput.GetText(i);
			input_button_clone.GetComponentInChildren<Text>().text = cInput.GetText(i);
			input_button_clone.transform.SetParent(input_button.transform.parent, false);
		}

		// The total counts each direct child of the blue loader group plus five per cage. For
		// example, 50 blue loaders and 6 cages give 50 + 30 = 80. A scene without cages shows "0"
		// cages in total.
		if (GameObject.Find ("lums_loaders_blue")) {
			int lum_max = GameObject.Find ("lums_loaders_blue").transform.childCount;

			if (GameObject.Find ("cages_loaders")) {
				lum_max += GameObject.Find ("cages_loaders").transform.childCount*5;
			} else {
				GameObject.Find ("cage_total").GetComponent<Text> ().text = "0";
			}
			text_lums_total.text = lum_max.ToString ();
		} 
		// init broadcasts destroy_lums before load_lums spawns new ones, so this order avoids
		// duplicates. Checkpoint lums are spawned only here, not after deaths.
		init ();
		load_lums ();
		load_lums_checkpoints ();

		// Hidden during play; displayPauseMenu shows it and resume_ hides it again.
		Cursor.visible = false;

		messages_list = new List<string>();

		// Hides the santa hat, its halo and the snow particles whenever these objects are present.
		if(GameObject.Find("santa_hat")) {
			GameObject.Find ("santa_hat").GetComponent<SkinnedMeshRenderer> ().enabled = false;
			GameObject.Find ("santa_hat_halo").GetComponent<MeshRenderer> ().enabled = false;
		}

		if(GameObject.Find ("snow")) {
			var snow = GameObject.Find ("snow").GetComponent<ParticleSystem>().emission; 
			snow.enabled = false;
		}
	}
	
	// Call functions on each frame
	void Update () {

		// Wait for at least 2 frames/updates after scene load to properly do some stuff
		if(hasJustResumed < 2) {
			// Counts up to 2 and stays there until something resets it to 0.
			hasJustResumed += 1;
		}

		// Manage monitor fade
		if (menu_state == "none") {
			// Menus run with timeScale 0, so the unscaled delta keeps the HUD auto-hide clock
			// moving there.
			monitor_fade_timer += Time.deltaTime;
		} else {
			monitor_fade_timer += Time.unscaledDeltaTime;
		}

		// Once the level has ended, the clock text freezes at its last value.
		if(!enable_end_level) {
			// Measure time since scene load for classic goal
			if(timer_mode == 0) {
				// Scaled time since load, so the displayed time follows the game clock and stands
				// still while timeScale is 0.
				t = System.TimeSpan.FromSeconds(Time.timeSinceLevelLoad);
			}
			// Measure remaining time for timed goal
			if(timer_mode == 1) {
				// The countdown runs only after stop_rayman_intro sets timer_can_start. Remaining
				// time is timer_duration minus the scaled time gathered in timer_level.
				if(timer_can_start) {
					timer_level += Time.deltaTime;
					// t keeps the previous frame's value. Once the remaining time goes negative,
					// this test fails, and the else-if runs only once because it sets stop_rayman.
					if(t.TotalMilliseconds >= 0) {
						t = System.TimeSpan.FromSeconds(timer_duration-timer_level);
						// Last second bips and color to red
						if(t.TotalSeconds <= 4 && !timer_bip_enable) {
							timer_bip_enable = true;
							timer_level_text.color = Color.red;
							StartCoroutine(bip_countdown());
						}
					} else if (!_rayman.stop_rayman) {
						// Time ran out: the game freezes. The animator is switched to unscaled
						// time so "TOO LATE!" still plays at timeScale 0, and quit(1f) waits one
						// real second before leaving.
						Time.timeScale = 0;
						_rayman.stop_rayman = true;
						go_message.GetComponentInChildren<Text>().text = "TOO LATE!";
						go_message.GetComponentInChildren<Text>().color = new Color(001f/255f, 143f/255f, 71f/255f, 0f);
						go_message.GetComponentInChildren<text_gradient>().color1 = new Color(0.8f, 0.8f, 0.8f, 0f);
						go_message.GetComponentInChildren<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
						go_message.GetComponentInChildren<Animator>().Play("go_message", -1, 0);
						quit(1f);
					}

				} else {
					// Before the start signal, the full duration is shown.
					t = System.TimeSpan.FromSeconds(timer_duration);
				}
			}
			// Formats minutes, seconds and milliseconds, then drops the last digit. For example,
			// 3.5 s gives "00:03:500", shown as "00:03:50".
			timer = string.Format("{0:D2}:{1:D2}:{2:D3}", t.Minutes, t.Seconds, t.Milliseconds);
			timer_level_text.text = timer.Remove(timer.Length-1, 1);
		}

		// Unscaled, so the rebind gate still advances in the paused menus.
		click_timer += Time.unscaledDeltaTime;
		// The cancel press that closes the last message line must not also open the pause menu.
		bool message_was_active = misc_message_active;
		if(misc_message_active) {
			message_timer += Time.deltaTime;
			display_messages();
		}

		// Both fades advance one step per frame from the state set by startScreenFading and
		// startMonitorFading.
		screenFading ();
		monitorFading ();
		
		// After 3 seconds without a startMonitorFading call, the HUD fades out over 1 second. Game
		// events call startMonitorFading to show it again, which also resets the timer.
		if (monitor_fade_timer > 3) {
			startMonitorFading(0f, 1f, true);
		}

		// Activate pause menu
		if (cInput.GetButtonDown ("cancel") && message_was_active == false) {
			// Opening is blocked during the medal freeze (cageTimer up to 3), while the console is
			// active and while a menu is still scaling.
			if (menu_state == "none" && cageTimer > 3 && console_active == false && is_popping == false) {
				displayPauseMenu();
				StartCoroutine(menu_scale_up(pause_menu, 7f));
				EventSystem.current.SetSelectedGameObject(null);
				EventSystem.current.SetSelectedGameObject(GameObject.Find("pm_resume"));
				startMonitorFading(1f, 0.5f, true);
				
				// The current scale is saved before freezing so that resume_ can restore it.
				current_time_scale = Time.timeScale;
				Time.timeScale = 0;
			}
			// A press in a submenu also reaches resume(), but resume only acts in the "pause"
			// state; the block below then returns to the pause menu.
			if (isPaused) {
				resume();
			}

			if (menu_state == "pause") {
				isPaused = true;
			}
			
			// Cancel in any options submenu saves the prefs and goes back to the pause menu.
			if (menu_state == "graphics" || menu_state == "game_options" || menu_state == "inputs") {
				save_pref_xml();
				displayPauseMenu();
			}
		}
		
		// Wait 2s then chg musics and reset level
		if (die) {
			// Uses scaled time, so the two-second death delay stops during a pause.
			die_timer += Time.deltaTime;
			misc_message.SetActive(false);

			// The fading flags stay true while a fade runs, so each fade is started once and not
			// restarted every frame.
			if (fadingMonitor == false) {
				startMonitorFading(0f, 1f, true);
			}
			if (fadingScreen == false) {
				startScreenFading(1f, 1.5f, color_black, false);
			}
			// With lifes_count 1, the first death drops it to 0 and init restarts the level. The
			// next death finds it below 1 and loads the game-over scene. init clears die and
			// die_timer, so the decrement happens once per death.
			if (lifes_count > 0 ) {
				if (die_timer > 2f) {
					lifes_count--;
					init ();
					load_lums ();
				}
			}

			// Go to game over page
			if (lifes_count < 1) {
				if (die_timer > 2) {
					SceneManager.LoadScene ("scene/game_over");
				}
			}
		}

		// Update lums total number and place 0 infront of int under 10, 100
		if (ting_score < 10) {
			// Pads to three digits: 7 shows "007", 42 shows "042", and 100 or more is shown as is.
			text_lums_counter.text = "00" + ting_score.ToString ();
		} else if (ting_score < 100) {
			text_lums_counter.text = "0" + ting_score.ToString ();
		} else {
			text_lums_counter.text = ting_score.ToString ();
		}

		// Player recieves medal
		if (cageTimer > 3 && medalAnim == true) {
			// Three real seconds after newCageDestroyed, the freeze ends: the saved time scale
			// returns, the white flash fades out and menu_state goes back to "none".
			medalAnim = false;
			isPaused = false;
			Time.timeScale = current_time_scale;
			hasJustResumed = 0;
			startScreenFading(0, 0.5f, color_medal, true);
			menu_state = "none";
		}
		// Count time for cage animation
		if (medalAnim == true) {
			// Unscaled because timeScale is 0 during the medal reveal.
			cageTimer += Time.unscaledDeltaTime;
		}

		// Music volume fade
		if (enable_end_level) {
			musicFading(asource01, 0, 0.3f);
		}
	}

	/// <summary>
	/// Freezes play for the medal reveal, records the time scale for Update to restore, and places
	/// a medal head in slot cages_counter before the counter is incremented. For example, the first
	/// cage uses slot 0 (pinkHead_01) and leaves the counter at 1. The counter text updates
	/// immediately, and screen and HUD flashes start in unscaled time.
	/// </summary>
	void newCageDestroyed() {
		medalAnim = true;
		current_time_scale = Time.timeScale;
		Time.timeScale = 0;
		isPaused = true;
		cageMedalAnim.Play("cageMedal_reveal", 0, 0f);
		cageTimer = 0;
		menu_state = "medal";

		GameObject medal_head = (GameObject)Instantiate (cageMedal_head, new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0));
		medal_head.transform.SetParent(cageMedal_Head_pos[cages_counter].transform, false);
		medal_head.transform.localScale = new Vector3(10, 10, 10);
		medal_head.GetComponent<Animator>().Play("cageMedal_head_reveal", 0);

		cages_counter += 1;
		update_cage_counter ();
		startScreenFading(0.3f, 0.5f, color_medal, true);
		startMonitorFading(1f, 0.5f, true);
	}

	// Update display of cage comptor for next cage recoup
	public void update_cage_counter() {
		text_cage_counter.text = cages_counter.ToString();
	}

	/// <summary>
	/// Left buttons pass -1 and right buttons pass 1 through set_menu_buttons, and the position
	/// wraps at both ends. For example, +1 from 2 goes to 0, and -1 from 0 goes to 2. Position 2 is
	/// "Full control", which rebinds the camera keys to the mouse. The other positions restore the
	/// A/E keyboard keys.
	/// </summary>
	public void set_cam_mode(int value) {
		if(value == 1) {
			if(g_camera_values_pos < g_camera_values.Count-1) {
				g_camera_values_pos += value;
			} else {
				g_camera_values_pos = 0;
			}
		}

		if(value == -1) {
			if(g_camera_values_pos > 0) {
				g_camera_values_pos += value;
			} else {
				g_camera_values_pos = g_camera_values.Count-1;
			}
		}

		// If full mouse control, init axis with mouse keycodes 
		if(g_camera_values_pos == 2) {
			set_mouse_inputs();

		} else {
			cInput.ChangeKey("cam_left", "A", "Joy1 Axis 4-");
			cInput.ChangeKey("cam_right", "E", "Joy1 Axis 4+");
			updateInputsText();
		}

		_camera.camMode = g_camera_values_pos;
		camMode_text.text = g_camera_values[g_camera_values_pos];
		camHelp_text.text = g_camHelpMode_values[g_camera_values_pos];
	}

	/// <summary>
	/// Same wrapping step as the other setters. Position 0 ("default") gives invertX 1, and any
	/// other position gives -1. The help line always shows entry 0 of its list.
	/// </summary>
	public void set_x_axis(int value) {
		if(value == 1) {
			if(g_xaxis_values_pos < g_xaxis_values.Count-1) {
				g_xaxis_values_pos += value;
			} else {
				g_xaxis_values_pos = 0;
			}
		}

		if(value == -1) {
			if(g_xaxis_values_pos > 0) {
				g_xaxis_values_pos += value;
			} else {
				g_xaxis_values_pos = g_xaxis_values.Count-1;
			}
		}

		if(g_xaxis_values_pos == 0) {
			_camera.invertX = 1;
		} else {
			_camera.invertX = -1;
		}

		xaxis_text.text = g_xaxis_values[g_xaxis_values_pos];
		camHelp_text.text = g_camHelpXAxis_values[0];
	}

	/// <summary>
	/// Mirrors set_x_axis for the vertical axis and invertY.
	/// </summary>
	public void set_y_axis(int value) {
		if(value == 1) {
			if(g_yaxis_values_pos < g_yaxis_values.Count-1) {
				g_yaxis_values_pos += value;
			} else {
				g_yaxis_values_pos = 0;
			}
		}

		if(value == -1) {
			if(g_yaxis_values_pos > 0) {
				g_yaxis_values_pos += value;
			} else {
				g_yaxis_values_pos = g_yaxis_values.Count-1;
			}
		}

		if(g_yaxis_values_pos == 0) {
			_camera.invertY = 1;
		} else {
			_camera.invertY = -1;
		}

		yaxis_text.text = g_yaxis_values[g_yaxis_values_pos];
		camHelp_text.text = g_camHelpYAxis_values[0];
	}

	/// <summary>
	/// Wraps across the ten entries, so +1 from position 9 goes back to position 0 (sensitivity 1).
	/// </summary>
	public void set_sensitivity(int value) {
		if(value == 1) {
			if(g_sensitivity_values_pos < g_sensitivity_values.Count-1) {
				g_sensitivity_values_pos += value;
			} else {
				g_sensitivity_values_pos = 0;
			}
		}

		if(value == -1) {
			if(g_sensitivity_values_pos > 0) {
				g_sensitivity_values_pos += value;
			} else {
				g_sensitivity_values_pos = g_sensitivity_values.Count-1;
			}
		}

		// The camera receives the list position plus one (1 to 10). The default position 2 gives 3.
		_camera.sensitivity = g_sensitivity_values_pos+1;

		sensitivity_text.text = g_sensitivity_values[g_sensitivity_values_pos];
		camHelp_text.text = g_camHelpSensitivity_values[0];
	}

	/// <summary>
	/// The help text is chosen by position, so entries 0 and 1 of g_camHelpTuto_values must be the
	/// disable and enable texts. Later openings of the game menu append after them, which leaves
	/// those two entries in place.
	/// </summary>
	public void set_tuto(int value) {
		if(value == 1) {
			if(g_tuto_values_pos < g_tuto_values.Count-1) {
				g_tuto_values_pos += value;
			} else {
				g_tuto_values_pos = 0;
			}
		}

		if(value == -1) {
			if(g_tuto_values_pos > 0) {
				g_tuto_values_pos += value;
			} else {
				g_tuto_values_pos = g_tuto_values.Count-1;
			}
		}

		tuto_text.text = g_tuto_values[g_tuto_values_pos];
		camHelp_text.text = g_camHelpTuto_values[g_tuto_values_pos];
	}

	/// <summary>
	/// A step of 0 leaves the position as it is and skips the list lookup. This is why setGamePref
	/// can call set_timer(0) in Awake before g_timer_values or timer_text exist.
	/// </summary>
	public void set_timer(int value) {
		if(value == 1) {
			if(g_timer_values_pos < g_timer_values.Count-1) {
				g_timer_values_pos += value;
			} else {
				g_timer_values_pos = 0;
			}
		}

		if(value == -1) {
			if(g_timer_values_pos > 0) {
				g_timer_values_pos += value;
			} else {
				g_timer_values_pos = g_timer_values.Count-1;
			}
		}

		// Don't update if loading pref
		if(value != 0) {
			timer_text.text = g_timer_values[g_timer_values_pos];
		}

		// Force timer to enable in bonus level no matter what pref player sets
		if(SceneManager.GetActiveScene().name != "map_01_bonus") {
			if(g_timer_values_pos == 0) {
				timer_level_text.transform.gameObject.SetActive(false);
			}
			if(g_timer_values_pos == 1) {
				timer_level_text.transform.gameObject.SetActive(true);
			}
		} else {
			timer_level_text.transform.gameObject.SetActive(true);
		}
	}

	// Graphics pref mange these
	public void set_aa(int value) {
		// Steps through 0, 2, 4 and 8 samples and writes the value straight into QualitySettings.
		// Called with 0, it reapplies the stored position without touching menu text, which
		// set_shadows_resol relies on after changing the quality level.
		if(value == 1) {
			if(gm_aa_values_pos < gm_aa_values.Count-1) {
				gm_aa_values_pos += value;
			} else {
				gm_aa_values_pos = 0;
			}
		} 
		
		if (value == -1) {
			if(gm_aa_values_pos > 0) {
				gm_aa_values_pos += value;
			} else {
				gm_aa_values_pos = gm_aa_values.Count-1;
			} 
		}

		QualitySettings.antiAliasing = gm_aa_values[gm_aa_values_pos];
		
		// Don't update if loading pref
		if(value != 0) {
			aa_text.text = QualitySettings.antiAliasing.ToString ();
		}
	}
	/// <summary>
	/// The list strings match AnisotropicFiltering enum names, so each position maps to the enum
	/// value with the same name, and the label shows the enum name.
	/// </summary>
	public void set_af(int value) {
		if(value == 1) {
			if(gm_af_values_pos < gm_af_values.Count-1) {
				gm_af_values_pos += value;
			} else {
				gm_af_values_pos = 0;
			}
		} 

		if(value == -1) {
			if(gm_af_values_pos > 0) {
				gm_af_values_pos += value;
			} else {
				gm_af_values_pos = gm_af_values.Count-1;
			} 
		}
		
		if(gm_af_values[gm_af_values_pos] == "Disable") {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		}
		
		if(gm_af_values[gm_af_values_pos] == "Enable") {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		}
		
		if(gm_af_values[gm_af_values_pos] == "ForceEnable") {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		}
		
		// Don't update if loading pref
		if(value != 0) {
			af_text.text = QualitySettings.anisotropicFiltering.ToString ();
		}
	}
	/// <summary>
	/// Applies the shadow type to every gathered light whose name contains "shadow". The label is
	/// read back from lights[0]. When shadows are "None" (position 0), the clip and resolution
	/// labels are forced to "None".
	/// </summary>
	public void set_shadows(int value) {
		if(value == 1) {
			if(gm_shad_values_pos < gm_shad_values.Count-1) {
				gm_shad_values_pos += value;
			} else {
				gm_shad_values_pos = 0;
			}
		} 
		
		if(value == -1) {
			if(gm_shad_values_pos > 0) {
				gm_shad_values_pos += value;
			} else {
				gm_shad_values_pos = gm_shad_values.Count-1;
			} 
		}
		
		if(gm_shad_values[gm_shad_values_pos] == "None")
		{
			foreach (Light light in lights) {
				if(light.name.Contains("shadow")) {
					light.shadows = LightShadows.None;
				}
			}
		}
		
		if(gm_shad_values[gm_shad_values_pos] == "Hard")
		{
			foreach (Light light in lights) {
				if(light.name.Contains("shadow")) {
					light.shadows = LightShadows.Hard;
				}
			}
		}
		
		if(gm_shad_values[gm_shad_values_pos] == "Soft")
		{
			foreach (Light light in lights) {
				if(light.name.Contains("shadow")) {
					light.shadows = LightShadows.Soft;
				}
			}
		}
		
		// Don't update if loading pref
		if(value != 0) {
			shad_text.text = lights[0].shadows.ToString ();
			shadClip_text.text = gm_shadClip_values[gm_shadClip_values_pos].ToString ();
			shadResol_text.text = gm_shadResol_values[gm_shadResol_values_pos];
		}
		
		if(gm_shad_values_pos == 0) {
			shadClip_text.text = "None";
			shadResol_text.text = "None";
		}
	}
	/// <summary>
	/// Changes are accepted only while shadows are on. The position is a list index, and the value
	/// behind it (100 to 1000) becomes QualitySettings.shadowDistance.
	/// </summary>
	public void set_shadows_clip(int value) {
		if(gm_shad_values_pos > 0) {
			if(value == 1) {
				if(gm_shadClip_values_pos < gm_shadClip_values.Count-1) {
					gm_shadClip_values_pos += value;
				} else {
					gm_shadClip_values_pos = 0;
				}
			}
			
			if(value == -1) {
				if(gm_shadClip_values_pos > 0) {
					gm_shadClip_values_pos += value;
				} else {
					gm_shadClip_values_pos = gm_shadClip_values.Count-1;
				} 
			}
			
			shadClip_text.text = gm_shadClip_values[gm_shadClip_values_pos].ToString ();
			QualitySettings.shadowDistance = gm_shadClip_values[gm_shadClip_values_pos];
		} else {
			shadClip_text.text = "None";
		}
	}
	/// <summary>
	/// Positions 0 to 3 are also passed as a QualitySettings level index, and SetQualityLevel
	/// replaces the quality values. The other graphics setters are then called with 0 to write the
	/// stored choices back over that level without changing their labels.
	/// </summary>
	public void set_shadows_resol(int value) {
		if(gm_shad_values_pos > 0) {
			if(value == 1) {
				if(gm_shadResol_values_pos < gm_shadResol_values.Count-1) {
					gm_shadResol_values_pos += value;
				} else {
					gm_shadResol_values_pos = 0;
				}
			}
			
			if(value == -1) {
				if(gm_shadResol_values_pos > 0) {
					gm_shadResol_values_pos += value;
				} else {
					gm_shadResol_values_pos = gm_shadResol_values.Count-1;
				} 
			}
			
			shadResol_text.text = gm_shadResol_values[gm_shadResol_values_pos].ToString ();
			
			QualitySettings.SetQualityLevel(gm_shadResol_values_pos);
			set_aa(0);
			set_af(0);
			set_shadows(0);
			set_shadows_clip(0);
			set_vsync(0);
			set_filters(0);
		} else {
			shadResol_text.text = "None";
		}
	}
	/// <summary>
	/// The position is used directly as vSyncCount: 0 is off, 1 syncs every blank and 2 every
	/// second blank.
	/// </summary>
	public void set_vsync(int value) {
		if(value == 1) {
			if(gm_vsync_values_pos < gm_vsync_values.Count-1) {
				gm_vsync_values_pos += value;
			} else {
				gm_vsync_values_pos = 0;
			}
		} 

		if(value == -1) {
			if(gm_vsync_values_pos > 0) {
				gm_vsync_values_pos += value;
			} else {
				gm_vsync_values_pos = gm_vsync_values.Count-1;
			} 
		}
		
		QualitySettings.vSyncCount = gm_vsync_values_pos;
		
		// Don't update if loading pref
		if(value != 0) {
			vsync_text.text = gm_vsync_values[gm_vsync_values_pos].ToString ();
		}
	}

	/// <summary>
	/// Only moves the position and label; quit_transition reads the position to decide whether the
	/// twirl effect is shown.
	/// </summary>
	public void set_filters(int value) {
		if(value == 1) {
			if(gm_filters_values_pos < gm_filters_values.Count-1) {
				gm_filters_values_pos += value;
			} else {
				gm_filters_values_pos = 0;
			}
		} 
		
		if(value == -1) {
			if(gm_filters_values_pos > 0) {
				gm_filters_values_pos += value;
			} else {
				gm_filters_values_pos = gm_filters_values.Count-1;
			} 
		}
		
		// Don't update if loading pref
		if(value != 0) {
			filters_text.text = gm_filters_values[gm_filters_values_pos].ToString ();
		}
	}

	/// <summary>
	/// Position 0 uses the low water material with reflection off. Positions 1 to 3 use the high
	/// material with reflection textures of 128, 256 and 512. Nothing is applied if
	/// "water_splash_die" is absent.
	/// </summary>
	public void set_water(int value) {

		if(value == 1) {
			if(gm_water_values_pos < gm_water_values.Count-1) {
				gm_water_values_pos += value;
			} else {
				gm_water_values_pos = 0;
			}
		} 
		
		if(value == -1) {
			if(gm_water_values_pos > 0) {
				gm_water_values_pos += value;
			} else {
				gm_water_values_pos = gm_water_values.Count-1;
			} 
		}

		if(GameObject.Find("water_splash_die")) {
			if(gm_water_values_pos == 0) {
				GameObject.Find("water_splash_die").GetComponent<MeshRenderer>().material = mat_water_low;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().enabled = false;
			}
			if(gm_water_values_pos == 1) {
				GameObject.Find("water_splash_die").GetComponent<MeshRenderer>().material = mat_water_high;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().enabled = true;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().m_TextureSize = 128;
			}
			if(gm_water_values_pos == 2) {
				GameObject.Find("water_splash_die").GetComponent<MeshRenderer>().material = mat_water_high;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().enabled = true;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().m_TextureSize = 256;
			}
			if(gm_water_values_pos == 3) {
				GameObject.Find("water_splash_die").GetComponent<MeshRenderer>().material = mat_water_high;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().enabled = true;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().m_TextureSize = 512;
			}
		}


		// Don't update if loading pref
		if(value != 0) {
			water_text.text = gm_water_values[gm_water_values_pos].ToString ();
		}
	}
	
	/// <summary>
	/// Ignored while a menu is scaling. From the pause menu it enters "resume_transition", shrinks
	/// the pause menu (speed 7 takes about 0.14 s) and hands resume_ to Invoker.InvokeDelayed with
	/// 0.25.
	/// </summary>
	public void resume() {
		if (is_popping == false) {
			current_menu = null;

			if(menu_state == "pause") {
				menu_state = "resume_transition";
				StartCoroutine (menu_scale_down (pause_menu, 7, null));
				Invoker.InvokeDelayed (resume_, 0.25f);
			}
		}
	}
	
	// Resume transition delayed
	void resume_() {
		// Finishes leaving the pause menu: locks and hides the cursor, restores the saved time
		// scale and resets hasJustResumed so it counts frames again.
		Cursor.lockState = CursorLockMode.Locked;
		pause_menu.SetActive (false);
		isPaused = false;
		Time.timeScale = current_time_scale;
		menu_state = "none";
		EventSystem.current.SetSelectedGameObject(null);
		hasJustResumed = 0;
		
		Cursor.visible = false;
		is_popping = false;
	}
	
	/// <summary>
	/// Leaves for the menu scene at once; the overload below waits first. Both fade the music out
	/// over one second.
	/// </summary>
	public void quit() {
		StartCoroutine(quit_transition (0));
		StartCoroutine(musicFading(asource01, 0, 1f));
	}
	
	public void quit(float delay) {
		StartCoroutine(quit_transition (delay));
		StartCoroutine(musicFading(asource01, 0, 1f));
	}
	
	/// <summary>
	/// The wait uses real seconds, so it works while timeScale is 0, as in the "TOO LATE!" case.
	/// </summary>
	IEnumerator quit_transition(float delay) {
		yield return new WaitForSecondsRealtime (delay);
		
		// Screen fading
		startScreenFading (1f, 1.5f, color_black, true);
		// Get screen fader and put it to 10 lower than maximum possible siblings index
		GameObject screenfader = GameObject.Find("screen_fader");
		// Raising the fader's sibling index draws it after the UI objects that share its parent.
		int index = screenfader.transform.GetSiblingIndex();
		screenfader.transform.SetSiblingIndex(index+10);

		// Randomly twirl and zoom the TV
		float rand = Random.value;
		int wise;
		// A random direction decides whether the angle grows from 0 or is started at 360.
		if(rand > 0.5) {
			wise = 1;
			twirl.angle = 0;
		} else {
			wise = -1;
			twirl.angle = 360;
		}

		if(gm_filters_values_pos == 1) {
			twirl.enabled = true;
		}

		// i climbs at 20 per real second from 1 to 50, about 2.5 s. Over that time the radius
		// grows from 0.05 to 2.5 and the angle reaches 250 degrees in the chosen direction. The
		// menu scene then loads.
		float i = 1;
		while (i < 50) {
			twirl.radius = new Vector2(i/20f, i/20f);
			twirl.angle = wise*i*5;
			yield return null;
			i += Time.unscaledDeltaTime*20;
		}

		SceneManager.LoadScene ("scene/menu");
	}
	
	/// <summary>
	/// Grows the menu from 0.1 to full size; at speed 7 this takes about 0.13 s of real time.
	/// is_popping blocks pause and resume input meanwhile. Button sounds are re-enabled only after
	/// the menu is fully shown.
	/// </summary>
	IEnumerator menu_scale_up(GameObject menu, float speed) {
		is_popping = true;
		float i = 0.1f;
		while (i <= 1f) {
			menu.transform.localScale = new Vector3(i, i, i);
			yield return null;
			i += speed * Time.unscaledDeltaTime;
		}
		menu.transform.localScale = new Vector3(1f, 1f, 1f);
		// The input list's vertical scrollbar is reset to the top each time that menu opens.
		if (menu == input_menu) {
			input_menu.transform.FindChild("Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>().value = 1;	
		}
		is_popping = false;

		Button[] pm_buttons = menu.GetComponentsInChildren<Button> ();
		foreach (Button b in pm_buttons) {
			if (b.GetComponent<button_sound>()) {
				b.GetComponent<button_sound>().enabled = true;
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Button sounds are muted first so shrinking makes no sound. At scale 0 the menu is
	/// deactivated. If nextMenu is given, it is activated with its sounds muted and then grown by
	/// menu_scale_up.
	/// </summary>
	IEnumerator menu_scale_down(GameObject menu, float speed, GameObject nextMenu) {
		Button[] pm_buttons = menu.GetComponentsInChildren<Button> ();
		foreach (Button b in pm_buttons) {
			if (b.GetComponent<button_sound>()) {
				b.GetComponent<button_sound>().enabled = false;
			}
		}

		is_popping = true;
		float i = 1;
		while (i > 0) {
			menu.transform.localScale = new Vector3(i, i, i);
			yield return null;
			i -= speed*Time.unscaledDeltaTime;
		}
		menu.SetActive(false);
		is_popping = false;
		
		if (nextMenu != null) {
			nextMenu.SetActive(true);
			pm_buttons = nextMenu.GetComponentsInChildren<Button> ();
			foreach (Button b in pm_buttons) {
				if (b.GetComponent<button_sound> ()) {
					b.GetComponent<button_sound> ().enabled = false;
				}
			} 
			// Set again before the scale-up coroutine starts, so no input slips through between
			// the two animations.
			is_popping = true;
			StartCoroutine (menu_scale_up (nextMenu, 7f));
		}
	}
	
	/// <summary>
	/// Works out which submenu is open from menu_state, then switches to "pause". It saves the
	/// prefs, shows the cursor and selects the resume button. An open submenu is shrunk and the
	/// pause menu grown after it. When called from Update's first cancel press there is no submenu,
	/// and Update grows the pause menu itself.
	/// </summary>
	public void displayPauseMenu() {
		if (is_popping == false) {
			if (menu_state == "graphics") {
				current_menu = graphics_menu;
			}
			
			if (menu_state == "game_options") {
				current_menu = game_menu;
			}
			
			if (menu_state == "inputs") {
				current_menu = input_menu;
			}

			Cursor.lockState = CursorLockMode.None;
			save_pref_xml();
			menu_state = "pause";
			pause_menu.SetActive (true);
			eventsystem.SetSelectedGameObject (GameObject.Find ("pm_resume"), new UnityEngine.EventSystems.PointerEventData (UnityEngine.EventSystems.EventSystem.current));
			Cursor.visible = true;
			
			if (current_menu != null) {
				StartCoroutine (menu_scale_down (current_menu, 7, pause_menu));
			}
		}
	}
	
	/// <summary>
	/// Activates the menu at scale 0 so GameObject.Find can reach its value labels. The labels are
	/// filled from the live settings and stored positions, and the pause menu is swapped out for
	/// it.
	/// </summary>
	public void displayGraphicMenu() {
		menu_state = "graphics";
		graphics_menu.SetActive (true);
		graphics_menu.transform.localScale = new Vector3 (0f, 0f, 0f);

		aa_text = GameObject.Find ("gm_aa_value").transform.GetComponentInChildren<Text> ();
		af_text = GameObject.Find ("gm_af_value").transform.GetComponentInChildren<Text> ();
		shad_text = GameObject.Find ("gm_shad_value").transform.GetComponentInChildren<Text> ();
		shadClip_text = GameObject.Find ("gm_shadClip_value").transform.GetComponentInChildren<Text> ();
		shadResol_text = GameObject.Find ("gm_shadResol_value").transform.GetComponentInChildren<Text> ();
		vsync_text = GameObject.Find ("gm_vsync_value").transform.GetComponentInChildren<Text> ();
		water_text = GameObject.Find ("gm_water_value").transform.GetComponentInChildren<Text> ();
		filters_text = GameObject.Find ("gm_filters_value").transform.GetComponentInChildren<Text> ();
		
		aa_text.text = QualitySettings.antiAliasing.ToString ();
		af_text.text = QualitySettings.anisotropicFiltering.ToString ();
		shad_text.text = lights[0].shadows.ToString ();

		// With shadows off, clip and resolution show "None" instead of their stored positions.
		if (gm_shad_values_pos > 0) {
			shadClip_text.text = gm_shadClip_values[gm_shadClip_values_pos].ToString();
		} else {
			shadClip_text.text = "None";
		}

		if (gm_shad_values_pos > 0) {
			shadResol_text.text = gm_shadResol_values[gm_shadResol_values_pos].ToString ();
		} else {
			shadResol_text.text = "None";
		}

		vsync_text.text = gm_vsync_values[gm_vsync_values_pos].ToString ();
		filters_text.text = gm_filters_values[gm_filters_values_pos].ToString ();
		water_text.text = gm_water_values[gm_water_values_pos].ToString ();
		
		EventSystem.current.SetSelectedGameObject(GameObject.Find ("gm_left_btns").transform.FindChild("aa").gameObject);
		StartCoroutine (menu_scale_down (pause_menu, 7, graphics_menu));
	}
	
	/// <summary>
	/// Rebuilds the game-option lists each time the menu opens, so the stored positions index fresh
	/// lists. The help text starts empty until a setter fills it.
	/// </summary>
	public void displayGameOptionsMenu() {
		menu_state = "game_options";
		game_menu.SetActive (true);
		game_menu.transform.localScale = new Vector3 (0f, 0f, 0f);
		
		camMode_text = GameObject.Find ("g_camera_value").transform.GetComponentInChildren<Text> ();
		camHelp_text = GameObject.Find ("g_help_text").transform.GetComponentInChildren<Text> ();
		xaxis_text = GameObject.Find ("g_xaxis_value").transform.GetComponentInChildren<Text> ();
		yaxis_text = GameObject.Find ("g_yaxis_value").transform.GetComponentInChildren<Text> ();
		sensitivity_text = GameObject.Find ("g_sensitivity_value").transform.GetComponentInChildren<Text> ();
		tuto_text = GameObject.Find ("g_tuto_value").transform.GetComponentInChildren<Text> ();
		timer_text = GameObject.Find ("g_timer_value").transform.GetComponentInChildren<Text> ();

		g_camera_values = new List<string> ();
		g_camera_values.Add ("semi-auto");
		g_camera_values.Add ("free");
		g_camera_values.Add ("Full control");
		camMode_text.text = g_camera_values [g_camera_values_pos];

		g_xaxis_values = new List<string> ();
		g_xaxis_values.Add ("default");
		g_xaxis_values.Add ("inverted");
		xaxis_text.text = g_xaxis_values [g_xaxis_values_pos];

		g_yaxis_values = new List<string> ();
		g_yaxis_values.Add ("default");
		g_yaxis_values.Add ("inverted");
		yaxis_text.text = g_yaxis_values [g_yaxis_values_pos];

		g_sensitivity_values = new List<string> ();
		g_sensitivity_values.Add ("1");
		g_sensitivity_values.Add ("2");
		g_sensitivity_values.Add ("3");
		g_sensitivity_values.Add ("4");
		g_sensitivity_values.Add ("5");
		g_sensitivity_values.Add ("6");
		g_sensitivity_values.Add ("7"); 
		g_sensitivity_values.Add ("8");
		g_sensitivity_values.Add ("9");
		g_sensitivity_values.Add ("10");
		sensitivity_text.text = g_sensitivity_values [g_sensitivity_values_pos];

		g_tuto_values = new List<string> ();
		g_tuto_values.Add ("Disable");
		g_tuto_values.Add ("Enable");
		tuto_text.text = g_tuto_values [g_tuto_values_pos];

		g_timer_values = new List<string> ();
		g_timer_values.Add ("Disable");
		g_timer_values.Add ("Enable");
		timer_text.text = g_timer_values [g_timer_values_pos];

		g_camHelpMode_values = new List<string> ();
		g_camHelpMode_values.Add ("camera: automatic rotation, automatic height");
		g_camHelpMode_values.Add ("camera: manual rotation, automatic height");
		g_camHelpMode_values.Add ("camera: full mouse/joystick control!");

		g_camHelpXAxis_values.Add ("Default or inverted camera horizontal rotation");
		g_camHelpYAxis_values.Add ("Default or inverted camera vertical rotation");
		g_camHelpSensitivity_values.Add ("Speed of rotation");
		g_camHelpTuto_values.Add ("Disable the tutorial at the beginning of the level.");
		g_camHelpTuto_values.Add ("Enable the tutorial at the beginning of the level.");
		camHelp_text.text = string.Empty;

		EventSystem.current.SetSelectedGameObject(GameObject.Find ("g_left_btns").transform.FindChild("cam_mode").gameObject);
		StartCoroutine (menu_scale_down (pause_menu, 7, game_menu));
	}

	/// <summary>
	/// Selects the back button first, then refreshes the key labels before the menu grows.
	/// </summary>
	public void displayInputs() {
		menu_state = "inputs";
		input_menu.SetActive (true);
		input_menu.transform.localScale = new Vector3 (0f, 0f, 0f);
		
		EventSystem.current.SetSelectedGameObject(input_menu.transform.FindChild("back").gameObject);
		updateInputsText ();
		StartCoroutine (menu_scale_down (pause_menu, 7, input_menu));
	}

	//Function to display the keys that are currently set in cInput to a GUI Label
	public void updateInputsText () {

		// Each key label sits in a button whose object name is a binding slot number, inside a row
		// named after the action. int.Parse therefore needs numeric button names. The mouse button
		// names get readable labels.
		if (GameObject.Find ("input_content")) {
			Button[] inputs_btns  = GameObject.Find ("input_content").GetComponentsInChildren<Button> ();
			List<Text> inputs_texts = new List<Text> ();

			foreach (Button btn in inputs_btns) {
				inputs_texts.Add (btn.GetComponentInChildren<Text> ());
				btn.interactable = true;
			}

			foreach (Text txt in inputs_texts) {
				txt.text = cInput.GetText (txt.transform.parent.parent.name, int.Parse (txt.transform.parent.name));
				if (txt.text == "Mouse0") { txt.text = "MButton left"; }
				if (txt.text == "Mouse1") { txt.text = "MButton right"; }
				if (txt.text == "Mouse2") { txt.text = "MButton middle"; }
			}
			// Restarts the 0.1 s gate in input_changeKey. This function also runs when a rebind
			// finishes, through OnKeyChanged, so the same press cannot start another rebind at
			// once.
			click_timer = 0;
		}	
	}
	
	/// <summary>
	/// Reads every cInput action name, then the binding text with slot argument 1 for each index,
	/// so both lists line up by index.
	/// </summary>
	void replaceInputsDisplayList() {
		actions_list.Clear ();
		keys_list.Clear ();

		for (int i=0; i < cInput.length; i++) {
			actions_list.Add (cInput.GetText (i));
		}
		
		for (int i=0; i < cInput.length; i++) {
			keys_list.Add (cInput.GetText (i,1));
		}
		
		for (int i=0; i < cInput.length; i++) {
			if (keys_list[i] == "Mouse0") {keys_list[i] = "MButton left";}
			if (keys_list[i] == "Mouse1") {keys_list[i] = "MButton right";}
			if (keys_list[i] == "Mouse2") {keys_list[i] = "MButton middle";}
		}
	}
	
	//Function to start key/buttom change
	public void input_changeKey() {
		// Uses the selected button's parent name as the action and its own name as the slot. The
		// button shows "..." and stays non-interactable until updateInputsText re-enables all
		// buttons.
		if (click_timer > 0.1f) {
			EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text = "...";
			EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Button>().interactable = false;
			cInput.ChangeKey (EventSystem.current.currentSelectedGameObject.transform.parent.name, int.Parse(EventSystem.current.currentSelectedGameObject.name));
		}
	}
	
	//If reset Inputs is pressed, reset inputs and update text display without changing current state.
	public void set_reset_inputs() {
		// Restores cInput's bindings, then redraws the labels without changing the menu state.
		cInput.ResetInputs ();
		updateInputsText ();
	}
	
	//Sets camera inputs to match mouse-related controls
	public void set_mouse_inputs() {
		// Used for camera mode 2. Keyboard slots become mouse directions, and joystick slots keep
		// the same axes as in Awake.
		cInput.ChangeKey("cam_left", "Mouse Left", "Joy1 Axis 4-");
		cInput.ChangeKey("cam_right", "Mouse Right", "Joy1 Axis 4+");
		cInput.ChangeKey("cam_up", "Mouse Up", "Joy1 Axis 5-");
		cInput.ChangeKey("cam_down", "Mouse Down", "Joy1 Axis 5+");
		updateInputsText ();
	}

	/// <summary>
	/// Registered while this component is enabled and removed in OnDisable, so finished rebinds
	/// refresh the labels without a handler left behind.
	/// </summary>
	void OnEnable () {
		//Register the event to be called when cInput.ChangeKey is finished
		cInput.OnKeyChanged += updateInputsText;
	}
	void OnDisable () {
		//Unregister the event
		cInput.OnKeyChanged -= updateInputsText;
	}
	
	/// <summary>
	/// Only records the target, duration and time base; monitorFading moves the alphas on later
	/// frames. Resetting monitor_fade_timer also postpones the automatic hide.
	/// </summary>
	public void startMonitorFading(float alphaTarget, float duration, bool unscaled) {
		fadingMonitor_target = alphaTarget;
		fadingMonitor_time = duration;
		fadingMonitor_unscaled = unscaled;
		fadingMonitor = true;
		monitor_fade_timer = 0;
	}

	/// <summary>
	/// Each element's alpha moves toward the target by delta/duration per frame. For example, with
	/// duration 0.5 it moves 2 per second, so a full 0-to-1 change takes half a second. An alpha
	/// within 0.01 of the target is snapped onto it.
	/// </summary>
	void monitorFading() {
		
		if (fadingMonitor) {
			// Monitor text fading
			foreach(Text hudText in hudTexts) {
				if (fadingMonitor_unscaled) {
					// If color alpha is strictly above target
					if (hudText.color.a > fadingMonitor_target+0.01f) {
						hudText.color = new Color(hudText.color.r, hudText.color.g, hudText.color.b, hudText.color.a - Time.unscaledDeltaTime / fadingMonitor_time);
					}
					// If color alpha is strictly below target
					if (hudText.color.a < fadingMonitor_target-0.01f) {
						hudText.color = new Color(hudText.color.r, hudText.color.g, hudText.color.b, hudText.color.a + Time.unscaledDeltaTime / fadingMonitor_time);
					}
				}
				
				if (!fadingMonitor_unscaled) {
					// If color alpha is strictly above target
					if (hudText.color.a > fadingMonitor_target+0.01f) {
						hudText.color = new Color(hudText.color.r, hudText.color.g, hudText.color.b, hudText.color.a - Time.deltaTime / fadingMonitor_time);
					}
					// If color alpha is strictly below target
					if (hudText.color.a < fadingMonitor_target-0.01f) {
						hudText.color = new Color(hudText.color.r, hudText.color.g, hudText.color.b, hudText.color.a + Time.deltaTime / fadingMonitor_time);
					}
				}
				
				// If color alpha is greater than target -> round below to target 
				if (hudText.color.a > fadingMonitor_target) {
					if (hudText.color.a < fadingMonitor_target+0.01f) {
						hudText.color = new Color(hudText.color.r, hudText.color.g, hudText.color.b, fadingMonitor_target);
					}
				}
				// If color alpha is smaller than target -> round above to target 
				if (hudText.color.a < fadingMonitor_target) {
					if (hudText.color.a > fadingMonitor_target-0.01f) {
						hudText.color = new Color(hudText.color.r, hudText.color.g, hudText.color.b, fadingMonitor_target);
					}
				}
			}
			
			// Monitor text gradient fading
			foreach(text_gradient hudGradient in hudGrad) {
				// Both gradient ends share one alpha: the top colour is faded and snapped, then
				// copied to the bottom colour.
				grad_top_color = hudGradient.color1;
				grad_bot_color = hudGradient.color2;
				
				if (fadingMonitor_unscaled) {
					// If color alpha is strictly above target
					if (grad_top_color.a > fadingMonitor_target+0.01f) {
						grad_top_color.a -= Time.unscaledDeltaTime / fadingMonitor_time;
					}
					// If color alpha is strictly below target
					if (grad_top_color.a < fadingMonitor_target-0.01f) {
						grad_top_color.a += Time.unscaledDeltaTime / fadingMonitor_time;
					}
				}
				
				if (!fadingMonitor_unscaled) {
					// If color alpha is strictly above target
					if (grad_top_color.a > fadingMonitor_target+0.01f) {
						grad_top_color.a -= Time.deltaTime / fadingMonitor_time;
					}
					// If color alpha is strictly below target
					if (grad_top_color.a < fadingMonitor_target-0.01f) {
						grad_top_color.a += Time.deltaTime / fadingMonitor_time;
					}
				}
				// If color alpha is greater than target -> round below to target 
				if (grad_top_color.a > fadingMonitor_target) {
					if (grad_top_color.a < fadingMonitor_target+0.01f) {
						grad_top_color.a = fadingMonitor_target;
					}
				}
				// If color alpha is smaller than target -> round above to target 
				if (grad_top_color.a < fadingMonitor_target) {
					if (grad_top_color.a > fadingMonitor_target-0.01f) {
						grad_top_color.a = fadingMonitor_target;
					}
				}
				grad_bot_color.a = grad_top_color.a;
				
				// Set text gradient colors
				hudGradient.color1 = grad_top_color;
				hudGradient.color2 = grad_bot_color;
			}
			
			// Monitor images fading
			foreach(Image hudImage in hudImages) {
					if (fadingMonitor_unscaled) {
						// If color alpha is strictly above or below target
						if (hudImage.color.a > fadingMonitor_target+0.01f) {
							hudImage.color = new Color(hudImage.color.r, hudImage.color.g, hudImage.color.b, hudImage.color.a - Time.unscaledDeltaTime / fadingMonitor_time);
						}
						if (hudImage.color.a < fadingMonitor_target-0.01f) {
							hudImage.color = new Color(hudImage.color.r, hudImage.color.g, hudImage.color.b, hudImage.color.a + Time.unscaledDeltaTime / fadingMonitor_time);
						}
					}
					
					if (!fadingMonitor_unscaled) {
						// If color alpha is strictly above or below target
						if (hudImage.color.a > fadingMonitor_target+0.01f) {
							hudImage.color = new Color(hudImage.color.r, hudImage.color.g, hudImage.color.b, hudImage.color.a - Time.deltaTime / fadingMonitor_time);
						}
						if (hudImage.color.a < fadingMonitor_target-0.01f) {
							hudImage.color = new Color(hudImage.color.r, hudImage.color.g, hudImage.color.b, hudImage.color.a + Time.deltaTime / fadingMonitor_time);
						}
					}
					// If color alpha is greater or lower than target -> round -> end fade
					if (hudImage.color.a > fadingMonitor_target) {
						if (hudImage.color.a < fadingMonitor_target+0.01f) {
							hudImage.color = new Color(hudImage.color.r, hudImage.color.g, hudImage.color.b, fadingMonitor_target);
							// The fade stops being processed when an image alpha is snapped down
							// onto the target from above.
							fadingMonitor = false;
						}
					}
					if (hudImage.color.a < fadingMonitor_target) {
						if (hudImage.color.a > fadingMonitor_target-0.01f) {
							hudImage.color = new Color(hudImage.color.r, hudImage.color.g, hudImage.color.b, fadingMonitor_target);
						}
					}
			}
		}
	}
	
	// Called to start startup/shutdown fade
	void startScreenFading(float alphaTarget, float duration, Color col, bool unscaledTime) {
		// Target alpha value of image
		fadingScreen_target = alphaTarget;
		// Fade duration
		fadingScreen_time = duration;
		// Decide whether to use delta time or unscaled delta time
		fadingScreen_unscaled = unscaledTime;
		// Start screen fading
		fadingScreen = true;
		// Fading screen color
		fadingScreen_color = col;
	}
	
	// Managing screen fading
	void screenFading() {
		
		// Moves the fader alpha toward the target at 1/duration per second, using the stored
		// colour. For example, init starts from alpha 1 with duration 3, so the screen clears over
		// about 3 scaled seconds. The value is snapped and fading stops once it is within 0.01 of
		// the target.
		if (fadingScreen) {
			// If color alpha is strictly above target
			if (screen_fader.color.a > fadingScreen_target+0.01f) {
				if (fadingScreen_unscaled) {
					screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, screen_fader.color.a - Time.unscaledDeltaTime / fadingScreen_time);
				}
				if (!fadingScreen_unscaled) {
					screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, screen_fader.color.a - Time.deltaTime / fadingScreen_time);
				}
			}
			// When target is reached, round it for fun
			if (screen_fader.color.a > fadingScreen_target) {
				if (screen_fader.color.a < fadingScreen_target+0.01f) {
					screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, fadingScreen_target);
					fadingScreen = false;
				}
			}
			// If color alpha is strictly below target
			if (screen_fader.color.a < fadingScreen_target-0.01f) {
				if (fadingScreen_unscaled) {
					screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, screen_fader.color.a + Time.unscaledDeltaTime / fadingScreen_time);
				}
				if (!fadingScreen_unscaled) {
					screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, screen_fader.color.a + Time.deltaTime / fadingScreen_time);
				}
			}
			// When target is reached, round it for fun
			if (screen_fader.color.a > fadingScreen_target-0.01f) {
				if (screen_fader.color.a < fadingScreen_target) {
					screen_fader.color = new Color(fadingScreen_color.r, fadingScreen_color.g, fadingScreen_color.b, fadingScreen_target);
					fadingScreen = false;
				}
			}
		}
	}

	/// <summary>
	/// Public wrapper that fades the level music source with the coroutine below.
	/// </summary>
	public void start_musicFading(float targetVolume, float duration) {
		StartCoroutine(musicFading(asource01, targetVolume, duration));
	}
	
	// When the level starts, the music (asource) slowly increases
	IEnumerator musicFading(AudioSource asource, float targetVolume, float duration) {
		// If targetVolume is greater than current volume -> fade in
		if (targetVolume > asource.volume) {
			// From current volume
			float i = asource.volume;
			// The volume changes by delta/duration per real second from its current value until it
			// crosses the target. The loop exits before writing the crossing value, so the last
			// volume set is the step before it.
			while (i < targetVolume) {
				asource.volume = i;
				yield return null;
				i += Time.unscaledDeltaTime / duration;
			}
		} else {
			// From current volume
			float i = asource.volume;
			while (i > targetVolume) {
				asource.volume = i;
				yield return null;
				i -= Time.unscaledDeltaTime / duration;
			}
		}
	}

	// Creates the life gauge in HUD at init
	void createLifeGauge() {
		// Point images are spaced 14 units apart along x. Because SetParent passes false, that
		// offset becomes the local position under gauge_points.
		life_point = Resources.Load ("life_point_image", typeof(GameObject)) as GameObject;

		for(int i = 0; i < life_gauge_max; i++) {
			GameObject life_point_clone = (GameObject)Instantiate(life_point, new Vector3(14*i, 0, 0), Quaternion.Euler (0, 0, 0));
			life_point_clone.transform.SetParent(gauge_points, false);
			life_point_clone.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
		}
	}
	
	// Updates the life gauge in HUD IF new life gauge
	void updateLifeGauge() {
		// The first life_gauge images become yellow and the rest red. For example, with life_gauge
		// 2 and four points, the first two are yellow and the last two red. A point that changes
		// from red to yellow gets a particle effect that is destroyed after one second.
		int temp = life_gauge;
		startMonitorFading(1f, 0.5f, true);
		if(life_gauge >= 0) {
			foreach(Image point in life_points) {
				if(temp > 0) {
					temp += -1;
					if(point.sprite == red_point) {
						point.sprite = yellow_point; 
						GameObject life_point_full_fx_clone = (GameObject)Instantiate(life_point_fx_part, new Vector3(0, 0, 0), point.transform.rotation);
						life_point_full_fx_clone.transform.SetParent(point.transform, false);
						Destroy(life_point_full_fx_clone, 1f);
					}
				} else {
					point.sprite = red_point;
				}
			}
		} 
		// A gauge of 0 starts the death sequence once: die is set, the music fades, and
		// _rayman.die_hurt is set.
		if(life_gauge == 0 && die == false) {
			die = true;
			StartCoroutine(musicFading(asource01, 0, 1f));
			_rayman.die_hurt = true;
		}
	}

	IEnumerator stop_rayman_intro() {
		// Scaled wait, so a pause delays the release. The camera's start pin is lifted; the player
		// stays stopped if a message is running.
		yield return new WaitForSeconds(2f);
		// Lifts the camera's fixed start position so it follows freely.
		cam.SendMessage("cam_constrain_loc", "free");
		if(misc_message_active == false) {
			_rayman.stop_rayman = false;
		}
		// In countdown mode this is where the clock starts, together with the go message.
		if(timer_mode == 1) {
			timer_can_start = true;
			go_message.SetActive (true);
			go_message.GetComponentInChildren<text_gradient>().color1 = new Color(241f/255f, 255f/255f, 0f, 0f);
			go_message.GetComponentInChildren<Text>().color = new Color(1f, 121f/255f, 0, 1);
			go_message.GetComponentInChildren<Animator>().Play("go_message", -1, 0);
		}
	}

	// Load init moves for rayman / camera and cages / lifes count / menus etc..
	public void init() {

		// If init level -> ini all texts / medal count etc
		if(checkpoints_position == 0) {
			// Level-start branch: places the player at init_pos_rayman and holds it until
			// stop_rayman_intro releases it. The camera is pinned per map, and the lums, cages,
			// clock and message state are cleared.
			cam.GetChild(0).GetComponent<Camera>().fieldOfView = 57.6f;
			rayman.position = init_pos_rayman.position;
			rayman.rotation = init_pos_rayman.rotation;
			_rayman.stop_rayman = true;
			_rayman.activePlatform = null;
			StartCoroutine(stop_rayman_intro());
			_camera.die_fall = false;
			cam.SendMessage ("cam_target", "rayman");
			// Change for each map design camera position
			if(SceneManager.GetActiveScene().name == "map_01") {
				cam.SendMessage("cam_constrain_loc", "cam_pos.001");
			}
			if(SceneManager.GetActiveScene().name == "map_01_bonus") {
				cam.SendMessage("cam_constrain_loc", "cam_pos.000");
				// In the bonus map the die_fall object is placed 25 units below the start
				// position.
				GameObject.Find ("die_fall").transform.position = new Vector3(rayman.position.x, rayman.position.y-25f, rayman.position.z);
			}
			
			ting_score = 0;
			cages_counter = 0;
			text_cage_counter.text = cages_counter.ToString ();
			timer_level = 0;
			timer_level_text.color = timer_level_text_init_color;
			timer_can_start = false;
			messages_list_pos = -1;
			message_timer = 0;
			
		// If checkpoint -> start pos is next checkpoint idx (grabbed in lums loader checkpoint)
		} else {
			// Checkpoint branch: spawns at the loader picked by checkpoints_position, with the
			// camera 10 units behind and 8 above. The score and cage count are restored from their
			// checkpoint copies.
			rayman.position = lums_loaders_checkpoint[checkpoints_position].position;
			rayman.rotation = lums_loaders_checkpoint[checkpoints_position].rotation;
			_rayman.stop_rayman = false;
			cam.position = rayman.position + rayman.forward*-10 + new Vector3(0, 8f, 0);
			
			ting_score = ting_score_checkpoint;
			cages_counter = cages_counter_checkpoint;
			text_cage_counter.text = cages_counter.ToString ();
		}

		// Re id _rayman play
		_rayman.state = "fall";
		_rayman.use_gravity = true;
		_rayman.on_plum = false;
		
		// L'idée est d'utiliser broadcast autant que possible et des functions par objet
		// Destroy lums, cages, hunters
		GameObject[] objects =  (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		// Every root object and its descendants get each message. DontRequireReceiver keeps
		// objects without a matching method from raising errors. Removing the previous run's lums,
		// cages and enemies first is what lets the spawn loops below recreate them without
		// duplicates.
		foreach(GameObject go in objects)
		{
			if(go && go.transform.parent == null) // make sure its a root object and not null
			{
				go.gameObject.BroadcastMessage("destroy_lums", SendMessageOptions.DontRequireReceiver);
				go.gameObject.BroadcastMessage("destroy_cages", SendMessageOptions.DontRequireReceiver);
				go.gameObject.BroadcastMessage("destroy_enemies", SendMessageOptions.DontRequireReceiver);
				go.gameObject.BroadcastMessage("destroy_plums", SendMessageOptions.DontRequireReceiver);
				go.gameObject.BroadcastMessage("reset_cageMedal", SendMessageOptions.DontRequireReceiver);
				go.gameObject.BroadcastMessage("destroy_electoons", SendMessageOptions.DontRequireReceiver);
				go.gameObject.BroadcastMessage("reset_init_pos", SendMessageOptions.DontRequireReceiver);
				go.gameObject.BroadcastMessage("updateLOD", SendMessageOptions.DontRequireReceiver);
			}
		}

		// The end sign is removed on every init when present, unless enable_kill_end_sign is
		// cleared.
		if (GameObject.FindGameObjectWithTag ("end_sign") && enable_kill_end_sign) {
			Destroy (GameObject.FindGameObjectWithTag ("end_sign"));
		}
		
		cam.SendMessage ("cam_target", "rayman");
		_camera.die_fall = false;
		// A zero Move call on the CharacterController refreshes its state at the new position
		// before the fall animation restarts.
		rayman_charControl.Move (Vector3.zero);
		_rayman.moveVec = Vector3.zero;
		_rayman.GetComponent<Animator> ().Play ("raym_fall", 0, 0f);
		_rayman.die_fall = false;
		_rayman.die_hurt = false;
		_rayman.die = false;
		_rayman.hurt_timer = 10f;
		
		// Réinit musics
		ting_music = 0;
		
		// Reset dying timer
		die_timer = 0;
		die = false;
		
		// The HUD starts invisible and the screen fader fully opaque. The fades started at the end
		// of init reveal them.
		foreach (Text hudText in hudTexts) {
			hudText.color = new Color(hudText.color.r, hudText.color.g, hudText.color.b, 0);
		}
		foreach (Image hudImage in hudImages) {
			hudImage.color = new Color(hudImage.color.r, hudImage.color.g, hudImage.color.b, 0);
		}
		foreach (text_gradient hudGradient in hudGrad) {
			hudGradient.color1.a = 0;
			hudGradient.color2.a = 0;
		}
		
		screen_fader.color = new Color(screen_fader.color.r ,screen_fader.color.g, screen_fader.color.b, 1);
		pause_menu.SetActive(false);
		graphics_menu.SetActive(false);
		game_menu.SetActive(false);
		input_menu.SetActive(false);
		checkpoint_message.SetActive(false);

		// Moskito init pos
		if(GameObject.Find("moskito")) {
			moskito.position = moskito_init_pos.position;
			moskito.rotation = moskito_init_pos.rotation;
		}

		// Swich reset
		foreach(Transform _switch in switches) {
			if(!_switch.GetComponent<switch_flower>().save_switch) {
				_switch.GetComponent<switch_flower>().reset();
			}
			_switch.GetComponent<switch_flower>().lilypond.GetComponent<lilypond>().restore_children_parent();
		}

		// Cage Loaders
		foreach (Transform cage_loader in cages_loaders) {
			// Spawns a cage only under loaders with has_cage, skipping the group object. Loader
			// flags are copied onto the spawned cage's cage_kickable child. A loader without a
			// chain also sets the cage to non-idle and makes the first material of its first
			// skinned mesh transparent.
			if (cage_loader.gameObject.GetInstanceID () != GameObject.Find ("cages_loaders").gameObject.GetInstanceID () && cage_loader.GetComponent<global::cage_loader>().has_cage) {
				GameObject cage_lums_clone = (GameObject)GameObject.Instantiate (cage_lums, cage_loader.position, cage_loader.rotation);
				cage_lums_clone.transform.SetParent(cage_loader);

				if(!cage_loader.GetComponent<global::cage_loader>().enable_chain) {
					cage_lums_clone.transform.FindChild("cage_kickable").gameObject.GetComponent<cage_lums>().enable_chain = false;
					cage_lums_clone.GetComponent<Animator>().SetBool("is_idle", false);
					SkinnedMeshRenderer[] SkinnedMeshRendererArray = cage_lums_clone.GetComponentsInChildren<SkinnedMeshRenderer> ();
					Material mats = SkinnedMeshRendererArray[0].materials[0];
					mats.color = new Color(mats.color.r, mats.color.g, mats.color.b, 0);
				}
				if(cage_loader.GetComponent<global::cage_loader>().end_sign) {
					cage_lums_clone.transform.FindChild("cage_kickable").gameObject.GetComponent<cage_lums>().enable_end_sign = true;
				}
				if(cage_loader.GetComponent<global::cage_loader>().disable_elec_col) {
					cage_lums_clone.transform.FindChild("cage_kickable").gameObject.GetComponent<cage_lums>().disable_elec_col = true;
				}
			}
		}
		
		// Hunter Spawners
		foreach (Transform hunter_spawner in hunters_loaders) {
			if (hunter_spawner.gameObject.GetInstanceID () != GameObject.Find ("hunters_loaders").gameObject.GetInstanceID ()) {
				GameObject hunter_clone = (GameObject)GameObject.Instantiate (enemy_hunter, hunter_spawner.position, hunter_spawner.rotation);
				// The clone name ends with the spawner name's last six characters, so spawner
				// names need at least six.
				hunter_clone.name = "hunter_clone" + hunter_spawner.name.Substring (hunter_spawner.name.Length - 6, 6);
				hunter_clone.transform.SetParent(hunter_spawner);
			}
		}
		
		// Antitoons
		foreach (Transform antitoon in antitoons_loaders) {
			// Only direct children of antitoons_loaders are spawners; their descendants are
			// waypoints. Words in the spawner name set the options: "pingpong", "patrol", "wait",
			// "restricted" and "parented". The first target is waypoints[1], so each antitoon
			// spawner needs at least two waypoint children.
			if (antitoon.gameObject.GetInstanceID () != GameObject.Find ("antitoons_loaders").gameObject.GetInstanceID () && antitoon.gameObject.transform.parent.name == "antitoons_loaders") {
				GameObject antitoon_clone = (GameObject)GameObject.Instantiate (enemy_antitoon, antitoon.position, antitoon.rotation);
				Transform[] waypoints = antitoon.GetComponentsInChildren<Transform> ();
				foreach (Transform waypoint in waypoints) {
					if (waypoint.gameObject.GetInstanceID () != antitoon.gameObject.GetInstanceID ()) {
						antitoon_clone.GetComponent<enemy_antitoon> ().waypoints.Add (waypoint.gameObject);
						if(antitoon.name.Contains("pingpong")) {
							antitoon_clone.GetComponent<enemy_antitoon> ().patrol_mode = 1;
						}

						if(antitoon.name.Contains("patrol")) {
							antitoon_clone.GetComponent<enemy_antitoon> ().mode = 0;
						}

						if(antitoon.name.Contains("wait")) {
							antitoon_clone.GetComponent<enemy_antitoon> ().mode = 1;
						}

						if(antitoon.name.Contains("restricted")) {
							antitoon_clone.GetComponent<enemy_antitoon> ().restricted = true;
						}
						
						if(antitoon.name.Contains("parented")) {
							antitoon_clone.GetComponent<enemy_antitoon> ().parented = true;
						}
					} 
				}
				antitoon_clone.GetComponent<enemy_antitoon> ().target = antitoon_clone.GetComponent<enemy_antitoon> ().waypoints[1].transform;
			}
		}
		
		// Livingstones
		foreach (Transform livingstone in livingstones_loaders) {
			// Same scheme as antitoons, but only "pingpong" is read and the first target is
			// waypoints[0], so one waypoint is enough.
			if (livingstone.gameObject.GetInstanceID () != GameObject.Find ("livingstones_loaders").gameObject.GetInstanceID () && livingstone.gameObject.transform.parent.name == "livingstones_loaders") {
				GameObject livingstone_clone = (GameObject)GameObject.Instantiate (enemy_livingstone, livingstone.position, livingstone.rotation);
				Transform[] waypoints = livingstone.GetComponentsInChildren<Transform> ();
				foreach (Transform waypoint in waypoints) {
					if (waypoint.gameObject.GetInstanceID () != livingstone.gameObject.GetInstanceID ()) {
						livingstone_clone.GetComponent<enemy_livingstone> ().waypoints.Add (waypoint.gameObject);
						if(livingstone.name.Contains("pingpong")) {
							livingstone_clone.GetComponent<enemy_livingstone> ().patrol_mode = 1;
						}
					} 
				}
				livingstone_clone.GetComponent<enemy_livingstone> ().target = livingstone_clone.GetComponent<enemy_livingstone> ().waypoints[0].transform;
			}
		}

		// Piranha
		foreach (Transform piranha in piranha_loaders) {
			// Piranha spawners also copy jump angle, speed and height from their piranha_spawner
			// component; "vertical" in the name selects mode 1.
			if (piranha.gameObject.GetInstanceID () != GameObject.Find ("piranha_loaders").gameObject.GetInstanceID () && piranha.gameObject.transform.parent.name == "piranha_loaders") {
				GameObject piranha_clone = (GameObject)GameObject.Instantiate (enemy_piranha, piranha.position, piranha.rotation);
				Transform[] waypoints = piranha.GetComponentsInChildren<Transform> ();
				foreach (Transform waypoint in waypoints) {
					if (waypoint.gameObject.GetInstanceID () != piranha.gameObject.GetInstanceID ()) {
						piranha_clone.GetComponent<enemy_piranha> ().waypoints.Add (waypoint.gameObject);
						if(piranha.name.Contains("vertical")) {
							piranha_clone.GetComponent<enemy_piranha> ().mode = 1;
						}
					} 
				}
				piranha_clone.GetComponent<enemy_piranha> ().target = piranha_clone.GetComponent<enemy_piranha> ().waypoints[0].transform;

				piranha_clone.GetComponent<enemy_piranha> ().jump_angle = piranha.GetComponent<piranha_spawner>().jump_angle;
				piranha_clone.GetComponent<enemy_piranha> ().jump_speed = piranha.GetComponent<piranha_spawner>().jump_speed;
				piranha_clone.GetComponent<enemy_piranha> ().jump_height = piranha.GetComponent<piranha_spawner>().jump_height;

			}
		}

		// Restore children parent without switch active
		foreach(Transform _switch in switches) {
			// After respawning, each lilypond's add_children are parented to it again, keeping
			// their world positions.
			Transform lilypond = _switch.GetComponent<switch_flower>().lilypond.transform;
			Transform[] lilypond_add_children = _switch.GetComponent<switch_flower>().lilypond.GetComponent<global::lilypond>().add_children;
			if(lilypond_add_children.Length > 0) {
				foreach(Transform add_child in lilypond_add_children) {
					add_child.SetParent(lilypond, true);
				}
			}
		}

		// Init life points
		life_gauge = 6;
		updateLifeGauge ();
		
		misc_message.SetActive(false);
		update_lifes_counter ();
		
		startScreenFading (0, 3f, color_black, false);
		startMonitorFading (1f, 0.5f, false);
		
		// Start music
		asource01.volume = 1f;
		// Restarts the level music at full volume immediately.
		asource01.PlayScheduled (0);
	}

	/// <summary>
	/// Stops all enemies and turns the player toward cam_pos.003 on the horizontal plane only,
	/// because y is zeroed before LookRotation. It narrows the camera, plays the cheer in 2D, marks
	/// the level ended and may save progress. If the score and cage count reach the totals shown in
	/// the HUD, the high-score show runs, and the menu scene follows.
	/// </summary>
	public void end_level() {

		// Look camera front-wards
		GameObject[] objects =  (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		foreach(GameObject go in objects)
		{
			if(go && go.transform.parent == null) // make sure its a root object and not null
			{
				go.gameObject.BroadcastMessage("stop_enemies", SendMessageOptions.DontRequireReceiver);
			}
		}

		Vector3 target = GameObject.Find("cam_pos.003").transform.position - rayman.position;
		target.y = 0;
		rayman.rotation = Quaternion.LookRotation(target);
		cam.GetChild(0).GetComponent<Camera>().fieldOfView = 45f;

		// Enable collision between layers 2 and 10
		Physics.IgnoreLayerCollision(2, 10, false);
		start_musicFading (0f, 1f);
		PlayClipAt (yeah_clip, rayman.position, 1f, 0f, 500);
		enable_end_level = true;
		// A result already containing "bonusyeah" is not overwritten, so a later run that misses
		// some lums keeps the full result.
		if(!level01_state.Contains("bonusyeah")) {
			save_progress_xml();
		}

		// If got high score, display message + fireworks - cage + coins
		Text cage_total = GameObject.Find ("cage_total").GetComponent<Text> ();
		if(ting_score >= int.Parse(text_lums_total.text) && cages_counter >= int.Parse(cage_total.text)) {
			StartCoroutine (display_high_score_message ());
		}

		StartCoroutine (return_menu ());
	}

	/// <summary>
	/// Fireworks are spawned in front of the camera. The random colours are forced to full
	/// saturation by converting to HSV and back with saturation 1. Fifteen bursts follow at random
	/// gaps of up to half a second.
	/// </summary>
	IEnumerator display_high_score_message() {
		yield return new WaitForSeconds(1f);
		GameObject punchExplode = Resources.Load ("punchExplode_part", typeof(GameObject)) as GameObject;
		GameObject firework_01 = (GameObject)Instantiate (punchExplode, cam.position + cam.forward*5 + cam.right*2, Quaternion.Euler (0, 0, 0));
		Destroy (firework_01, 2f);

		yield return new WaitForSeconds(0.2f);

		go_message.SetActive (true);
		go_message.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		go_message.GetComponentInChildren<Text>().text = "HIGH SCORE!";
		go_message.GetComponentInChildren<Text>().color = new Color(0f, 76f/255f, 201f/255f, 0f);
		go_message.GetComponentInChildren<text_gradient>().color1 = new Color(8f/255f, 220f/255f, 1f, 0f);
		go_message.GetComponentInChildren<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
		go_message.GetComponentInChildren<Animator>().speed = 0.5f;
		go_message.GetComponentInChildren<Animator>().Play("go_message", -1, 0);
		
		yield return new WaitForSeconds(0.2f);
		for(int i = 0; i < 15; i++) {
			GameObject firework_clone = (GameObject)Instantiate (punchExplode, cam.position + cam.forward*10 - cam.right*Random.Range(-4, 4) + cam.up*Random.Range(-2, 2), Quaternion.Euler (0, 0, 0));
			float hue = 0;
			float sat = 0;
			float val = 0; 
			Color col = Random.ColorHSV();
			Color.RGBToHSV(col, out hue, out sat, out val);
			col = Color.HSVToRGB(hue, 1, val);
			col.a = 1;
			firework_clone.GetComponent<ParticleSystem>().startColor = col;
			firework_clone.GetComponent<ParticleSystem>().gravityModifier *= 0.5f;
			firework_clone.GetComponent<ParticleSystem>().SetEmissionRate(500);
			Destroy (firework_clone, 2f);
			yield return new WaitForSeconds(Random.value/2f);
		}
	}

	/// <summary>
	/// Waits 4 scaled seconds, fades to black over 1.5 real seconds, and waits 2 more scaled
	/// seconds before loading the menu.
	/// </summary>
	IEnumerator return_menu() {
		yield return new WaitForSeconds(4f);
		startScreenFading (1f, 1.5f, color_black, true);
		yield return new WaitForSeconds(2f);
		SceneManager.LoadScene ("menu");
	}

	// Load lums prefabs at init position
	void load_lums() {
		// Blue lums spawn only under loaders with has_lums and are parented to them. Red lums
		// spawn at each red loader without a parent.
		foreach (Transform lm_loader in lums_loaders_blue) {
			if (lm_loader.gameObject.GetInstanceID () != GameObject.Find ("lums_loaders_blue").gameObject.GetInstanceID () && lm_loader.GetComponent<lums_loader>().has_lums) {
				GameObject lum_clone = (GameObject)GameObject.Instantiate (lums_blue, lm_loader.position, lm_loader.rotation);
				lum_clone.transform.SetParent(lm_loader);
			}
		}

		foreach (Transform lm_loader in lums_loaders_red) {
			if(lm_loader.gameObject.GetInstanceID() != GameObject.Find("lums_loaders_red").gameObject.GetInstanceID()) {
				GameObject lum_red_clone = (GameObject)GameObject.Instantiate (lums_red, lm_loader.position, lm_loader.rotation);
			}
		}
	}

	void load_lums_checkpoints() {
		foreach (Transform cp_lm_loader in lums_loaders_checkpoint) {
			if (cp_lm_loader.gameObject.GetInstanceID () !=  GameObject.Find ("lums_loaders_checkpoint").gameObject.GetInstanceID () ) {
				GameObject lum_checkpoint_clone = (GameObject)GameObject.Instantiate (lums_checkpoint, cp_lm_loader.position, cp_lm_loader.rotation);
				// Appends part of the loader's name, cut at an offset computed from this object's
				// name length plus 7, to the clone's name.
				lum_checkpoint_clone.name = lum_checkpoint_clone.name + cp_lm_loader.gameObject.name.Substring(gameObject.name.Length + 7);
				lum_checkpoint_clone.transform.SetParent(cp_lm_loader);
			}
		}
	}

	/// <summary>
	/// Shows the checkpoint banner and restarts its animation from the beginning.
	/// </summary>
	public void hitCheckpoint() {
		checkpoint_message.SetActive (true);
		checkpoint_anim.Play ("checkpoint_anim", 0, 0f);
	}
	
	// Set game pref from gamePref const
	public void setGamePref() {
		// Pushes the stored game positions into the camera: invert is 1 at position 0 and -1
		// otherwise, and sensitivity is the position plus one.
		_camera.camMode = g_camera_values_pos;
		
		if(g_xaxis_values_pos == 0) {
			_camera.invertX = 1;
		} else {
			_camera.invertX = -1;
		}
		
		if(g_yaxis_values_pos == 0) {
			_camera.invertY = 1;
		} else {
			_camera.invertY = -1;
		}
		
		_camera.sensitivity = g_sensitivity_values_pos+1;
		set_timer (0);
	}

	// Set all the graphic settings pref from _values_pos const
	void setGraphicPref() {

		// Get resolution list and set one wich fits with the desktop resolution
		gm_resol_values = Screen.resolutions;
		// The saved resolution index is clamped to the resolutions this display reports.
		// Fullscreen position 0 sets windowed mode and 1 sets fullscreen.
		gm_resol_values_pos = Mathf.Min(gm_resol_values_pos, gm_resol_values.Length - 1);
		if(gm_fullscreen_values_pos == 0) {
			Screen.SetResolution(gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, false);
		}
		if(gm_fullscreen_values_pos == 1) {
			Screen.SetResolution(gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, true);
		}

		gm_shadResol_values = new List<string>();
		gm_shadResol_values.Add ("Low");
		gm_shadResol_values.Add ("Medium");
		gm_shadResol_values.Add ("High");
		gm_shadResol_values.Add ("Very High");
		// The shadow-resolution position is also the quality level index. It is applied before the
		// other settings so they override that level's values.
		QualitySettings.SetQualityLevel (gm_shadResol_values_pos);

		gm_aa_values = new List<int>();
		gm_aa_values.Add(0);
		gm_aa_values.Add(2);
		gm_aa_values.Add(4);
		gm_aa_values.Add(8);
		QualitySettings.antiAliasing = gm_aa_values[gm_aa_values_pos];
		
		gm_af_values = new List<string>();
		gm_af_values.Add ("Disable");
		gm_af_values.Add ("Enable");
		gm_af_values.Add ("ForceEnable");
		if(gm_af_values[gm_af_values_pos] == "Disable") {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		}
		if(gm_af_values[gm_af_values_pos] == "Enable") {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		}
		if(gm_af_values[gm_af_values_pos] == "ForceEnable") {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		}

		gm_shad_values = new List<string>();
		gm_shad_values.Add ("None");
		gm_shad_values.Add ("Hard");
		gm_shad_values.Add ("Soft");
		// "None" clears shadows on every gathered light. The other two types apply only to lights
		// whose names contain "shadow" and not already of that type.
		if(gm_shad_values[gm_shad_values_pos] == "None") {
			foreach (Light light in lights) {
				light.shadows = LightShadows.None;
			}
		}
		if(gm_shad_values[gm_shad_values_pos] == "Hard") {
			foreach (Light light in lights) {
				if(light.shadows != LightShadows.Hard) {
					if(light.name.Contains("shadow")) {
						light.shadows = LightShadows.Hard;
					}
				}
			}
		}
		if(gm_shad_values[gm_shad_values_pos] == "Soft") {
			foreach (Light light in lights) {
				if(light.shadows != LightShadows.Soft) {
					if(light.name.Contains("shadow")) {
						light.shadows = LightShadows.Soft;
					}
				}
			}
		}
		
		gm_shadClip_values = new List<int>();
		gm_shadClip_values.Add(100);
		gm_shadClip_values.Add(250);
		gm_shadClip_values.Add(500);
		gm_shadClip_values.Add(750);
		gm_shadClip_values.Add(1000);
		QualitySettings.shadowDistance = gm_shadClip_values[gm_shadClip_values_pos];

		gm_vsync_values = new List<string>();
		gm_vsync_values.Add ("Disable");
		gm_vsync_values.Add ("Enable");
		gm_vsync_values.Add ("Enable every 2");
		QualitySettings.vSyncCount = gm_vsync_values_pos;

		gm_filters_values = new List<string>();
		gm_filters_values.Add ("Disabled");
		gm_filters_values.Add ("Enabled");
		// Called with 0, this only confirms the list exists; the stored position is read later by
		// quit_transition.
		set_filters (0);

		gm_water_values = new List<string>();
		gm_water_values.Add("low");
		gm_water_values.Add("good");
		gm_water_values.Add("high");
		gm_water_values.Add("very high");

		if(GameObject.Find("water_splash_die")) {
			if(gm_water_values_pos == 0) {
				GameObject.Find("water_splash_die").GetComponent<MeshRenderer>().material = mat_water_low;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().enabled = false;
			}
			if(gm_water_values_pos == 1) {
				GameObject.Find("water_splash_die").GetComponent<MeshRenderer>().material = mat_water_high;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().enabled = true;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().m_TextureSize = 128;
			}
			if(gm_water_values_pos == 2) {
				GameObject.Find("water_splash_die").GetComponent<MeshRenderer>().material = mat_water_high;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().enabled = true;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().m_TextureSize = 256;
			}
			if(gm_water_values_pos == 3) {
				GameObject.Find("water_splash_die").GetComponent<MeshRenderer>().material = mat_water_high;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().enabled = true;
				GameObject.Find("water_splash_die").GetComponent<MirrorReflection>().m_TextureSize = 512;
			}
		}
	}
	
	// Store graphic settings in pref pos
	public void storeCurrentGraphicValues() {
		// Cycles the position until the entry is 1024 x 768, or back to where it began after a full
		// cycle without one.
		gm_resol_values = Screen.resolutions;
		// Steps the position forward, wrapping, until it finds 1024 x 768 or has tried once per
		// entry. For example, with three resolutions and no match, starting at 0, it visits 1, 2
		// and 0 and stops at 0.
		int tries = gm_resol_values.Length;
		while ((gm_resol_values[gm_resol_values_pos].width != 1024 || gm_resol_values[gm_resol_values_pos].height != 768) && tries-- > 0) {
			if(gm_resol_values_pos < gm_resol_values.Length - 1) {
				gm_resol_values_pos++;
			} else {
				gm_resol_values_pos = 0;
			}
		}

		gm_fullscreen_values_pos = 0;

		gm_aa_values = new List<int>();
		gm_aa_values.Add(0);
		gm_aa_values.Add(2);
		gm_aa_values.Add(4);
		gm_aa_values.Add(8);
		// Searches the list for the current antiAliasing value; the loop ends only when that value
		// is 0, 2, 4 or 8.
		while(gm_aa_values[gm_aa_values_pos] != QualitySettings.antiAliasing) {
			if(gm_aa_values_pos < gm_aa_values.Count-1) {
				gm_aa_values_pos++;
			} else {
				gm_aa_values_pos = 0;
			}
		}
		
		gm_af_values = new List<string>();
		gm_af_values.Add ("Disable");
		gm_af_values.Add ("Enable");
		gm_af_values.Add ("ForceEnable");
		// Matches the enum name of the current anisotropic filtering against the list strings.
		while(gm_af_values[gm_af_values_pos] != QualitySettings.anisotropicFiltering.ToString()) {
			if(gm_af_values_pos < gm_af_values.Count-1) {
				gm_af_values_pos++;
			} else {
				gm_af_values_pos = 0;
			}
		}
		
		gm_shad_values = new List<string>();
		gm_shad_values.Add ("None");
		gm_shad_values.Add ("Hard");
		gm_shad_values.Add ("Soft");
		// Reads the shadow type from lights[0] and matches its enum name against "None", "Hard"
		// and "Soft".
		while(gm_shad_values[gm_shad_values_pos] != lights[0].shadows.ToString()) {
			if(gm_shad_values_pos < gm_shad_values.Count-1) {
				gm_shad_values_pos++;
			} else {
				gm_shad_values_pos = 0;
			}
		}
		
		gm_shadClip_values = new List<int>();
		gm_shadClip_values.Add(100);
		gm_shadClip_values.Add(250);
		gm_shadClip_values.Add(500);
		gm_shadClip_values.Add(750);
		gm_shadClip_values.Add(1000);
		// Clip distance 500 and quality level 2 are fixed defaults rather than read from the
		// current settings.
		gm_shadClip_values_pos = 2;

		gm_shadResol_values = new List<string>();
		gm_shadResol_values.Add ("Low");
		gm_shadResol_values.Add ("Medium");
		gm_shadResol_values.Add ("High");
		gm_shadResol_values.Add ("Very High");
		gm_shadResol_values_pos = 2;

		gm_vsync_values = new List<string>();
		gm_vsync_values.Add ("Disable");
		gm_vsync_values.Add ("Enable");
		gm_vsync_values.Add ("Enable every 2");
		// The vsync position equals vSyncCount, so the search stops when the two agree.
		while(gm_vsync_values_pos != QualitySettings.vSyncCount ) {
			if(gm_vsync_values_pos < gm_vsync_values.Count-1) {
				gm_vsync_values_pos++;
			} else {
				gm_vsync_values_pos = 0;
			}
		}

		gm_water_values = new List<string>();
		gm_water_values.Add("low");
		gm_water_values.Add("good");
		gm_water_values.Add("high");
		gm_water_values.Add("very high");

		gm_water_values_pos = 1;

		gm_filters_values = new List<string>();
		gm_filters_values.Add ("Disabled");
		gm_filters_values.Add ("Enabled");
	}
	
	// Save preferences xml file
	public void save_pref_xml() {
		
		// With XmlResolver set to null, loading does not fetch external resources referenced by
		// the file.
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		
		// If no file exists, one with an empty root element is written so Load has something to
		// read.
		if (!File.Exists(filepath_pref)) {
			FileInfo t = new FileInfo(filepath_pref);
			StreamWriter sw;
			sw = t.CreateText();
			sw.Write("<xml></xml>");
			sw.Close();
		}

		xmlDoc.Load(filepath_pref);
		XmlElement root = xmlDoc.DocumentElement;
		// The root is cleared and rebuilt, so the file holds only the game_options and
		// graphic_options written below.
		root.RemoveAll();
		
		XmlElement game_options  = xmlDoc.CreateElement("game_options");
		XmlElement cam_mode = xmlDoc.CreateElement("cam_mode");
		cam_mode.InnerText = g_camera_values_pos.ToString();
		game_options.AppendChild(cam_mode);
		XmlElement xaxis = xmlDoc.CreateElement("xaxis");
		xaxis.InnerText = g_xaxis_values_pos.ToString();
		game_options.AppendChild(xaxis);
		XmlElement yaxis = xmlDoc.CreateElement("yaxis");
		yaxis.InnerText = g_yaxis_values_pos.ToString();
		game_options.AppendChild(yaxis);
		XmlElement sensitivity = xmlDoc.CreateElement("sensitivity");
		sensitivity.InnerText = g_sensitivity_values_pos.ToString();
		game_options.AppendChild(sensitivity);
		XmlElement tuto = xmlDoc.CreateElement("tuto");
		tuto.InnerText = g_tuto_values_pos.ToString();
		game_options.AppendChild(tuto);
		XmlElement timer = xmlDoc.CreateElement("timer");
		timer.InnerText = g_timer_values_pos.ToString();
		game_options.AppendChild(timer);
		
		root.AppendChild(game_options);
		
		XmlElement graphic_options = xmlDoc.CreateElement("graphic_options");
		XmlElement gm_resol_values_pos_node = xmlDoc.CreateElement("resolution");
		XmlElement gm_fullscreen_values_pos_node = xmlDoc.CreateElement("fullscreen");
		XmlElement gm_aa_values_pos_node = xmlDoc.CreateElement("antialiasing");
		XmlElement gm_af_values_pos_node = xmlDoc.CreateElement("anisofilter");
		XmlElement gm_shad_values_pos_node = xmlDoc.CreateElement("shadows");
		XmlElement gm_shadClip_values_pos_node = xmlDoc.CreateElement("shadowsClip");
		XmlElement gm_shadResol_values_pos_node = xmlDoc.CreateElement("shadowsResol");
		XmlElement gm_vsync_values_pos_node = xmlDoc.CreateElement("vsync");
		XmlElement gm_water_values_pos_node = xmlDoc.CreateElement("water");
		XmlElement gm_filters_values_pos_node = xmlDoc.CreateElement("filters");

		gm_resol_values_pos_node.InnerText = gm_resol_values_pos.ToString();
		gm_fullscreen_values_pos_node.InnerText = gm_fullscreen_values_pos.ToString();
		gm_aa_values_pos_node.InnerText = gm_aa_values_pos.ToString();
		gm_af_values_pos_node.InnerText = gm_af_values_pos.ToString();
		gm_shad_values_pos_node.InnerText = gm_shad_values_pos.ToString();
		gm_shadClip_values_pos_node.InnerText = gm_shadClip_values_pos.ToString();
		gm_shadResol_values_pos_node.InnerText = gm_shadResol_values_pos.ToString();
		gm_vsync_values_pos_node.InnerText = gm_vsync_values_pos.ToString();
		gm_water_values_pos_node.InnerText = gm_water_values_pos.ToString();
		gm_filters_values_pos_node.InnerText = gm_filters_values_pos.ToString();

		graphic_options.AppendChild(gm_resol_values_pos_node);
		graphic_options.AppendChild(gm_fullscreen_values_pos_node);
		graphic_options.AppendChild(gm_aa_values_pos_node);
		graphic_options.AppendChild(gm_af_values_pos_node);
		graphic_options.AppendChild(gm_shad_values_pos_node);
		graphic_options.AppendChild(gm_shadClip_values_pos_node);
		graphic_options.AppendChild(gm_shadResol_values_pos_node);
		graphic_options.AppendChild(gm_vsync_values_pos_node);
		graphic_options.AppendChild(gm_water_values_pos_node);
		graphic_options.AppendChild(gm_filters_values_pos_node);
		root.AppendChild (graphic_options);
		xmlDoc.Save(filepath_pref);
	}
	
	// Load preferences xml file
	public void load_pref_xml() {
		// Elements are matched by name, so any missing from the file leave their field unchanged.
		// int.Parse throws on text that is not a whole number. Positions are not range-checked
		// here; setGraphicPref clamps only the resolution.
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		
		if (File.Exists(filepath_pref)) {
			xmlDoc.Load(filepath_pref);
			XmlNodeList root = xmlDoc.GetElementsByTagName ("game_options");
			foreach(XmlNode _node in root) {
				XmlNodeList childs = _node.ChildNodes;
				foreach (XmlNode node in childs) {
					if(node.Name == "cam_mode") {
						g_camera_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "xaxis") {
						g_xaxis_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "yaxis") {
						g_yaxis_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "sensitivity") {
						g_sensitivity_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "tuto") {
						g_tuto_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "timer") {
						g_timer_values_pos = int.Parse(node.InnerText);
					}
				}
			}
			XmlNodeList root2 = xmlDoc.GetElementsByTagName ("graphic_options");
			foreach(XmlNode _node in root2) {
				XmlNodeList childs = _node.ChildNodes;
				foreach (XmlNode node in childs) {
					if(node.Name == "resolution") {
						gm_resol_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "fullscreen") {
						gm_fullscreen_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "antialiasing") {
						gm_aa_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "anisofilter") {
						gm_af_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "shadows") {
						gm_shad_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "shadowsClip") {
						gm_shadClip_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "shadowsResol") {
						gm_shadResol_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "vsync") {
						gm_vsync_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "filters") {
						gm_filters_values_pos = int.Parse(node.InnerText);
					}
					if(node.Name == "water") {
						gm_water_values_pos = int.Parse(node.InnerText);
					}
				}
			}
		}
	}

	// Save progress xml file
	public void save_progress_xml() {
		
		// Stores one level01 line that starts with "1". It reads "1 bonusyeah" only when exactly
		// 100 lums and at least six cages were collected, and "1 not_full" otherwise.
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		
		if (!File.Exists(filepath_progress)) {
			FileInfo t = new FileInfo(filepath_progress);
			StreamWriter sw;
			sw = t.CreateText();
			sw.Write("<xml></xml>");
			sw.Close();
		}
		
		xmlDoc.Load(filepath_progress);
		XmlElement root = xmlDoc.DocumentElement;
		root.RemoveAll();
		
		XmlElement progress  = xmlDoc.CreateElement("progress");
		XmlElement level01 = xmlDoc.CreateElement("level01");
		string level01_str = "1";

		if(ting_score == 100 && cages_counter >= 6) {
			level01_str += " bonusyeah";
		} else {
			level01_str += " not_full";
		}

		level01.InnerText = level01_str;
		progress.AppendChild(level01);
		root.AppendChild(progress);

		xmlDoc.Save(filepath_progress);
	}
	
	// Load progress xml file
	public void load_progress_xml() {
		// Copies the level01 text into level01_state. Without a file, level01_state keeps its
		// current value.
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		
		if (File.Exists(filepath_progress)) {
			xmlDoc.Load(filepath_progress);
			XmlNodeList root2 = xmlDoc.GetElementsByTagName ("progress");
			foreach(XmlNode _node in root2) {
				XmlNodeList childs = _node.ChildNodes;
				foreach (XmlNode node in childs) {
					if(node.Name == "level01") {
						level01_state = node.InnerText;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Advances after 4 seconds, or on cancel or Return. Past the last line it hides the box and
	/// ends the moskito's talking and teaching flags. Callers set message_timer to 5, so the first
	/// line appears on the next frame.
	/// </summary>
	void display_messages() {
		if(message_timer > 4 || cInput.GetButtonDown("cancel") || Input.GetKeyDown(KeyCode.Return)) {
			if(messages_list_pos < messages_list.Count-1) {
				messages_list_pos++;
				misc_message.SetActive(true);
				misc_message.transform.FindChild("bg/misc_text_input").GetComponentInChildren<Text>().supportRichText = true; 
				misc_message.transform.FindChild("bg/misc_text_input").GetComponentInChildren<Text>().text = messages_list[messages_list_pos];
			} else {
				misc_message_active = false;
				misc_message.SetActive(false);
				_moskito.is_talking_to_raym = false;
				_moskito.is_teaching = false;
			}

			// The player is released once the shown line index equals stop_for_x_message.
			if(messages_list_pos == stop_for_x_message) {
				_rayman.stop_rayman = false;
			}

			message_timer = 0;
		}
	}

	public void trigger_message(string subject, string body, bool stop_rayman, string option) {
		
		if(subject.Contains("tuto")) {
			// The two characters after the first four of the subject are parsed as the step
			// number. For example, "tuto03" gives 3. Steps run only when the tutorial option is
			// enabled.
			tuto_checkpoint = int.Parse(subject.Substring(4, 2));
			if(g_tuto_values_pos == 1) {
				if(tuto_checkpoint == 1) {
					messages_list.Clear();
					messages_list.Add("Time to fly Rayman! \nPress two time <color=cyan>" + cInput.GetText("jump") + "</color> !");
				}
				if(tuto_checkpoint == 2) {
					messages_list.Clear();
					messages_list.Add("Cool! You gained a <color=red>life point</color>!");
				}
				if(tuto_checkpoint == 3) {
					messages_list.Clear();
					messages_list.Add("Press <color=cyan>" + cInput.GetText("walk") + "</color> to walk carefully on the branches!");
				}
				misc_message_active = true;
				message_timer = 5f;
				messages_list_pos = -1;
			}
		}

		// The first line is a blank. With stop_for_x_message 3, the player is released when the
		// fourth line appears. With the tutorial on, the teaching lines are appended after the
		// intro.
		if(subject.Contains("intro_dialogue")) {
			
			messages_list.Clear();
			messages_list.Add(" ");
			messages_list.Add("-Rayman, you've finally climbed down from the snoring tree! Yeah!");
			messages_list.Add("-That's terrible, some creatures seem to be back from the time of Mr Dark misdeed!");
			messages_list.Add("Be careful... the forest is pretty dangerous right now!");
			stop_for_x_message = 3;

			if(g_tuto_values_pos == 1) {
				fillTutoContent();
				_moskito.is_teaching = true;
			}

			misc_message_active = true;
			message_timer = 5f;
			messages_list_pos = -1;
			_moskito.is_talking_to_raym = true;
		}
		
		// A short message replaces what is shown only if no message is running, or if option is
		// "moskito_angry".
		if(subject.Contains("short")) {
			if(misc_message_active == false) {
				messages_list.Clear();
				messages_list.Add(body);
				misc_message_active = true;
				message_timer = 5f;
				messages_list_pos = -1;
				
			} else if(option == "moskito_angry") {
				messages_list.Clear();
				messages_list.Add(body);
				misc_message_active = true;
				message_timer = 5f;
				messages_list_pos = -1;
			}
		}
		
		if(stop_rayman) {
			_rayman.stop_rayman = true;
		}

		if(option == "talking_to_rayman") {
			_moskito.is_talking_to_raym = true;
		}
	}

	/// <summary>
	/// Key names are looked up by action name through the parallel lists, so each action named here
	/// must exist in cInput.
	/// </summary>
	void fillTutoContent() {
		replaceInputsDisplayList();
		messages_list.Add("Let me teach you!");
		messages_list.Add("Move left with <color=cyan>" + keys_list[actions_list.IndexOf("left")] + "</color>, \nmove right with <color=cyan>" + keys_list[actions_list.IndexOf("right")] + "</color>.");
		messages_list.Add("Move forward with <color=cyan>" + keys_list[actions_list.IndexOf("up")] + "</color>, \nmove backward with <color=cyan>" + keys_list[actions_list.IndexOf("down")] + "</color>.");
		messages_list.Add(" ");
		messages_list.Add("You can even walk with <color=cyan>" + keys_list[actions_list.IndexOf("walk")] + "</color> !");
		messages_list.Add("Very useful when you must move carefully not to fall in the water or in the air...");
		messages_list.Add("Great! \nJump with <color=cyan>" + keys_list[actions_list.IndexOf("jump")] + "</color>.");
		messages_list.Add("Shoot with <color=cyan>" + keys_list[actions_list.IndexOf("shoot")] + "</color>. \n (don't aim at me!)");
		messages_list.Add(" ");
		messages_list.Add("Ok! Now fly by pressing <color=cyan>" + keys_list[actions_list.IndexOf("jump")] + "</color> after jumping.");
		messages_list.Add(" ");
		messages_list.Add("Perfecto. \nTo move the camera use <color=cyan>" + keys_list[actions_list.IndexOf("cam_left")] + "</color>, <color=cyan>" + keys_list[actions_list.IndexOf("cam_right")] + "</color>.");
		messages_list.Add("Go now, go!");
	}

	/// <summary>
	/// Pads one-digit counts: 3 shows "03", and 10 or more is shown as is.
	/// </summary>
	public void update_lifes_counter() {
		if(lifes_count < 10) {
			text_lifes_counter.text = "0" + lifes_count.ToString();
		} else {
			text_lifes_counter.text = lifes_count.ToString();
		}
	}
	
	void invincible() {
		_rayman.invicible = true;
	}
	
	void console_true() {
		console_active = true;
	}
	
	void console_false() {
		console_active = false;
	}
	
	/// <summary>
	/// Plays a clip from a temporary object that is destroyed after the clip's length. Spatial
	/// blend 0 is fully 2D; linear rolloff and maxDistance apply when the blend is raised.
	/// </summary>
	AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol, float blend_3d, float distance){
		// create temp obj to play sound
		var tempGO = new GameObject("TempAudio");
		tempGO.transform.position = pos;
		// add an audio source
		var aSource = tempGO.AddComponent<AudioSource>();
		// set its parameters
		aSource.playOnAwake = false;
		aSource.volume = vol;
		aSource.spatialBlend = blend_3d;
		aSource.dopplerLevel = 0;
		aSource.rolloffMode = AudioRolloffMode.Linear;
		aSource.maxDistance = distance;
		// set clip
		aSource.clip = clip;
		// play sound
		aSource.Play();
		// destroy sound
		Destroy(tempGO, clip.length);
		return aSource; // return clip
	}

	void set_menu_buttons() {
		Button[] pause_menu_buttons = pause_menu.GetComponentsInChildren<Button> ();
		foreach (Button pm_button in pause_menu_buttons) {
			if(pm_button.transform.name == "pm_resume") {
				pm_button.onClick.AddListener(() => { resume() ; });
			}
			if(pm_button.transform.name == "pm_graphics") {
				pm_button.onClick.AddListener(() => { displayGraphicMenu() ; });
			}
			if(pm_button.transform.name == "pm_game") {
				pm_button.onClick.AddListener(() => { displayGameOptionsMenu() ; });
			}
			if(pm_button.transform.name == "pm_inputs") {
				pm_button.onClick.AddListener(() => { displayInputs() ; });
			}
			if(pm_button.transform.name == "pm_quit") {
				pm_button.onClick.AddListener(() => { quit() ; });
			}
		}

		Button[] gm_left_buttons = GameObject.Find("gm_left_btns").GetComponentsInChildren<Button> ();
		foreach (Button gm_lb_button in gm_left_buttons) {
			// Button names become method names: "set_" plus the name. A left button named "aa"
			// calls set_aa(-1), and a right button calls set_aa(1). The argument array is created
			// per button and captured by its listener.
			var theMethod = GetType().GetMethod("set_" + gm_lb_button.name);
			object[] arguments = new object[] { -1 };
			gm_lb_button.onClick.AddListener(() => { theMethod.Invoke(this, arguments); });
		}

		Button[] gm_right_buttons = GameObject.Find("gm_right_btns").GetComponentsInChildren<Button> ();
		foreach (Button gm_rb_button in gm_right_buttons) {
			var theMethod = GetType().GetMethod("set_" + gm_rb_button.name);
			object[] arguments = new object[] { 1 };
			gm_rb_button.onClick.AddListener(() => { theMethod.Invoke(this, arguments); });
		}

		Button[] gm_back_buttons = GameObject.Find("graphics_menu").transform.FindChild("back").GetComponentsInChildren<Button> ();
		foreach (Button gm_back_button in gm_back_buttons) {
			gm_back_button.onClick.AddListener(() => { displayPauseMenu() ; });
		}

		Button[] g_left_buttons = GameObject.Find("g_left_btns").GetComponentsInChildren<Button> ();
		foreach (Button g_lb_button in g_left_buttons) {
			var theMethod = GetType().GetMethod("set_" + g_lb_button.name);
			object[] arguments = new object[] { -1 };
			g_lb_button.onClick.AddListener(() => { theMethod.Invoke(this, arguments); });
		}

		Button[] g_right_buttons = GameObject.Find("g_right_btns").GetComponentsInChildren<Button> ();
		foreach (Button g_rb_button in g_right_buttons) {
			var theMethod = GetType().GetMethod("set_" + g_rb_button.name);
			object[] arguments = new object[] { 1 };
			g_rb_button.onClick.AddListener(() => { theMethod.Invoke(this, arguments); });
		}

		Button[] g_back_buttons = GameObject.Find("game_menu").transform.FindChild("back").GetComponentsInChildren<Button> ();
		foreach (Button g_back_button in g_back_buttons) {
			g_back_button.onClick.AddListener(() => { displayPauseMenu() ; });
		}

		Button[] i_op_btns = GameObject.Find("i_options").GetComponentsInChildren<Button> ();
		foreach (Button i_op_button in i_op_btns) {
			var theMethod = GetType().GetMethod("set_" + i_op_button.name);
			// Options buttons call parameterless methods, such as set_reset_inputs or
			// set_mouse_inputs, so Invoke gets no arguments.
			i_op_button.onClick.AddListener(() => { theMethod.Invoke(this, null); });
		}

		Button[] i_back_btns = GameObject.Find("input_menu").transform.FindChild("back").GetComponentsInChildren<Button> ();
		foreach (Button i_back_btn in i_back_btns) {
			i_back_btn.onClick.AddListener(() => { displayPauseMenu() ; });
		}

		Button[] input_content = GameObject.Find("input_content").transform.FindChild("left").GetComponentsInChildren<Button> ();
		foreach (Button input_btn in input_content) {
			input_btn.onClick.AddListener(() => { input_changeKey() ; });
		}
	}

	/// <summary>
	/// Four beeps, one per scaled second. After the level ends, the remaining steps pass one frame
	/// each without sound.
	/// </summary>
	IEnumerator bip_countdown() {
		int i = 4;
		while(i > 0) {
			if(enable_end_level == false) {
				PlayClipAt(bip_sound, transform.position, 0.8f, 0, 100);
				yield return new WaitForSeconds(1);
			} else {
				yield return null;
			}
			i--;
		}
	}
}
