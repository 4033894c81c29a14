/*
 * Moves a fired bullet forward at constant speed while steadily turning it toward the player's
 * center, and tears it down on contact or after four seconds. explode() is the only teardown path;
 * the alive flag and the destroyed mesh keep it from running twice.
 */
using UnityEngine;

public class enemy_hunter_bullet : MonoBehaviour {

	public float speed = 10.0f;
	private float timer;
	public AudioClip impact_sound;
	Rigidbody rb;
	ParticleSystem ps;
	BoxCollider box_collider;
	Transform bullet_mesh;
	bool alive = true;
	Transform billboard_explode;
	GameObject bullet_explode_smoke;
	Transform raym_center;

	// Use this for initialization
	void Start () {
	
		rb = transform.GetComponent<Rigidbody>();
		ps = transform.GetComponentInChildren<ParticleSystem>();
		box_collider = GetComponent<BoxCollider>();
		bullet_mesh = transform.FindChild("bullet_offset");
		billboard_explode = (Resources.Load("billboard_explode", typeof (Transform))) as Transform;
		bullet_explode_smoke = Resources.Load("bullet_explode_smoke", typeof (GameObject)) as GameObject;
		raym_center = GameObject.Find("raym_center").transform;
	}
	
	void OnTriggerEnter(Collider other) {
		// bullet_mesh is destroyed in explode(), after which Unity's null check fails and later
		// contacts are ignored.
		if (other.transform.tag != "camTrigger" && other.transform.tag != "noCollision" && bullet_mesh) {
				explode();
		}
	}

	void FixedUpdate () {
		timer += Time.fixedDeltaTime;
		
		if (timer > 4) {
			if (alive) { explode(); }
		}

		// Velocity is rewritten every step, so only the heading set below steers the bullet.
		if ( alive ) {rb.velocity = transform.forward*speed;}

		Quaternion rotation = Quaternion.LookRotation(raym_center.position-transform.position);
		// A factor of fixedDeltaTime, such as 0.02, turns the bullet 2% of the remaining angle per
		// step, which gives a slow homing curve.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.fixedDeltaTime*1);
	}


	AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol, float blend_3d, float max_dist){
    
		GameObject tempGO = new GameObject ("TempAudio"); // create the temp object
		tempGO.transform.position = pos; // set its position
		AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
		aSource.playOnAwake=false;
		aSource.volume = vol;
		aSource.spatialBlend = blend_3d;
		aSource.rolloffMode = AudioRolloffMode.Linear;
		aSource.maxDistance = max_dist;
		aSource.clip = clip; // define the clip
		
		aSource.Play(); // start the sound
		Destroy(tempGO, clip.length); // destroy object after clip length (in seconds)
		return aSource; // return the AudioSource reference
	}
	
	void explode() {
		if ( alive ) {
			PlayClipAt(impact_sound, transform.position, 0.75f, 1.0f, 80f);
			Destroy(bullet_mesh.gameObject);
			ParticleSystem.EmissionModule ps_emission = ps.emission;
			// Stopping emission lets particles already emitted fade out during the three-second
			// delay before the object is destroyed.
			ps_emission.enabled = false;
			
			// Removing the body and collider stops movement and any further trigger calls.
			Destroy(rb);
			Destroy(box_collider);
			
			GameObject partInstance = Instantiate(bullet_explode_smoke, transform.position, transform.rotation) as GameObject;
			Destroy(partInstance, 1.5f);
			Instantiate(billboard_explode, transform.position, Quaternion.Euler(Vector3.zero));
			Destroy(gameObject, 3.0f);
			alive = false;
		}
	}

}
