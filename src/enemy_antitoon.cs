/*
 * Drives an enemy that either patrols a list of waypoints (mode 0) or stands guard and walks at
 * the player when close (mode 1). Update refreshes distances on timers, raycasts for floor ahead,
 * ground below and a wall in front, and picks a state string. FixedUpdate reads that state and the
 * current target to turn and move the rigidbody and set the animator flags. Both methods read
 * target from the first frame, so it must already be set; Start sets it to the player only in mode
 * 1. Past 250 units from the player, all of this is skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class enemy_antitoon : MonoBehaviour
{
	Animator anim;
	
	Rigidbody rb;
	
	BoxCollider bc;
	
	public string state;
	public float walk_speed = 10f;
	
	public bool grounded;
	public bool restricted;
	public bool go_back;
	
	public bool wallAhead;
	
	public bool colFloor;
	public bool parented;
	public bool ground_ahead;
	
	public List<GameObject> waypoints;
	public int waypoints_pos;
	
	public int mode; //0 - Patroller, 1 - Guard
	
	/// <summary>
	/// Starting at 2 lets the first Update pass the 0.5 second check, so the distances are filled
	/// at once.
	/// </summary>
	float tick_timer = 2f;
	float tick_timer2;
	float viewDist = 25f;
	float biteDist = 10f;
	/// <summary>
	/// Starting at 10 means a bite is allowed at once, and biteSpeed is cleared on the first frame.
	/// </summary>
	float biteTimer = 10f;
	float rayman_dist;
	float target_dist_2d;
	public float biteSpeed;
	
	/// <summary>
	/// Starting at 10 keeps wall avoidance off until a wall is actually seen.
	/// </summary>
	float wall_timer = 10f;
	Vector3 rotLeft;
	
	/// <summary>
	/// With three waypoints, mode 0 visits 0,1,2,0,1,2 and mode 1 visits 0,1,2,1,0,1,2.
	/// </summary>
	public int patrol_mode; //0 goes forward and back to start node, 1 is 1 once and back the same way
	
	public Transform target;
	Transform rayman;
	Transform at_center;
	
	Quaternion lookrot;
	
	public LayerMask rayWallLayers;
	
	Vector3 lookpos;
	float wpt_dist;
	Vector2 at_2d_pos;
	Vector2 target_2d_pos;
	
	RaycastHit hit;
	
	public AudioClip fall;
	
	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
		
		bc = GetComponent<BoxCollider>();
		
		rayman = GameObject.FindGameObjectWithTag("Player").transform;
		
		at_center = gameObject.transform.FindChild("antitoon_center");
		
		hit = new RaycastHit();
		
		if(mode == 1)
		{
			state = "idle";
			target = rayman;
		}
	}
	
	void OnTriggerEnter(Collider obj)
	{
		if(obj.transform.tag == "punchball" || obj.transform.tag == "die_fall")
		{
			// The state check stops a second hit from destroying the child twice or replaying the
			// sound.
			if(state != "die")
			{
				// The hurting child goes at once, but the body lives one more second so the dying
				// animation can play.
				Destroy(transform.FindChild("hurting_trigger").gameObject);
				Destroy(gameObject, 1f);
				
				state = "die";
				bc.isTrigger = true;
				rb.useGravity = false;
				
				PlayClipAt(fall, transform.position, 1f, 0.9f, 100f, Random.Range(1f, 1.6f));
			}
		}
		
		// The flag is cleared after the first lilypond, so later contacts do not reparent the
		// enemy again.
		if(parented && obj.transform.name.Contains("lilypond"))
		{
			transform.SetParent(obj.transform);
			parented = false;
		}
	}
	
	void OnCollisionStay(Collision obj)
	{
		if(obj.transform.tag.Contains("floor"))
		{
			colFloor = true;
		}
	}
	
	void OnCollisionExit(Collision obj)
	{
		if(obj.transform.tag.Contains("floor"))
		{
			colFloor = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		tick_timer += Time.deltaTime;
		tick_timer2 += Time.deltaTime;
		biteTimer += Time.deltaTime;
		wall_timer += Time.deltaTime;
		
		// The distances are only sampled every 0.5 seconds, so rayman_dist and target_dist_2d can
		// lag by up to that long. target_dist_2d ignores height.
		if(tick_timer > 0.5f)
		{
			tick_timer = 0f;
			rayman_dist = Vector3.Distance(transform.position, rayman.position);
			at_2d_pos = new Vector2(transform.position.x, transform.position.z);
			target_2d_pos = new Vector2(target.position.x, target.position.z);
			target_dist_2d = Vector2.Distance(at_2d_pos, target_2d_pos);
		}
		
		if(rayman_dist < 250f)
		{
			if(tick_timer2 > 0.2f)
			{
				tick_timer2 = 0f;
				RaycastHit hit2;
				hit2 = new RaycastHit();
				//Check there is a floor ahead for the enemy to walk on
				if(Physics.Raycast(transform.position + (transform.forward * 6f) + (Vector3.up * 2f), -Vector3.up, out hit2, 10f, rayWallLayers))
				{
					if(hit2.transform.tag.Contains("floor"))
					{
						ground_ahead = true;
					}else{ground_ahead = false;}
				}else{ground_ahead = false;}
			}
			
			if(target != rayman && !restricted)
			{
				if(rayman_dist < viewDist || state == "flying")
				{
					target = rayman;
				}
			}
			
			if(!restricted)
			{
				if(rayman_dist < biteDist && state != "die" && state != "falling" && state != "flying" && biteTimer > 1f)
				{
					anim.Play("antitoon_bite", 0);
					biteTimer = 0f;
					biteSpeed = 30f;
				}
				
				if(biteTimer > 0.2f)
				{
					biteSpeed = 0f;
				}
			}
			
			//Follow Rayman if he is near otherwise focus on waypoints
			if(target == rayman && mode == 0)
			{
				// Since && binds tighter than ||, this reads: the player is out of view and the
				// enemy is not flying, or the player is less than 4 units below it with no floor
				// ahead and it is not flying. waypoints must not be empty here.
				if(rayman_dist > viewDist && state != "flying" || rayman.position.y + 4f > transform.position.y && !ground_ahead && state != "flying") //When the behaviour should track the next waypoint
				{
					GameObject nearTarget = waypoints[0];
					
					float near = Mathf.Infinity;
					
					foreach (GameObject i in waypoints) //Searches for the designated waypoint
					{
						if(Vector3.Distance(transform.position, i.transform.position) < near)
						{
							near = Vector3.Distance(transform.position, i.transform.position);
							nearTarget = i;
						}
					}
					
					wpt_dist = Vector3.Distance(nearTarget.transform.position, transform.position);
					
					// The nearest waypoint is only taken if it lies within 50 units. Otherwise the
					// enemy keeps chasing the player.
					if(wpt_dist < 50f) {target = nearTarget.transform;}
				}
			}
			
			//Check if grounded
			if(Physics.Raycast(at_center.position, -Vector3.up, out hit, 4f, rayWallLayers))
			{
				if(hit.transform.tag.Contains("floor"))
				{
					grounded = true;
				}else{grounded = false;}
			}else{grounded = false;}
			
			if(Physics.Raycast(at_center.position, transform.forward, out hit, 4f, rayWallLayers))
			{
				if(hit.transform.tag.Contains("wall"))
				{
					// A normal with y under 0.35 marks a steep face. Each detection picks a random
					// sideways steer of up to one unit and blocks new detections for 0.5 seconds.
					if(hit.normal.y < 0.35f && wall_timer > 0.5f)
					{
						wallAhead = true;
						wall_timer = 0f;
						rotLeft = Random.Range(-1f, 1f) * -transform.right;
					}else{wallAhead = false;}
				}else{wallAhead = false;}
			}else{wallAhead = false;}
			
			//State handling
			if(state != "die")
			{
				//Patroller mode
				if(mode == 0 && grounded)
				{
					if(ground_ahead)
					{
						if(state != "walking")
						{
							state = "walking";
						}
					}else{if(rayman.position.y + 4f > transform.position.y) {state = "idle";}}
				}
				
				//Guard mode
				if(mode == 1 && rayman_dist < viewDist && grounded)
				{
					state = "walking";
				}
				
				// Checked last, so being off the ground overrides walking or idle chosen above.
				if(!grounded && !colFloor)
				{
					state = "flying";
				}
			}
		}
	}
	
	void FixedUpdate()
	{
		lookpos = target.position - transform.position;
		lookpos.y = 0f;
		
		if(rayman_dist < 250f)
		{
			//Path-finding for Custom waypoints
			if(mode == 0)
			{
				// The || binds loosest, so a restricted enemy always follows waypoints. A waypoint
				// counts as reached within 2 units on the flat plane.
				if(rayman_dist > viewDist && state == "walking" || restricted)
				{
					//Target the next waypoint in a list to give the appearance of patrolling
					if(lookpos.magnitude < 2f)
					{
						if(patrol_mode == 0)
						{
							//Advance to the next waypoint, wrapping back to the first after the last
							if(waypoints_pos < waypoints.Count - 1)
							{
								waypoints_pos ++;
								target = waypoints[waypoints_pos].transform;
							}else{waypoints_pos = 0; target = waypoints[waypoints_pos].transform;}
						}

						if(patrol_mode == 1)
						{
							if(waypoints_pos < waypoints.Count - 1)
							{
								if(!go_back)
								{
									waypoints_pos ++;
									target = waypoints[waypoints_pos].transform;
								}

								if(go_back)
								{
									waypoints_pos --;
									target = waypoints[waypoints_pos].transform;
									if(waypoints_pos == 0) {go_back = false;}
								}
							}else{if(go_back){waypoints_pos --; target = waypoints[waypoints_pos].transform;} go_back = true;}
						}
					}
				}
			}
			
			//Stand up and face Rayman
			if(mode == 1 && rayman_dist > viewDist && state == "walking")
			{
				// Each step sends the guard back to the first waypoint. On arrival it goes idle
				// and targets the player again.
				waypoints_pos = 0;
				target = waypoints[waypoints_pos].transform;
				
				if(lookpos.magnitude < 2f)
				{
					state = "idle";
					target = rayman;
				}
			}
			
			//Movement
			if(state == "walking") //Rotating/Facing the way of traverse
			{			
				if(target == rayman)
				{
					// While chasing, turning stops within 2 units of the player and while a wall
					// is being avoided.
					if(target_dist_2d > 2f && wall_timer > 0.5f)
					{
						lookrot = Quaternion.LookRotation(lookpos);
						transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime * 10f);
					}
				}else{
					lookrot = Quaternion.LookRotation(lookpos);
					transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime * 10f);
				}
				
				// For 0.5 seconds after a wall is seen, the sideways steer is applied after the
				// target turn, so it wins.
				if(wall_timer < 0.5f && rotLeft.magnitude > 0f) //Avoidance for an objects
				{
					lookrot = Quaternion.LookRotation(rotLeft);
					transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime * 10f);
				}
				
				rb.MovePosition(transform.position + (transform.forward * (walk_speed + biteSpeed) * Time.fixedDeltaTime));
				
				anim.SetBool("is_walking", true);
			}else{anim.SetBool("is_walking", false);}
			
			if(state == "flying")
			{
				if(target_dist_2d > 7f)
				{			
					lookrot = Quaternion.LookRotation(lookpos);
					transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime * 10f);
				}
				
				anim.SetBool("is_flying", true);
				
				// In the air, velocity is overwritten each step with 10 forward and 9 down. Once
				// touching floor, it moves like walking.
				if(!colFloor) {rb.velocity = (transform.forward * 10f) + (transform.up * -9f);}
				if(colFloor) {rb.MovePosition(transform.position + (transform.forward * (walk_speed + biteSpeed) * Time.fixedDeltaTime));}
			}else{anim.SetBool("is_flying", false);}
			
			if(state == "idle") //Face Rayman
			{
				transform.LookAt(new Vector3(rayman.position.x, transform.position.y, rayman.position.z));
				anim.SetBool("is_idle", true);
			}else{anim.SetBool("is_idle", false);}
			
			if(state == "falling") //Turn towards the target while falling
			{
				if(target_dist_2d > 7f)
				{			
					lookrot = Quaternion.LookRotation(lookpos);
					transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime * 10f);
				}
				
				anim.SetBool("is_falling", true);
				
				if(!colFloor) {rb.MovePosition(transform.position + (transform.forward * 2f * Time.fixedDeltaTime));}
				if(colFloor) {rb.MovePosition(transform.position + (transform.forward * walk_speed * Time.fixedDeltaTime));}
			}else{anim.SetBool("is_falling", false);}
			
			if(state == "die") //Die
			{
				anim.SetBool("is_dying", true);
			}
		}else if(state == "falling" || state == "flying")
		{
			Destroy(transform.FindChild("hurting_trigger").gameObject);
			Destroy(gameObject, 1f);
			
			state = "die";
			bc.isTrigger = true;
			rb.useGravity = false;
			anim.SetBool("is_dying", true);
		}
	}
	
	void destroy_enemies() {Destroy(gameObject);} //Event from scene handler when the level ends, destroy the enemies
	
	void setInvisible(string value)
	{
		// The message carries "true" or "false" as text. "true" hides the first skinned mesh
		// found, and other text makes bool.Parse throw.
		gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = !bool.Parse(value);
	}
	
	AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol, float blend_3d, float max_dist, float pitch)
	{
		// Builds a throwaway audio source at pos and removes it after clip.length seconds. The
		// death call passes a random pitch from 1 to 1.6 so repeated falls sound different.
		GameObject tempGO = new GameObject("TempAudio"); // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
		aSource.playOnAwake = false;
		aSource.volume = vol;
		aSource.spatialBlend = blend_3d;
		aSource.rolloffMode = AudioRolloffMode.Linear;
		aSource.maxDistance = max_dist;
		aSource.clip = clip; // define the clip
		aSource.pitch = pitch;
		aSource.Play(); // start the sound
		Destroy(tempGO, clip.length); // destroy object after clip duration
		return aSource; // return the AudioSource reference
	}
}
