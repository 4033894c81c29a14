/*
 * Runs a melee enemy that patrols waypoints while grounded and the player is within 250 units, and
 * charges the player once touched or hit. Update samples distances every 0.2 s, probes for walls
 * with a forward raycast and switches between "walking" and "attacking". FixedUpdate moves and
 * turns the rigidbody and sets Animator bools from that state. OnTriggerEnter counts hits; a
 * second hit, a die_fall contact or losing the player mid-charge sets "die", which removes the
 * object a second later. target must be assigned before the first Update, because both loops read
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class enemy_livingstone : MonoBehaviour {

	public float walk_speed = 10.0f;
	public float run_speed = 25.0f;
	Animator anim;
	Rigidbody rb;
	BoxCollider bc;
	private Transform rayman;
	private Transform at_center;

	public string state;
	public int hurt_counter;
	private float tick_timer = 2;
	private float wall_timer = 10;
	public float hurt_timer;
	public float rayman_dist = 500;
	public bool grounded;
	public List<GameObject> waypoints;
	public int waypoints_pos;
	public Transform target;
	private Quaternion lookrot;
	private float target_dist_2d;
	public bool wallAhead;
	private Vector3 rotLeft;
	public int patrol_mode;
	public bool go_back;
	public LayerMask rayfloor_layer_mask;
	private Vector3 lookpos;
	private bool can_mumble = true;

	public AudioClip poing01;
	public AudioClip poing02;
	public AudioClip fall;
	public AudioClip mumble_01;
	public AudioClip mumble_02;
	public AudioClip hurt_01;
	public AudioClip hurt_02;
	private int rand_sound;

	void Awake () {
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
		bc = GetComponent<BoxCollider>();
		rayman = GameObject.FindGameObjectWithTag("Player").transform;
		at_center = gameObject.transform.FindChild("livingstone_center");
	}

	void OnTriggerEnter(Collider obj) {

		// Touching the player counts as the first hit only while the counter is zero, so contact
		// alone never kills.
		if (obj.transform.tag == "Player" && hurt_counter == 0) {
			if (state != "die" && hurt_timer > 0.1f) {
				hurt_counter++;
				hurt_timer = 0f;
			}
			if (hurt_counter == 1 ) { 
				state = "attacking";
				target = rayman;
			}
		}
		
		if (obj.transform.tag == "punchball" || obj.transform.tag == "die_fall") {
			// The 0.4 s window stops one punch from counting twice.
			if (state != "die" && hurt_timer > 0.4f) {
				hurt_counter++;
				hurt_timer = 0f;
				rand_sound = (int)Mathf.Round( Random.value );
				if(rand_sound == 0) {
					PlayClipAt(poing01, transform.position, 1.0f, 0.8f, 100f, 1.0f);
					PlayClipAt(hurt_01, transform.position, 1.0f, 0.8f, 100f, 1.0f);
				}
				if(rand_sound == 1) {	
					PlayClipAt(poing02, transform.position, 1.0f, 0.8f, 100f, 1.0f);
					PlayClipAt(hurt_02, transform.position, 1.0f, 0.8f, 100f, 1.0f);
				}
			}

			if (hurt_counter == 1 ) { 
				state = "attacking";
				target = rayman;
			}
		}

		if (obj.transform.tag == "die_fall" || hurt_counter >= 2) {
			if (state != "die") {
				state = "die";
				PlayClipAt(fall, transform.position, 1.0f, 0.8f, 100f, Random.Range(0.8f, 1.4f));
			}
		}

		if (state == "die") {
			if (transform.FindChild("hurting_trigger")) { Destroy( transform.FindChild("hurting_trigger").gameObject ); }
			Destroy (gameObject, 1f);
			// Making the collider a trigger and turning off gravity stop it colliding or falling
			// during the one-second delay before removal.
			bc.isTrigger = true;
			rb.useGravity = false;
		}

	}
	
	// Update is called once per frame
	void Update () {
		tick_timer += Time.deltaTime;
		wall_timer += Time.deltaTime;

		// tick_timer starts at 2, so the first frame computes the distances at once.
		if (tick_timer > 0.2f) {
			tick_timer = 0f;
			rayman_dist = Vector3.Distance(transform.position, rayman.position);
			Vector2 at_2d_pos = new Vector2(transform.position.x, transform.position.z);
			Vector2 target_2d_pos = new Vector2(target.position.x, target.position.z);
			target_dist_2d = Vector2.Distance(at_2d_pos, target_2d_pos);
		}

		if (rayman_dist < 250) {
			RaycastHit hit;
			hit = new RaycastHit();

			if ( state != "walking" ) {
				// The wall probe runs only outside "walking". A surface whose normal has a y below
				// 0.35 counts as a wall, so floors and gentle slopes are skipped.
				if (Physics.Raycast (at_center.position, transform.forward, out hit, 7.0f ) && !hit.transform.tag.Contains("Player") &&  !hit.transform.tag.Contains("noCollision")) {
					if (hit.normal.y < 0.35f && wall_timer > 0.5f) {
						wallAhead = true;
						wall_timer = 0f;
						// A random factor in -1..1 on the left direction gives a sideways vector
						// of random side and length, which both movement states steer toward for
						// half a second.
						rotLeft = Random.Range (-1.0f, 1.0f) * -transform.right;
					} else {
						wallAhead = false;
					}
				} else {
					wallAhead = false;
				}

			} else {
				if (can_mumble) {
					// Only one mumble is pending at a time; play_mumbling re-arms the flag.
					Invoke("play_mumbling", Random.Range(3.0f, 7.0f));
					can_mumble = false;
				}


				if (rayman_dist < 25)  {
					state = "attacking";
					target = rayman;
				}
			}

			// Any other state, including the initial empty one, becomes "walking" once grounded.
			if (state != "die" && state != "attacking" && state != "walking" && grounded) {
				state = "walking";
			}
		}
	}

	void FixedUpdate () {
		hurt_timer += Time.fixedDeltaTime;

		lookpos = target.position - transform.position;
		lookpos.y = 0;

		if (rayman_dist < 250) {

			if (state == "walking" ) {
				if (lookpos.magnitude < 2) {
					if (patrol_mode == 0) {
						// With three waypoints, mode 0 loops through 0, 1, 2, 0, 1.
						if (waypoints_pos < waypoints.Count-1) { waypoints_pos++; target = waypoints[waypoints_pos].transform; }
						else { waypoints_pos = 0; target = waypoints[waypoints_pos].transform; }
					}
					if (patrol_mode == 1) { //PING PONG PATROL
						// With three waypoints, ping-pong gives 0, 1, 2, then one arrival that
						// only sets go_back, then 1, 0, 1, 2; reaching 0 clears go_back.
						if (waypoints_pos < waypoints.Count-1) { 
							if (!go_back) { waypoints_pos++; target = waypoints[waypoints_pos].transform;}
							if (go_back) { 
								waypoints_pos--; target = waypoints[waypoints_pos].transform; 
								if (waypoints_pos == 0) { go_back = false; }
							}
						} else { 
							if (go_back) { waypoints_pos--; target = waypoints[waypoints_pos].transform;}
							go_back = true;
						}
					}

				}

				rb.MovePosition(transform.position + transform.forward * walk_speed * Time.fixedDeltaTime);
				lookrot = Quaternion.LookRotation(lookpos);
				transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime*2);
	
				if ( wall_timer < 0.5f ) {
					lookrot = Quaternion.LookRotation(rotLeft);
					transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime*2);
				}

				anim.SetBool("is_walking", true);
			} else {
				anim.SetBool("is_walking", false);
			}

			if (state == "die") {
				anim.SetBool("is_dying", true);
			}

			if (state == "attacking") {
				rb.MovePosition(transform.position + transform.forward * run_speed * Time.fixedDeltaTime);
				
				// Within 7 units the heading is held, so the charge runs straight on instead of
				// circling the player.
				if (target_dist_2d > 7 && wall_timer > 0.5f) {
					lookrot = Quaternion.LookRotation(lookpos);
					transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime*5);
				} 
				
				if ( wall_timer < 0.5f ) {
					lookrot = Quaternion.LookRotation(rotLeft);
					transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime*10);
				}
				
				anim.SetBool("is_attacking", true);
			} else {
				anim.SetBool("is_attacking", false);
			}

		} else {//too far from rayman

			// Losing the player mid-charge removes the enemy instead of returning it to patrol.
			if (state == "attacking") { state = "die"; }

			if (state == "die") {
				if (transform.FindChild("hurting_trigger")) { Destroy( transform.FindChild("hurting_trigger").gameObject ); }
				anim.SetBool("is_dying", true);
				Destroy (gameObject, 1f);
				bc.isTrigger = true;
				rb.useGravity = false;
			}
		}
	}

	void play_mumbling() {
		rand_sound = Random.Range(0, 2);
		// If the state changed while waiting, can_mumble stays false and no more mumbles are
		// scheduled.
		if (state == "walking") {
			if(rand_sound < 1) {
				AudioExtension.PlayClipAt(mumble_01, transform.position, 1.0f, 0.9f, 75f, 1.0f);
			} else {
				AudioExtension.PlayClipAt(mumble_02, transform.position, 1.0f, 0.9f, 75f, 1.0f);
			}
			can_mumble = true;
		}
	}

	void destroy_enemies () {
		Destroy(gameObject);
	}

	void setInvisible(string value) {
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

		Destroy(tempGO, clip.length / pitch); // destroy object after clip length at this pitch (in seconds)
		return aSource; // return the AudioSource reference
	}
}
