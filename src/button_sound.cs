using UnityEngine;
using UnityEngine.EventSystems;

// Plays the button's sound when it is selected (navigation, or the pointer) and when it is clicked or submitted.
// The menus disable this component while they scale; the event system skips disabled handlers, so it is silent then.
[RequireComponent(typeof(AudioSource))]
public class button_sound : MonoBehaviour, ISelectHandler, IPointerClickHandler, ISubmitHandler {
	public AudioClip sound;

	private AudioSource source;

	private void Awake(){
		source = GetComponent<AudioSource>();
	}

	public void OnSelect(BaseEventData eventData){
		source.PlayOneShot(sound);
	}

	public void OnPointerClick(PointerEventData eventData){
		source.PlayOneShot(sound);
	}

	public void OnSubmit(BaseEventData eventData){
		source.PlayOneShot(sound);
	}
}
