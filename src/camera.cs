using UnityEngine;

public class camera : MonoBehaviour
{
	/// <summary>
	/// The name "rayman" works as a marker throughout: with this target the camera follows the
	/// player's facing, and any other name makes it turn toward that object.
	/// </summary>
	private string target = "rayman"; //Variable to set the target for the camera
	private Transform player; //These variables store transforms or values
	private Transform raym_center;
	private Transform target_obj;
	private Transform constrain_loc_transf;
	private Transform cam_view;
	
	public float height = 5f;
	public float distance_max = 20f;
	
	public float h_axis;
	public float v_axis;
	public float orbit_axis;
	public float tilt_axis;
	public int align;
	public bool always_track;
	
	private float local_height;
	private float local_x;
	private float local_z;
	private float cam_timer;
	private float vAngle;
	private Vector3 cross;
	private float antiShake_timer;
	
	public bool die_fall;
	
	public float currentDistance;
	public bool antiShake;
	public float hitDistance = 20f;
	public float target_distance = 20f;
	
	public int camMode;
	
	public int sensitivity = 1;
	public int x_axis_invert;
	public int invertX = 1;
	public int y_axis_invert;
	public int invertY = -1;
	public float hang_timer = 1f;
	
	public LayerMask layermask;
	
	public float auto_look = 30f;
	
	public bool constrain_loc;
	
	private rayman _rayman;
	
	void Awake() //Getting references
	{
		player = GameObject.FindGameObjectWithTag("Player").transform;
		raym_center = GameObject.Find("raym_center").transform;
		target_obj = GameObject.Find(target).transform;
		cam_view = GameObject.Find("camera").transform;
		
		_rayman = GameObject.Find("rayman").GetComponent<rayman>();
		
		// Unity needs one entry per layer, 32 in all. A 0 entry makes that layer use the camera's
		// far clip plane.
		cam_view.GetComponent<Camera>().layerCullDistances = new float[32] {
			2000f, //0
			250,   //1
			500f,  //2
			0f,    //3
			0f,    //4
			0f,    //5
			0f,    //6
			0f,    //7
			0f,    //8
			0f,    //9
			0f,    //10
			0f,    //11
			0f,    //12
			0f,    //13
			0f,    //14
			0f,    //15
			300f,  //16
			0f,    //17
			0f,    //18
			3000f, //19
			0f,    //20
			0f,    //21
			0f,    //22
			0f,    //23
			0f,    //24
			0f,    //25
			0f,    //26
			0f,    //27
			0f,    //28
			0f,    //29
			0f,    //30
			0f     //31
		};
	}
	
	// Use this for initialization
	void Start ()
	{
		transform.LookAt(raym_center.position); //Rotates the camera to look at the target
	}
	
	//Event methods
	void cam_height(float value) {height = value;}
	
	void cam_distance(float value) {distance_max = value;}
	
	void cam_target(string value)
	{
		if(camMode == 0)
		{
			if(value != string.Empty)
			{
				target = value;
				target_obj = GameObject.Find(target).transform;
			}
			// Setting the timer past the 2 s idle threshold in orbit() starts auto-alignment
			// toward the new target at once, with no wait.
			if(value != "rayman") {cam_timer = 2.1f;}
		}
	}
	
	void cam_auto_look(float value) {auto_look = value;}
	
	void cam_constrain_loc(string value)
	{
		// Any value except "free" is looked up as an object name, and the camera is pinned to that
		// object's position every frame.
		if(value != "free"){constrain_loc_transf = GameObject.Find(value).transform; constrain_loc = true;}
		else{constrain_loc = false;}
	}
	
	//Update runs once per frame
	void Update ()
	{
		h_axis = cInput.GetAxis("horizontal");
		v_axis = cInput.GetAxis("vertical");
		orbit_axis = cInput.GetAxis("cam_orbit");
		// Keeps the orbit rate in orbit() at or below the full-deflection speed.
		orbit_axis = Mathf.Clamp(orbit_axis, -1f, 1f); //Clamps the value between -1 and 1
		tilt_axis = cInput.GetAxis("cam_tilt");
	}
	
	//Lateupdate is an update that is delayed to happen after every update has occurred
	void LateUpdate()
	{
		// hang_timer ramps back to 1 within a second. It is the blend weight for the rotation
		// slerp and the mode 2 height, and 1 means snap fully.
		hang_timer = hang_timer + Time.deltaTime; //Increases hang_timer by the amount of Time.deltaTimes by the system
		hang_timer = Mathf.Clamp(hang_timer, 0f, 1f); //Clamps the value between 0 and 1
		
		Vector3 look_dir = transform.forward; //sets the directions for the camera etc.
		// Angles are measured only in the horizontal plane, so pitch does not affect
		// auto-alignment.
		look_dir.y = 0f;
		Vector3 rayman_forward = player.forward;
		rayman_forward.y = 0f;
		// Aims from a point auto_look units behind the player. With auto_look 30, the camera looks
		// along a line from 30 units behind the player through to the target.
		Vector3 to_target_dir = target_obj.position - (player.position - (player.forward * auto_look));
		to_target_dir.y = 0f;
		
		currentDistance = Vector3.Distance(transform.position, raym_center.position); //Sets currentDistance to the distance between two points in the given arguments
		
		//sets vAngle to the angle between the given arguments from the center of the circle
		if(camMode == 0) //Behaviour for the current camera mode
		{
			if(target == "rayman")
			{
				if(!_rayman.on_plum)
				{
					vAngle = Vector3.Angle(look_dir, rayman_forward);
					cross = Vector3.Cross(look_dir, rayman_forward);
				}else
				{
					// On a plum the camera lines up with the opposite of the player's facing.
					vAngle = Vector3.Angle(look_dir, -rayman_forward);
					cross = Vector3.Cross(look_dir, -rayman_forward);
				}
			}else{
				vAngle = Vector3.Angle(look_dir, to_target_dir);
				cross = Vector3.Cross(look_dir, to_target_dir);
			}
		}
		
		if(camMode == 1) //Behaviour for the other camera mode
		{
			if(!_rayman.on_plum)
			{
				vAngle = Vector3.Angle(look_dir, rayman_forward);
				cross = Vector3.Cross(look_dir, rayman_forward);
			}else
			{
				vAngle = Vector3.Angle(look_dir, -rayman_forward);
				cross = Vector3.Cross(look_dir, -rayman_forward);
			}
		}
		
		// Vector3.Angle is unsigned (0 to 180). The sign of the cross product's y tells the side,
		// which makes vAngle range from -180 to 180.
		if(cross.y < 0.0f){vAngle = - vAngle;}
		
		if(!die_fall) //On Rayman's death, the camera will stop controlling
		{
			if(camMode == 0 || camMode == 1) //For both camera modes
			{
				if(!constrain_loc) //Is the camera in a constricted location
				{		
					// The first term pulls the camera along its flat forward at 3 times the
					// distance error per second (current 25, target 20 gives 5 units/s). The
					// second swings it sideways at 0.75 times vAngle per second (40 degrees gives
					// 30 units/s), but only while align is 1.
					transform.position = (transform.position + ((look_dir * ((currentDistance - target_distance) * 3f)) * Time.deltaTime) + ((vAngle * -transform.right) * 0.75f * Time.deltaTime) * align);
						
					// Height eases toward the player centre plus height at twice the gap per
					// second. Anti-shake freezes it unless the camera is beyond distance_max.
					if(!antiShake || currentDistance > distance_max){transform.position = new Vector3(transform.position.x, transform.position.y + (((raym_center.position.y + height) - transform.position.y) * Time.deltaTime * 2f), transform.position.z);} //Keeps Rayman in view
						
					orbit(h_axis, v_axis, orbit_axis, tilt_axis); //Calling the orbit method to control orbiting
					set_distance(); //Setting the distance from Rayman
						
				}else{transform.position = constrain_loc_transf.position;}
			}
				
			if(camMode == 2) //For a third camera behaviour
			{
				if(!constrain_loc) //Is the camera in a constricted location
				{
					local_height = Mathf.Clamp(local_height, -distance_max, distance_max); //Clamping the values between the spherical radius min and max
						
					// hang_timer blends the new height with the previous y. At 1 the camera
					// follows fully; near 0 it holds its height.
					transform.position = new Vector3(raym_center.position.x + local_x, ((raym_center.position.y + local_height) * hang_timer) + (transform.position.y * (1f - hang_timer)), raym_center.position.z + local_z);
					
					transform.position = transform.position + ((look_dir * ((currentDistance - target_distance) * 4f)) * Time.deltaTime); //Keep a steady distance from Rayman
				
					orbit(h_axis, v_axis, orbit_axis, tilt_axis); //Calling the orbit method to control orbiting
					set_distance(); //Setting the distance from Rayman
						
					// Offsets are stored after moving, so next frame the camera keeps the same
					// offset from the player's new position and moves with the player.
					local_height = transform.position.y - raym_center.position.y;  //Updating the Spherical radius values to that of the current position
					local_x = transform.position.x - raym_center.position.x;
					local_z = transform.position.z - raym_center.position.z;
						
				}else{transform.position = constrain_loc_transf.position;}
			}
				
			Quaternion targetRot = Quaternion.LookRotation(raym_center.position - transform.position); //The direction the camera should be facing
			// Uses hang_timer as the slerp factor, so at 1 the camera faces the player exactly.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, hang_timer); //Setting the camera's rotation to that of the targetRotation, smoothing it out with quaternions
		}
	}
	
	//Method that controls the orbiting of the camera
	void orbit(float h_axis, float v_axis, float orbit_axis, float tilt_axis)
	{
		// Any move or orbit input cancels anti-shake. Tilt input does not.
		if (!((h_axis == 0) && (v_axis == 0) && (orbit_axis == 0))) {antiShake = false;} //When any orbiting input occurs
		
		if(orbit_axis != 0f) //Orbit the camera around Rayman
		{
			// Moves 40 units/s at full deflection, scaled by sensitivity. invertX flips the
			// direction.
			transform.position = transform.position + ((invertX * transform.right) * orbit_axis * Time.deltaTime * 40f * sensitivity);
		}
		
		if(tilt_axis != 0f && camMode == 2) //Tilt up or down facing Rayman when in mode 2
		{
			tilt_axis *= invertY;
			
			float tilt = transform.localEulerAngles.x; // x value is the current tilt angle
			
			// localEulerAngles gives 0 to 360, so 350 becomes -10.
			if(tilt > 180f) {tilt += -360f;} // Convert the angle from 0-360 to -180 and 180
			
			// Downward input is accepted only while the angle is above -40, and upward input only
			// while it is below 70.
			if(tilt > -40f && tilt_axis < 0f || tilt < 70f && tilt_axis > 0f)
			{transform.position = transform.position + (transform.up * tilt_axis * Time.deltaTime * 40f * sensitivity);}
		}
		
		if(camMode == 0 || camMode == 1)
		{
			// With an occluder under 8 units away, the camera is pushed 10 units sideways per
			// call, not scaled by deltaTime. It goes in the orbit direction, or to the right with
			// no orbit input.
			if(hitDistance < 8f) //Anti shake values
			{
				if(orbit_axis != 0f) {transform.position = transform.position + (transform.right * 10f * (orbit_axis * invertX));}
				if(orbit_axis == 0f) {transform.position = transform.position + (transform.right * 10f);}
			}
		}
		
		if(camMode == 0) //Only in mode 0, controls the magnetism of the camera when not orbiting, tracking to rayman
		{
			if(target == "rayman")
			{			
				// Player input or active anti-shake cancels alignment and restarts the idle
				// countdown, unless always_track is set.
				if (((h_axis != 0) || (v_axis != 0) || (orbit_axis != 0)) || antiShake)
				{
					if(!always_track) {cam_timer = 0.0f; align = 0;}
				}else{
					cam_timer += Time.deltaTime;
					if(hitDistance < 8f) {antiShake = true;}
				}
			}
			
			if(target != "rayman")
			{
				if(orbit_axis != 0f || antiShake)
				{
					if(!always_track) {cam_timer = 0.0f; align = 0;}
				}else{
					cam_timer += Time.deltaTime;
					if(hitDistance < 8f) {antiShake = true;}
				}
			}
			
			// Auto-alignment begins after more than 2 s without input.
			if(cam_timer > 2f && !antiShake) {align = 1;}
		}
		
		// Mode 1 never auto-aligns.
		if(camMode == 1) {align = 0;}
	}
	
	//Method that ensures that the camera distance from Rayman is prevented from being passed by raycasting
	void set_distance()
	{
		RaycastHit hit; //Setting the variable for the type
		hit = new RaycastHit(); //Setting the type
		
		Vector3 direction = transform.position - raym_center.position; //Creating the direction from raym_center to the camera's position
		
		//Raycasting
		if(Physics.Raycast(raym_center.position, direction, out hit, 100f, layermask))
		{			
			// Only objects whose tag contains "camHider" limit the distance. Any other hit counts
			// as open space, with no point to snap to.
			if(hit.transform.tag.Contains("camHider")){hitDistance = hit.distance;} //Hit distance is equal to the distance between Rayman and the objects that hide Rayman
			else{hitDistance = distance_max; hit = new RaycastHit();}
		}else{hitDistance = distance_max;}
		
		
		if(hitDistance > 0f)
		{
			if(hitDistance < distance_max || hitDistance < currentDistance)
			{
				if(hitDistance < currentDistance) //Anti-clipping
				{
					// When no camHider was hit, hitDistance is distance_max and the point stays at
					// zero, so no snap happens even if the camera is farther away.
					if(hit.point.magnitude > 0f) //If there is a point to raycast to
					{
						// The camera jumps straight to the occluder so it cannot sit behind
						// geometry.
						transform.position = hit.point; //Set the camera to that point and stop
						target_distance = hitDistance; //Set the target distance to the hit point distance between Rayman and the collider
						// A second snap within 1 s of the previous one turns on anti-shake.
						if(antiShake_timer < 1f) {antiShake = true;} //Anti-shaking method
						antiShake_timer = 0f;
					}
				}
				
				if(hitDistance > target_distance)
				{
					// Eases outward at twice the gap per second. A 10 unit gap starts at 20
					// units/s.
					target_distance = target_distance + ((hitDistance - target_distance) * Time.deltaTime * 2f); //Lerp between target_distance and the hit distance
					antiShake_timer += Time.deltaTime;
				}
			}
		
			if(hitDistance >= distance_max) //If hit distance is greater than the maximum distance
			{
				target_distance = target_distance + ((distance_max - target_distance) * Time.deltaTime * 2f); //Lerp between the target_distance and the distance max
				antiShake_timer += Time.deltaTime;
			}
		}
	}
}
