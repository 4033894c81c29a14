/*
 * Flies the moskito with a sine-based wobble, either toward the player or back to its home area.
 * The compute_distances coroutine refreshes the player direction and distances every 0.2 s, and
 * Update uses those values. Update approaches the player only while the player is within 160 units
 * of the area and is_talking_to_raym is set; otherwise the moskito turns back toward moskito_area.
 * A punch or a die_fall hit sends a complaint through scene_handler and, while teaching, a second
 * angry message that clears is_teaching.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class moskito : MonoBehaviour {

    public Transform raym_center;
    public Transform moskito_area;
    private Vector3 from_raym_dir;
    public float dist_to_raym;
    public float dist_to_init;
    public float dist_to_area;
    private Quaternion rotDir;

    /// <summary>
    /// Amplitudes scale the three sine offsets; speed scales time inside the sines.
    /// </summary>
    public float vAmplitude = 2f;
    public float hAmplitude = 2f;
    public float fAmplitude = 2f;
    public float speed = 1f;

    private Vector3 wavingPos = Vector3.zero;

    private float vPos;
    private float hPos;
    private float fPos;

    private scene_handler _scene_handler;

    public bool is_talking_to_raym = false;
    public bool is_teaching = false;
    // Use this for initialization
    void Start () {
        raym_center = GameObject.Find("raym_center").transform;
        moskito_area = GameObject.Find("moskito_area").transform;
        _scene_handler = GameObject.Find("scene_handler").GetComponent<scene_handler>();
        StartCoroutine(compute_distances());
    }

    void OnTriggerEnter(Collider obj){
        // if rayman punches the moskito
        if (obj.transform.tag == "punchball" || obj.transform.tag == "die_fall"){
            _scene_handler.trigger_message("short", "Come on! \nDon't do that... my friend?", false, "talking_to_rayman");
            if (is_teaching){
                _scene_handler.trigger_message("short", "Ow! \nManage on your own now!", false, "moskito_angry");
                is_teaching = false;
            }
        }
    }
    
    // Update is called once per frame
    void Update () {

        vPos = Mathf.Sin(Time.time * speed) * vAmplitude;
        // The +20 and +50 time offsets shift the phases so the three axes do not rise and fall
        // together.
        hPos = Mathf.Sin((Time.time + 20) * speed) * hAmplitude;
        fPos = Mathf.Sin((Time.time + 50) * speed) * fAmplitude;

        // add waving effect
        wavingPos = hPos * transform.right + vPos * transform.up + fPos * transform.forward;
        Vector3 dir = transform.forward;
        // Forward motion is flattened to the horizontal plane; height is eased separately in the
        // position lines below.
        dir.y = 0f;

        // while talking to rayman
        if (dist_to_area < 160f && is_talking_to_raym){
            // rotate to face rayman
            rotDir = Quaternion.LookRotation(- from_raym_dir);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotDir, Time.deltaTime * 2f);
            // move forward
            transform.position = transform.position + (wavingPos * Time.deltaTime) + dir * (dist_to_raym - 10f) * 3f * Time.deltaTime;
            // adjust height
            transform.position = new Vector3(transform.position.x, transform.position.y + ((raym_center.position.y + 5f - transform.position.y) * Time.deltaTime * 2f), transform.position.z);
        } else {
            // stop rotating when it gets back to its position
            if (dist_to_init > 20f){
                // rotate to face initial position
                rotDir = Quaternion.LookRotation(moskito_area.position - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, rotDir, Time.deltaTime * 2f);
            }

            // move forward
            transform.position = transform.position + (wavingPos * Time.deltaTime) + dir * Time.deltaTime * 20f;
            // adjust height
            transform.position = new Vector3(transform.position.x, transform.position.y + ((moskito_area.position.y + 5f - transform.position.y) * Time.deltaTime * .5f), transform.position.z);
        }
    }

    IEnumerator compute_distances(){

        while (true){
            from_raym_dir = transform.position - raym_center.position;
            // Clamping at 20 caps the approach speed used in Update.
            dist_to_raym = Mathf.Clamp(from_raym_dir.magnitude, 0f, 20f);
            dist_to_area = (raym_center.position - moskito_area.position).magnitude;
            dist_to_init = (transform.position - moskito_area.position).magnitude;
            from_raym_dir.y = Mathf.Clamp(from_raym_dir.y, -6f, 2f);
            // Update therefore works with distances that can be up to 0.2 s old.
            yield return new WaitForSeconds(0.2f);
        }
    }
    

    
}
