/*
 * Moves a jumping enemy along waypoints by writing its position directly each fixed step instead
 * of using physics forces. Mode 0 leaps from waypoint to waypoint in a pitched arc and loops. Mode
 * 1 rises and falls vertically back to its first waypoint. Both modes snap onto the target on
 * landing and pause 0.7 s as "wait" before the next jump. A punchball contact destroys it at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class enemy_piranha : MonoBehaviour {

	public float jump_speed = 10.0f;
	public float jump_angle = 45f;
	public float jump_height = 10f;
	Rigidbody rb;
	public string state;
	public int hurt_counter;
	float tick_timer = 2;
	public int mode;
	public float hurt_timer;
	public float rayman_dist;
	public float vertical_force;
	private float wait_timer;

	public List<GameObject> waypoints;
	public int waypoints_pos;
	public Transform target;
	private Quaternion lookrot;
	private Vector3 lookpos;
	private Vector3 lookpos_2d;
	private Transform rayman;
	private GameObject smoke;
	public AudioClip fish_punch;

	void Awake () {
		rb = GetComponent<Rigidbody>();
		rayman = GameObject.FindGameObjectWithTag("Player").transform;
		smoke = Resources.Load("billboard_smoke", typeof(GameObject)) as GameObject;
	}

	// Use this for initialization
	void Start () {
		// target must be assigned even for mode 1, since this runs before mode 1 replaces it.
		transform.LookAt(target.transform);
		state = "jump";
		if (mode == 1) {
			target = waypoints[0].transform;
			vertical_force = jump_height;
		}
	}
	
	void OnTriggerEnter(Collider obj) {
		if (obj.transform.tag == "punchball") {
			state = "die";
		}

		if (state == "die") {
			if (transform.FindChild("hurting_trigger")) { Destroy( transform.FindChild("hurting_trigger").gameObject ); }
			rb.useGravity = false;
			Instantiate(smoke, transform.position, transform.rotation);
			// A spatial blend of 0 plays the sound fully 2D. It lives on its own temporary object,
			// so it survives the Destroy below.
			PlayClipAt(fish_punch, transform.position, 6.0f, 0.0f, 200f);
			Destroy(gameObject);
		}		

	}

	void Update () {
		tick_timer += Time.deltaTime;
		if (tick_timer > 0.2f) {
			tick_timer = 0f;
			rayman_dist = Vector3.Distance(transform.position, rayman.position);
		}
	}

	void FixedUpdate () {
		hurt_timer += Time.fixedDeltaTime;
		wait_timer += Time.fixedDeltaTime;

		// rayman_dist starts at zero, so the fish acts until the first 0.2 s sample says
		// otherwise.
		if (rayman_dist < 250) {
			lookpos = target.position - transform.position;
			lookpos_2d = lookpos;
			lookpos_2d.y = 0;

			if (wait_timer > 0.7f && state == "wait") { state = "jump"; }

			if (state == "jump") {
				// Arrival is tested on horizontal distance only, so the height of the arc does not
				// matter.
				if (mode == 0 && lookpos_2d.magnitude < 1) {
					transform.position = target.position;
					wait_timer = 0f;
					state = "wait";
					if (waypoints_pos < waypoints.Count-1) { waypoints_pos++; target = waypoints[waypoints_pos].transform; }
					else { waypoints_pos = 0; target = waypoints[waypoints_pos].transform; }
				}
				if (mode == 1) {
					// Landing is the first step that drops below the target's height.
					if (transform.position.y < target.position.y) {
						transform.position = target.position;
						wait_timer = 0f;
						state = "wait";
						vertical_force = jump_height;
					}
				}
			}

			if (state == "jump") {
				if (mode == 0) {
					transform.position += transform.forward*(jump_speed*1.5f)*Time.fixedDeltaTime;
					// Mode 0 needs at least two waypoints, and the arc span always comes from the
					// first two.
					Vector3 originPos = waypoints[0].transform.position;
					Vector3 destinationPos = waypoints[1].transform.position;
					Vector3 j_originPos = new Vector3(transform.position.x, 0, transform.position.z);
					Vector3 j_destinationPos = new Vector3(target.position.x, 0, target.position.z);
					float distance = Vector3.Distance(originPos, destinationPos);
					float current_dist = Vector3.Distance(j_originPos, j_destinationPos);
					transform.LookAt(target.transform);
					// With a span of 20 and an angle of 45, pitch is -45 (nose up) 20 units out, 0
					// at 10 units and 45 (nose down) on arrival. Moving along forward therefore
					// traces an arc.
					Quaternion newRotation = Quaternion.Euler(jump_angle*((distance/2) - current_dist)/(distance/2), transform.localEulerAngles.y, transform.localEulerAngles.z);
					transform.localRotation = newRotation;	
				}

				if (mode == 1) {
					// vertical_force is added to y per step, not per second. With jump_height 10,
					// jump_speed 10 and a 0.02 s step, the fish rises 9.9, then 0.1 less each
					// step, and peaks after about 100 steps.
					vertical_force -= Time.fixedDeltaTime*0.5f*jump_speed;
					vertical_force = Mathf.Clamp(vertical_force, -jump_speed, jump_speed);
					transform.position += new Vector3(0, vertical_force, 0);
					Quaternion newRotation = Quaternion.LookRotation(Vector3.up);
					transform.rotation = newRotation;	
				}
			}
		}

	}

	void destroy_enemies () {
		Destroy(gameObject);
	}

	void setInvisible(string value) {
    }

	AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol, float blend_3d, float distance){
    
		GameObject tempGO = new GameObject ("TempAudio"); // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
		aSource.playOnAwake=false;
		aSource.volume = vol;
		aSource.spatialBlend = blend_3d;
		aSource.dopplerLevel = 0.0f;
		aSource.rolloffMode = AudioRolloffMode.Linear;
		aSource.maxDistance = distance;
		aSource.clip = clip; // define the clip
		
		aSource.Play(); // start the sound
		Destroy(tempGO, clip.length); // destroy object after clip length (in seconds)
		return aSource; // return the AudioSource reference
	}
}
