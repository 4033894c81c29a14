using UnityEngine;

public class die_fall : MonoBehaviour
{
	private scene_handler _scene_handler;
	private camera _camera;
	private rayman _rayman;
	
	public AudioClip sound_die_water;
	
	public bool water;
	
	void Awake()
	{
		_scene_handler = GameObject.Find("scene_handler").GetComponent<scene_handler>();
		_camera = GameObject.Find("cam_offset").GetComponent<camera>();
		_rayman = GameObject.Find("rayman").GetComponent<rayman>();
	}
	
	//OnTriggerEnter is a method that is called when a collider enters another
	void OnTriggerEnter(Collider hit)
	{
		// The shared die flag makes only the first trigger count, even when several fall zones
		// overlap.
		if(hit.tag == "Player" && !_scene_handler.die) //When the player collider collides
		{
			_scene_handler.die = true;
			_camera.die_fall = true;
			_rayman.die_fall = true;
			_scene_handler.start_musicFading(0f, 1f);
			
			// The water sound plays only for zones flagged as water.
			if(water){PlayClipAt(sound_die_water, hit.transform.position, 0.7f, 0.3f, 100f);}
		}
	}
	
	AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol, float blend_3d, float distance)
	{
		GameObject tempGO = new GameObject("TempAudio"); // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
		aSource.playOnAwake = false;
		aSource.volume = vol;
		aSource.spatialBlend = blend_3d;
		// Doppler is off, so the pitch does not shift as the camera moves.
		aSource.dopplerLevel = 0f;
		aSource.rolloffMode = AudioRolloffMode.Linear;
		aSource.maxDistance = distance;
		aSource.clip = clip; // define the clip
		aSource.Play(); // start the sound
		// The clip must be assigned, because its length sets how long the temporary object lives.
		Destroy(tempGO, clip.length); // destroy object after clip duration
		return aSource; // return the AudioSource reference
	}
}
