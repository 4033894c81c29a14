using UnityEngine;

/// <summary>
/// A trigger that must be a child of a plum. Matching on "floor" also matches the
/// "plum_floor_kickable" tag, so plums count as ground for one another.
/// </summary>
public class plum_grounded : MonoBehaviour {

    // plum script
    private plum _plum;

	// Use this for initialization
	void Awake () {
        _plum = gameObject.transform.parent.GetComponent<plum>();


    }
	
	void OnTriggerEnter(Collider obj){
        // if the plum detects the level, change grounded state to true
        if (obj.transform.tag.Contains("floor")){
            _plum.grounded = true;
        }

	}

    void OnTriggerExit(Collider obj){
        // if the plum doesnt detect the level, change grounded state to false
        if (obj.transform.tag.Contains("floor")){
            // grounded follows the last floor entered or left; it is not a count of contacts.
            _plum.grounded = false;
        }
    }

    void Update(){
    }
}
