/*
 * A child trigger that tells the parent enemy_livingstone whether it stands on a floor-tagged
 * collider; the parent starts walking only while that flag is set.
 */
using UnityEngine;

public class enemy_livingstone_grounded : MonoBehaviour {

	private enemy_livingstone livingstone_script;

	void Awake () {
		livingstone_script = gameObject.transform.parent.GetComponent<enemy_livingstone>();
	}

	void OnTriggerEnter(Collider obj) {
		if (obj.transform.tag.Contains("floor")) {
			livingstone_script.grounded = true;
		}
	}

	void OnTriggerExit(Collider obj) {
		if (obj.transform.tag.Contains("floor")) {
			livingstone_script.grounded = false;
		}
	}

	void Update () {
		
	}
}
