using UnityEngine;

/// <summary>
/// A spawn point under "cages_loaders". scene_handler.init spawns a "cage_lums" prefab here, parented to it, while
/// has_cage is set, and passes the other flags on to the cage.
/// </summary>
public class cage_loader : MonoBehaviour {

	public bool has_cage = true;
	public bool enable_chain = true; // false: the cage stands without its chain
	public bool end_sign; // the cage brings in the level's end sign when broken
	public bool disable_elec_col; // the freed electoons get no collisions

	// called when a checkpoint is reached
	void saveCageState(){
		// if the cage_loader is empty, its cage was broken: remove possibility to spawn a new cage ("has_cage = false")
		if (gameObject.transform.childCount == 0){
			has_cage = false;
		}
	}
}
