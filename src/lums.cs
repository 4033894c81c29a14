/*
 * Makes a collectible lum that reacts when the player touches it, and plays a rising and falling
 * melody across successive pickups. Awake fills a list of pitch multipliers and looks up the scene
 * handler, the explosion prefab, the player centre and the camera by name. Update pulls yellow
 * lums toward the player and, every 0.4 s, turns particles and mesh off or on by distance from the
 * camera. On contact, the pickup sound plays at the pitch selected by the scene handler's shared
 * ting_music index. destroyLums then changes the scene handler's counters according to substrings
 * of the object name, advances that index and spawns a tinted explosion.
 */
using System.Collections.Generic;
using UnityEngine;

public class lums : MonoBehaviour {

    /// <summary>
    /// Set only in Awake, and only for objects whose name contains "yellow"; Update then moves the
    /// lum toward rayman every frame.
    /// </summary>
    private bool follow_rayman;
    /// <summary>
    /// OnTriggerStay fires on every physics step while the player overlaps, so this flag stops a
    /// second pickup before the deferred Destroy removes the object.
    /// </summary>
    private bool taken;
    private Transform rayman;
    /// <summary>
    /// Holds 25 pitch multipliers in play order, indexed by scene_handler.ting_music; destroyLums
    /// wraps that index to 0 after the last entry, so it stays within 0 to 24.
    /// </summary>
    public List<float> score1;

    /// <summary>
    /// Multipliers for AudioSource.pitch relative to the clip's recorded pitch; _do_up at 2 plays
    /// twice as fast, one octave above _do at 1.
    /// </summary>
    private float _do = 1f;
    private float _re = 1.12f;
    private float _mi = 1.25f;
    private float _fa = 1.32f;
    private float _sol = 1.465f;
    private float _la = 1.68f;
    private float _si = 1.88f;
    private float _do_up = 2f;

    void add_note(float note){
        score1.Add (note);
    }

    void Awake(){
        // Each lum builds its own identical list, so the shared index in scene_handler picks the
        // same note whichever lum is taken.
        score1 = new List<float>();
        add_note(_do);
        add_note(_re);
        add_note(_mi);
        add_note(_fa);
        add_note(_sol);
        add_note(_la);
        add_note(_si);
        add_note(_do_up);
        add_note(_si);
        add_note(_la);
        add_note(_sol);
        add_note(_fa);
        add_note(_mi);
        add_note(_re);
        add_note(_do);
        add_note(_do);
        add_note(_mi);
        add_note(_do);
        add_note(_mi);
        add_note(_sol);
        add_note(_la);
        add_note(_si);
        add_note(_do_up);
        add_note(_la);
        add_note(_sol);

        // These Find calls need objects with exactly these names in the scene when Awake runs;
        // otherwise the later member accesses throw.
        _scene_handler = GameObject.Find("scene_handler").GetComponent<scene_handler>();
        lums_explode_part = Resources.Load("lums_explode_part", typeof(GameObject)) as GameObject;
        rayman = GameObject.Find("raym_center").transform;

        // The type comes from substrings of the name, and each matching branch here and in
        // destroyLums runs independently, so one name can trigger several effects.
        if (gameObject.name.Contains("yellow")){
            follow_rayman = true;
        }

        ps = gameObject.GetComponent<ParticleSystem>();
        mr = gameObject.GetComponent<MeshRenderer>();
        cam = GameObject.Find("camera").transform;
    }
    /// <summary>
    /// Accumulates frame time so the camera-distance checks in Update run about every 0.4 s rather
    /// than every frame.
    /// </summary>
    private float timer;

    private scene_handler _scene_handler;
    private ParticleSystem ps;
    private MeshRenderer mr;
    private GameObject lums_explode_part;
    private Transform cam;
    public AudioClip lums_sound, lums_red_sound;

    void OnTriggerStay(Collider other){
        // if rayman touches the lum, or red lum. Destroy takes effect at the end of the frame, so
        // a lum already taken in this frame's earlier physics steps is not taken again.
        if (other.tag == "Player" && !taken){
            taken = true;
            // Every lum whose name lacks "red" (blue, yellow, checkpoint) uses lums_sound; only
            // red lums use lums_red_sound.
            if (!gameObject.name.Contains("red")){
                PlayClipAt(lums_sound, transform.position);
            }
            if (gameObject.name.Contains("red")){
                PlayClipAt(lums_red_sound, transform.position);
            }
            // Runs after PlayClipAt, so the note is read from ting_music before destroyLums
            // advances it.
            destroyLums();
        }
    }

    // Update is called once per frame
    void Update () {

        if (follow_rayman == true){
            // The normalized direction times 26 gives a constant 26 units per second toward
            // raym_center, whatever the distance.
            Vector3 dirMoveLums = (rayman.position - transform.position).normalized;
            transform.position = transform.position + dirMoveLums * 26.0f * Time.deltaTime;
        }

        timer = timer + Time.deltaTime;

        // At 60 frames per second, this block runs roughly once every 25 frames, and the timer
        // restarts at zero each time.
        if (timer > 0.4f){
            timer = 0.0f;

            // The two thresholds differ: between 100 and 200 units from the camera, the mesh stays
            // visible while particle emission is off; beyond 200, both are off.
            if (Vector3.Distance(cam.position, transform.position) > 100){
                ParticleSystem.EmissionModule emission = ps.emission;
                if (emission.enabled == true){
                    emission.enabled = false;
                }
            } else {
                ParticleSystem.EmissionModule emission = ps.emission;
                if (emission.enabled == false){
                    emission.enabled = true;
                }
            }

            if (Vector3.Distance(cam.position, transform.position) > 200){
                if (mr.enabled == true){
                    mr.enabled = false;
                }
            } else {
                if (mr.enabled == false){
                    mr.enabled = true;
                }
            }
        }
    }

    AudioSource PlayClipAt(AudioClip clip, Vector3 pos){
        GameObject tempGO = new GameObject("TempAudio"); // create the temp object
        tempGO.transform.position = pos; // set its position
        AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
        aSource.playOnAwake = false;
        aSource.clip = clip; // define the clip
        // ting_music must be a valid index into score1; the wrapping in destroyLums keeps it below
        // score1.Count.
        aSource.pitch = score1[_scene_handler.ting_music]; // define the music note
        aSource.volume = 1.0f;
        aSource.Play(); // start the sound
        // The temporary object lives for clip.length seconds and then is removed, so each pickup
        // leaves no lasting AudioSource.
        Destroy(tempGO, clip.length); // destroy object after clip duration
        return aSource; // return the AudioSource reference
    }

    void destroy_lums(){

        if (!gameObject.name.Contains("checkpoint")){
            Destroy (gameObject);
        }
    }

    void destroyLums(){
        // if lum is blue
        if (gameObject.name.Contains("blue")){
            // Blue lums add 1 to ting_score, yellow lums add 5; both trigger the monitor fade and
            // advance the melody.
            _scene_handler.ting_score ++;
            _scene_handler.startMonitorFading(1.0f, 0.5f, true);

            // Example: with 25 notes, an index of 23 becomes 24, and an index of 24 wraps back to
            // 0.
            if (_scene_handler.ting_music < score1.Count - 1){
                _scene_handler.ting_music = _scene_handler.ting_music + 1;
            } else {
                _scene_handler.ting_music = 0;
            }
        }

        // if lum is yellow
        if (gameObject.name.Contains("yellow")){
            _scene_handler.ting_score = _scene_handler.ting_score + 5;
            _scene_handler.startMonitorFading(1.0f, 0.5f, true);

            if (_scene_handler.ting_music < score1.Count - 1){
                _scene_handler.ting_music = _scene_handler.ting_music + 1;
            } else {
                _scene_handler.ting_music = 0;
            }
        }

        // if lum is red
        if (gameObject.name.Contains("red")){
            // A red lum raises life_gauge by 1 only below life_gauge_max; at full life, it still
            // plays its sound and is destroyed without any other effect.
            if (_scene_handler.life_gauge < _scene_handler.life_gauge_max){
                _scene_handler.life_gauge = _scene_handler.life_gauge + 1;
                _scene_handler.SendMessage ("updateLifeGauge");
                _scene_handler.startMonitorFading(1.0f, 0.5f, true);
            }
        }

        // if lum is checkpoint
        if (gameObject.name.Contains("checkpoint")){
            
            // send message to various GameObjects and scripts
            _scene_handler.hitCheckpoint();

            // save the current checkpoint position number (from the end of the lum name)
            _scene_handler.checkpoints_position = int.Parse(gameObject.name.Substring(gameObject.name.Length - 2), System.Globalization.NumberStyles.Integer);
            // Snapshots the current score and cage count so they can be restored to their values
            // at this checkpoint.
            _scene_handler.ting_score_checkpoint = _scene_handler.ting_score;
            _scene_handler.cages_counter_checkpoint = _scene_handler.cages_counter;

            // save the lums state
            foreach (Transform lum_blue in _scene_handler.lums_loaders_blue){
                // DontRequireReceiver avoids an error for loaders without the method;
                // lums_loader.saveLumsState sets has_lums to false when the loader has no children
                // left.
                lum_blue.gameObject.SendMessage("saveLumsState", SendMessageOptions.DontRequireReceiver);
            }
            // save cages state
            foreach (Transform cage in _scene_handler.cages_loaders){
                cage.gameObject.SendMessage("saveCageState", SendMessageOptions.DontRequireReceiver);
            }

            // save the cages medal head state
            foreach (GameObject cageMedal in _scene_handler.cageMedal_Head_pos){
                // Only medal slots that currently hold a child are marked as saved.
                if (cageMedal.transform.childCount != 0){
                    cageMedal.GetComponentInChildren<cageMedal_head>().is_saved = true;
                }
            }

            // save switch state
            foreach (Transform switchh in _scene_handler.switches){
                // As with lums and cages, each switch decides for itself what saveSwitchState
                // records.
                switchh.gameObject.SendMessage("saveSwitchState", SendMessageOptions.DontRequireReceiver);
            }
        }

        // Destroy is deferred to the end of the frame, so the code below can still read this
        // object's transform and name.
        Destroy (gameObject);

        // instantiate 'explode lums FX' particles
        var explodePart = Instantiate(lums_explode_part, transform.position, Quaternion.Euler((Random.value * 360), (Random.value * 360) ,(Random.value * 360))) as GameObject;
        // The explosion object is removed 1.5 s after it is spawned.
        Destroy (explodePart, 1.5f);

        // change explode part color based on lum color
        if (gameObject.name.Contains("red")){
            // Blue lums keep the prefab's own colour; red ones tint pinkish, checkpoints green and
            // yellow ones yellow.
            explodePart.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 0.5f, 0.5f, 1.0f);
        }

        if (gameObject.name.Contains("checkpoint")){
            explodePart.GetComponent<ParticleSystem>().startColor = new Color(0.5f, 1.0f, 0.5f, 1.0f);
        }
        if (gameObject.name.Contains("yellow")){
            explodePart.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
        }
    }
}
