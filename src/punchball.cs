using UnityEngine;

/// <summary>
/// A straight-flying punch. It is destroyed on touching anything not tagged camTrigger, Player or
/// noCollision, or after 2 s.
/// </summary>
public class punchball : MonoBehaviour {

    /// <summary>
    /// Velocity is set only once in Start, so changing speed afterwards has no effect on a ball
    /// already fired.
    /// </summary>
    public float speed;
    private GameObject punchExplode;
    public AudioClip sound_collide;
    private float timer;
    private bool destroyed;
    public Vector3 dir;

    // Use this for initialization
    void Start() {
        
        // get rayman initial direction
        dir = transform.forward;
        // move punchball
        GetComponent<Rigidbody>().velocity = dir * speed;

        // load particles "punch" prefab
        punchExplode = Resources.Load("punchExplode_part", typeof(GameObject)) as GameObject;
    }

    void OnTriggerEnter(Collider other){

        // if it collides with something
        if (other.tag != "camTrigger" &&
            other.tag != "Player" &&
            other.tag != "noCollision"){

            destroyPunchball();
        }
    }

    // Update is called once per frame
    void Update() {
        timer = timer + Time.deltaTime;

        // if the timer reaches 2 sec
        if (timer > 2.0f){
            destroyPunchball();
        }

    }

    void destroyPunchball(){
        // Destroy takes effect at the end of the frame, so a second hit or the timeout before it
        // ends here.
        if (destroyed) return;
        destroyed = true;

        // Volume 0.6 and spatial blend 0.3 keep the sound mostly 2D. It fades linearly to silence
        // at 100 units.
        PlayClipAt(sound_collide, transform.position, 0.6f, 0.3f, 100f);

        // spawn splash effect
        var explodePart = Instantiate(punchExplode, transform.position, transform.rotation) as GameObject;

        // destroy punchball
        Destroy(gameObject);

        // destroy explode effect after some time
        Destroy(explodePart, 1.5f);
    }

    /// <summary>
    /// The sound plays on a temporary object so it keeps playing after the punchball is destroyed.
    /// </summary>
    AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float vol, float blend_3d, float distance){
        GameObject tempGO = new GameObject("TempAudio"); // create the temp object
        tempGO.transform.position = pos; // set its position
        AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
        aSource.playOnAwake = false;
        aSource.volume = vol;
        aSource.spatialBlend = blend_3d;
        aSource.dopplerLevel = 0; 
        aSource.rolloffMode = AudioRolloffMode.Linear; 
        aSource.maxDistance = distance; 
        aSource.clip = clip; // define the clip
        aSource.Play(); // start the sound
        Destroy(tempGO, clip.length); // destroy object after clip duration
        return aSource; // return the AudioSource reference
    }
}
