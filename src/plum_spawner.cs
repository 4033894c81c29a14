using UnityEngine;

/// <summary>
/// The new plum is parented here, so scaling the spawner grows the plum from 0 to full size over 2
/// s.
/// </summary>
public class plum_spawner : MonoBehaviour {

    public bool has_plum = false;

    public float timer_growing = 0f;
    public GameObject plum;
    public string state = "growing";


    // Use this for initialization
    void Awake() {
        plum = Resources.Load("plum", typeof(GameObject)) as GameObject;
    }
	
	// Update is called once per frame
	void Update () {

        // while the plum isn't grown up
        // increase the timer_growing
        timer_growing += Time.deltaTime;
        // Clamping keeps the timer at exactly 2, so the "grownup" equality below can match. A new
        // plum restarts it at 0.1, which is a scale of 0.05.
        timer_growing = Mathf.Clamp(timer_growing, 0f, 2f);



        // if the spawner doesn't have a plum already
        if (has_plum == false){
            // reset the timer
            timer_growing = 0.1f;
            // spawn the plum
            var new_plum = Instantiate(plum, transform.position + new Vector3(0f, -4f, 0f), transform.rotation) as GameObject;
            // add a reference of the plum spawner to the plum
            new_plum.GetComponent<plum>().plum_spawner = gameObject;
            // make the plum child of the plum spawner
            new_plum.transform.SetParent(gameObject.transform, true);
            // let the spawner know that he has a plum
            has_plum = true;

            // change the spawner state to "growing";
            state = "growing";
        }

        // Scale is timer / 2, so 1 s gives 0.5, and the plum stops growing at 1 once grown.
        if (has_plum == true){
            // if the spawner has a plum and it isn't grown up
            if (state == "growing"){
                // scale the plum with the current timer_growing value
                transform.localScale = new Vector3(timer_growing/2, timer_growing/2, timer_growing/2);
            }

            // if the plum has reached full size
            if (timer_growing == 2f){
                // change the spawner state
                state = "grownup";
            }
        }

	}

    void FixedUpdate(){
    }
}
