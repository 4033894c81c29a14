/*
 * Plays a timed intro cutscene. On startup it reads graphics preferences from an XML file beside
 * the game data and applies them to quality settings, the shadow-casting lights and the main
 * camera's Bloom effect. It also binds the input actions and fades the screen in from black. Each
 * frame it toggles a text overlay, copies an animated camera transform onto the camera rig, and
 * starts a fade to black after 13 seconds or on a cancel or Return press. About 1.8 seconds into
 * that fade it loads "map_01".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using UnityEngine.AI;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using UnityStandardAssets.ImageEffects;

public class intro_01 : MonoBehaviour {
	
	/// <summary>
	/// end_animatic latches once the closing fade has started, so that fade is started only once;
	/// show_text tracks whether misc_text is active.
	/// </summary>
	bool end_animatic, show_text, pressed_quit;
	/// <summary>
	/// Set when the opening fade starts; fade_image clears it when a fade finishes, and a quit
	/// press is ignored until then.
	/// </summary>
	public bool is_fading;
	/// <summary>
	/// frame_timer counts seconds since the scene began; fade_timer counts seconds since the
	/// closing fade began.
	/// </summary>
	float frame_timer, fade_timer;
	
	[HideInInspector] public string filepath_pref, filepath_progress;
	
	/// <summary>
	/// Indices into the option lists, filled from the XML; any tag that is absent, or a missing
	/// file, leaves the index at 0.
	/// </summary>
	int gm_aa_values_pos, gm_af_values_pos, gm_shad_values_pos, gm_shadClip_values_pos, gm_shadResol_values_pos, gm_vsync_values_pos, gm_filters_values_pos;
	[HideInInspector] public List<string> gm_af_values, gm_shad_values, gm_vsync_values, actions_list;
	[HideInInspector] public List<string> keys_list;
	List<int> gm_aa_values;
	[HideInInspector] public List<string> gm_shadResol_values, gm_water_values;
	List<int> gm_shadClip_values;
	[HideInInspector] public List<string> gm_filters_values;
	[HideInInspector] public List<Light> lights;
	
	Image screen_fader;
	Transform cam, cam_fbx;
	
	GameObject misc_text, misc_text_input;
	
	// -------------------------------------------------------------------------------
	
	void Awake () {
		
		// The paths use a backslash separator.
		filepath_pref = Application.dataPath + "\\save_pref.xml";
		filepath_progress = Application.dataPath + "\\save_progress.xml";
		
		// Keeps only lights whose name contains "shadow"; walking backwards lets RemoveAt run
		// without skipping the element that shifts into the removed slot.
		lights = new List<Light>(GameObject.Find("lights").GetComponentsInChildren<Light>());
		for(int i=lights.Count-1; i>=0; i--)
		{
			if(!lights[i].transform.name.Contains("shadow")) lights.RemoveAt(i);
		}
		
		// Must run after lights is built, because setGraphicPref applies the shadow mode to that
		// list.
		load_pref_xml();
		setGraphicPref();
		
		cam = GameObject.Find ("cam_offset").transform;
		cam_fbx = GameObject.Find ("intro_01_camera").transform;
		screen_fader = GameObject.Find("screen_fader").GetComponent<Image>();
		misc_text = GameObject.Find("misc_text").gameObject;
		misc_text_input= GameObject.Find("misc_text_input").gameObject;
		
		misc_text.SetActive (false);
		Cursor.visible = false;
		
		// Forces the fader fully opaque so the fade starts from black; at speed 0.0025 alpha drops
		// 0.0025*200 = 0.5 per second, so the fade-in takes about 2 seconds.
		screen_fader.color = new Color(screen_fader.color.r, screen_fader.color.g, screen_fader.color.b, 1);
		StartCoroutine (fade_image (screen_fader, 0, 0.0025F, true));
		is_fading = true;
		
		// Registers named actions with a keyboard and a joystick input and pairs keys into axes;
		// only "cancel" is read by this script.
		cInput.Init (false);
		
		cInput.SetKey ("left", "LeftArrow", "Joy1 Axis 1-");
		cInput.SetKey ("right", "RightArrow", "Joy1 Axis 1+");
		cInput.SetAxis ("horizontal", "left", "right");
		cInput.SetAxisSensitivity ("horizontal", 10.0F);
		cInput.SetAxisGravity ("horizontal", 10.0F);
		
		cInput.SetKey ("up", "UpArrow", "Joy1 Axis 2-");
		cInput.SetKey ("down", "DownArrow", "Joy1 Axis 2+");
		cInput.SetAxis ("vertical", "down", "up");
		cInput.SetAxisSensitivity ("vertical", 10.0F);
		cInput.SetAxisGravity ("vertical", 10.0F);
		
		cInput.SetKey ("jump", "Q", "Joystick1Button0");
		cInput.SetKey ("shoot", "Space", "Joystick1Button2");
		cInput.SetKey ("walk", "LeftShift", "None");
		cInput.SetKey ("cam_left", "A", "Joy1 Axis 4-");
		cInput.SetKey ("cam_right", "E", "Joy1 Axis 4+");
		cInput.SetAxis ("cam_orbit", "cam_left", "cam_right");
		cInput.SetAxisSensitivity ("cam_orbit", 20.0F);
		cInput.SetAxisGravity ("cam_orbit", 10.0F);
		
		cInput.SetKey ("cam_up", "Mouse Up", "Joy1 Axis 5-");
		cInput.SetKey ("cam_down", "Mouse Down", "Joy1 Axis 5+");
		cInput.SetAxis ("cam_tilt", "cam_down", "cam_up");
		cInput.SetAxisSensitivity ("cam_tilt", 20.0F);
		cInput.SetAxisGravity ("cam_tilt", 10.0F);
		
		cInput.SetKey ("cancel", "Escape", "JoystickButton7");
	}
	
	// -------------------------------------------------------------------------------
	
	void Update () {
		
		frame_timer += Time.deltaTime;
		// The text appears after 2 s. Past 5 s both checks can pass in one frame, which leaves it
		// hidden, so it is visible from about 2 s to 5 s.
		if(frame_timer > 2 && frame_timer < 7 && !show_text) {
			show_text = true;
			misc_text.SetActive (true);
		}
		if(frame_timer > 5 && show_text) {
			show_text = false;
			misc_text.SetActive (false);
		}
		
		if(cInput.GetButtonDown ("cancel") || Input.GetKeyDown (KeyCode.Return))
		{
			pressed_quit = true;
		}
		
		
		// && binds tighter than ||, so the timeout at 13 s always applies, while a quit press only
		// counts once the opening fade is done.
		if(frame_timer > 13 || pressed_quit && !is_fading) {
			if(!end_animatic) {
				end_animatic = true;
				// Speed 0.005 gives 1 alpha per second, so the screen is black about 1 s before
				// the 1.8 s load threshold.
				StartCoroutine (fade_image (screen_fader, 1, 0.005F, true));
				if(show_text) {
					show_text = false;
					misc_text.SetActive (false);
				}
			}
		}
		
		if(end_animatic) {
			fade_timer += Time.deltaTime;
		}
		
		// The loading text is shown before the synchronous scene load.
		if(fade_timer > 1.8F) {
			misc_text.SetActive (true);
			misc_text_input.GetComponent<Text>().text = ". . . LOADING . . .";
			SceneManager.LoadScene("map_01");
		}
		
		// The rig follows the animated camera every frame, including during the fades.
		cam.position = cam_fbx.position;
		cam.rotation = cam_fbx.rotation;
	}
	
	// -------------------------------------------------------------------------------
	
	IEnumerator fade_image (Image img, float target, float speed, bool ignore_time_scale) {
		// Each frame alpha moves by speed*deltaTime*200 until it passes the target. The loop
		// assigns before stepping, so the last value written is the final step that had not yet
		// crossed the target.
		if (target < img.color.a) {
			float f = img.color.a;
			while (f >= target) {
				Color c = img.color;
				c.a = f;
				img.color = c;
				yield return null;
				f -= speed * Time.deltaTime * 200.0F;
			}
		}
		// Tested after the first branch, so at most one direction runs; if alpha already equals
		// the target, neither branch runs and only is_fading is cleared.
		if (target > img.color.a) {
			float f = img.color.a;
			while (f <= target) {
				Color c = img.color;
				c.a = f;
				img.color = c;
				yield return null;
				f += speed * Time.deltaTime * 200.0F;
			}
		}
		is_fading = false;
	}
	
	// -------------------------------------------------------------------------------
	
	public void load_pref_xml() {
		// Reads every child of each graphic_options element; int.Parse throws on non-numeric text.
		// Resolution, fullscreen and water are matched but not stored.
		XmlDocument xmlDoc = new XmlDocument(); // create an xml document object
		if(File.Exists(filepath_pref))
		{
			xmlDoc.Load(filepath_pref); // load the file.
			XmlNodeList nodes = xmlDoc.GetElementsByTagName("graphic_options");
			foreach(XmlNode node in nodes)
			{
				XmlNodeList childList = node.ChildNodes;
				foreach(XmlNode child_node in childList)
				{
					if(child_node.Name == "resolution") {}
					if(child_node.Name == "fullscreen") {}
					if(child_node.Name == "antialiasing") {
						gm_aa_values_pos = int. Parse(child_node.InnerText);
					}
					if(child_node.Name == "anisofilter") {
						gm_af_values_pos = int. Parse(child_node.InnerText);
					}
					if(child_node.Name == "shadows") {
						gm_shad_values_pos = int. Parse(child_node.InnerText);
					}
					if(child_node.Name == "shadowsClip") {
						gm_shadClip_values_pos = int. Parse(child_node.InnerText);
					}
					if(child_node.Name == "shadowsResol") {
						gm_shadResol_values_pos = int. Parse(child_node.InnerText);
					}
					if(child_node.Name == "vsync") {
						gm_vsync_values_pos = int. Parse(child_node.InnerText);
					}
					if(child_node.Name == "filters") {
						gm_filters_values_pos = int. Parse(child_node.InnerText);
					}
					if(child_node.Name == "water") {}
				}
			}
		}
	}
	
	// -------------------------------------------------------------------------------
	
	void setGraphicPref() {
		// ------------
		// Graphic : Shadows Resolution
		gm_shadResol_values = new List<string> { "Low", "Medium", "High", "Very High" };
		// Set Shadows Resolution
		QualitySettings.SetQualityLevel(gm_shadResol_values_pos);
		
		// ------------
		// Graphic : Antialiasing 
		gm_aa_values = new List<int> { 0, 2, 4, 8 };
		// Set Antialiasing
		QualitySettings.antiAliasing = gm_aa_values[gm_aa_values_pos];
		
		// ------------
		// Graphic : Anisotropic Filtering
		gm_af_values = new List<string> { "Disable", "Enable", "ForceEnable" };
		// Set Anisotropic Filtering
		if(gm_af_values[gm_af_values_pos] == "Disable")
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		// The index is looked up by name; an index outside 0 to 2 throws before any setting is
		// applied.
		if(gm_af_values[gm_af_values_pos] == "Enable")
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		if(gm_af_values[gm_af_values_pos] == "ForceEnable")
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		
		// ------------
		// Graphic : Shadows
		gm_shad_values = new List<string> { "None", "Hard", "Soft" };
		// Set Shadows
		if(gm_shad_values[gm_shad_values_pos] == "None")
		{
			// "None" turns off shadows on every light collected in Awake.
			foreach(Light light in lights)
			{
				light.shadows = LightShadows.None;
			}
		}
		if(gm_shad_values[gm_shad_values_pos] == "Hard")
		{
			foreach(Light light in lights)
			{
				// Awake already filtered the lights by name, so each one here is switched to Hard
				// unless it already is.
				if(light.shadows != LightShadows.Hard && light.name.Contains("shadow")) light.shadows = LightShadows.Hard;
			}
		}
		if(gm_shad_values[gm_shad_values_pos] == "Soft")
		{
			foreach(Light light in lights)
			{
				// Same rule as the Hard branch, using Soft shadows.
				if(light.shadows != LightShadows.Soft && light.name.Contains("shadow")) light.shadows = LightShadows.Soft;
			}
		}
		
		// ------------
		// Graphic : Shadows Clipping Distance
		gm_shadClip_values = new List<int> { 100, 250, 500, 750, 1000 };
		// Set Shadows Clipping Distance
		QualitySettings.shadowDistance = gm_shadClip_values[gm_shadClip_values_pos];
		
		// ------------
		// Graphic : Vsync
		gm_vsync_values = new List<string> { "Disable", "Enable", "Enable every 2" };
		// Set Vsync
		QualitySettings.vSyncCount = gm_vsync_values_pos;
		
		// ------------
		// Graphic : Filters
		gm_filters_values = new List<string> { "Disabled", "Enabled" };
		// Set Filters
		setFilters(0);
	}
	
	// -------------------------------------------------------------------------------
	
	public void setFilters(int value) {
		// value 1 steps forward and -1 steps back, both wrapping around the list; with two
		// entries, 1 + 1 gives 0. Any other value, such as the 0 passed from setGraphicPref,
		// applies the current index unchanged.
		if(value == 1)
		{
			if(gm_filters_values_pos < gm_filters_values.Count - 1) gm_filters_values_pos += value;
			else gm_filters_values_pos = 0;
		}
		if(value == -1)
		{
			if(gm_filters_values_pos > 0) gm_filters_values_pos += value;
			else gm_filters_values_pos = gm_filters_values.Count - 1;
		}
		
		// ------------
		// Graphic : Filters
		if(gm_filters_values_pos == 0)
		{
			// Needs a Bloom component on the main camera; index 0 disables it, and any other index
			// enables it.
			Camera.main.GetComponent<Bloom>().enabled = false;
		}
		else
		{
			Camera.main.GetComponent<Bloom>().enabled = true;
		}
	}
}
