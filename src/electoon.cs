using UnityEngine;

public class electoon : MonoBehaviour
{
	public string state = "cage";
	public Animator anim;
	
	private Rigidbody rb;
	public float walk_speed = 10f;
	
	public bool grounded;
	
	private Transform rayman;
	public float rayman_dist_2d;
	
	public bool enable_end_sign;
	
	public float random;
	private int random_rot;
	
	private bool free;
	private float life_timer; //How long before the toon dies
	private float die_timer; //When the toon finishes dying
	
	private float rotTimer;
	
	public Vector3 cagePos;
	
	//Random lifetime offset and the rotation to face
	private float randTime;
	private Quaternion lookrot;

	//Awake is where values and components are setup
	void Awake()
	{
		anim = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
		// A caged electoon has no gravity or collisions until it is freed.
		rb.useGravity = false;
		rb.detectCollisions = false;
		randTime = Random.value; //Random value between 0 and 1
		random_rot = (int)Mathf.Round(Random.value); //Setting the random_rot between 0 and 1
		rayman = GameObject.FindGameObjectWithTag("Player").transform;
		// Round of a value in 0 to 1 gives 0 or 1, so this yields -1 or 1.
		if(random_rot == 0) {random_rot = -1;} else {random_rot = 1;}
	}
	
	//Update is where input values are updated every frame
	void Update ()
	{
		if(state == "set_free") //When state has been told that it should be set free
		{
			// The state changes to "free" below, so this launch runs for one frame only.
			transform.position += transform.forward * 4f; //Forward push
			// Integer Range excludes its maximum, so this gives 5 to 9 sideways and 50 to 74
			// upward.
			rb.velocity = new Vector3(Random.Range(5, 10), Random.Range(50, 75), Random.Range(5, 10)); //Random floating up
			rb.useGravity = true;
			rb.detectCollisions = true;
			state = "free";
			free = true;
			// Keeps only the yaw so the electoon stands upright after launch.
			transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
			lookrot = Quaternion.LookRotation(transform.forward);
		}
		
		if(free)
		{
			life_timer += Time.deltaTime;
			rotTimer += Time.deltaTime;
			
			RaycastHit hit; //RayCasting for a floor below
			
			if(Physics.Raycast(transform.position, -Vector3.up, out hit, 2f))
			{
				if(hit.transform.tag.Contains("floor")) {grounded = true;}else{grounded = false;}
			}else{grounded = false;}
			
			if(grounded) //When the electoon is near the floor, set to walking
			{
				state = "walking";
			}
			
			// At exactly 0.2 plus random, neither line fires and the previous state is kept.
			if(!grounded && life_timer < 0.2f + random) {state = "falling";} //When life_timer shows that the electoon has been flying for a little
			if(!grounded && life_timer > 0.2f + random) {state = "flying";} //When state has passed confusion
			
			// Wiping overrides every other state after 5 to 7 s. With randTime 0.5 that is 6 s.
			if(life_timer > 5f + (randTime * 2f)) {state = "wiping";} //Setting the electoon to die
		}
	}
	
	//FixedUpdate is a more even type of update used for physics
	void FixedUpdate()
	{
		if(free)
		{			
			// The player distance is refreshed only every 0.2 s, and stays stale in between.
			if(rotTimer > 0.2f) //After a certain amount of time has passed again
			{
				Vector3 dir2d = transform.position - rayman.position; //Set the distance from Rayman
				dir2d.y = 0f;
				rayman_dist_2d = dir2d.magnitude;
				rotTimer = 0f;
			}
			
			if(state == "walking") //When the electoon can walk
			{
				rb.MovePosition(transform.position + (transform.forward * walk_speed * Time.fixedDeltaTime)); //Move the electoon
				
				transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime * 10f); //Rotate controls of the electoon
				
				anim.SetBool("is_walking", true); //Playing the correct animation
				
				if(!enable_end_sign) //If the normal behaviour should be followed and the electoon should face Rayman if not already
				{
					if(rayman_dist_2d > 4f) //When Rayman is more than 4 units away, the electoon should face rayman
					{
						Vector3 dir2d = rayman.position - transform.position;
						dir2d.y = 0f;
						lookrot = Quaternion.LookRotation(dir2d);
					}
				}else
				{
					if(rayman_dist_2d > 4f) //When Rayman is more than 4 units away, the electoon should face rayman
					{
						Vector3 dir2d = rayman.position - transform.position;
						dir2d.y = 0f;
						lookrot = Quaternion.LookRotation(dir2d);
					}
					
					// With the end sign enabled, the electoon faces the player beyond 4 units and
					// turns away within 2. Between those it keeps its heading.
					if(rayman_dist_2d < 2f) //When rayman starts getting too close (2 units away), run away again
					{
						Vector3 dir2d = rayman.position - transform.position;
						dir2d.y = 0f;
						lookrot = Quaternion.LookRotation(-dir2d);
					}
				}
			}else{anim.SetBool("is_walking", false);}
			
			if(state == "falling")
			{
				anim.SetBool("is_falling", true);
			}else{anim.SetBool("is_falling", false);}
			
			if(state == "flying") //When the electoon is not grounded and let free
			{
				//Slow floating descent for electoon
				if(!enable_end_sign) {rb.velocity = new Vector3(rb.velocity.x, -5f + (random * 2f), rb.velocity.z);}
				else{rb.velocity = new Vector3(rb.velocity.x, -7f + (random * 2f), rb.velocity.z);}
				
				// The electoon moves four times faster while above the player than below.
				if(transform.position.y > rayman.position.y)
				{
					rb.MovePosition(transform.position + (transform.forward * (walk_speed * 2f) * Time.fixedDeltaTime)); //Move the electoon faster
				}else{rb.MovePosition(transform.position + (transform.forward * (walk_speed * 0.5f) * Time.fixedDeltaTime));}
				
				if(rayman_dist_2d > 4f) //If Rayman is more than 4 units away
				{		
					if(transform.position.y > rayman.position.y)
					{
						Vector3 dir2d = rayman.position - transform.position;
						dir2d.y = 0f;
						lookrot = Quaternion.LookRotation(dir2d);
					}
					
					transform.rotation = Quaternion.Slerp(transform.rotation, lookrot, Time.fixedDeltaTime * 10f);
				}
				
				anim.SetBool("is_flying", true);
			}else{anim.SetBool("is_flying", false);}
			
			if(state == "wiping") //When the electoon is wiping due to 'dying'
			{
				die_timer += Time.fixedDeltaTime; //Increment the timer var
				rb.useGravity = false;
				rb.detectCollisions = false;
				anim.speed = 1f; //Normal speed for the die animation
				anim.SetBool("is_wiping", true); //Activate the is_wiping animation
			}
			
			// die_timer advances only while wiping, so the object is destroyed 0.4 s after wiping
			// starts.
			if(die_timer > 0.4f) //When the electoon has finished wiping, destroy
			{
				Destroy(gameObject);
			}
		}
	}
	
	void destroy_electoons(){Destroy(gameObject);} //Event from scene handler when the level ends, destroy the electoons
}
