using UnityEngine;

/// <summary>
/// A plum moves through the states "growing" → "grownup" → "free" → "sinking". The states are
/// compared as exact strings.
/// </summary>
public class plum : MonoBehaviour {

    public bool grounded = false;
    public float vertical_force;
    public float horizontal_force;
    private float timer_sinking = 0f;
    public bool can_shoot;

    public bool on_water;

    private rayman _rayman;
    public GameObject plum_spawner;
    private float sink_timer;
    private enemy_piranha_splash _splash_spawner;

    private float shoot_timer = 10.0f;

    private Rigidbody rb;

    public GameObject floor_trigger;
    public Transform rayman_transform;
    public Vector3 horizontal_dir = Vector3.zero;

    private float timer_growing = 0f;

    public string state = "growing";
    // Use this for initialization
    void Awake () {

        // Objects named "rayman" and a child "plum_splash_spawner" must exist when Awake runs.
        rayman_transform = GameObject.Find("rayman").transform;
        _rayman = GameObject.Find("rayman").GetComponent<rayman>();
        _splash_spawner = gameObject.transform.FindChild("plum_splash_spawner").GetComponent<enemy_piranha_splash>();
        rb = GetComponent<Rigidbody>();

        // make the rigidbody fixed while the plum grows
        rb.isKinematic = true;
        // The plum stays kinematic and frozen while its spawner scales it up, and it becomes
        // physical in Update once grown.
        rb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;

        // change tag so we are able to punch the plum
        transform.tag = "plum_floor_kickable";
        
    }

    /// <summary>
    /// Time since the plum was released, capped at about 0.3 s. Punches inside that window don't
    /// redirect it.
    /// </summary>
    public float timer_free = 0f;

    // called when colliding with a trigger
    void OnTriggerEnter (Collider obj){

        // if player punches the plum
        if (obj.transform.tag.Contains("punchball")){
            if (state == "free" && timer_free > 0.3f){
                horizontal_dir = obj.transform.forward;
                // change direction so that the plum follows the punch
                horizontal_force = 1.0f;
            }

            if (state == "grownup"){
                // unfreeze the plum's position, keep its rotation frozen

                rb.constraints &= ~(RigidbodyConstraints.FreezePosition);

                // This assignment replaces every constraint, leaving only rotation frozen.
                rb.constraints = RigidbodyConstraints.FreezeRotation;

                // change plum parent to null (so the spawner doesn't count the plum inside)
                transform.SetParent(null);

                // change tag so it is possible to jump on the plum
                transform.tag = "plum_floor_kickable";

                // change plum state

                state = "free";

                timer_free = 0f;

            }
            

        }
    }

    // called when colliding with an object
    void OnCollisionEnter(Collision obj){

        // if the plum collides with the level
        if (obj.transform.tag.Contains("floor") || obj.transform.tag.Contains("wall")){

            // change the horizontal direction depending on the collision normal
            if (obj.contacts[0].normal.normalized.y > -0.75f && obj.contacts[0].normal.normalized.y < 0.75f){
                // Only near-vertical surfaces (normal y between -0.75 and 0.75) deflect the plum.
                // A normal of (1,0,0) gives a direction of (0.75,0,0); floors and ceilings leave
                // the direction unchanged.
                horizontal_dir = obj.contacts[0].normal.normalized * 0.75f;
                horizontal_dir.y = 0f;
            }
        }
    }

	// Update is called once per frame
	void Update () {

        // if plum is growing
        if (timer_growing < 2.0f){
            timer_growing = timer_growing + Time.deltaTime;
        } else {
            // Clamping pins the timer at exactly 2, which the equality check at "grownup" relies
            // on. For example, 1.99 + 0.02 becomes 2.
            timer_growing = Mathf.Clamp(timer_growing, 0f, 2f);

        }

        if (timer_free < 0.3f){
            timer_free += Time.deltaTime;
        }

        // if plum is sinking
        if (state == "sinking"){
            // The plum sinks at 1.5 units/s, so it sits about 4.5 units lower when it is removed
            // after 3 s.
            timer_sinking = timer_sinking + Time.deltaTime;
            transform.position += - Vector3.up * Time.deltaTime * 1.5f;

            // after reaching 3 sec of sinking time, destroy the plum and set the spawner to be able to create a new plum
            if (timer_sinking > 3.0f){
                plum_spawner.GetComponent<plum_spawner>().has_plum = false;
                destroy_plums();
            }
        }

        // if the player punch the plum
        shoot_key = cInput.GetButtonDown("shoot");

        // increase the timer to check where player is punching (back, forward, etc.)
        if (shoot_timer < 1f){
            // shoot_timer starts at 10, so no delayed push is pending before the first punch.
            shoot_timer = shoot_timer + Time.deltaTime;
        }

        // if the plum is fully grown
        if (state == "growing" && timer_growing == 2f){
            state = "grownup";
            rb.isKinematic = false; // make the plum rigidbody non kinematic
                // the plum is now moved with physics
        }
        if (state == "free") {

            // if the plum is free and the player punches it at the same time
            if (_rayman.on_plum == true && shoot_key == true && _rayman.plum_transform == transform){
                // A punch while standing on this plum is recorded here, and the push is applied
                // 0.1 s later.
                shoot_timer = 0f;
                can_shoot = true;
            }
            // if player punched it from behind
            if (shoot_timer > 0.1f && can_shoot == true && timer_free > 0.3f){

                // The push goes opposite to the player's facing, starting at 0.9 and decaying in
                // FixedUpdate.
                horizontal_force = 0.9f;
                horizontal_dir = - rayman_transform.forward;
                can_shoot = false;
            }
        }

        // check for water level
        RaycastHit hit = new RaycastHit();
        // The check runs only until water is found. The 2.5-unit downward ray must hit a
        // die_fall-tagged collider on the water mask; the plum then rests 1.5 above the hit with
        // its height frozen.
        if (on_water == false && Physics.Raycast(transform.position, -Vector3.up, out hit, 2.5f, ray_water_layer_mask)) {
            if (hit.transform.CompareTag("die_fall")){
                on_water = true;

                //freeze the plum's height and rotation
                rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;

                // make the plum floatting on the water
                transform.position = hit.point + new Vector3(0f, 1.5f, 0f);

                // spawn a little splash effect
                _splash_spawner.add_splash_sprite(transform.position - new Vector3(0f, -2f, 0f));
            }
        }

        if (on_water == true){
            if (_rayman.on_plum == false || _rayman.plum_transform != transform){
                if (state != "sinking"){
                    // This counts only while nobody stands on the plum, and FixedUpdate resets it
                    // to 0 while the player is on it. After 4 s unattended, the plum sinks and
                    // turns into a plain "floor".
                    sink_timer = sink_timer + Time.deltaTime;
                    // after 4 sec of sinking time on water surface
                    if (sink_timer > 4f){
                        // start initial sinking effect on level
                        state = "sinking";

                        // change tag to just a normal floor
                        transform.tag = "floor";
                    }
                }
            }
        }
	}
    // Physics update
    void FixedUpdate () {
        
        
        // Only free plums are moved. The horizontal step isn't scaled by time, so force 1.0 moves
        // 0.25 units per fixed step. The vertical step is force * 10 * fixedDeltaTime; for
        // example, 2.0 at a 0.02 s step rises 0.4 units.
        if (state == "free"){
            // The push decays by 0.3 per second and stops at 0, so a 1.0 punch fades in about 3.3
            // s.
            horizontal_force = horizontal_force + (-0.3f) * Time.fixedDeltaTime;
            horizontal_force = Mathf.Clamp(horizontal_force, 0f, 100f);

            // while plum is on the ground
            if (grounded){

                // if the player isn't on the plum
                if (_rayman.on_plum == false || _rayman.plum_transform != transform){
                    // set the force applied to the plum, allowing it to jump
                    vertical_force = 2.0f;
                } else {
                    // While grounded, the bounce is 2.0 with no rider and 1.6 with the player on
                    // it.
                    vertical_force = 1.6f;
                }
            }

            // if the plum isn't grounded
            if (!grounded && !on_water){
                // Gravity-like pull of 6 per second, bounded to -35..50.
                vertical_force = vertical_force + (-6.0f) * Time.fixedDeltaTime;
                vertical_force = Mathf.Clamp(vertical_force, -35f, 50f);

                
            }

            // if on water
            if (!grounded && on_water){
                vertical_force = 0f;

                // set the plum to stay floatting on water
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(transform.position, Vector3.up, out hit, 5.5f, ray_water_level_layer_mask)) {
                    if (hit.transform.CompareTag("water_splash")){
                        // This keeps the plum pinned 2 units below the water_splash surface found
                        // by the upward ray.
                        transform.position = hit.point + new Vector3(0f, -2f, 0f);
                    }
                }

                if (_rayman.on_plum == true && _rayman.plum_transform == transform){
                    sink_timer = 0f;
                }
            }

            // apply the force on the plum's rigidbody
            rb.MovePosition(transform.position + Vector3.up * vertical_force * Time.fixedDeltaTime * 10.0f + horizontal_dir * horizontal_force * 0.25f);
        }
    }
    public bool shoot_key;

    /// <summary>
    /// Set in the Inspector. The first mask finds water below the plum, and the second finds the
    /// water level above it.
    /// </summary>
    public LayerMask ray_water_layer_mask;
    public LayerMask ray_water_level_layer_mask;

    /// <summary>
    /// This frees the spawner and resets its scale to 1, so the spawner's Update creates a new plum
    /// on its next frame.
    /// </summary>
    void destroy_plums(){

        // reset timer so plum_spawner can create a new plum
        plum_spawner.GetComponent<plum_spawner>().has_plum = false;
        plum_spawner.GetComponent<plum_spawner>().state = "growing";
        plum_spawner.GetComponent<plum_spawner>().timer_growing = 0f;
        plum_spawner.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // reset the plum's growing timer
        timer_growing = 0f;

        // destroy plum
        Destroy(gameObject);
    }
}
