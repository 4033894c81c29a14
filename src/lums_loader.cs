using UnityEngine;

public class lums_loader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// This only goes from true to false. A loader with no children at checkpoint time had its lum
    /// collected, and it must not respawn one.
    /// </summary>
    public bool has_lums = true;

    // called when a checkpoint is reached
    void saveLumsState(){
        // if the lum_loader is empty, remove possibility to spawn new lums ("has_lums = false")
        if (gameObject.transform.childCount == 0){
            has_lums = false;
        }
    }
}
