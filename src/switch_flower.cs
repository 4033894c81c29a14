using UnityEngine;

public class switch_flower : MonoBehaviour {
	public bool save_switch;
	public GameObject lilypond;

	public void reset(){
	}
}
