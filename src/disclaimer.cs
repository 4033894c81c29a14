/*
 * Startup disclaimer screen. Awake applies display settings, defaults when save_pref.xml is absent
 * or else the indices saved in it, hides the cursor and starts fade_disclaimer, which fades the
 * black screen_fader out, waits, fades it back and loads the menu. Resolution is an index into
 * Screen.resolutions; fullscreen is an index into a Disable/Enable list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

public class disclaimer: MonoBehaviour
{
	
	[HideInInspector]
	public UnityEngine.Color color_black = new UnityEngine.Color(0f, 0f, 0f);
	[HideInInspector]
	public int gm_resol_values_pos;
	[HideInInspector]
	public int gm_fullscreen_values_pos;
	[HideInInspector]
	public List<string> gm_fullscreen_values;
	[HideInInspector]
	public Resolution[] gm_resol_values;
	[HideInInspector]
	public string filepath_pref;
	Image screen_fader;
	
	
	
	
	void Awake()
	{
		screen_fader = GameObject.Find ("screen_fader").GetComponent<Image>();


		// The preferences sit beside the game data, and whether the file exists alone decides
		// between defaults and saved values.
		filepath_pref = Application.dataPath + "\\save_pref.xml";
		if(!File.Exists(filepath_pref)){
			gm_resol_values = Screen.resolutions;
			// The loop stops at the 1024 x 768 mode. Without one it gives up after a full cycle,
			// back on the mode it began with.
			int tries = gm_resol_values.Length;
			while((gm_resol_values[gm_resol_values_pos].width!=1024 || gm_resol_values[gm_resol_values_pos].height!=768) && tries-- > 0)
			{
				if(gm_resol_values_pos<gm_resol_values.Length-1)
				{
					gm_resol_values_pos++;
				}
				else
				{
					gm_resol_values_pos = 0;
				}
			}
			// Defaults are windowed: setFullScreen(0) applies the chosen mode without stepping the
			// index.
			gm_fullscreen_values= new List<string>{"Disable", "Enable"};
			gm_fullscreen_values_pos = 0;	
			Screen.fullScreen = false;
			setFullScreen(0);		
		}
		else
		{
			load_pref_xml();
			
			
			// The saved resolution index is used on the current mode list. An index saved on a
			// display with more modes falls back to this one's last.
			gm_resol_values = Screen.resolutions;
			gm_resol_values_pos = Mathf.Min(gm_resol_values_pos, gm_resol_values.Length - 1);
			gm_fullscreen_values= new List<string>{"Disable", "Enable"};
			if(gm_fullscreen_values_pos == 0)
				Screen.SetResolution (gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, false);
			if(gm_fullscreen_values_pos == 1)
				Screen.SetResolution (gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, true);						
			
		}		
		
		init ();
		Cursor.visible = false;
	}
	
	
	
	
	/// <summary>
	/// 1 and -1 step the fullscreen index with wraparound (index 1 plus 1 gives 0, index 0 minus 1
	/// gives 1) but apply nothing; 0 applies the current resolution and fullscreen indices. Any
	/// other value does nothing.
	/// </summary>
	public void setFullScreen(int value)
	{
		if(value == 1)
		{
			if(gm_fullscreen_values_pos<gm_fullscreen_values.Count-1)
			{
				gm_fullscreen_values_pos+= value;
			}
			else
			{
				gm_fullscreen_values_pos = 0;
			}
		}
		if(value == -1)
		{
			if(gm_fullscreen_values_pos>0)
			{
				gm_fullscreen_values_pos+= value;
			}
			else
			{
				gm_fullscreen_values_pos = gm_fullscreen_values.Count -1;
			}
		}
		if(value == 0)
		{
			if(gm_fullscreen_values_pos == 0)
				Screen.SetResolution (gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, false);
			if(gm_fullscreen_values_pos == 1)
				Screen.SetResolution (gm_resol_values[gm_resol_values_pos].width, gm_resol_values[gm_resol_values_pos].height, true);						
		}       
	}
	
	public void load_pref_xml()
	{
		XmlDocument preffile = new XmlDocument();
		// A null resolver stops the parser from fetching external DTDs or entities.
		preffile.XmlResolver = null;
		if(File.Exists(filepath_pref)){      
			preffile.Load(filepath_pref);
			XmlNodeList graphic_options = preffile.GetElementsByTagName("graphic_options");
			// Every graphic_options element is read in order, so a later resolution or fullscreen
			// child overrides an earlier one; int.Parse throws on non-numeric text.
			foreach (XmlNode graphic_options_item in graphic_options){
				XmlNodeList options = graphic_options_item.ChildNodes;
				foreach (XmlNode option in options)
				{
					if(option.Name == "resolution")
						gm_resol_values_pos = int.Parse(option.InnerText);
					
					if(option.Name == "fullscreen")
						gm_fullscreen_values_pos = int.Parse(option.InnerText);
				}
			}
			
		}
	}




	/// <summary>
	/// Alpha moves speed * 100 per second of scaled time and snaps to target within 0.05, so the
	/// last frame writes exactly target; at speed 0.006, 1 to 0 takes about 1.6 seconds.
	/// </summary>
	IEnumerator fade_text( UnityEngine.UI.Text txt, float target, float speed, bool ignore_time_scale ) 
	{
		if ( target < txt.color.a )
		{   float a = txt.color.a; 
			while( a >= target )
			{
				UnityEngine.Color c = txt.color;
				if(a < target + 0.05f)
				{
					a = target;
				}
				c.a = a;
				txt.color = c;		             
				yield return null;		
				a -= speed * 100f * Time.deltaTime;	
			}		
		}
		
		if (target > txt.color.a)
		{   float a = txt.color.a;
			while( a <= target )
			{
				UnityEngine.Color c = txt.color;
				if(a > target - 0.05f)
				{
					a = target;
				}
				c.a = a;
				txt.color = c;		             
				yield return null;		
				a += speed * 100f * Time.deltaTime;	
			}			
		}
	}








	/// <summary>
	/// Alpha moves speed * 200 per second with no snap, so the last value written is the last step
	/// not yet past target; at speed 0.006 that is 1.2 per second, about 0.83 seconds for a full
	/// fade.
	/// </summary>
	IEnumerator fade_image( UnityEngine.UI.Image img, float target, float speed, bool ignore_time_scale ) 
	{
		if ( target < img.color.a )
		{   float a = img.color.a; 
			while( a >= target )
			{
				UnityEngine.Color c = img.color;
				c.a = a;
				img.color = c;		   			             
				yield return null;		
				a -= speed * Time.deltaTime * 200f;	
			}		
		}
		
		if (target > img.color.a)
		{   float a = img.color.a;
			while( a <= target )
			{
				UnityEngine.Color c = img.color;
				c.a = a;
				img.color = c;		             
				yield return null;		
				a += speed *  Time.deltaTime * 200f ;	
			}			
		}
	}





	void init()
	{
		
		screen_fader.color = new Color (screen_fader.color.r, screen_fader.color.g, screen_fader.color.b, 1);
		StartCoroutine (fade_disclaimer ());

	}
	
	IEnumerator fade_disclaimer()
	{
		// The fades run as their own coroutines and are not awaited; in scaled time the fader
		// clears in about 0.83 s, stays clear until 4 s, darkens again, and the menu loads at 6 s.
		StartCoroutine (fade_image(screen_fader, 0, 0.006f, true));
		yield return new WaitForSeconds (4f);
		StartCoroutine (fade_image(screen_fader, 1, 0.006f, true));
		yield return new WaitForSeconds (2f);
		SceneManager.LoadScene ("scene/menu");
	}
	
}
