using UnityEngine;

/// <summary>
/// The punchable part of an electoon cage (child "cage_kickable" of the "cage_lums" prefab). One punch breaks the
/// cage: it frees its electoons, releases its yellow lum (worth 5 lums), brings in the end sign when enable_end_sign
/// is set, and shows the cage medal.
/// </summary>
public class cage_lums : MonoBehaviour {

	public bool enable_chain = true;
	public bool enable_end_sign;
	public bool disable_elec_col;

	private bool broken;

	void OnTriggerEnter(Collider obj){
		// if rayman's punch hits the cage
		if (!broken && obj.tag == "punchball"){
			broken = true;
			break_cage();
		}
	}

	void break_cage(){
		// The cage is the prefab root, parented to its cage_loader
		Transform cage = transform.parent;

		// set the electoons free: they leave the cage, and electoon.cs launches them
		foreach (electoon elec in cage.GetComponentsInChildren<electoon>()){
			elec.transform.SetParent(null, true);
			elec.cagePos = cage.position;
			elec.random = Random.value; //Random value between 0 and 1
			elec.enable_end_sign = enable_end_sign;
			if (disable_elec_col){
				foreach (Collider col in elec.GetComponentsInChildren<Collider>()){
					col.enabled = false;
				}
			}
			elec.state = "set_free";
		}

		// release the yellow lum, which homes in on rayman
		foreach (lums lum in cage.GetComponentsInChildren<lums>(true)){
			lum.transform.SetParent(null, true);
			lum.gameObject.SetActive(true);
		}

		// bring in the level's end sign
		if (enable_end_sign){
			Transform sign = cage.FindChild("end_sign");
			sign.SetParent(null, true);
			sign.gameObject.SetActive(true);
		}

		// cage medal, counter and freeze
		GameObject.Find("scene_handler").SendMessage("newCageDestroyed");

		// the loader is left empty, so a checkpoint stops it from spawning a new cage
		Destroy(cage.gameObject);
	}

	void destroy_cages(){ //Event from scene handler on every init
		Destroy(transform.parent.gameObject);
	}
}
