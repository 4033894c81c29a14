using UnityEngine;

/// <summary>
/// The electoon head shown in a "pinkHead_0N" slot for each cage broken. A checkpoint marks the heads it finds as
/// saved, so a death removes only the heads earned since.
/// </summary>
public class cageMedal_head : MonoBehaviour {

	public bool is_saved;

	void reset_cageMedal(){ //Event from scene handler on every init
		if (!is_saved){
			Destroy(gameObject);
		}
	}
}
