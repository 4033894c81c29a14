/*
 * Drives a ranged enemy that wakes when the player is near, aims a rig bone at the player's center
 * point and fires homing bullets on a timer. FixedUpdate advances the timers and the player
 * distance, then calls states() to pick a string state, spawnBullet() when that state is "shoot",
 * trackRayman() to face the player and animate() to mirror the state into Animator bools.
 * OnTriggerEnter feeds punchball hits into the same state string, and the third counted hit sets
 * "die".
 */
using UnityEngine;

public class enemy_hunter : MonoBehaviour {

	private Transform rayman;
	private Transform raym_center;
	private Transform bullet_spawner;
	private float raym_distance;
	public GameObject bullet;
	private Transform kickable;
	public GameObject hunter_fx_shot;
	public GameObject hand_l;
	public GameObject lookat_rayman;
	public GameObject gun;
	
	public string state;
	public float shoot_timer;
	private float hurt_timer;
	private float hurt_duration = 1.2f;
	public int hurt_count;
	private bool stop_hunter;
	private Animator anim;
	private float loading_time = 1.5f;
	public AudioClip gunshot_sound;
	public AudioClip poing01;
	public AudioClip poing02;
	public AudioClip fall_01;
	private int rand_sound;
	/// <summary>
	/// Compared against raym_distance, which is a scaled squared distance and not world units; the
	/// activation limit of 220 in FixedUpdate uses the same scale.
	/// </summary>
	public float viewDist = 140.0f;
	

	// Use this for initialization
	void Start () {
		rayman = GameObject.FindGameObjectWithTag("Player").transform;
		raym_center = GameObject.Find("raym_center").transform;
		bullet_spawner = transform.FindChild("bullet_spawner").transform;
		kickable = transform.FindChild("hunter_kickable").transform;
		hunter_fx_shot = Resources.Load("hunter_fx_shot", typeof(GameObject)) as GameObject; 
		hand_l = transform.FindChild("hunter_offset/hunter_rig/traj.x/spine01.x/spine02.x/look_at_rayman.x/hand.l").gameObject;
		lookat_rayman = transform.FindChild("hunter_offset/hunter_rig/traj.x/spine01.x/spine02.x/look_at_rayman.x").gameObject;
		state = "idle";
		anim = GetComponent<Animator>();
	}
	
	void OnTriggerEnter(Collider obj) {
		// hurt_timer works as an invulnerability window: a punch within 1.2 seconds of the last
		// counted one is ignored, and states() leaves "hurt" alone for that long.
		if (obj.transform.tag == "punchball" && hurt_timer > hurt_duration) {
			hurt_count++;
			state = "hurt";
			hurt_timer = 0;
			// Random.value lies in 0..1, so rounding yields 0 or 1 and exactly one of the two
			// clips plays.
			rand_sound = (int)Mathf.Round( Random.value );
			if(rand_sound == 0) { PlayClipAt(poing01, transform.position, 1.0f, 0.8f, 100f, 1.0f);}
			if(rand_sound == 1) { PlayClipAt(poing02, transform.position, 1.0f, 0.8f, 100f, 1.0f);}
		}
		if (hurt_count == 3 && state != "die") {
			state = "die";
			if (kickable != null) { Destroy(kickable.gameObject); }
			Destroy(gameObject, 0.5f);
			PlayClipAt(fall_01, transform.position, 1.0f, 0.8f, 100f, Random.Range(0.9f, 1.4f));
		}
	}

	void LateUpdate(){
		// LateUpdate runs after the Animator has posed the rig, so this rotation overrides the
		// animated pose of the aiming bone each frame.
		lookat_rayman.transform.LookAt(raym_center.position);
		if (state == "shoot_idle" || state == "shoot") {	
			
			if (shoot_timer > 1.05f) {
				Quaternion rotation = Quaternion.LookRotation(raym_center.position-lookat_rayman.transform.position);
				lookat_rayman.transform.rotation = Quaternion.Slerp(lookat_rayman.transform.rotation, rotation, Time.deltaTime*2);
			}
		}

	}

	void FixedUpdate () {
		if (!stop_hunter) {
			shoot_timer += Time.fixedDeltaTime;
			hurt_timer += Time.fixedDeltaTime;
			// Dividing the squared distance avoids a square root; a squared distance of 122672
			// gives 100, which is inside viewDist 140. While stop_hunter is set, the timers and
			// this value stay frozen.
			raym_distance =  Vector3.SqrMagnitude(transform.position - rayman.position)/1226.72f;
		}

		if (raym_distance < 220) {
			states();

			if (state == "shoot") {
				spawnBullet();
			}
			trackRayman();
			animate();
		}
	}

	void setInvisible(string value) {
		// bool.Parse accepts "true" or "false" in any letter case and throws on anything else;
		// "true" hides the first skinned mesh found.
		gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = !bool.Parse(value);
    }

	AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol, float blend_3d, float max_dist, float pitch){
    
		GameObject tempGO = new GameObject ("TempAudio"); // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
		aSource.playOnAwake=false;
		aSource.volume = vol;
		aSource.spatialBlend = blend_3d;
		aSource.rolloffMode = AudioRolloffMode.Linear;
		aSource.maxDistance = max_dist;
		aSource.clip = clip; // define the clip
		aSource.pitch = pitch;
		
		aSource.Play(); // start the sound

		// Dividing by pitch matches how long the clip actually plays; a 2 s clip at pitch 1.4
		// frees the object after about 1.43 s.
		Destroy(tempGO, clip.length / pitch); // destroy object after clip length at this pitch (in seconds)
		return aSource; // return the AudioSource reference
	}

	void destroy_enemies () {
		Destroy(gameObject);
	}

	void stop_enemies () {
		stop_hunter = true;
	}

	void trackRayman () {
		transform.LookAt(rayman);
		// Keeping only the yaw from LookAt keeps the body upright when the player is above or
		// below.
		transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
	}

	void spawnBullet() {
		// The spawn point sits four units along the gun's up axis and is then aimed at the
		// player's center, so each bullet starts pointed at the target.
		bullet_spawner.position = gun.transform.position+gun.transform.up*4.0f;
		bullet_spawner.LookAt(raym_center.position);
		Instantiate(bullet, bullet_spawner.position, bullet_spawner.rotation);
		GameObject tempObject = Instantiate(hunter_fx_shot, bullet_spawner.position, bullet_spawner.rotation) as GameObject;
		tempObject.transform.localEulerAngles = new Vector3(0, tempObject.transform.localEulerAngles.y, tempObject.transform.localEulerAngles.z);
		Destroy(tempObject, 3.0f);
		Destroy(tempObject.transform.FindChild("fire_offset").gameObject, 0.5f);
		shoot_timer = 0f;
		PlayClipAt(gunshot_sound, bullet_spawner.position, 0.7f, 1.0f, 150f, 1.0f);
	}

	void states () {
		if (raym_distance < viewDist && hurt_timer > hurt_duration ) {

			//SHOOT
			if (shoot_timer > loading_time && state != "die") {
				RaycastHit hit;
				Vector3 fwd = raym_center.position-bullet_spawner.position;
				// If the ray hits nothing within viewDist, the state is kept. A hit on a wall- or
				// floor-tagged object blocks the shot, and any other hit fires.
				if (Physics.Raycast(bullet_spawner.position, fwd, out hit, viewDist)) {
					if (hit.transform.tag.Contains("wall") || hit.transform.tag.Contains("floor")) {
						state = "shoot_idle";
					} else {
						state = "shoot";
					}
				}
			}

			// Right after a shot, shoot_timer is back under loading_time, so "shoot" lasts a
			// single fixed step and shots come about 1.5 s apart.
			if (shoot_timer < loading_time && state != "die") {
				state = "shoot_idle";
			}
		}

		if (raym_distance > viewDist && hurt_timer > hurt_duration && state != "die") {
			state = "idle";
		}
	}

	void animate () {

		if (state == "idle") {
			anim.SetBool("idle", true);
		} else {
			anim.SetBool("idle", false);
		}

		if (state == "shoot") {
			anim.SetBool("shoot", true);
			// Restarts the shot clip from its first frame for every bullet, not only on the
			// transition into "shoot".
			anim.Play("hunter_shoot", 0, 0f);
		} else {
			anim.SetBool("shoot", false);
		}

		if (state == "shoot_idle") {
			anim.SetBool("shoot_idle", true);
		} else {
			anim.SetBool("shoot_idle", false);
		}

		if (state == "hurt") {
			anim.SetBool("hurt", true);
		} else {
			anim.SetBool("hurt", false);
		}

		if (state == "die") {
			anim.SetBool("die", true);
		}
	}
}
