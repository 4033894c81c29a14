using UnityEngine;

/// <summary>
/// A flower switch under "switches". The player's punch turns it on and sets its lilypond moving. A checkpoint
/// taken while it is on saves it; scene_handler.init resets the unsaved ones when the player respawns.
/// </summary>
public class switch_flower : MonoBehaviour {

	public bool save_switch;
	public bool switch_on;
	public GameObject lilypond;
	private Vector3 lilypond_init_pos;

	void Awake () {
		// where the lilypond waits until the switch is punched
		lilypond_init_pos = lilypond.transform.position;
	}

	// called when the player's punch touches the switch
	void OnTriggerEnter (Collider obj) {
		if (obj.transform.tag == "punchball") {
			set_switch_on ();
		}
	}

	void set_switch_on () {
		switch_on = true;
		// the lilypond glides to its target (back and forth when cyclic)
		lilypond.GetComponent<lilypond> ().goto_enable = true;
	}

	// called when a checkpoint is reached
	void saveSwitchState () {
		// a switch turned on before the checkpoint stays on after a death
		if (switch_on) {
			save_switch = true;
		}
	}

	// called by scene_handler.init on respawn for the switches not saved
	public void reset () {
		switch_on = false;
		lilypond.GetComponent<lilypond> ().goto_enable = false;
		lilypond.transform.position = lilypond_init_pos;
	}

	// console cheat: sent once for each object above the switch, so it only turns the switch on
	void kill_switches () {
		set_switch_on ();
	}
}
