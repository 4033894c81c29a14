using UnityEngine;

public class enemy_piranha_splash : MonoBehaviour 
{
	private GameObject splash_circles;
	private GameObject splash_circles_clone;
	private GameObject splash_spray;
	private GameObject splash_spray_clone;
	private Transform cam;
	public float timer;
	private Vector3 hit_point;
	public LayerMask rayLayerMask;
	private float ray_dist;
	public AudioClip sound_splash;

	void Start()
	{
		splash_circles = Resources.Load("splash_circles", typeof(GameObject)) as GameObject;	
		splash_spray = Resources.Load("splash_spray_sprite", typeof(GameObject)) as GameObject;	
		cam = GameObject.Find("camera").transform;
	}

	void Update()
	{
		// Counts up every frame and is reset after each splash, so splashes are at least 0.5 s
		// apart.
		timer += Time.deltaTime;

		// get if entering water
		ray_dist = 3;
		RaycastHit hit;
		hit = new RaycastHit();
		// Casts 3 units straight down, only against rayLayerMask; a hit counts only if its tag
		// contains "water_splash".
		if (Physics.Raycast (transform.position, -Vector3.up,out hit,ray_dist,rayLayerMask)) 
		{
			if(hit.transform.tag.Contains ("water_splash"))
			{
				if(timer > 0.5f)
				{
					hit_point = hit.point;
					
					// add splash if diving
					splash_circles_clone = Instantiate(splash_circles, hit.point + new Vector3(0,0.2f,0), Quaternion.Euler(0,0,0))as GameObject;
					// Only the circles are destroyed here, after 3 s; the spray sprite from
					// add_splash_sprite is not.
					Destroy(splash_circles_clone,3);
					add_splash_sprite(hit_point);
					timer = 0;
				}
			}
		}
	}

	private AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol, float blend_3d, float distance) {
		GameObject tempGO = new GameObject("TempAudio"); // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
		aSource.playOnAwake = false;
		aSource.volume = vol; // set volume
		aSource.spatialBlend = blend_3d; // set 3d blend
		aSource.dopplerLevel = 0;
		aSource.rolloffMode = AudioRolloffMode.Linear; // set rolloffMode
		aSource.maxDistance = distance; //max distance
		aSource.clip = clip; // define the clip
		aSource.Play(); // start the sound
		Destroy(tempGO, clip.length); // destroy object after clip duration
		return aSource; // return the AudioSource reference
	}

	// add sprite to water
	public void add_splash_sprite(Vector3 position)
	{
		// The sound plays at the fish's position, not the hit point: fully 3D, falling linearly to
		// silence at 200 units.
		PlayClipAt (sound_splash,this.transform.position,1,1,200);
		// The spray is raised 3 units above the water and moved 1 unit back along the camera's
		// view direction.
		splash_spray_clone = Instantiate(splash_spray, position + new Vector3(0,3,0) + (-cam.forward)*1, Quaternion.Euler(-90,0,0))as GameObject;
		// This adds to the prefab's scale, so a scale of 1 becomes 3.5 on every axis.
		splash_spray_clone.transform.localScale += new Vector3(2.5f,2.5f,2.5f);
	}



}
