/*
 * Shows a message whenever the player enters this trigger: message_parameters holds the subject,
 * body and flags set per instance, and OnTriggerEnter passes them to scene_handler.trigger_message
 * with an empty last argument, destroying the trigger afterwards if destroyOnHit is set.
 */
using UnityEngine;

[System.Serializable]
public class message_parameters {
    public string message_subject;
    public string message_body;
    public bool destroyOnHit;
    public bool stop_rayman;
}

public class message_trigger : MonoBehaviour {

    public message_parameters _message_parameters;

    private scene_handler _scene_handler;

    void Awake(){
        _scene_handler = GameObject.Find("scene_handler").GetComponent<scene_handler>();
    }
    
    void OnTriggerEnter(Collider obj) {
        // if rayman collides with the trigger
        if (obj.tag == "Player"){

            _scene_handler.trigger_message(_message_parameters.message_subject, _message_parameters.message_body, _message_parameters.stop_rayman, "");

            if (_message_parameters.destroyOnHit){
                Destroy(gameObject);
            }
        }
    }
}
