/*
 * Console commands for the Rayman scenes: each finds scene objects by name or tag and toggles
 * renderers or snow emission, writes scene_handler fields, moves the player, sends or broadcasts
 * messages, or loads a scene, and most log a line with UConsole.NewEvent. Input arrives as text in
 * console.inputArgument. The console field and timescale come from UConsoleCommands, whose open
 * and close handlers save and restore the time scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SolriVia 
{
	public class RaymanCommands : UConsoleCommands
	{
	
		public void santa_cap()
		{
			// GameObject.Find returns only active objects, so the hat object has to stay active
			// and only its renderer is toggled.
			GameObject.Find("santa_hat").GetComponent<SkinnedMeshRenderer> ().enabled = ! GameObject.Find("santa_hat").GetComponent<SkinnedMeshRenderer> ().enabled;
			// Reads the hat's state after the line above has flipped it, so the halo always ends up
			// matching the hat.
			GameObject.Find("santa_hat_halo").GetComponent<MeshRenderer> ().enabled = GameObject.Find ("santa_hat").GetComponent<SkinnedMeshRenderer> ().enabled;
			// Sent with the default option, so Unity logs an error if nothing on rayman handles
			// set_santa_hat.
			GameObject.Find("rayman").SendMessage("set_santa_hat");
			UConsole.NewEvent("santa cap " + GameObject.Find("santa_hat").GetComponent<SkinnedMeshRenderer> ().enabled);		
		}
	
		public void snow()
		{
			// EmissionModule is a struct whose setters write through to the particle system, so
			// flipping this local copy toggles the snow.
			ParticleSystem.EmissionModule snow_system = GameObject.Find("snow").GetComponent<ParticleSystem> ().emission;
			snow_system.enabled = !snow_system.enabled;
			UConsole.NewEvent("snow ");		
		}

		void teleport()
		{
			// Input 3 looks up teleport.003 and input 12 looks up teleport.0012; with no match
			// nothing moves, yet the event is still logged.
			if(GameObject.Find("teleport.00" + console.inputArgument))
			{
				GameObject rayman = GameObject.FindGameObjectWithTag("Player");
				rayman.transform.position = GameObject.Find("teleport.00" + console.inputArgument).transform.position;
				rayman.transform.rotation = GameObject.Find("teleport.00" + console.inputArgument).transform.rotation;
				rayman.GetComponent<rayman>().stop_rayman = false;
				GameObject.Find("cam_offset").GetComponent<camera>().constrain_loc = false;
			}
			UConsole.NewEvent( "Teleport to position " + console.inputArgument );
		}
		
		public void teleport(int number)
		{

		}

		void lifes()
		{
			// int.Parse throws on non-numeric input before the count is written.
			GameObject.Find("scene_handler").GetComponent<scene_handler>().lifes_count = int.Parse(console.inputArgument);
			GameObject.Find("scene_handler").GetComponent<scene_handler>().update_lifes_counter();
			UConsole.NewEvent( "set lifes to" + console.inputArgument );			
		}
		
		public void lifes( int number )
		{			
			
		}

		public void kill_enemies()
		{
			// Only root objects broadcast, and BroadcastMessage covers each root's whole
			// hierarchy, so each object under an active root hears destroy_enemies once;
			// DontRequireReceiver keeps objects without a handler from logging errors.
			GameObject[] everything = (GameObject[])FindObjectsOfType(typeof (GameObject));
			foreach (GameObject go in everything) 
			{				
				if(go && !go.transform.parent)
				{
					go.gameObject.BroadcastMessage("destroy_enemies", options: SendMessageOptions.DontRequireReceiver);
				}
			}
			UConsole.NewEvent( "killed everyone!" );			
		}

		public void k()
		{
			GameObject[] everything = (GameObject[])FindObjectsOfType(typeof (GameObject));
			foreach (GameObject go in everything) 
			{				
				if(go && !go.transform.parent)
				{
					go.gameObject.BroadcastMessage("destroy_enemies", options: SendMessageOptions.DontRequireReceiver);
				}
			}
			UConsole.NewEvent( "killed everyone!" );			
		}

		public void kill_switches()
		{
			// The result holds switches itself plus its active descendants, and each of them
			// broadcasts to its own subtree, so an object d levels below switches hears
			// kill_switches d + 1 times.
			Transform[] switches = GameObject.Find("switches").transform.GetComponentsInChildren<Transform>();
			foreach (Transform sw in switches) 
			{
				if(sw)
				{
					sw.gameObject.BroadcastMessage("kill_switches", options: SendMessageOptions.DontRequireReceiver);
				}
			}
			UConsole.NewEvent( "killed switches" );						
		}



		public void kill_cages()
		{
			GameObject[] everything = (GameObject[])FindObjectsOfType(typeof (GameObject));
			foreach (GameObject go in everything) 
			{				
				if(go && !go.transform.parent)
				{
					go.gameObject.BroadcastMessage("destroy_cages", options: SendMessageOptions.DontRequireReceiver);
				}
			}	
			UConsole.NewEvent( "killed cages" );		
		}

		public void kill_lums()
		{
			GameObject[] everything = (GameObject[])FindObjectsOfType(typeof (GameObject));
			foreach (GameObject go in everything) 
			{				
				if(go && !go.transform.parent)
				{
					go.gameObject.BroadcastMessage("destroy_lums", options: SendMessageOptions.DontRequireReceiver);
				}
			}
			UConsole.NewEvent( "destroyed lums" );		
		}



		public void init()
		{
			// init is sent before load_lums, and both need a receiver on scene_handler.
			GameObject.Find("scene_handler").SendMessage("init");	
			GameObject.Find("scene_handler").SendMessage("load_lums");	
			UConsole.NewEvent( "init" );		
		}

		public void lums_cage()
		{
			// newCageDestroyed saves the scale that the medal's end restores: the one from before the console opened
			Time.timeScale = timescale;
			GameObject.Find("scene_handler").SendMessage("newCageDestroyed");	
			UConsole.NewEvent( "new lums cage" );		
		}

		public void score_max()
		{
			GameObject.Find("scene_handler").GetComponent<scene_handler>().ting_score = 100;
			GameObject.Find("scene_handler").GetComponent<scene_handler>().cages_counter = 6;
			GameObject.Find("scene_handler").GetComponent<scene_handler>().update_cage_counter();
		}
		
		
		
		
		void time_scale()
		{
			// Negative input is made positive, e.g. -2 gives 2. Storing it as timescale too means
			// closing the console restores this value, not the one saved on opening.
			Time.timeScale = Mathf.Abs(float.Parse(console.inputArgument));
			GameObject.Find("UConsole").GetComponent<RaymanCommands>().timescale = Mathf.Abs(float.Parse(console.inputArgument));
			UConsole.NewEvent( "time scale to " + console.inputArgument );
		}
		
		public void time_scale( float number )
		{            
			
		}
		
		public void invincible()
		{
			GameObject.Find("scene_handler").SendMessage("invincible");
			UConsole.NewEvent(  "invincible mode" );
		}
		
		public void fps()
		{
			GameObject.Find("scene_handler").SendMessage("toggleFPS");
			UConsole.NewEvent( "Show/Hide FPS" );
		}
		
		
		public void map_test()
		{
			SceneManager.LoadScene("map_test");
		}
		public void map_01()
		{
			SceneManager.LoadScene("map_01");
		}
	}
}
