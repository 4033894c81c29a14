using UnityEngine;

public class end_sign : MonoBehaviour
{
	rayman _rayman;
	scene_handler _scene_handler;
	
	bool end_level;
	
	void OnTriggerEnter(Collider obj)
	{
		// The flag and the disabled collider together make the level end only once.
		if(!end_level && obj.tag == "Player")
		{
			_rayman.stop_rayman = true;
			// SendMessage reaches every component on scene_handler that has an "invincible"
			// method.
			GameObject.Find("scene_handler").SendMessage("invincible");
			_rayman.anim.Play("end");
			
			_scene_handler.end_level(); //Ending the level looping music
			
			end_level = true;
			GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		_rayman = GameObject.FindGameObjectWithTag("Player").GetComponent<rayman>();
		_scene_handler = GameObject.Find("scene_handler").GetComponent<scene_handler>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
