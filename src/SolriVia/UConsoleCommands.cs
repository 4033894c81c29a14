/*
 * Base for console command sets: Start caches the sibling UConsole; opening the console saves and
 * zeroes the time scale, closing restores it, and scene_handler is told each time.
 */
using UnityEngine;

namespace SolriVia 
{
	public class UConsoleCommands : MonoBehaviour 
	{
		
		protected UConsole console;
		public float timescale;
		
		void Start()
		{
			console = GetComponent<UConsole>();
		}
		
		void GameSpecificActivate()
		{
			timescale = Time.timeScale;
			Time.timeScale = 0;
			GameObject.Find("scene_handler").SendMessage("console_true");
		}
		
		void GameSpecificDeactivate()
		{
			Time.timeScale = timescale;
			GameObject.Find("scene_handler").SendMessage("console_false");
			GameObject.Find("scene_handler").GetComponent<scene_handler>().hasJustResumed = 0;
		}
	}
}
