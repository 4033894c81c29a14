using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using System.Reflection;
using UnityStandardAssets;
using UnityStandardAssets.ImageEffects;

public class start_menu : MonoBehaviour {

	// version du build
	private string build_version = "build 1.6 - release #3";

	private Transform cam;
	private Transform light_ui_ref;

	private GameObject pause_menu;
	private GameObject graphics_menu;
	private GameObject game_menu;
	private GameObject input_menu;
	private GameObject credits_menu;
	private GameObject intro_menu;
	private GameObject levels_menu;
	private GameObject current_menu;
	private GameObject water;

	private Image screen_fader;

	private Scrollbar scrollbar_vert;

	private Animator title_anim;

	// materiaux pour l'eau
	public Material mat_water_low;
	public Material mat_water_high;

	public AudioClip woosh_clip;

	private Twirl twirl;
	[HideInInspector]
	public Color color_black = new Color(0f,0f,0f);

	// refs des text groupes graphics
	[HideInInspector]
	private Text resol_text;
	[HideInInspector]
	private Text fullscreen_text;
	[HideInInspector]
	private Text aa_text;
	[HideInInspector]
	private Text af_text;
	[HideInInspector]
	private Text shad_text;
	[HideInInspector]
	private Text shadClip_text;
	[HideInInspector]
	private Text shadResol_text;
	[HideInInspector]
	private Text vsync_text;

	// refs des text groupes gameoptions
	[HideInInspector]
	private Text camMode_text ;
	[HideInInspector]
	private Text xaxis_text ;
	[HideInInspector]
	private Text yaxis_text ;
	[HideInInspector]
	private Text sensitivity_text ;
	[HideInInspector]
	private Text tuto_text ;
	[HideInInspector]
	private Text g_help_text ;
	[HideInInspector]
	private Text im_press_text ;
	[HideInInspector]
	private Text water_text ;
	[HideInInspector]
	private Text dm_text ;
	[HideInInspector]
	private Text filters_text ;
	[HideInInspector]
	private Text timer_text ;

	// ref pour l'etat du menu courant
	[HideInInspector]
	public string menu_state = "none";
	// ref pour les indexes des values de name gm_resol_valuem_
	[HideInInspector]
	public Resolution[] gm_resol_values;
	[HideInInspector]
	public int gm_resol_values_pos = 0;
	[HideInInspector]
	public int gm_fullscreen_values_pos = 0;
	[HideInInspector]
	public int gm_aa_values_pos = 0;
	[HideInInspector]
	public int gm_af_values_pos = 0;
	[HideInInspector]
	public int gm_shad_values_pos = 0;
	[HideInInspector]
	public int gm_shadClip_values_pos = 0;
	/// <summary>
	/// Indices into the quality-level list below. Index 2 is also the quality level applied on a
	/// first run.
	/// </summary>
	[HideInInspector]
	public int gm_shadResol_values_pos = 2;
	[HideInInspector]
	public int gm_vsync_values_pos = 0;
	// ref pour les indexes des values de name g_camera_value etc...
	[HideInInspector]
	public int g_camera_values_pos = 0;
	[HideInInspector]
	public int g_xaxis_values_pos = 1;
	[HideInInspector]
	public int g_yaxis_values_pos = 1;
	/// <summary>
	/// Index 2 is the label "3" in the sensitivity list.
	/// </summary>
	[HideInInspector]
	public int g_sensitivity_values_pos = 2;
	[HideInInspector]
	public int g_tuto_values_pos = 1;
	[HideInInspector]
	public int gm_water_values_pos = 1;
	[HideInInspector]
	public int gm_filters_values_pos = 1;
	[HideInInspector]
	public int g_timer_values_pos = 0;

	// liste des values a l'affichage pour gm_resol_value
	[HideInInspector]
	public List<string> gm_fullscreen_values;
	[HideInInspector]
	public List<int> gm_aa_values;
	[HideInInspector]
	public List<string> gm_af_values;
	[HideInInspector]
	public List<string> gm_shad_values;
	[HideInInspector]
	public List<int> gm_shadClip_values;
	[HideInInspector]
	public List<string> gm_shadResol_values;
	[HideInInspector]
	public List<string> gm_vsync_values;
	[HideInInspector]
	// liste des values a l'affichage pour g_camera_value etc
	public List<string> g_camera_values;
	[HideInInspector]
	public List<string> g_xaxis_values;
	[HideInInspector]
	public List<string> g_yaxis_values;
	[HideInInspector]
	public List<string> g_sensitivity_values;
	[HideInInspector]
	public List<string> g_tuto_values;
	[HideInInspector]
	public List<string> g_cam_help_values;
	[HideInInspector]
	public List<string> g_help_xaxis_values;
	[HideInInspector]
	public List<string> g_help_yaxis_values;
	[HideInInspector]
	public List<string> g_help_sensitivity_values;
	[HideInInspector]
	public List<string> g_tuto_help_values;
	[HideInInspector]
	public List<string> g_timer_help_values;
	// liste des actions de l'input manager a l'affichage
	[HideInInspector]
	public List<string> actions_list;
	// liste des values des touches de l'input manager a l'affichage
	[HideInInspector]
	public List<string> keys_list;
	[HideInInspector]
	public List<string> gm_water_values;
	[HideInInspector]
	public List<string> gm_filters_values;
	[HideInInspector]
	public List<string> g_timer_values;

	//refs pour les listes de lights affectees par les options shadow
	public List<Light> lights;

	//refs pour les delais d'actions
	[HideInInspector]
	public float click_timer = 0f;
	[HideInInspector]
	public float key_press_timer = 0f;
	private float message_timer = 0f;

	[HideInInspector]
	public string filepath_pref;
	[HideInInspector]
	public string filepath_progress;
	/// <summary>
	/// Format "&lt;count&gt; &lt;flag&gt;", read by displayLevelsMenu.
	/// </summary>
	public string level01_state;

	// calcul de la position sinusoidale de la camera
	[HideInInspector]
	public float power = 0.0f;
	public float speed = 0f ;
	public float vAmplitude =2f ;
	public float hAmplitude =2f ;
	public float fAmplitude =2f ;
	private float vPos = 0f ;
	private float hPos = 0f ;
	private float fPos = 0f ;
	private Vector3 wavingPos = Vector3.zero ;
	// variable qui stop les messages de controls
	private bool misc_message_active = true;
	// game started boolean pour ne pas relancer un niveau plus d'une fois avec des appels clicks
	private bool game_started = false;
	// wait for key press au bout d'un certain temps
	private bool wait_for_key_press = false;
	// eventsystem pour changer le bouton selected apres de la navigation a la manette
	private EventSystem eventsystem;
	// reference pour voir si le screen fader est en train de fading
	[HideInInspector]
	public bool fadingScreen = false ;
	[HideInInspector]
	public bool fadingScreen_unscaled = false ;
	[HideInInspector]
	public float fadingScreen_time = 0f ;
	[HideInInspector]
	public float fadingScreen_target = 0f ;
	[HideInInspector]
	public Color fadingScreen_color ;
	// texte gradient du texte appuyez sur une touche
	text_gradient im_press_grad;

	
	/* ------------------------------------ functions -----------------------------*/
	

	/********* Awake ********/
	private void Awake (){
		// Both save files sit next to the game's data folder. Awake reads them before any menu is
		// built.
		filepath_pref = Application.dataPath+"\\save_pref.xml";
		filepath_progress = Application.dataPath+"\\save_progress.xml";

		// on rajoute tous les ombres de la scene dans la liste lights
		lights = new List<Light> (GameObject.Find ("lights").GetComponentsInChildren<Light> ());
		// we remove the items we don't wanna affect
		// multiple level remove can result in out of bounds error so:
		for (int i = 0; i < lights.Count; i++) {
			// Only lights whose name contains "shadow" are kept, so these are the only lights the
			// shadow options change.
			if(!lights[i].transform.name.Contains("shadow")){
				lights.RemoveAt(i);
				i--;
			}
		}


		// check if a save game pref file exists and if not create one with the current options
		if (!File.Exists(filepath_pref)) {
			// store the current graphics values in the pos var
			storeCurrentGraphicValues();
			// write the varables to the file
			save_pref_xml();
		} else {
			// load the state of the level
			load_pref_xml();
			// set the current values of graphics options with the pref file loaded
			setGraphicPref();
		}


		// check if a save game progress file exists and if not create one with the current options
		filepath_progress = Application.dataPath+"\\save_progress.xml";
		// Progress is created with the locked default before it is loaded, so a first run starts
		// with level01 locked.
		if (!File.Exists(filepath_progress)) {
			// write the varables to the file
			save_progress_xml();
		}
		// load the state of the level
		load_progress_xml();

		// reset time scale because pausemenu sets it to 0
		Time.timeScale = 1;

		// Bindings are declared here each time the menu loads. set_reset_inputs returns to these
		// defaults.
		cInput.Init(false);
		// Main buttons
		cInput.SetKey("left", "LeftArrow", "Joy1 Axis 1-");
		cInput.SetKey("right", "RightArrow", "Joy1 Axis 1+");
		// Axis key pairs are given as negative then positive; here left is negative and right is
		// positive.
		cInput.SetAxis("horizontal", "left", "right");
		cInput.SetAxisSensitivity ("horizontal", 10);
		cInput.SetAxisGravity ("horizontal", 10);

		cInput.SetKey("up", "UpArrow", "Joy1 Axis 2-");
		cInput.SetKey("down", "DownArrow", "Joy1 Axis 2+");
		// Here down is the negative key and up the positive one.
		cInput.SetAxis("vertical", "down", "up");
		cInput.SetAxisSensitivity ("vertical", 10);
		cInput.SetAxisGravity ("vertical", 10);

		cInput.SetKey("jump", "Q", "Joystick1Button0");
		cInput.SetKey("shoot", "Space", "Joystick1Button2");
		cInput.SetKey ("walk", "LeftShift", "None");
		
		// Camera buttons
		cInput.SetKey ("cam_left", "A", "Joy1 Axis 4-");
		cInput.SetKey ("cam_right", "E", "Joy1 Axis 4+");
		cInput.SetAxis ("cam_orbit", "cam_left", "cam_right");
		cInput.SetAxisSensitivity ("cam_orbit", 20);
		cInput.SetAxisGravity ("cam_orbit", 10);

		cInput.SetKey ("cam_up", "Mouse Up", "Joy1 Axis 5-");
		cInput.SetKey ("cam_down", "Mouse Down", "Joy1 Axis 5+");
		cInput.SetAxis ("cam_tilt", "cam_down", "cam_up");
		cInput.SetAxisSensitivity ("cam_tilt", 20);
		cInput.SetAxisGravity ("cam_tilt", 10);

		cInput.SetKey("cancel", "Escape", "JoystickButton7");

		actions_list = new List<string>();
		keys_list = new List<string>();
		
		screen_fader = GameObject.Find("screen_fader").GetComponent<Image> ();
		eventsystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
		cam = GameObject.Find("camera").transform;
		water = GameObject.Find("env").transform.Find("start_menu/water").gameObject;
		set_water(0);
		pause_menu = GameObject.Find("pause_menu");
		levels_menu = GameObject.Find("levels_menu");
		credits_menu = GameObject.Find("credits_menu");
		graphics_menu = GameObject.Find("graphics_menu");
		game_menu = GameObject.Find("game_menu");
		input_menu = GameObject.Find("input_menu");
		intro_menu = GameObject.Find("intro_menu");
		light_ui_ref = GameObject.Find("sun_ui_01").transform;
		im_press_text = GameObject.Find("im_press_text").GetComponent<Text>();
		im_press_grad = GameObject.Find("im_press_text").GetComponent<text_gradient>();

		// set on click function reference to the buttons
		set_menu_buttons();
		
		im_press_text.gameObject.SetActive(false);
		title_anim = GameObject.Find ("start_menu_title").GetComponent<Animator> ();
		twirl = GameObject.Find("camera_ui").GetComponent<Twirl>();

		// on rajoute les autres boutons reglages input a partir du modele left
		GameObject modele = GameObject.Find ("input_content").transform.Find("left").gameObject;
		// l'index demarre a 1 pour passer les moves left/right de l'axe horizontal
		// sinon on en cree une version des input keyboard et une version joystick!
		for(int i=1;i<cInput.length;i++){
			// Each input action gets a row cloned from the "left" row and named after the action.
			// updateInputsText later reads that name back as the action. The loop starts at 1
			// because "left" is input 0 and already has its row.
			GameObject go = Instantiate (modele, Vector3.zero, modele.transform.rotation) as GameObject;
			go.transform.name = cInput.GetText (i);
			go.GetComponentInChildren<Text> ().text = cInput.GetText (i);
			go.transform.SetParent(modele.transform.parent, false);
		}
		// init needs every menu reference found above, and it hides all menus except the intro.
		init();
		// disable the twirl on splash screen
		twirl.enabled = false;
		// reset the cursor position
		Cursor.visible = true; 
	}


	/********* Update ********/
	private void Update(){
		// The click timer uses unscaled time so it still counts while timeScale is 0.
		click_timer += Time.unscaledDeltaTime;
		if (wait_for_key_press) {
			key_press_timer += Time.unscaledDeltaTime;
		}
		// on incremente les timers
		if (misc_message_active) {
			// The message timer uses scaled time, unlike the other timers.
			message_timer += Time.deltaTime;
		}
		// retour au pause menu depuis les sous menus
		if (cInput.GetButtonDown("cancel")) {
			// Cancel only works in the sub menus. It does nothing in the intro, the levels menu or
			// the pause menu.
			if (menu_state == "graphics" || menu_state == "game_options" || menu_state == "inputs" || menu_state == "credits"){
				if(menu_state == "graphics"){
					// on annule le changement de resolution selectionne
					set_resol(0);
					set_fullscreen(0);
				}
				displayPauseMenu();
			}
		}
		// menu intro
		if (menu_state == "intro") {
			light_ui_ref.eulerAngles += new Vector3(0,100f*Time.deltaTime,0);
			// The key prompt appears 2.5 s after the scene loads.
			if (Time.timeSinceLevelLoad > 2.5f) {
				// affichage du texte aopuyez sur une touche mais surtout fade text avec fx gradient
				if(!im_press_text.gameObject.activeSelf){
					im_press_text.gameObject.SetActive(true);
				}
				// A new fade starts only when alpha sits exactly at 1 or 0, which fade_text
				// reaches by snapping to its target.
				if(im_press_text.color.a == 1){
					StartCoroutine(fade_text(im_press_text, 0f, 0.01f, true, true, im_press_grad));
				}
				if(im_press_text.color.a == 0){
					StartCoroutine(fade_text(im_press_text, 1f, 0.01f, true, true, im_press_grad));
				}

				// ouvrir le titre avec enter/return!
				if (Input.GetKeyDown (KeyCode.Return) || cInput.GetButtonDown("jump") || cInput.GetButtonDown("shoot")) {
					// disable the text!
					im_press_text.gameObject.SetActive(false);
					title_anim.Play("close");
					// Invoke counts scaled time. The pause menu opens 0.9 s after the key press,
					// while the title's close animation plays.
					Invoke ("open_up_pause_menu", 0.90f);
					// Leaving the "intro" state makes sure this block handles only one key press.
					menu_state = "intro_transition";
					StartCoroutine(end_light_fx());
					// The woosh plays 0.1 s after the key press, at volume 0.6.
					StartCoroutine(playClip_delay(woosh_clip, transform.position, 0.6f, 0.1f));
				}
			}
		}
		// menu credits scroll
		if (menu_state == "credits") {
			// At 0.05 per second the credits take 20 s to go from the top (1) to the bottom (0).
			scrollbar_vert.value -= 0.05f*Time.deltaTime;

			// Scrollbar.value is clamped to the range 0 to 1, so subtracting past 0 lands exactly
			// on 0 and this equality holds.
			if(scrollbar_vert.value == 0){
				// return at the menu pause when scroll credits down reached
				displayPauseMenu();
			}
		}
		// on debloque les niveaux caches en tapant lctrl lshift f2 sur la map des quests
		if( Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F2) ){
			// GetComponentsInChildren skips inactive objects by default, so this key combination
			// only reaches the buttons while the levels menu is shown. The unlock is not saved.
			// Opening the levels menu again locks the buttons again unless level01_state carries
			// the bonus flag.
			Button[] btns = levels_menu.GetComponentsInChildren<Button>();
			foreach (Button btn in btns){
				btn.enabled = true;
				Text texte = btn.GetComponentInChildren<Text>();
				Color c = texte.color;
				c.a = 1f;
				texte.color = c;
			}
		}

		// sinus wavy movement of the camera
		vPos = Mathf.Sin(Time.time * speed) * vAmplitude;
		// The time offsets of 20 and 50 put the three axes out of phase. With speed 0, every sine
		// is 0 and the camera stays still.
		hPos = Mathf.Sin((Time.time+20) * speed) * hAmplitude;
		fPos = Mathf.Sin((Time.time+50) * speed) * fAmplitude;
		
		wavingPos = (hPos*transform.right) + (vPos*transform.up) + (fPos*transform.forward);
		// The wave is added as a velocity, so the position swings around its start. Each axis
		// travels 2*amplitude/speed from one extreme to the other; an amplitude of 2 at speed 0.5
		// gives 8 units. The axes come from this object's transform, not the camera's.
		cam.position = cam.position + wavingPos * Time.deltaTime;
	}


	/********* OnGUI ********/
	private void OnGUI(){
		int w = Screen.width;
		int h = Screen.height;
		GUIStyle style = new GUIStyle ();
		// The label is anchored 100 px from the right edge and 20 px from the bottom.
		Rect rect = new Rect (w-100, h-20, w, h * 5 / 100);
		// The font size is 2% of the screen height; 1080 px gives 21.
		style.fontSize = h * 4 / 200;
		style.normal.textColor = Color.black; 
		GUI.Label (rect, build_version, style);
	}


	/*
	 * ---------------------------------------------------------------------
	 * Public function
	 * ---------------------------------------------------------------------
	 */


	/********* set_cam_mode ********/
	public void set_cam_mode (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(g_camera_values_pos < g_camera_values.Count-1){
				// Every set_ option method follows the same step rule. A value of 1 moves forward
				// and wraps from the last index to 0. A value of -1 moves back and wraps from 0 to
				// the last index. A value of 0 keeps the index and only reapplies the current
				// choice. With three camera modes, stepping forward from index 2 gives 0.
				g_camera_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				g_camera_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(g_camera_values_pos > 0){
				g_camera_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				g_camera_values_pos = g_camera_values.Count-1;
			}
		}

		// Index 2 ("Full control") rebinds all four camera keys to mouse axes. The other modes put
		// cam_left and cam_right back on A and E and leave cam_up and cam_down as they are.
		if (g_camera_values_pos == 2) {
			set_mouse_inputs();
		} else {
			cInput.ChangeKey ("cam_left", "A", "Joy1 Axis 4-");
			cInput.ChangeKey ("cam_right", "E", "Joy1 Axis 4+");
			updateInputsText ();
		}

		// on update ce texte a l'affichage
		camMode_text.text = g_camera_values[g_camera_values_pos];
		g_help_text.text = g_cam_help_values[g_camera_values_pos];
	}


	/********* set_x_axis ********/
	public void set_x_axis (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(g_xaxis_values_pos < g_xaxis_values.Count-1){
				g_xaxis_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				g_xaxis_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(g_xaxis_values_pos > 0){
				g_xaxis_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				g_xaxis_values_pos = g_xaxis_values.Count-1;
			}
		}
		
		xaxis_text.text = g_xaxis_values[g_xaxis_values_pos];
		g_help_text.text = g_help_xaxis_values[0];
	}


	/********* set_y_axis ********/
	public void set_y_axis (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(g_yaxis_values_pos < g_yaxis_values.Count-1){
				g_yaxis_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				g_yaxis_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(g_yaxis_values_pos > 0){
				g_yaxis_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				g_yaxis_values_pos = g_yaxis_values.Count-1;
			}
		}
		
		yaxis_text.text = g_yaxis_values[g_yaxis_values_pos];
		g_help_text.text = g_help_yaxis_values[0];
	}


	/********* set_sensitivity ********/
	public void set_sensitivity (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(g_sensitivity_values_pos < g_sensitivity_values.Count-1){
				g_sensitivity_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				g_sensitivity_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(g_sensitivity_values_pos > 0){
				g_sensitivity_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				g_sensitivity_values_pos = g_sensitivity_values.Count-1;
			}
		}
		
		sensitivity_text.text = g_sensitivity_values[g_sensitivity_values_pos];
		g_help_text.text = g_help_sensitivity_values[0];
	}


	/********* set_tuto ********/
	public void set_tuto (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(g_tuto_values_pos < g_tuto_values.Count-1){
				g_tuto_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				g_tuto_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(g_tuto_values_pos > 0){
				g_tuto_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				g_tuto_values_pos = g_tuto_values.Count-1;
			}
		}
		
		tuto_text.text = g_tuto_values[g_tuto_values_pos];
		g_help_text.text = g_tuto_help_values[g_tuto_values_pos];
	}

	/********* set_timer ********/
	public void set_timer (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(g_timer_values_pos < g_timer_values.Count-1){
				g_timer_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				g_timer_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(g_timer_values_pos > 0){
				g_timer_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				g_timer_values_pos = g_timer_values.Count-1;
			}
		}
		
		// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
		// dans la fonction aucun switch de resolution alors
		if(!(value == 0)){
			timer_text.text = g_timer_values[g_timer_values_pos];
			g_help_text.text = g_timer_help_values[g_timer_values_pos];
		}
	}


	/********* set_resol ********/
	public void set_resol (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(gm_resol_values_pos < gm_resol_values.Length-1){
				gm_resol_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				gm_resol_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(gm_resol_values_pos > 0){
				gm_resol_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				gm_resol_values_pos = gm_resol_values.Length-1;
			}
		}

		// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
		if(value == 0){
			// A value of 0 is the only path that calls Screen.SetResolution; 1 and -1 only move
			// the index and refresh the label. So the choice takes effect when the graphics menu
			// is left, through displayPauseMenu or cancel. Fullscreen index 0 is windowed and
			// index 1 is fullscreen.
			if(gm_fullscreen_values_pos == 0){
				Screen.SetResolution(gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, false);
			}
			if(gm_fullscreen_values_pos == 1){
				Screen.SetResolution(gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, true);
			}
		}
		
		// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
		// dans la fonction aucun switch de resolution alors
		if(!(value == 0)){
			// The label format is width.height, so 1920 by 1080 shows as "1920.1080". The last
			// entry of Screen.resolutions also gets " (nat)".
			resol_text.text = gm_resol_values[gm_resol_values_pos].width+"."+gm_resol_values[gm_resol_values_pos].height;
			if(gm_resol_values_pos == (gm_resol_values.Length-1)){
				resol_text.text += " (nat)";
			}
		}
	}


	/********* set_fullscreen ********/
	public void set_fullscreen (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(gm_fullscreen_values_pos < gm_fullscreen_values.Count-1){
				gm_fullscreen_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				gm_fullscreen_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(gm_fullscreen_values_pos > 0){
				gm_fullscreen_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				gm_fullscreen_values_pos = gm_fullscreen_values.Count-1;
			}
		}

		// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
		// on reset le full screen aussi
		if(value == 0){
			if(gm_fullscreen_values_pos == 0){
				Screen.SetResolution(gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, false);
			}
			if(gm_fullscreen_values_pos == 1){
				Screen.SetResolution(gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, true);
			}
		}
		
		// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
		// dans la fonction aucun switch de resolution alors
		if(!(value == 0)){
			fullscreen_text.text = gm_fullscreen_values[gm_fullscreen_values_pos].ToString();
		}
	}


	/********* set_aa ********/
	public void set_aa (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(gm_aa_values_pos < gm_aa_values.Count-1){
				gm_aa_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				gm_aa_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(gm_aa_values_pos > 0){
				gm_aa_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				gm_aa_values_pos = gm_aa_values.Count-1;
			}
		}

		// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
		QualitySettings.antiAliasing = gm_aa_values[gm_aa_values_pos];
		
		// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
		// dans la fonction aucun switch de resolution alors
		if(!(value == 0)){
			aa_text.text = QualitySettings.antiAliasing.ToString();
		}
	}


	/********* set_af ********/
	public void set_af (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(gm_af_values_pos < gm_af_values.Count-1){
				gm_af_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				gm_af_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(gm_af_values_pos > 0){
				gm_af_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				gm_af_values_pos = gm_af_values.Count-1;
			}
		}

		// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
		if(gm_af_values[gm_af_values_pos] == "Disable"){
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		}
		if(gm_af_values[gm_af_values_pos] == "Enable"){
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		}
		if(gm_af_values[gm_af_values_pos] == "ForceEnable"){
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		}
		
		// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
		// dans la fonction aucun switch de resolution alors
		if(!(value == 0)){
			af_text.text = QualitySettings.anisotropicFiltering.ToString();
		}
	}


	/********* set_shadows ********/
	public void set_shadows (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(gm_shad_values_pos < gm_shad_values.Count-1){
				gm_shad_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				gm_shad_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(gm_shad_values_pos > 0){
				gm_shad_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				gm_shad_values_pos = gm_shad_values.Count-1;
			}
		}

		// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
		if(gm_shad_values[gm_shad_values_pos] == "None"){
			foreach(Light light in lights){
				if(light.transform.name.Contains("shadow")){
					light.shadows = LightShadows.None;
				}
			}
		}
		if(gm_shad_values[gm_shad_values_pos] == "Hard"){
			foreach(Light light in lights){
				if(light.transform.name.Contains("shadow")){
					light.shadows = LightShadows.Hard;
				}
			}
		}
		if(gm_shad_values[gm_shad_values_pos] == "Soft"){
			foreach(Light light in lights){
				if(light.transform.name.Contains("shadow")){
					light.shadows = LightShadows.Soft;
				}
			}
		}
		
		// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
		// dans la fonction aucun switch de resolution alors
		if(!(value == 0)){
			// The label reads the first light's mode, so the lights list must hold at least one
			// light when this is called with 1 or -1.
			shad_text.text = lights[0].shadows.ToString();
			shadClip_text.text = gm_shadClip_values[gm_shadClip_values_pos].ToString();
			shadResol_text.text = gm_shadResol_values[gm_shadResol_values_pos];
			// on met a jour les textes de Clip et de Resol si le choix d'ombre est none
			if(gm_shad_values_pos == 0){
				// With shadows set to None, the clip and resolution labels show None whatever
				// their stored indices are. The indices themselves are kept.
				shadClip_text.text = "None";
				shadResol_text.text = "None";
			}
		}
	}


	/********* set_shadows_clip ********/
	public void set_shadows_clip (int value){
		// only if the option is not set to none shadow of course
		if(gm_shad_values_pos > 0){
			// si le joueur va a gauche dans la listbox
			if(value == 1){
				// si le curseur est en dessous du nombre de valeurs disponibles 
				// on incremente le curseur
				if(gm_shadClip_values_pos < gm_shadClip_values.Count-1){
					// Clip changes are ignored while shadows are None (index 0); the label then
					// shows None.
					gm_shadClip_values_pos += value;
				}else{
					// sinon on revient a l'index 0
					gm_shadClip_values_pos = 0;
				}
			}
			// si le joueur va a droite dans la listbox
			if(value == -1){
				// si le curseur est au dessus du nombre de valeurs disponibles 
				// on decremente le curseur
				if(gm_shadClip_values_pos > 0){
					gm_shadClip_values_pos += value;
				}else{
					// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
					gm_shadClip_values_pos = gm_shadClip_values.Count-1;
				}
			}
			// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
			// dans la fonction aucun switch de resolution alors
			if(!(value == 0)){
				// The clip values are shadow distances. For example, index 2 gives a
				// shadowDistance of 500.
				shadClip_text.text = gm_shadClip_values[gm_shadClip_values_pos].ToString();
			}
			// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
			QualitySettings.shadowDistance = gm_shadClip_values[gm_shadClip_values_pos];
		}else{
			// sinon on affiche none
			if(!(value == 0)){
				shadClip_text.text = "None";
			}
		}
	}


	/********* set_shadows_resol ********/
	public void set_shadows_resol (int value){
		// only if the option is not set to none shadow of course
		if(gm_shad_values_pos > 0){
			// si le joueur va a gauche dans la listbox
			if(value == 1){
				// si le curseur est en dessous du nombre de valeurs disponibles 
				// on incremente le curseur
				if(gm_shadResol_values_pos < gm_shadResol_values.Count-1){
					gm_shadResol_values_pos += value;
				}else{
					// sinon on revient a l'index 0
					gm_shadResol_values_pos = 0;
				}
			}
			// si le joueur va a droite dans la listbox
			if(value == -1){
				// si le curseur est au dessus du nombre de valeurs disponibles 
				// on decremente le curseur
				if(gm_shadResol_values_pos > 0){
					gm_shadResol_values_pos += value;
				}else{
					// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
					gm_shadResol_values_pos = gm_shadResol_values.Count-1;
				}
			}

				// Unlike the other setters, this label updates even when called with 0. The index
				// is also passed as a Unity quality level number below, so the project needs at
				// least four quality levels.
				shadResol_text.text = gm_shadResol_values[gm_shadResol_values_pos].ToString();
			
			// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
			QualitySettings.SetQualityLevel(gm_shadResol_values_pos);
			// on doit aussi update tous les autres elements quand un seul change car elles dependent de la quality settings globale
			set_aa(0);
			// Switching the quality level replaces anti-aliasing, anisotropic filtering, shadow
			// distance and vsync with that level's own values. Each setting is therefore reapplied
			// from its stored index by calling it with 0; set_aa above does the same.
			set_af(0);
			set_shadows(0);
			set_shadows_clip(0);
			set_vsync(0);
			set_filters(0);
		}else{
			// sinon on affiche none
				shadResol_text.text = "None";
		}
	}


	/********* set_vsync ********/
	public void set_vsync (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(gm_vsync_values_pos < gm_vsync_values.Count-1){
				// Below, the index is written directly into QualitySettings.vSyncCount. 0 means no
				// vsync, 1 syncs every vertical blank, and 2 syncs every second one, matching the
				// three labels.
				gm_vsync_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				gm_vsync_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(gm_vsync_values_pos > 0){
				gm_vsync_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				gm_vsync_values_pos = gm_vsync_values.Count-1;
			}
		}

		// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
		QualitySettings.vSyncCount = gm_vsync_values_pos;
		
		// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
		// dans la fonction aucun switch de resolution alors
		if(!(value == 0)){
			vsync_text.text = gm_vsync_values[gm_vsync_values_pos].ToString();
		}
	}


	/********* set_filters ********/
	public void set_filters (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(gm_filters_values_pos < gm_filters_values.Count-1){
				gm_filters_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				gm_filters_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(gm_filters_values_pos > 0){
				gm_filters_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				gm_filters_values_pos = gm_filters_values.Count-1;
			}
		}

		// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
		if(gm_filters_values_pos == 0){
			// Disabling filters also turns motion blur off. Enabling them turns only bloom and sun
			// shafts back on, so motion blur stays off.
			GameObject.Find("camera_ui").GetComponent<MotionBlur>().enabled = false;
			Camera.main.GetComponent<Bloom>().enabled = false;
			GameObject.Find("camera_ui").GetComponent<SunShafts>().enabled = false;
		}else{
			Camera.main.GetComponent<Bloom>().enabled = true;
			GameObject.Find("camera_ui").GetComponent<SunShafts>().enabled = true;
		}
		
		// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
		// dans la fonction aucun switch de resolution alors
		if(!(value == 0)){
			filters_text.text = gm_filters_values[gm_filters_values_pos].ToString();
		}
	}


	/********* set_water ********/
	public void set_water (int value){
		// si le joueur va a gauche dans la listbox
		if(value == 1){
			// si le curseur est en dessous du nombre de valeurs disponibles 
			// on incremente le curseur
			if(gm_water_values_pos < gm_water_values.Count-1){
				gm_water_values_pos += value;
			}else{
				// sinon on revient a l'index 0
				gm_water_values_pos = 0;
			}
		}
		// si le joueur va a droite dans la listbox
		if(value == -1){
			// si le curseur est au dessus du nombre de valeurs disponibles 
			// on decremente le curseur
			if(gm_water_values_pos > 0){
				gm_water_values_pos += value;
			}else{
				// sinon on remonte a la valeur max du tableau des valeurs d'item disponibles
				gm_water_values_pos = gm_water_values.Count-1;
			}
		}

		// on change la resol dans la fonction de switch general qui elle s'appelle pour chaque nouveau menu screen
		if(gm_water_values_pos == 0){
			// Index 0 uses the low material with no reflection. Indices 1 to 3 use the high
			// material with a reflection texture of 128, 256 or 512.
			water.GetComponent<MeshRenderer>().material = mat_water_low;
            water.GetComponent<MirrorReflection>().enabled = false;
		}
		if(gm_water_values_pos == 1){
			water.GetComponent<MeshRenderer>().material = mat_water_high;
            water.GetComponent<MirrorReflection>().enabled = true;
            water.GetComponent<MirrorReflection>().m_TextureSize = 128;
        }
        if (gm_water_values_pos == 2) {
            water.GetComponent<MeshRenderer>().material = mat_water_high;
            water.GetComponent<MirrorReflection>().enabled = true;
            water.GetComponent<MirrorReflection>().m_TextureSize = 256;
        }
        if (gm_water_values_pos == 3) {
            water.GetComponent<MeshRenderer>().material = mat_water_high;
            water.GetComponent<MirrorReflection>().enabled = true;
            water.GetComponent<MirrorReflection>().m_TextureSize = 512;
        }
		
		// on n'update le texte a l'affichage que si le joueur press left or right. pas reset default
		// dans la fonction aucun switch de resolution alors
		if(!(value == 0)){
			water_text.text = gm_water_values[gm_water_values_pos].ToString();
		}
	}


	/********* quit ********/
	public void quit(){
		// The twirl transition only runs when filters are enabled. The fade and the quit call run
		// in every case.
		if (gm_filters_values_pos == 1)
			StartCoroutine(quit_transition());
		// fade_image advances by speed*200 per second, so 0.005 gives 1 alpha unit per second. The
		// fader is opaque after about 1 s, which matches the 1 s Invoke delay below.
		StartCoroutine(fade_image(screen_fader, 1f, 0.005f, true));
		
		// Invoke looks the method up by name, so renaming quit_ breaks this call without any
		// compile error.
		Invoke ("quit_", 1f);
	}


	/********* quit_transition ********/
	private IEnumerator quit_transition(){
		// finding wheter to twirl right or left
		float rand = UnityEngine.Random.value;
		int wise;
		if (rand > 0.5f) {
			wise = 1;
			twirl.angle = 0;
		} else {
			wise = -1;
			twirl.angle = 360f;
		}
		// twirl the screen and fade it out	
		if (gm_filters_values_pos == 1) {
			twirl.enabled = true;
		}
		// The loop variable rises from 1 to 50 at 20 per second, about 2.45 s. The radius grows
		// from 0.05 to 2.5 and the angle reaches about 250 degrees, with the sign taken from wise.
		// The starting angle set above is replaced on the first pass.
		for (float i = 1; i<50f; i += Time.unscaledDeltaTime*20f) {
			// Set twirl effect radius and angle
			twirl.radius = new Vector2(i/20, i/20);
			twirl.angle = wise * i*5;
			yield return null;
		}
		
		SceneManager.LoadScene ("scene/menu");
	}


	/********* quit_ ********/
	private void quit_(){
		Application.Quit ();
	}


	/********* load_scene ********/
	private IEnumerator load_scene(string scene_path){
		// finding wheter to twirl right or left
		float rand = UnityEngine.Random.value;
		int wise;
		if (rand > 0.5f) {
			wise = 1;
			twirl.angle = 0;
		} else {
			wise = -1;
			twirl.angle = 360f;
		}
		// twirl the screen and fade it out	
		if (gm_filters_values_pos == 1) {
			twirl.enabled = true;
		}
		// Same twirl timing as quit_transition, about 2.45 s. The scene loads after the loop even
		// when filters are off and the twirl is not visible.
		for (float i = 1; i<50f; i += Time.unscaledDeltaTime*20f) {
			// Set twirl effect radius and angle
			twirl.radius = new Vector2(i/20, i/20);
			twirl.angle = wise * i*5;
			yield return null;
		}
		
		SceneManager.LoadScene (scene_path);
	}


	/********* start_level01 ********/
	public void start_level01(){
		// on verifie si le click n'a pas deja ete fait une fois ou le jeu n'as pas commence 
		// pour ne pas tout relancer en boucle
		if(!game_started){
			StartCoroutine(fade_image(screen_fader, 1f, 0.005f, true));
			// game_started is never cleared in this class, so only the first level button clicked
			// starts a load.
			game_started = true;
			StartCoroutine(load_scene ("intro_01"));
		}
	}


	/********* start_sandbox ********/
	public void start_sandbox(){
		// on verifie si le click n'a pas deja ete fait une fois ou le jeu n'as pas commence 
		// pour ne pas tout relancer en boucle
		if(!game_started){
			StartCoroutine(fade_image(screen_fader, 1f, 0.005f, true));
			game_started = true;
			StartCoroutine(load_scene ("map_test"));
		}
	}


	/********* start_speed_run ********/
	public void start_speed_run(){
		// on verifie si le click n'a pas deja ete fait une fois ou le jeu n'as pas commence 
		// pour ne pas tout relancer en boucle
		if(!game_started){
			StartCoroutine(fade_image(screen_fader, 1f, 0.005f, true));
			game_started = true;
			StartCoroutine(load_scene ("map_01_bonus"));
		}
	}
	

	/********* menu_scale_up ********/
	private IEnumerator menu_scale_up(GameObject menu, float speed){
		// With speed 7 the scale goes from 0.1 to 1 in about (1 - 0.1) / 7, roughly 0.13 s.
		// Unscaled time keeps it moving even when timeScale is 0.
		for (float i = 0.1f; i <= 1f; i += speed*Time.unscaledDeltaTime) {
			menu.transform.localScale = new Vector3(i,i,i);
			yield return null;
		}
		// The loop can stop short of 1, so the full scale is set explicitly.
		menu.transform.localScale = new Vector3(1f,1f,1f);

		if (menu == input_menu) {
			input_menu.transform.Find("Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>().value = 1f;
		}
		
		Button[] pm_buttons = menu.GetComponentsInChildren<Button> ();
		// Button sounds come back on only once the menu is at full size. menu_scale_down turns
		// them off on both the outgoing and the incoming menu.
		foreach (Button b in pm_buttons) {
			if (b.GetComponent<button_sound>()) {
				b.GetComponent<button_sound>().enabled = true;
			}
		}
		yield return null;
	}


	/********* menu_scale_down ********/
	private IEnumerator menu_scale_down(GameObject menu, float speed, GameObject nextMenu){
		
		Button[] pm_buttons = menu.GetComponentsInChildren<Button> ();
		foreach (Button b in pm_buttons) {
			if (b.GetComponent<button_sound>()) {
				b.GetComponent<button_sound>().enabled = false;
			}
		}
		// With speed 7 the scale-down lasts about 1/7 s. The swap to nextMenu happens only after it
		// finishes.
		for (float i = 1f; i> 0.0f; i -= speed*Time.unscaledDeltaTime) {
			menu.transform.localScale = new Vector3(i,i,i);
			yield return null;

			// mettre le scale a 0 dans la derniere frame pour eviter un bug...
			if(i > 0.0f && i < 0.1f){
				// This runs after the yield. Once i drops below 0.1, the scale is forced to 0
				// rather than left at a small leftover value.
				menu.transform.localScale = new Vector3(0f,0f,0f);
			}
		}
		// on desactive le menu precedent
		if(nextMenu != null){
			// With a null nextMenu, the shrunk menu stays active at scale 0.
			menu.SetActive(false);
			nextMenu.SetActive(true);
			// on desactive les sons si present
			pm_buttons = nextMenu.GetComponentsInChildren<Button> ();
			foreach (Button b in pm_buttons) {
				if (b.GetComponent<button_sound>()) {
					b.GetComponent<button_sound>().enabled = false;
				}
			}
			StartCoroutine(menu_scale_up(nextMenu, 7f));
		}
	}


	/********* open_up_pause_menu ********/
	public void open_up_pause_menu(){
		// displayPauseMenu finds no current menu while the state is "intro_transition". The pause
		// menu is therefore scaled up here rather than by menu_scale_down.
		displayPauseMenu();
		StartCoroutine (disable_motion_blur (0f));
		StartCoroutine(menu_scale_up(pause_menu, 7f));
	}

	
	/********* OnPointerDown ********/
	public void OnPointerDown (PointerEventData eventData) {
		eventData.selectedObject = gameObject;
	}


	/********* display levels ********/
	public void displayLevelsMenu(){
		// The levels menu is always reached from the pause menu, so that is the menu scaled down.
		current_menu = pause_menu;
		levels_menu.SetActive(true);
		// disable levels ui text for the level2 and level3 (speedrun)
		Button[] btns = levels_menu.GetComponentsInChildren<Button>();
		foreach (Button btn in btns){
			// lm_dream_forest is never locked. Only lm_sandbox and lm_speed_run are locked, and
			// only while the bonus flag is missing. The lock is applied again every time this menu
			// opens.
			if (btn.transform.name != "lm_dream_forest") {
				if (btn.transform.name == "lm_sandbox" || btn.transform.name == "lm_speed_run"){
					// level01_state holds two space-separated tokens, a count then a flag. The
					// default written by save_progress_xml is "0 not_full". Only the flag
					// "bonusyeah" keeps the sandbox and speed run buttons usable. A stored value
					// without a space makes index 1 throw here.
					if (level01_state.Split(' ')[1] != "bonusyeah") {
						btn.enabled = false;
						Text texte = btn.GetComponentInChildren<Text>();
						Color c = texte.color;
						c.a = 0.4f;
						texte.color = c;
					}
				}
			}
		}

		Cursor.lockState = CursorLockMode.None;
		menu_state = "levels";
		eventsystem.SetSelectedGameObject(GameObject.Find("lm_dream_forest"), new PointerEventData(EventSystem.current) );
		Cursor.visible = true;
		// The new menu starts at scale 0 and only grows once the previous menu has shrunk.
		levels_menu.transform.localScale = Vector3.zero; 
		if (current_menu != null) {
			StartCoroutine (menu_scale_down (current_menu, 7f, levels_menu));
		}
	}

	
	/********* display_pause_menu ********/
	public void displayPauseMenu(){
		// current_menu must be read from menu_state before menu_state is overwritten below. Any
		// state not listed leaves current_menu unchanged.
		if (menu_state == "levels")
			current_menu = levels_menu;
		if (menu_state == "graphics")
			current_menu = graphics_menu;
		if (menu_state == "game_options")
			current_menu = game_menu;
		if (menu_state == "credits")
			current_menu = credits_menu;
		if (menu_state == "inputs")
			current_menu = input_menu;
		
		Cursor.lockState = CursorLockMode.None;
		// save prefs after leaving from a suboption 
		save_pref_xml();
		// Preferences are written to disk every time this menu is shown, including when the intro
		// first opens it.
		menu_state = "pause";
		
		pause_menu.SetActive(true);
		intro_menu.SetActive(false);
		EventSystem.current.SetSelectedGameObject(GameObject.Find("pm_play").gameObject, null);
		Cursor.visible = true; 
		// reset the resol on graph options on exit to this screen
		set_resol(0);
		// Calling these with 0 applies the resolution and fullscreen mode at the selected indices.
		set_fullscreen(0);
		pause_menu.transform.localScale = Vector3.zero; 
		if (current_menu != null) {
			StartCoroutine (menu_scale_down (current_menu, 7f, pause_menu));
		}
	}


	/********* displayGraphicMenu ********/
	public void displayGraphicMenu(){
		menu_state = "graphics";
		
		// GameObject.Find only returns active objects, so the menu is activated before its text
		// objects are looked up.
		graphics_menu.SetActive(true);
		// reset the scaling because of the scale down functions invoked by pause btns pressed....
		graphics_menu.transform.localScale = new Vector3(0,0,0);

		// bind texts to localt vars
		resol_text = GameObject.Find("gm_resol_value").transform.GetComponentInChildren<Text>();
		// These text references are fetched each time the menu opens. They are only valid after a
		// first visit, and the setters write through them.
		fullscreen_text = GameObject.Find("gm_fullscreen_value").transform.GetComponentInChildren<Text>();
		aa_text = GameObject.Find("gm_aa_value").transform.GetComponentInChildren<Text>();
		af_text = GameObject.Find("gm_af_value").transform.GetComponentInChildren<Text>();
		shad_text = GameObject.Find("gm_shad_value").transform.GetComponentInChildren<Text>();
		shadClip_text = GameObject.Find("gm_shadClip_value").transform.GetComponentInChildren<Text>();
		shadResol_text = GameObject.Find("gm_shadResol_value").transform.GetComponentInChildren<Text>();
		vsync_text = GameObject.Find("gm_vsync_value").transform.GetComponentInChildren<Text>();
		water_text = GameObject.Find("gm_water_value").transform.GetComponentInChildren<Text>();
		filters_text = GameObject.Find("gm_filters_value").transform.GetComponentInChildren<Text>();
		
		// update text with refetched values
		resol_text.text = gm_resol_values[gm_resol_values_pos].width+"."+gm_resol_values[gm_resol_values_pos].height;
		if(gm_resol_values_pos == (gm_resol_values.Length-1)){
			resol_text.text += " (nat)";
		}
		fullscreen_text.text = gm_fullscreen_values[gm_fullscreen_values_pos].ToString();
		aa_text.text = QualitySettings.antiAliasing.ToString();
		af_text.text = QualitySettings.anisotropicFiltering.ToString();
		shad_text.text = gm_shad_values[gm_shad_values_pos];
		if(gm_shad_values_pos > 0){
			shadClip_text.text = gm_shadClip_values[gm_shadClip_values_pos].ToString();
		}else{
			shadClip_text.text = "None";
		}
		if(gm_shad_values_pos > 0){
			shadResol_text.text = gm_shadResol_values[gm_shadResol_values_pos].ToString();
		}else{
			shadResol_text.text = "None";
		}
		vsync_text.text = gm_vsync_values[gm_vsync_values_pos].ToString();
		filters_text.text = gm_filters_values[gm_filters_values_pos].ToString();
		water_text.text = gm_water_values[gm_water_values_pos].ToString();
		
		
		EventSystem.current.SetSelectedGameObject(GameObject.Find("gm_left_btns").transform.Find("aa").gameObject, null);
		StartCoroutine(menu_scale_down (pause_menu, 7f, graphics_menu));
	}
	
	
	/********* display_game_options_menu ********/
	public void displayGameOptionsMenu(){
		// This method rebuilds the option lists each time it runs. The stored indices must stay
		// within them; camera mode, for example, must be 0 to 2.
		menu_state = "game_options";
		game_menu.SetActive(true);
		game_menu.transform.localScale = Vector3.zero;

		// bind texts to localt vars
		camMode_text = GameObject.Find("g_camera_value").transform.GetComponentInChildren<Text>();
		g_help_text = GameObject.Find("g_help_text").transform.GetComponentInChildren<Text>();
		xaxis_text = GameObject.Find("g_xaxis_value").transform.GetComponentInChildren<Text>();
		yaxis_text = GameObject.Find("g_yaxis_value").transform.GetComponentInChildren<Text>();
		sensitivity_text = GameObject.Find("g_sensitivity_value").transform.GetComponentInChildren<Text>();
		tuto_text = GameObject.Find("g_tuto_value").transform.GetComponentInChildren<Text>();
		timer_text = GameObject.Find("g_timer_value").transform.GetComponentInChildren<Text>();
		
		// fill list with the avaible items of the game options menu... not very efficient
		// cams options
		g_camera_values = new List<string> ();
		g_camera_values.Add("semi-auto");
		g_camera_values.Add("free");
		g_camera_values.Add("Full control");
		camMode_text.text = g_camera_values[g_camera_values_pos];
		
		// inverted axis options
		g_xaxis_values = new List<string> ();
		g_xaxis_values.Add("default");
		g_xaxis_values.Add("inverted");
		xaxis_text.text = g_xaxis_values[g_xaxis_values_pos];
		g_yaxis_values = new List<string> ();
		g_yaxis_values.Add("default");
		g_yaxis_values.Add("inverted");
		yaxis_text.text = g_yaxis_values[g_yaxis_values_pos];
		g_sensitivity_values = new List<string> { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
		sensitivity_text.text = g_sensitivity_values[g_sensitivity_values_pos];
		g_tuto_values = new List<string> ();
		g_tuto_values.Add("Disable");
		g_tuto_values.Add("Enable");
		tuto_text.text = g_tuto_values[g_tuto_values_pos];
		g_timer_values = new List<string> ();
		g_timer_values.Add("Disable");
		g_timer_values.Add("Enable");
		timer_text.text = g_timer_values[g_timer_values_pos];
		// fill the list with the avaible helps of the game options menu...
		g_cam_help_values = new List<string> ();
		g_cam_help_values.Add("camera: automatic rotation, automatic height");
		g_cam_help_values.Add("camera: manual rotation, automatic height");
		g_cam_help_values.Add("camera: full mouse/joystick control!");
		// These help lists are appended to, not recreated, so they grow on every visit. The
		// setters only read index 0 of the axis and sensitivity help lists.
		g_help_xaxis_values.Add ("Default or inverted camera horizontal rotation");
		g_help_yaxis_values.Add ("Default or inverted camera vertical rotation");
		g_help_sensitivity_values.Add ("Speed of rotation");
		g_tuto_help_values.Add ("Disable the tutorial at the beginning of the level.");
		g_tuto_help_values.Add ("Enable the tutorial at the beginning of the level.");
		g_timer_help_values.Add("Disable the timer for speed run");
		g_timer_help_values.Add("Enable the timer for speed run");
		g_help_text.text = string.Empty;
		
		EventSystem.current.SetSelectedGameObject(GameObject.Find("g_left_btns").transform.Find("cam_mode").gameObject, null);
		StartCoroutine(menu_scale_down (pause_menu, 7f, game_menu));
	}
	
	
	/********* displayInputs ********/
	public void displayInputs(){
		menu_state = "inputs";
		input_menu.SetActive(true);
		input_menu.transform.localScale = Vector3.zero; 
		// This Find runs after SetActive(true), because GameObject.Find does not return inactive
		// objects.
		EventSystem.current.SetSelectedGameObject(GameObject.Find("input_menu").transform.Find("back").gameObject, null);
		updateInputsText();
		GameObject.Find("input_menu").transform.Find("Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>().value = 1f;
		StartCoroutine(menu_scale_down (pause_menu, 7f, input_menu));
	}
	
	
	/********* displayCredits ********/
	public void displayCredits(){
		menu_state = "credits";
		credits_menu.SetActive(true);
		// menu_scale_up also starts at 0.1, so the size stays steady when the scale-up begins.
		credits_menu.transform.localScale = new Vector3(0.1f,0.1f,0.1f); 
		// Update scrolls this scrollbar while menu_state is "credits", so it must be set before
		// the first frame in that state.
		scrollbar_vert = credits_menu.transform.Find("Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>();
		EventSystem.current.SetSelectedGameObject(GameObject.Find("credits_menu").transform.Find("back").gameObject, null);
		scrollbar_vert.value = 1f;
		StartCoroutine(menu_scale_down (pause_menu, 7f, credits_menu));
	}


	/********* updateInputsText ********/
	public void updateInputsText(){
		if(GameObject.Find("input_content")){
			Button[] btns = GameObject.Find("input_content").GetComponentsInChildren<Button> ();
			List<Text> objs = new List<Text>();
			foreach (Button b in btns) {
				objs.Add(b.GetComponentInChildren<Text> ());
				b.interactable = true;
			}
			foreach (Text t in objs) {
				// Each key button's own name is parsed as the input slot number, and its
				// grandparent's name is the action name. Those child objects must be named with
				// integers.
				t.text = cInput.GetText (t.transform.parent.parent.name, int.Parse(t.transform.parent.name));
				if(t.text == "Mouse0"){
					t.text = "MButton left";
				}
				if(t.text == "Mouse1"){
					t.text = "MButton right";
				}
				if(t.text == "Mouse2"){
					t.text = "MButton middle";
				}
			}
			// Resetting click_timer makes input_changeKey ignore clicks for 0.1 s after the labels
			// refresh. OnKeyChanged also calls this method.
			click_timer = 0f;
		}
	}
	
	
	/********* replaceInputsDisplayList ********/
	private void replaceInputsDisplayList(){
		// actions_list and keys_list are parallel: entry i of each belongs to input i.
		actions_list.Clear();
		keys_list.Clear();
		for(int i=0;i <cInput.length; i++){
			actions_list.Add(cInput.GetText (i));
		}
		for(int i=0; i<cInput.length; i++){
			keys_list.Add(cInput.GetText (i, 1));
		}
		for(int i=0; i<cInput.length; i++){
			if(keys_list[i] == "Mouse0"){
				keys_list[i] = "MButton left";
			}
			if(keys_list[i] == "Mouse1"){
				keys_list[i] = "MButton right";
			}
			if(keys_list[i] == "Mouse2"){
				keys_list[i] = "MButton middle";
			}
		}
	}
	
	
	/********* input_changeKey ********/
	public void input_changeKey(){
		// A click is accepted only when more than 0.1 s has passed since the last label refresh.
		if(click_timer > 0.1f){
			EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text = "...";
			EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Button>().interactable = false;
			// The selected object's name is the slot number and its parent's name is the action.
			// While cInput waits for the new key, the button shows "..." and cannot be clicked.
			cInput.ChangeKey (EventSystem.current.currentSelectedGameObject.transform.parent.name, int.Parse(EventSystem.current.currentSelectedGameObject.name));
		}
	}
	
	
	/********* set_reset_inputs ********/
	public void set_reset_inputs(){
		cInput.ResetInputs();
		updateInputsText();
	}


	/********* set_mouse_inputs ********/
	public void set_mouse_inputs(){
		cInput.ChangeKey ("cam_left", "Mouse Left", "Joy1 Axis 4-");
		cInput.ChangeKey ("cam_right", "Mouse Right", "Joy1 Axis 4+");
		cInput.ChangeKey ("cam_up", "Mouse Up", "Joy1 Axis 5-");
		cInput.ChangeKey ("cam_down", "Mouse Down", "Joy1 Axis 5+");
		updateInputsText ();
	}


	/********* fade_text ********/
	private IEnumerator fade_text(Text txt, float target, float speed, bool ignore_time_scale, bool has_gradient, text_gradient grad){
		// fade in
		if(target < txt.color.a){
			// This branch lowers alpha. The value snaps to the target once it is within 0.05 of
			// it, so the alpha ends exactly on the target. The intro blink relies on that exact
			// value.
			float i = txt.color.a;
			while (i >= target) {
					Color c = txt.color;
					if(i < target+0.05f){
						// avoid infinite fade due to float imprecision
						i = target ;
					}
					c.a = i;
					txt.color = c;
					// fade the gradient component on the same time with same speed
					if(has_gradient){
						grad.color1.a = i;
						grad.color2.a = i;
					}
				yield return null;
				// Scaled time is used here, whatever ignore_time_scale says. The step is speed*100
				// per second, so 0.01 gives 1 alpha unit per second.
				i-=speed*100f*Time.deltaTime;
			}
		}
		// fade out
		if(target > txt.color.a){
			float i = txt.color.a;
			while (i <= target) {
					Color c = txt.color;
					if(i > target-0.05f){
						// avoid infinite fade due to float imprecision
						i = target ;
					}
					c.a = i;
					txt.color = c;
					// fade the gradient component on the same time with same speed
					if(has_gradient){
						grad.color1.a = i;
						grad.color2.a = i;
					}
				yield return null;
				i+=speed*100f*Time.deltaTime;
			}
		}
	}


	/********* fade_image ********/
	private IEnumerator fade_image(Image img, float target, float speed, bool ignore_time_scale){
		// fade in
		if(target < img.color.a){
			float i = img.color.a;
			while (i >= target) {
				Color c = img.color;
				c.a = i;
				img.color = c;
				yield return null;
				// The step is speed*200 per second, using scaled time.
				i-=speed*Time.deltaTime*200f;
			}
		}
		// fade out
		if(target > img.color.a){
			float i = img.color.a;
			while (i <= target) {
				Color c = img.color;
				c.a = i;
				img.color = c;
				yield return null;
				i+=speed*Time.deltaTime*200f;
			}
		}
	}


	/********* setGraphicPref ********/
	private void setGraphicPref(){
		// reset the resol at startup of prefs are asking for full screen
		gm_resol_values = Screen.resolutions;
		gm_resol_values_pos = Mathf.Min(gm_resol_values_pos, gm_resol_values.Length - 1);
		gm_fullscreen_values = new List<string> { "Disable", "Enable" };
		if(gm_fullscreen_values_pos == 0){
			Screen.SetResolution(gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, false);
		}
		if(gm_fullscreen_values_pos == 1){
			Screen.SetResolution(gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, true);
		}
		
		gm_shadResol_values = new List<string> { "Low", "Medium", "High", "Very High" };
		// The quality level must be set before the individual settings below, because switching
		// level overwrites them.
		QualitySettings.SetQualityLevel(gm_shadResol_values_pos);
		
		gm_shad_values = new List<string> { "None", "Hard", "Soft" };
		// on doit donc updater les shadClip dans la fonction setqualitylevel
		set_shadows (0);
		// set_shadows(0) above does not read the clip list. set_shadows_clip does, so the list is
		// built before that call.
		gm_shadClip_values = new List<int> () { 100, 250, 500, 750, 1000 };
		set_shadows_clip (0);
		
		// aa doit etre update apres le setting du quality level
		gm_aa_values = new List<int>() { 0, 2, 4, 8 };
		// This must come after SetQualityLevel, because the level switch would replace it.
		QualitySettings.antiAliasing = gm_aa_values[gm_aa_values_pos];
		// nepas oublier de bind le premier choix sur la vue du menu sinon a none car la liste 
		// est modifi dans la fonction set_resol() (update le texte)
		
		gm_af_values = new List<string> { "Disable", "Enable", "ForceEnable" };
		if(gm_af_values[gm_af_values_pos] == "Disable"){
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		}
		if(gm_af_values[gm_af_values_pos] == "Enable"){
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		}
		if(gm_af_values[gm_af_values_pos] == "ForceEnable"){
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		}
		
		gm_vsync_values = new List<string> { "Disable", "Enable", "Enable every 2" };
		QualitySettings.vSyncCount = gm_vsync_values_pos;
		
		gm_filters_values = new List<string> { "Disabled", "Enabled" };
		set_filters (0);
		
		gm_water_values = new List<string> { "low", "good", "high", "very high" };
		// This path finds the water by the name water_plane. The menu's water, found in Awake,
		// gets the saved value there through set_water(0).
		if(GameObject.Find("water_plane")){
            if (gm_water_values_pos == 0) {
                GameObject.Find("water_plane").GetComponent<MeshRenderer>().material = mat_water_low;
                GameObject.Find("water_plane").GetComponent<MirrorReflection>().enabled = false;
			}
            if (gm_water_values_pos == 1) {
                GameObject.Find("water_plane").GetComponent<MeshRenderer>().material = mat_water_high;
                GameObject.Find("water_plane").GetComponent<MirrorReflection>().enabled = true;
                GameObject.Find("water_plane").GetComponent<MirrorReflection>().m_TextureSize = 128;
            }
            if (gm_water_values_pos == 2) {
                GameObject.Find("water_plane").GetComponent<MeshRenderer>().material = mat_water_high;
                GameObject.Find("water_plane").GetComponent<MirrorReflection>().enabled = true;
                GameObject.Find("water_plane").GetComponent<MirrorReflection>().m_TextureSize = 256;
            }
            if (gm_water_values_pos == 3) {
                GameObject.Find("water_plane").GetComponent<MeshRenderer>().material = mat_water_high;
                GameObject.Find("water_plane").GetComponent<MirrorReflection>().enabled = true;
                GameObject.Find("water_plane").GetComponent<MirrorReflection>().m_TextureSize = 512;
            }
        }
	}
	
	
	/********* storeCurrentGraphicValues ********/
	public void storeCurrentGraphicValues(){
		// gestion des resolutions disponibles
		gm_resol_values = Screen.resolutions;
		// start the index at 1024 768
		// resol a l'index 0 est disponible 800 480 etc...
		// display screen is but not in the list so we init it at 1024 768
		int tries = gm_resol_values.Length;
		while( (gm_resol_values[gm_resol_values_pos].width != 1024 || gm_resol_values[gm_resol_values_pos].height != 768) && tries-- > 0 ){
			// The loop stops at the 1024 x 768 entry. Without one it gives up after a full cycle,
			// back on the entry it began with.
			if(gm_resol_values_pos < gm_resol_values.Length-1){
				gm_resol_values_pos += 1;
			}else{
				gm_resol_values_pos = 0;
			}
		}
		
		gm_fullscreen_values = new List<string>() { "Disable", "Enable" };
		gm_fullscreen_values_pos = 0;
		Screen.fullScreen = false;
		set_fullscreen(0);
		
		// aa update apres le setting du quality level
		QualitySettings.SetQualityLevel(gm_shadResol_values_pos);
		gm_aa_values = new List<int>() { 0, 2, 4, 8 };
		// The loop ends only once an entry equals the current antiAliasing value, so that value
		// must be 0, 2, 4 or 8.
		while( !(gm_aa_values[gm_aa_values_pos] == QualitySettings.antiAliasing) ){
			if(gm_aa_values_pos < gm_aa_values.Count-1){
				gm_aa_values_pos += 1;
			}else{
				gm_aa_values_pos = 0;
			}
		}
		
		gm_af_values = new List<string> { "Disable", "Enable", "ForceEnable" };
		// This matches by enum name. The list strings must spell Disable, Enable and ForceEnable
		// exactly as the enum does.
		while( !(gm_af_values[gm_af_values_pos] == QualitySettings.anisotropicFiltering.ToString()) ){
			if(gm_af_values_pos < gm_af_values.Count-1){
				gm_af_values_pos += 1;
			}else{
				gm_af_values_pos = 0;
			}
		}
		
		gm_shad_values = new List<string> { "None", "Hard", "Soft" };
		// The first-run defaults are Soft shadows, a shadow distance of 500 (index 2), "good"
		// water and filters enabled.
		gm_shad_values_pos = 2;
		
		gm_shadClip_values = new List<int> () { 100, 250, 500, 750, 1000 };
		gm_shadClip_values_pos = 2;
		
		gm_shadResol_values = new List<string> { "Low", "Medium", "High", "Very High" };	// very high aussi dispo mais pas sur pc en moyenne
		
		gm_vsync_values = new List<string> { "Disable", "Enable", "Enable every 2" };
		// vSyncCount must be 0, 1 or 2, or this loop never ends.
		while( !(gm_vsync_values_pos == QualitySettings.vSyncCount) ){
			if(gm_vsync_values_pos < gm_vsync_values.Count-1){
				gm_vsync_values_pos += 1;
			}else{
				gm_vsync_values_pos = 0;
			}
		}
		
		gm_water_values = new List<string> { "low", "good", "high", "very high" };
		gm_water_values_pos = 1;

		gm_filters_values = new List<string> { "Disabled", "Enabled" };
		gm_filters_values_pos = 1;
	}


	/********* save_progress_xml ********/
	public void save_progress_xml(){
		XmlDocument doc = new XmlDocument ();
		// With a null resolver, the loader does not fetch external resources that the file refers
		// to.
		doc.XmlResolver = null;
		// A stub with a root element is written first so that Load has a document element to
		// clear.
		if (!File.Exists (filepath_progress)) {
			StreamWriter writer;
			FileInfo fileinfo = new FileInfo (filepath_progress);
			writer = fileinfo.CreateText ();
			writer.Write ("<xml></xml>");
			writer.Close ();
		}
		doc.Load (filepath_progress);
		XmlElement root = doc.DocumentElement;
		// RemoveAll clears the root's children and attributes, so the file is fully rewritten each
		// time.
		root.RemoveAll();
		
		XmlElement node_main = doc.CreateElement ("progress");
		XmlElement child1 = doc.CreateElement ("level01");
		// This always writes the locked default, so calling it resets progress. Awake only calls
		// it when the file is missing.
		child1.InnerText = "0 not_full";
		node_main.AppendChild (child1);
		
		root.AppendChild (node_main);
		
		doc.Save (filepath_progress);
	}


	/********* load_progress_xml ********/
	public void load_progress_xml(){
		XmlDocument doc = new XmlDocument ();
		doc.XmlResolver = null;
		if (File.Exists (filepath_progress)) {
			doc.Load (filepath_progress);
			XmlNodeList nodelist = doc.GetElementsByTagName ("progress");
			foreach (XmlNode node in nodelist) {
				XmlNodeList nodelist_child = node.ChildNodes;
				foreach (XmlNode node_child in nodelist_child) {
					// If the file has no level01 element, level01_state keeps its previous value,
					// which may be null.
					if (node_child.Name == "level01") {
						level01_state = node_child.InnerText;
					}
				}
			}
		}
	}


	/********* save_pref_xml ********/
	public void save_pref_xml(){
		XmlDocument doc = new XmlDocument ();
		doc.XmlResolver = null;
		if (!File.Exists (filepath_pref)) {
			StreamWriter writer;
			FileInfo fileinfo = new FileInfo (filepath_pref);
			writer = fileinfo.CreateText ();
			writer.Write ("<xml></xml>");
			writer.Close ();
		}
		
		doc.Load (filepath_pref);
		XmlElement root = doc.DocumentElement;
		// The whole root is rebuilt from the current indices, so stale or unknown elements are
		// dropped on every save.
		root.RemoveAll();
		
		XmlElement node_main1 = doc.CreateElement ("game_options");
		XmlElement child_c1 = doc.CreateElement ("cam_mode");
		child_c1.InnerText = g_camera_values_pos.ToString ();
		node_main1.AppendChild (child_c1);
		XmlElement child_c2 = doc.CreateElement ("xaxis");
		child_c2.InnerText = g_xaxis_values_pos.ToString ();
		node_main1.AppendChild (child_c2);
		XmlElement child_c3 = doc.CreateElement ("yaxis");
		child_c3.InnerText = g_yaxis_values_pos.ToString ();
		node_main1.AppendChild (child_c3);
		XmlElement child_c4 = doc.CreateElement ("sensitivity");
		child_c4.InnerText = g_sensitivity_values_pos.ToString ();
		node_main1.AppendChild (child_c4);
		XmlElement child_c5 = doc.CreateElement ("tuto");
		child_c5.InnerText = g_tuto_values_pos.ToString ();
		node_main1.AppendChild (child_c5);
		XmlElement child_c6 = doc.CreateElement ("timer");
		child_c6.InnerText = g_timer_values_pos.ToString ();
		node_main1.AppendChild (child_c6);
		root.AppendChild (node_main1);
		
		
		XmlElement node_main2 = doc.CreateElement ("graphic_options");
		XmlElement child1 = doc.CreateElement ("resolution");
		child1.InnerText = gm_resol_values_pos.ToString ();
		node_main2.AppendChild (child1);
		XmlElement child2 = doc.CreateElement ("fullscreen");
		child2.InnerText = gm_fullscreen_values_pos.ToString ();
		node_main2.AppendChild (child2);
		XmlElement child3 = doc.CreateElement ("antialiasing");
		child3.InnerText = gm_aa_values_pos.ToString ();
		node_main2.AppendChild (child3);
		XmlElement child4 = doc.CreateElement ("anisofilter");
		child4.InnerText = gm_af_values_pos.ToString();
		node_main2.AppendChild (child4);
		XmlElement child5 = doc.CreateElement ("shadows");
		child5.InnerText = gm_shad_values_pos.ToString();
		node_main2.AppendChild (child5);
		XmlElement child6 = doc.CreateElement ("shadowsClip");
		child6.InnerText = gm_shadClip_values_pos.ToString();
		node_main2.AppendChild (child6);
		XmlElement child7 = doc.CreateElement ("shadowsResol");
		child7.InnerText = gm_shadResol_values_pos.ToString();
		node_main2.AppendChild (child7);
		XmlElement child8 = doc.CreateElement ("vsync");
		child8.InnerText = gm_vsync_values_pos.ToString();
		node_main2.AppendChild (child8);
		XmlElement child9 = doc.CreateElement ("water");
		child9.InnerText = gm_water_values_pos.ToString();
		node_main2.AppendChild (child9);
		XmlElement child10 = doc.CreateElement ("filters");
		child10.InnerText = gm_filters_values_pos.ToString();
		node_main2.AppendChild (child10);
		
		root.AppendChild (node_main2);
		
		doc.Save (filepath_pref);
	}
	
	
	/********* load_pref_xml ********/
	public void load_pref_xml(){
		XmlDocument doc = new XmlDocument ();
		doc.XmlResolver = null;
		if (File.Exists (filepath_pref)) {
			doc.Load (filepath_pref);
			XmlNodeList nodelist1 = doc.GetElementsByTagName ("game_options");
			foreach (XmlNode node in nodelist1) {
				XmlNodeList nodelist_child = node.ChildNodes;
				foreach (XmlNode node_child in nodelist_child) {
					if (node_child.Name == "cam_mode") {
						// int.Parse throws on text that is not an integer. The values are not
						// range-checked here; each is later used directly as a list or
						// quality-level index.
						g_camera_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "xaxis") {
						g_xaxis_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "yaxis") {
						g_yaxis_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "sensitivity") {
						g_sensitivity_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "tuto") {
						g_tuto_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "timer") {
						g_timer_values_pos = int.Parse(node_child.InnerText);
					}
				}
			}
			XmlNodeList nodelist = doc.GetElementsByTagName ("graphic_options");
			foreach (XmlNode node in nodelist) {
				XmlNodeList nodelist_child = node.ChildNodes;
				foreach (XmlNode node_child in nodelist_child) {
					if (node_child.Name == "resolution") {
						gm_resol_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "fullscreen") {
						gm_fullscreen_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "antialiasing") {
						gm_aa_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "anisofilter") {
						gm_af_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "shadows") {
						gm_shad_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "shadowsClip") {
						gm_shadClip_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "shadowsResol") {
						gm_shadResol_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "vsync") {
						gm_vsync_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "water") {
						gm_water_values_pos = int.Parse(node_child.InnerText);
					}
					if (node_child.Name == "filters") {
						gm_filters_values_pos = int.Parse(node_child.InnerText);
					}
				}
			}
		}
	}


	/********* INIT ********/
	private void init(){
		// The fader starts fully opaque, then fades out at 0.006*200 = 1.2 alpha units per second,
		// about 0.83 s.
		screen_fader.color = new Color (screen_fader.color.r, screen_fader.color.g, screen_fader.color.b, 1f);
		intro_menu.SetActive(true);
		pause_menu.SetActive(false);
		levels_menu.SetActive(false);
		graphics_menu.SetActive(false);
		game_menu.SetActive(false);
		input_menu.SetActive(false);
		credits_menu.SetActive(false);
		menu_state = "intro";
		StartCoroutine(intro_light_fx());
		StartCoroutine(fade_image(screen_fader, 0f, 0.006f, true));
	}
	


	/********* intro_light_fx ********/
	private IEnumerator intro_light_fx(){
		Transform flare = GameObject.Find("flare").transform;
		Light light = flare.GetComponent<Light>();
		SunShafts rays = GameObject.Find("camera_ui").GetComponent<SunShafts>();
		rays.sunShaftIntensity = 0;
		light.intensity = 0;
		
		// After a 1 s wait, light and sun shafts rise for 0.85 s, at 1 and 10 units per second, to
		// about 0.85 and 8.5. They then drop by 0.5 per second until the light falls to 0.4 or
		// below. The loop runs for 10 s in all.
		yield return new WaitForSeconds(1f);

		for (float i = 0; i <10f; i += Time.unscaledDeltaTime*1f) {
			if(i < 0.85f){
				// on utilise l'intensite natruelle de la lumiere sans x3
				light.intensity += 1f*Time.unscaledDeltaTime;
				rays.sunShaftIntensity += (5f*2f)*Time.unscaledDeltaTime;
			}else{
				if(light.intensity > 0.4f){
					light.intensity -= 0.5f*Time.unscaledDeltaTime;
						rays.sunShaftIntensity -= 0.5f*Time.unscaledDeltaTime;
				}
			}
			yield return null;
		}
	}


	/********* end_light_fx ********/
	private IEnumerator end_light_fx(){
		Transform flare = GameObject.Find("flare").transform;
		Light light = flare.GetComponent<Light>();
		SunShafts rays = GameObject.Find("camera_ui").GetComponent<SunShafts>();

		// float factor for rays and light intensity on lower rays and light intensity simultaneously
		float fac = rays.sunShaftIntensity/light.intensity;

		// fac keeps the sun shafts in the same ratio to the light while the light falls by 1 unit
		// per second. The loop does not run if the light is already at 0.
		for (float i = light.intensity; i>0f; i-=Time.unscaledDeltaTime*1f) {

			rays.sunShaftIntensity = fac*i;
			light.intensity = i;
			yield return null;
		}
		// The final values are set explicitly because the loop stops before reaching 0.
		rays.sunShaftIntensity = 0f;
		rays.enabled = false;
		light.intensity = 0f;
	}

	
	/*
	 * ---------------------------------------------------------------------
	 * Runtime hacks
	 * ---------------------------------------------------------------------
	 */
	
	/********* OnEnable ********/
	private void OnEnable() {
		// Every key rebind refreshes the input labels. OnDisable removes the handler, so it is
		// never left on a disabled menu.
		cInput.OnKeyChanged += updateInputsText;
	}
	
	
	/********* OnDisable ********/
	private void OnDisable() {
		cInput.OnKeyChanged -= updateInputsText;
	}


	/********* disable_motion_blur ********/
	private IEnumerator disable_motion_blur(float delay){
		yield return new WaitForSeconds (delay);
		GameObject.Find("camera_ui").GetComponent<MotionBlur>().blurAmount = 0f;
		yield return null;
		// Motion blur is disabled one frame after its amount is set to 0.
		GameObject.Find("camera_ui").GetComponent<MotionBlur>().enabled = false;
	}


	/********* playClip_delay ********/
	private IEnumerator playClip_delay(AudioClip clip, Vector3 pos, float vol, float time){
		yield return new WaitForSeconds (time);
		PlayClipAt (clip, pos, vol);
	}


	/********* PlayClipAt ********/
	AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol){
		GameObject tempGO = new GameObject ("TempAudio"); // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
		aSource.playOnAwake = false;
		aSource.clip = clip; // define the clip
		aSource.volume = vol;
		aSource.Play (); // start the sound
		// The temporary object is destroyed when the clip ends. The returned AudioSource is only
		// valid until then.
		Destroy (tempGO, clip.length); // destroy object after clip duration
		return aSource; // return the AudioSource reference
	}


	/********* set_menu_buttons ********/
	private void set_menu_buttons(){
		// pause menu btns
		Button[] buttons = pause_menu.GetComponentsInChildren<Button> ();
		foreach (Button button in buttons) {
			// button levels
			if(button.transform.name == "pm_play"){
				// on rajoute l'appel vers cette fonction a la liste des appels de la props on click
				// on doit utiliser des lambda functions... on pourrait faire plus simple avec object[] input
				// mais ce serait hors scope fonction du unity event system
				button.onClick.AddListener(() => { displayLevelsMenu(); });
			}
			// button graphics menu
			if(button.transform.name == "pm_graphics"){
				button.onClick.AddListener(() => { displayGraphicMenu(); });
			}
			// button game options menu
			if(button.transform.name == "pm_game"){
				button.onClick.AddListener(() => { displayGameOptionsMenu(); });
			}
			// button inputs menu
			if(button.transform.name == "pm_inputs"){
				button.onClick.AddListener(() => { displayInputs(); });
			}
			// button credits menu
			if(button.transform.name == "pm_credits"){
				button.onClick.AddListener(() => { displayCredits(); });
			}
			// button quit
			if(button.transform.name == "pm_quit"){
				button.onClick.AddListener(() => { quit(); });
			}
		}
		
		
		// btns du graph menu par reflection
		buttons = GameObject.Find("gm_left_btns").GetComponentsInChildren<Button>();
		// Each button here is bound by reflection to the public method named "set_" plus the
		// button's object name. It is called with one int argument of -1, so the option steps
		// backward. GetMethod returns null when no public method has that name, and the click then
		// fails inside the lambda. If two public methods share that name, GetMethod throws here,
		// during Awake.
		foreach (Button button in buttons) {
			// on recupere la method a appeler avec reflection
			MethodInfo theMethod = GetType().GetMethod ("set_" + button.name);
			// on cree le tableau d'args a passer en ref
			object[] arguments = new object[] { -1 }; 
			// on pointe sur cette method avec le tableau d'args
			button.onClick.AddListener(() => { theMethod.Invoke (this, arguments); });
		}
		buttons = GameObject.Find("gm_right_btns").GetComponentsInChildren<Button>();
		foreach (Button button in buttons) {
			// Same binding as the left column, but the argument is 1, so the option steps forward.
			// A button here and its twin in the left column must share the same object name so
			// both reach one setter.
			MethodInfo theMethod = GetType().GetMethod ("set_" + button.name);
			// button pour set la resol plus en avant dans l'array de resol
			object[] arguments = new object[] { 1 }; 
			button.onClick.AddListener(() => { theMethod.Invoke (this, arguments); });
		}
		// graphics menu back btn
		buttons = GameObject.Find("graphics_menu").transform.Find("back").GetComponentsInChildren<Button> ();
		foreach (Button button in buttons) {
			button.onClick.AddListener(() => { displayPauseMenu(); });
		}
		
		
		// btns du game options menu par reflection avec les listes 
		buttons = GameObject.Find("g_left_btns").GetComponentsInChildren<Button>();
		// Same reflection rule for the game options menu. Each button's name must match a public
		// set_ method that takes one int. For example, a button named "timer" calls set_timer(-1).
		foreach (Button button in buttons) {
			// on recupere la method a appeler avec reflection
			MethodInfo theMethod = GetType().GetMethod ("set_" + button.name);
			// on cree le tableau d'args a passer en ref
			object[] arguments = new object[] { -1 }; 
			// on pointe sur cette method avec le tableau d'args
			button.onClick.AddListener(() => { theMethod.Invoke (this, arguments); });
		}
		buttons = GameObject.Find("g_right_btns").GetComponentsInChildren<Button>();
		foreach (Button button in buttons) {
			MethodInfo theMethod = GetType().GetMethod ("set_" + button.name);
			// button pour set la resol plus en avant dans l'array de resol
			object[] arguments = new object[] { 1 }; 
			button.onClick.AddListener(() => { theMethod.Invoke (this, arguments); });
		}
		// gameoptions menu back btn
		buttons = GameObject.Find("game_menu").transform.Find("back").GetComponentsInChildren<Button> ();
		foreach (Button button in buttons) {
			button.onClick.AddListener(() => { displayPauseMenu(); });
		}
		
		
		// inputs buttons listener events
		buttons = GameObject.Find("i_options").GetComponentsInChildren<Button>();
		foreach (Button button in buttons) {
			// Buttons under i_options must map to set_ methods with no parameters, such as
			// set_reset_inputs or set_mouse_inputs. A null argument list only matches a method
			// without parameters.
			MethodInfo theMethod = GetType().GetMethod ("set_" + button.name);
			// il y a pas besoin d'arguments comme pour le graph menu!
			button.onClick.AddListener(() => { theMethod.Invoke (this, null); });
		}
		// inputs menu back btn
		buttons = GameObject.Find("input_menu").transform.Find("back").GetComponentsInChildren<Button> ();
		foreach (Button button in buttons) {
			button.onClick.AddListener(() => { displayPauseMenu(); });
		}
		// credits menu back btn
		buttons = GameObject.Find("credits_menu").transform.Find("back").GetComponentsInChildren<Button> ();
		foreach (Button button in buttons) {
			button.onClick.AddListener(() => { displayPauseMenu(); });
		}
	}
}
