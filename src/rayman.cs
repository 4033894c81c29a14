using UnityEngine;

/// <summary>
/// The player. It walks relative to the camera through its CharacterController, jumps, punches
/// (a "punchball" shot along its forward), flies after a jump, rides what it stands on and gets hurt by enemies.
/// </summary>
public class rayman : MonoBehaviour {
	public bool stop_rayman;
	public Animator anim;
	public bool on_plum;
	public Transform plum_transform;
	public bool die_fall;
	public bool die_hurt;
	public bool die;
	/// <summary>
	/// Seconds since the last hit. scene_handler resets it to 10, which means not recently hurt.
	/// </summary>
	public float hurt_timer = 10f;
	public Transform activePlatform;
	public string state = "fall";
	public bool use_gravity = true;
	public Vector3 moveVec;
	public bool invicible;

	public float run_speed = 15f;
	public float walk_speed = 5f;
	public float jump_speed = 20f;
	public float gravity = 50f;
	/// <summary>
	/// How fast the player comes down while flying (use_gravity off).
	/// </summary>
	public float fly_speed = 3f;
	/// <summary>
	/// No new hit counts within this time after the last one.
	/// </summary>
	public float hurt_duration = 2f;
	public bool santa_hat;

	private CharacterController charControl;
	private scene_handler _scene_handler;
	private Transform cam_view;
	private Transform raym_center;
	private GameObject punchball_prefab;
	// set by a jump from the ground until the player lands: only then does jump pressed in the air fly
	private bool jumped;

	// The point of the platform under the player, in the platform's space and in world space,
	// stored after each move so the next frame can follow the platform's own motion.
	private Vector3 activeLocalPlatformPoint;
	private Vector3 activeGlobalPlatformPoint;

	void Awake () {
		anim = GetComponent<Animator>();
		charControl = GetComponent<CharacterController>();
		_scene_handler = GameObject.Find("scene_handler").GetComponent<scene_handler>();
		cam_view = GameObject.Find("camera").transform;
		raym_center = GameObject.Find("raym_center").transform;
		punchball_prefab = Resources.Load("punchball", typeof(GameObject)) as GameObject;
	}

	void Update () {
		hurt_timer += Time.deltaTime;

		if (die_hurt || die_fall) {
			die = true;
		}

		// read before the platform move below, which resets the controller's collision flags
		bool grounded = charControl.isGrounded;

		// follow the platform: move by as much as the stored point of it moved since last frame
		if (activePlatform != null) {
			charControl.Move(activePlatform.TransformPoint(activeLocalPlatformPoint) - activeGlobalPlatformPoint);
		}

		// Input counts only when the player is free, alive, and two frames after a menu or the
		// console closed.
		float h_axis = 0f;
		float v_axis = 0f;
		bool jump_key = false;
		bool shoot_key = false;
		bool walk_key = false;
		if (!stop_rayman && !die && _scene_handler.hasJustResumed >= 2) {
			h_axis = cInput.GetAxis("horizontal");
			v_axis = cInput.GetAxis("vertical");
			jump_key = cInput.GetButtonDown("jump");
			shoot_key = cInput.GetButtonDown("shoot");
			walk_key = cInput.GetKey("walk");
		}

		// move relative to the camera's facing, flattened on the ground
		Vector3 cam_forward = cam_view.forward;
		cam_forward.y = 0f;
		cam_forward.Normalize();
		Vector3 cam_right = new Vector3(cam_forward.z, 0f, -cam_forward.x);
		Vector3 dir = Vector3.ClampMagnitude(cam_forward * v_axis + cam_right * h_axis, 1f);
		float speed = walk_key ? walk_speed : run_speed;
		moveVec.x = dir.x * speed;
		moveVec.z = dir.z * speed;

		// turn toward the move
		if (dir != Vector3.zero) {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 15f);
		}

		if (grounded) {
			// keep pressing on the floor, so isGrounded stays true
			if (moveVec.y < 0f) {moveVec.y = -1f;}
			if (jump_key) {moveVec.y = jump_speed;}
			jumped = jump_key;
			use_gravity = true;
		} else if (jump_key && jumped) {
			// jump pressed again in the air after a jump: fly, coming down slowly until landing
			use_gravity = false;
		}

		if (use_gravity) {
			moveVec.y -= gravity * Time.deltaTime;
		} else {
			moveVec.y = -fly_speed;
		}

		CollisionFlags flags = charControl.Move(moveVec * Time.deltaTime);
		if ((flags & CollisionFlags.Above) != 0 && moveVec.y > 0f) {moveVec.y = 0f;}

		// what the player stands on: ridden, a plum, or a jumper that launches it; the ray passes triggers
		activePlatform = null;
		on_plum = false;
		RaycastHit hit;
		if (charControl.isGrounded && Physics.Raycast(charControl.bounds.center, -Vector3.up, out hit, charControl.bounds.extents.y + 0.5f, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore)) {
			activePlatform = hit.transform;
			activeGlobalPlatformPoint = transform.position;
			activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);

			if (hit.transform.tag == "plum_floor_kickable") {
				on_plum = true;
				plum_transform = hit.transform;
			}

			jumper _jumper = hit.transform.GetComponent<jumper>();
			if (_jumper) {
				// The force scales a normal jump: 1 jumps as high as the jump key.
				moveVec.y = jump_speed * _jumper._jumper_params.force;
			}
		}

		// punch
		if (shoot_key && punchball_prefab) {
			Instantiate(punchball_prefab, raym_center.position + transform.forward * 2f, transform.rotation);
		}

		string new_state;
		if (die) {
			new_state = "die";
		} else if (charControl.isGrounded && moveVec.y <= 0f) {
			if (dir == Vector3.zero) {new_state = "idle";}
			else if (walk_key) {new_state = "walk";}
			else {new_state = "run";}
		} else if (!use_gravity) {
			new_state = "fly";
		} else if (moveVec.y > 0f) {
			new_state = "jump";
		} else {
			new_state = "fall";
		}
		// Animations follow the state only while the player is free, so a clip played by a
		// script (the end sign's "end") stays.
		if (new_state != state && !stop_rayman) {
			anim.Play("raym_" + new_state);
		}
		state = new_state;
	}

	// called when the player touches a trigger
	void OnTriggerEnter (Collider obj) {

		// an enemy's hurting trigger or a hunter bullet
		if (obj.name == "hurting_trigger" || obj.GetComponent<enemy_hunter_bullet>()) {
			if (hurt_timer > hurt_duration && !invicible && !die) {
				hurt_timer = 0f;
				_scene_handler.life_gauge -= 1;
				// updateLifeGauge is private, so it is reached by message, as lums do
				_scene_handler.SendMessage("updateLifeGauge");
			}
		}
	}

	// sent by the console's santa_cap after it flipped the hat
	void set_santa_hat(){
		santa_hat = GameObject.Find("santa_hat").GetComponent<SkinnedMeshRenderer>().enabled;
	}
}
